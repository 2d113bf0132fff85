using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using FenviNia;
using Norletia;

namespace Braviro
{

    class CatalogLoader : Cynero.WaiterOrderCatalog
    {
        public CatalogLoader()
        {

            SharedComanObject dc = new SharedComanObject();

            foreach (string ID in dc.GetValidItems(null))
            {
                this.RemoveByGroup(ID);
                this.AddRange(dc.Find("", ID));

            }

            this.LoadCodes();
        }

        internal List<string> GetItemNames()
        {
            List<string> rt = new List<string>();

            foreach (string key in this.ValidCodes)
            {

                rt.Add(key);
            }




            return rt;

        }


    }

    class ObjectHandler : InfoSynchronizer
    {
        internal ObjectHandler(BraviroObject dcm, string k) : base(dcm, k)
        {
            dcm.LoadCodes();
        }
    }

    class BraviroObject : ItemSelectionBase
    {
        internal ObjectHandler Handler;

        internal BraviroObject(string CLASS_STR, string k): base(CLASS_STR)
        {

            CreateHandler(k);

        }

        internal BraviroObject(string CLASS_STR,string k, string altConfig) : base(CLASS_STR)
        {

            this.Suffix = altConfig;
            CreateHandler(k);

        }

        internal void CreateHandler(string k) {

            Handler = new ObjectHandler(this, k);

        }
    }

    class SharedComanObject : BraviroObject
    {
        public SharedComanObject()
            : base("COMANOBJ", "SharedComan")
        {
        }


    }//FIN CLASS

    class SpecialObject : BraviroObject
    {
        internal const string SpecialObjectTag = "SPECIALOBJ";
        internal const string SpecialCodeTag = "SPECIALCODE";

        public SpecialObject()
            : base(SpecialObject.SpecialObjectTag, "Special")
        {

        }

        internal bool IsEmployee(string val)
        {
            if (this.IsItemAllowed("Desc-Empleado", val)) { return true; }
            return false;
        }

    }

    class PronstaObject : BraviroObject
    {

        internal const string PronstaObjectTag = "PRONSTAOBJ";
        internal const string PronstaCodeTag = "PRONSTACODE";
        internal const string PronstaConfigTag = "PRONSTACONFIG";

        public PronstaObject()
            : base(PronstaObject.PronstaObjectTag, "Pronstas")
        {

        }

        internal List<PriceItem> FindPronstaItems(string val, int wk)
        {

            foreach (string COD in this.ValidCodes)
            {
                if (IsItemAllowed(COD,val))
                {

                    string rt = this.Find(PronstaObject.PronstaConfigTag, COD)[0].Value;


                    List<PriceItem> data = MainForm.ParseDenominationList(rt);

                    List<PriceItem> rt2 = new List<PriceItem>();

                    if (wk == 0)
                    {
                        rt2.Add(data[0]);
                        data[0].Description = COD; 
                        return rt2; 

                    }

                    return PriceItem.SelectWithinBudget(data, wk); 

                    

                }

            }

            

            return null;

        }//FIN MTD


    }//FIN CLASS


    class PlatoObject : BraviroObject
    {
        internal const string PlatoObjectTag = "PLATOOBJ";
        internal const string PlatoCodeTag = "PLATOCODE";

        internal int NextCode;

        public PlatoObject()
            : base(PlatoObject.PlatoObjectTag, "Platos")
        {
            List<int> pks = new List<int>();
            List<string> uncoded = new List<string>();
            this.NextCode = 0;

            foreach (string POS in this.ValidCodes)
            {

                string xpos = FindOrAdd(PlatoObject.PlatoCodeTag, POS).Value;

                if (xpos == "")
                {
                    uncoded.Add(POS);
                    continue;
                }

                pks.Add(FindOrAdd(PlatoObject.PlatoCodeTag, POS).ValueAsInt());

            }

            if (pks.Count >= 1)
            {
                this.NextCode = AppHelpers.MaxValue(pks) + 1;
            }

            // Dishes without a code take the codes after the highest one, so none repeats another's.
            foreach (string POS in uncoded)
            {
                FindOrAdd(PlatoObject.PlatoCodeTag, POS).Value = TakeNextCode();
            }

        }

        internal string TakeNextCode()
        {
            string rt = NextCode.ToString();
            NextCode++;
            return rt;

        }//FIN MTD

        internal bool HasPlatoItem(string k)
        {
            foreach (string plato_id in this.ValidCodes)
            {
                if (IsItemAllowed(plato_id,k))
                {
                    return true;
                }

            }

            return false;

        }//FIN MTD

        internal void SaveItemLinks()
        {

            DbConnection dbConn = AppHelpers.GetSqlConnection();

            if (dbConn == null) { AppHelpers.ShowOrDeferMessage("", true); }

            else
            {

                Norletia.PlatoTypeTable.DeleteAll(dbConn);

                Norletia.PlatoTable.DeleteAll(dbConn);


                List<Norletia.ItemTreeNode> itProns = new List<Norletia.ItemTreeNode>();



                this.ValidCodes = GetValidItems(null);

                foreach (string PLTD in this.ValidCodes)
                {

                    int PLTDx = FindOrAdd(PlatoObject.PlatoCodeTag, PLTD).ValueAsInt();

                    Norletia.PlatoTypeTable.Insert(dbConn, PLTDx, PLTD);


                    foreach (Norletia.ItemTreeNode hkt in Norletia.ItemTreeNode.Products)
                    {
                        if (hkt.IsAllowed(this, PLTD))
                        {
                            if (itProns.IndexOf(hkt) < 0)
                            {

                                Norletia.PlatoTable.Insert(dbConn, hkt.Key.Replace("ITEM::", ""), PLTDx);
                                itProns.Add(hkt);
                            }
                            else { AppHelpers.ShowOrDeferMessage("Advertencia: Producto " + hkt.Key + " fue agregado a dos tipos de plato", false); }

                        }


                    }


                }//fin for

                dbConn.Close();

            }//fin if

        }//FIN MTD



    }//FIN CLAS



    class AdicGroupObject : BraviroObject
    {
        internal const string AdicGroupObjectTag = "ADICGROUPOBJ";
        internal const string AdicItemObjectTag = "ADICITEMOBJ";

        internal const string ContornoTag = "CONTORNO";
        internal const string AdicionalLabel = "Adicional";
        internal const string ContornoLabel = "Contorno";
        internal const string CookingTimeLabel = "Término de Cocción";


        internal const string MaxItemsTag = "MAXITEMS";

        internal const string AddPrefix = "ADD::";

        public AdicGroupObject()
            : base(AdicGroupObject.AdicGroupObjectTag, "Adic")
        {

        }

        internal List<string> GetAddItemKeys(string option, string cod)
        {
            List<string> rt = new List<string>();
            foreach (string key in this.ValidCodes)
            {
                if (IsItemAllowed(key, option) && this.Find(AdicGroupObject.ContornoTag, key)[0].Value == cod)
                {
                    rt.Add(AdicGroupObject.AddPrefix + key);
                }
            }

            return rt;
        }//FIN MTD

    }//FIN CLASS



    class DiscountObject : BraviroObject
    {
        internal const string DiscountObjectTag = "DESCOBJ";
        internal const string PercentKey = "PERCENT";
        internal const string PriceKey = "PRICE";
        internal const string QuantityKey = "CANTIDAD";
        internal const string PromoKey = "PROMOCION";

        internal const string HourStartKey = "HOUR_START";
        internal const string HourEndKey = "HOUR_END";

        internal const string DaysKey = "DAYS";
        internal const string WeekdaysKey = "WEEKDAYS";

        

        public DiscountObject(string CLASS_STR,string k)
            : base(CLASS_STR,k)
        {

        }

        public DiscountObject()
            : base(DiscountObject.DiscountObjectTag, "Desc")
        {

        }

        internal DiscountInfo FindDiscount(string option, decimal qty)
        {

            foreach (string code in this.ValidCodes)
            { 
                if (IsItemAllowed(code,option))
                {

                    int cantidad = this.Find(DiscountObject.QuantityKey, code)[0].ValueAsInt();

                    if (IsDiscountActive(code) && ((int)qty%cantidad)==0)
                    {

                        decimal pct = 0, price = 0;
                        decimal.TryParse(this.Find(DiscountObject.PercentKey, code)[0].Value, out pct);
                        decimal.TryParse(this.Find(DiscountObject.PriceKey, code)[0].Value, out price);

                        DiscountInfo rt = new DiscountInfo(pct, price, cantidad, this.Find(DiscountObject.PromoKey, code)[0].ValueAsInt());

                        return rt;

                    }
                }


            }

            return null;

            
        }//FIN MTD

        internal bool IsDiscountActive(string k)
        {

            string daysText = this.Find(DiscountObject.DaysKey, k)[0].Value;

            DateTime validUntil = DateTime.ParseExact(daysText,"yyyy/MM/dd",CultureInfo.InvariantCulture);

            string weekdays = this.Find(DiscountObject.WeekdaysKey, k)[0].Value;

            string dto;

            DateTime today = System.DateTime.Now;

            dto = string.Concat((int)today.DayOfWeek, ";");// sunday = 0

            int hour_start = int.Parse(this.Find(DiscountObject.HourStartKey, k)[0].Value);
            int hour_end = int.Parse(this.Find(DiscountObject.HourEndKey, k)[0].Value);
            int now = int.Parse(System.DateTime.Now.ToString("HHmm", CultureInfo.InvariantCulture)) ;



            if (now >= hour_start && now < hour_end || (hour_start > hour_end) && (now >= hour_start || now < hour_end))
            {
                if (weekdays.IndexOf(dto) >= 0 && validUntil.CompareTo(DateTime.Today) >= 0)
                {
                    return true;
                }
            }

            return false;

        }//FIN MTD

    }//FIN CLASS


    class PromoObject : DiscountObject
    {
        internal const string PromoObjectTag = "PROMOBJ";

        public PromoObject()
            : base(PromoObject.PromoObjectTag, "Promo")
        {

        }



    }

    class DiscountInfo
    {
        internal decimal Price;
        internal decimal Percent;
        internal string Code;
        internal int Quantity;
        internal int PromoId;

        internal DiscountInfo(string _msg, decimal pct, int q, int promo)
            : this(pct, 0, q, promo)
        {


            this.Code = _msg;
        }


        internal DiscountInfo(decimal _pct, decimal _price, int q, int promo)
        {
            this.Price = _price;
            this.Percent = _pct;
            this.Quantity = q;
            this.PromoId = promo;
        }



    }


    abstract class ComboBase : BraviroObject
    {

        internal const string ComboObjectTag = "COMBOOBJ";
        internal const string ComboLabel = "Combo";


        internal const string ComboPrefix = "COMBO::";



        public ComboBase(string method): base(ComboBase.ComboObjectTag, "Combos", method)

        {

        }

    }


    class ComboMembers : ComboBase
    {

        public ComboMembers()
            : base("_MEMBERS")
        {

        }

        internal List<string> ListComboKeys(string posID, string op_item)
        {
            List<string> rt = new List<string>();

            foreach (string posComb in this.ValidCodes)
            {
                if (IsItemAllowed(posComb, posID))
                {
                    rt.Add(ComboMembers.ComboPrefix + posComb);
                }
            }

            return rt;



        }//FIN MTD




    }//FIN CLASS

    class ComboDetails : ComboBase
    {

        public ComboDetails()
            : base("_DETAILS")
        {

        }


    }

    static class BraviroFileTable
    {

        internal const int MaxNameLength = 24;


        internal static void CreateTable(DbConnection dbConn)
        {




            if (!AppHelpers.TryExecute(dbConn, "CREATE TABLE dbo.SAARCHIVOS_BRAVIRO (Code INT IDENTITY(1,1) PRIMARY KEY, NumeroD varchar(16), Name varchar(120), Owner varchar(36))"))
            {
                AppHelpers.TryExecute(dbConn, "ALTER TABLE dbo.SAARCHIVOS_BRAVIRO ADD Name varchar(120)");
            }

        }

        internal static void DeleteByNumber(DbConnection dbConn, string num)
        {

            AppHelpers.ExecuteQuery(dbConn, "DELETE FROM SAARCHIVOS_BRAVIRO WHERE NumeroD=" + AppHelpers.QuoteSql(num));

        }

        internal static void InsertRecord(string num, string userID)
        {

            PendingQueryCache.Enqueue("INSERT INTO SAARCHIVOS_BRAVIRO (NumeroD, Owner, Name) VALUES ('VAR_CORREL', " + AppHelpers.QuoteSql(num) + ", " + AppHelpers.QuoteSql(userID) + ")", true);

        }

        internal static DataTable SelectByOwner(DbConnection dbConn, string owner)
        {

            return AppHelpers.GetDataTable(dbConn, "SELECT * FROM SAARCHIVOS_BRAVIRO s WITH (NOLOCK) WHERE Owner = " + AppHelpers.QuoteSql(owner) + "ORDER BY Code DESC");

        }

    }//FIN CLASS








}
