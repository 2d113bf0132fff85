/*
 * Loads active customers from the SACLIE table into a dictionary of Customer2 objects keyed by
 * customer code. A full load replaces the dictionary; an onlyToday load adds only rows whose
 * FechaE falls on the current day and whose code is not yet cached. Before each insertion, the
 * loop sleeps in 100 ms steps for as long as IsPaused is true. Creating the cache registers it as
 * the given ReferenceData's ActiveWorkflow.
 */
using System.Data;
using System.Collections.Generic;

using FenviNia;

namespace Documents
{
    internal class CustomerCache
    {
        internal void LoadCustomers(System.Data.Common.DbConnection connection, bool onlyToday, int defaultPriceType)
        {
            string code;
            string name;
            string taxId;
            string email;
            bool isSpecialType;
            bool isRegularType;
            bool isCredit;
            int priceType;
            decimal discount;
            string address;
            string homeAddress;

            bool hasDiscountCard;
            string phone;
            int creditDays;

            // onlyToday reuses the existing dictionary, so it relies on an earlier full load
            // having created it.
            if (!onlyToday)
            {
                this.Customers = new System.Collections.Generic.Dictionary<string, Customer2>();
            }
            // The date filter, added only for onlyToday, keeps rows with a nonzero FechaE whose
            // day difference from GETDATE() is 0.
            System.Data.DataTable secDt = FenviNia.AppHelpers.GetDataTable(connection, "SELECT s.CodClie as Code, s.Descrip as Name, s.DiasCred, (s.Direc1 + s.Direc2) as Direc, s.DirDomicilio, s.CarnetDescuento, s.Telef, s.TipoPVP as Precio, s.TipoCli, s.Descto, s.ID3, s.Email, s.Saldo, s.EsCredito FROM SACLIE s WITH (NOLOCK) WHERE s.Activo = 1 " + (onlyToday ? "AND ISNULL(s.FechaE, 0)!=0 AND DATEDIFF(DAY, s.FechaE, GETDATE()) = 0 " : ""));
            // A null or empty result returns at once, so after a full reload the dictionary stays
            // empty.
            if (secDt == null)
            {
                return;
            }
            if (secDt.Rows.Count == 0)
            {
                return;
            }
            foreach (System.Data.DataRow dr in secDt.Rows)
            {
                code = dr["Code"].ToString();
                if (!onlyToday || !this.Customers.ContainsKey(code))
                {
                    name = dr["Name"].ToString();
                    taxId = dr["ID3"].ToString();
                    email = dr["Email"].ToString();
                    // TipoCli 2 or 3 marks the special type and 1 the regular type; unboxing with
                    // (short) requires the column to arrive as a 16-bit value.
                    isSpecialType = (short)dr["TipoCli"] == 2 || (short)dr["TipoCli"] == 3;
                    isRegularType = (short)dr["TipoCli"] == 1;
                    isCredit = dr["EsCredito"].ToString() == "1";
                    priceType = int.Parse(dr["Precio"].ToString());
                    discount = (decimal)dr["Descto"];
                    address = dr["Direc"].ToString();
                    homeAddress = dr["DirDomicilio"].ToString();
                    hasDiscountCard = (short)dr["CarnetDescuento"] == 1;
                    phone = dr["Telef"].ToString();
                    creditDays = (int)dr["DiasCred"];
                    // Price type 0 falls back to the default passed by the caller.
                    if (priceType == 0)
                    {
                        priceType = defaultPriceType;
                    }
                    while (this.IsPaused)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    this.Customers.Add(code, new Customer2(code, name, taxId, discount, isSpecialType, isRegularType, priceType, isCredit, address, homeAddress, phone, email, creditDays, hasDiscountCard));
                }
            }
        }

        internal System.Collections.Generic.Dictionary<string, Customer2> Customers;
        internal bool IsPaused;

        public CustomerCache(ReferenceData data)
        {
            data.ActiveWorkflow = this;
        }

    }
}
