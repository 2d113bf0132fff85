/*
 * Holds reference data for documents: item preparation states, a customer record, and the tax
 * tables and rates read from the database. Customer2 is filled by its constructor and refreshed
 * from the customer table by LoadFromDatabase. ReferenceData.LoadReferenceTables reads the product
 * and service tax tables, rebuilds the static IvaRates list, adds every tax code to TaxRates and
 * then shares that dictionary with Cynero.ReceiptPrinterBase. Its static factory methods return
 * empty DataTables with fixed column names and types for invoices, sales lines and taxes.
 */
using System;
using System.Collections.Generic;

using System.Data.Common;

namespace Documents
{
    // Estado de preparacion de los items

    class ItemStatus : FenviNia.TypedLookupItem<ItemStatus>
    {
        public ItemStatus()
        { }

        /// <summary>
        /// Named lookup instances; DocumentLine.Initialize uses NotRead when no status is given.
        /// </summary>
        internal static ItemStatus NotRead = FenviNia.TypedLookupItem<ItemStatus>.CreateNamed("NOREAD");
        internal static ItemStatus Preparing = FenviNia.TypedLookupItem<ItemStatus>.CreateNamed("PREPARING");
        internal static ItemStatus ReadyToDispatch = FenviNia.TypedLookupItem<ItemStatus>.CreateNamed("TODISPATCH");
    }

    // CTT Info SACLIE : Cliente
    class Customer2 : FenviNia.ServiceHandle
    {
        internal string CustomerCode;

        internal string Name;
        internal string TaxId;

        internal decimal DiscountPercent;
        internal bool IsTaxExempt;

        internal int PriceLevel;
        internal bool HasCredit;

        internal string Phone;
        internal string FullAddress;

        internal string ShortAddress;
        internal string Email;

        internal int CreditDays;
        internal bool HasDiscountCard;

        internal bool IsEnabled;
        internal bool IsBlocked;

        internal decimal Balance;
        internal decimal CreditLimit;

        internal decimal OnAccountPayments;
        internal FenviNia.MemberInfo CustomerTerms;

        // En Constructor se asignan los datos del cliente
        internal Customer2(string _codigo, string _descrip, string _ruc, decimal _descuento, bool _exento, bool _baseTax, int _precio, bool _credito,
            string _direc_short, string _direc_long, string _telef, string _email, int _days_credit, bool _carnetDesc)
        {
            // CreditDays, Balance, CreditLimit and OnAccountPayments stay 0 until
            // LoadFromDatabase; IsEnabled starts true.
            CustomerCode = _codigo;

            Name = _descrip;
            TaxId = _ruc;

            DiscountPercent = _descuento;
            IsTaxExempt = _exento;

            PriceLevel = _precio;
            IsEnabled = true;

            HasCredit = _credito;
            Phone = _telef;

            ShortAddress = _direc_short;
            FullAddress = _direc_long;

            Email = _email;
            HasDiscountCard = _carnetDesc;
        }

        internal Customer2 CreateCopy()
        {
            // The copy keeps the identity, tax, price level, credit and contact fields. Account
            // amounts, CreditDays and CustomerTerms start fresh, and HasDiscountCard is false.
            return new Customer2(CustomerCode, Name, TaxId, DiscountPercent, IsTaxExempt, IsEnabled, PriceLevel, HasCredit, ShortAddress, FullAddress, Phone, Email, 0, false);
        }

        // Obtener información de cuenta del cliente
        internal void LoadFromDatabase()
        {
            // Without a connection the customer is left unchanged.
            DbConnection n_obj_Conexion = FenviNia.AppHelpers.GetSqlConnection();
            if (n_obj_Conexion == null)
            {
                return;
            }

            System.Data.DataRow n_obj_Fila = FenviNia.AppHelpers.GetFirstRow(n_obj_Conexion, "SELECT s.PagosA, s.Saldo, s.LimiteCred, s.Email, s.Descrip, (s.Direc1 + s.Direc2) as Direc, s.DirDomicilio, s.CarnetDescuento, s.DiasCred  FROM SACLIE s WITH (NOLOCK) WHERE Activo = 1 AND CodClie=" + FenviNia.AppHelpers.QuoteSql(this.CustomerCode));
            // The three amounts are zeroed before the row is checked. A customer with no active
            // row therefore ends with zero balance, limit and payments but keeps its name and
            // contact fields.
            this.Balance = 0;
            this.CreditLimit = 0;
            this.OnAccountPayments = 0;

            if (n_obj_Fila != null)
            {
                // When a row is found, the name, email, addresses and CreditDays are also
                // overwritten from it; Direc is the two address columns joined in SQL.
                this.CreditLimit = (decimal)n_obj_Fila["LimiteCred"];
                this.Balance = (decimal)n_obj_Fila["Saldo"];
                this.OnAccountPayments = (decimal)n_obj_Fila["PagosA"];

                this.Name = n_obj_Fila["Descrip"].ToString();
                this.Email = n_obj_Fila["Email"].ToString();
                this.ShortAddress = n_obj_Fila["Direc"].ToString();
                this.FullAddress = n_obj_Fila["DirDomicilio"].ToString();
                this.CreditDays = (int)n_obj_Fila["DiasCred"];
            }

            n_obj_Conexion.Close();
        }
    }

    // Hidden Info
    internal class ReferenceData
    {
        internal DocumentProcessor Company;
        // Tabla Auxiliar de impuestos por producto
        internal System.Data.DataTable ProductTaxes;
        // Tabla Auxiliar de impuestos por servicio
        internal System.Data.DataTable ServiceTaxes;

        internal AliasEntry Terminal;

        internal Customer2 CurrentCustomer;

        internal CustomerCache ActiveWorkflow;
        internal Dictionary<string, string> Translations;

        internal bool BraviroExtensionsEnabled;
        internal bool IsLoaded;

        // Cargando Datos Directos de la Base De Datos
        internal void LoadReferenceTables(DbConnection n_obj_Conexion)
        {
            // Both tables expose Code and Tax columns, the same shape CreateTaxTable builds.
            ProductTaxes = FenviNia.AppHelpers.GetDataTable(n_obj_Conexion, "SELECT s.CodProd as Code, s.Monto as Tax FROM SATAXPRD s WITH (NOLOCK)");
            ServiceTaxes = FenviNia.AppHelpers.GetDataTable(n_obj_Conexion, "SELECT s.CodServ as Code, s.Monto as Tax FROM SATAXSRV s WITH (NOLOCK)");

            LoadVatRates(n_obj_Conexion);

            System.Data.DataTable Palbi = FenviNia.AppHelpers.GetDataTable(n_obj_Conexion, "SELECT s.MtoTax, s.Descrip, s.CodTaxs, s.TipoIVA FROM SATAXES s  WITH (NOLOCK)");
            for (int i = 0; i < Palbi.Rows.Count; i++)
            {
                string code = Palbi.Rows[i]["CodTaxs"].ToString();
                decimal mtoTax = (decimal)Palbi.Rows[i]["MtoTax"];

                // Dictionary.Add throws on a repeated key, so duplicate CodTaxs values, or a
                // second load into the same instance, raise an exception.
                TaxRates.Add(code, new FenviNia.LineAmount(
                        Palbi.Rows[i]["Descrip"].ToString(),
                        mtoTax));
            }

            // Rates are published only after TaxRates is complete.
            PublishTaxRates();
        }

        /// <summary>
        /// IvaRates ends with six entries indexed by TipoIVA. Index 0 is 0, and 1 to 5 each hold
        /// the first nonzero MtoTax returned for that type, truncated to a whole number, or -1 when
        /// there is none. Example: 16.5 is stored as 16.
        /// </summary>
        internal static void LoadVatRates(DbConnection n_obj_Conexion)
        {
            IvaRates.Clear();
            IvaRates.Add(0);
            for (int i = 1; i < 6; i++)
            {
                System.Data.DataRow row = FenviNia.AppHelpers.GetFirstRow(n_obj_Conexion, "SELECT s.MtoTax FROM SATAXES s  WITH (NOLOCK) WHERE s.MtoTax <> 0 AND s.TipoIVA = " + i);

                if (row != null)
                {
                    IvaRates.Add((decimal)(int)((decimal)row["MtoTax"]));
                }
                else
                {
                    IvaRates.Add(-1);
                }
            }
        }

        private void PublishTaxRates()
        {
            // The printer base receives a reference to this same dictionary, so the ELEC entry
            // added for Venezuela also appears in this instance's TaxRates.
            Cynero.ReceiptPrinterBase.TaxRates = this.TaxRates;
            if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Venezuela)
            {
                Cynero.ReceiptPrinterBase.TaxRates.Add("ELEC", new FenviNia.LineAmount("Especial", 10));
            }
        }

        internal Dictionary<string, FenviNia.LineAmount> TaxRates = new Dictionary<string, FenviNia.LineAmount>();
        internal LogWriter Payments = new LogWriter();
        /// <summary>
        /// Each instance starts with an empty invoice table schema.
        /// </summary>
        internal System.Data.DataTable InvoiceTable = CreateInvoiceTable();

        public ReferenceData(bool _braviroExtensions)
        {
            BraviroExtensionsEnabled = _braviroExtensions;
        }

        /// <summary>
        /// Adds each name, in order, as a column of the given type; DataTable rejects a repeated
        /// column name.
        /// </summary>
        private static void AddColumns(System.Data.DataTable n_obj_Tabla, System.Type n_obj_Tipo, params string[] vec_Columnas)
        {
            foreach (string Palbi in vec_Columnas)
            {
                n_obj_Tabla.Columns.Add(Palbi, n_obj_Tipo);
            }
        }

        /// <summary>
        /// Number of decimals DocumentLine uses when rounding amounts.
        /// </summary>
        internal static int DecimalPlaces = 2;

        /// <summary>
        /// Static, so every instance shares it; LoadVatRates rebuilds it.
        /// </summary>
        internal static List<decimal> IvaRates = new List<decimal>();

        /// <summary>
        /// Column groups are added in this order: text, decimal, short, int, date, then the Braviro
        /// text columns; the table starts with no rows.
        /// </summary>
        internal static System.Data.DataTable CreateSalesLineTable()
        {
            System.Data.DataTable Palbi = new System.Data.DataTable();
            AddColumns(Palbi, typeof(string), new string[] { "CodVend", "CodMeca", "BraviroDocID", "Refere", "TipoFac", "ONumero", "OTipo", "CodUbic", "NumeroD", "NroLote", "CodSucu", "CodItem", "Descrip1", "Descrip2", "Descrip3", "Descrip4", "Descrip5", "Descrip6", "Descrip7", "Descrip8", "Descrip9" });
            AddColumns(Palbi, typeof(decimal), new string[] { "MtoTax", "PriceO", "Precio", "Costo", "CantMayor", "ExistAnt", "ExistAntU", "Cantidad", "Descto", "TotalItem" });
            AddColumns(Palbi, typeof(short), new string[] { "Signo", "UsaServ", "EsExento", "EsServ", "DEsComp", "DEsLote", "DEsSeri", "EsUnid" });
            AddColumns(Palbi, typeof(int), new string[] { "NroLinea", "NroLineaC", "NroUnicoL" });
            AddColumns(Palbi, typeof(DateTime), new string[] { "FechaV", "FechaL", "FechaE" });
            AddColumns(Palbi, typeof(string), new string[] { "BraviroMesa", "BraviroComment", "BraviroSeat", "BraviroCPrinter", "BraviroUUID", "BraviroItemState", "BraviroItemCState" });

            return Palbi;
        }

        internal static System.Data.DataTable CreateTaxTable()
        {
            System.Data.DataTable Palbi = new System.Data.DataTable();
            AddColumns(Palbi, typeof(string), new string[] { "Code" });
            AddColumns(Palbi, typeof(decimal), new string[] { "Tax" });

            return Palbi;
        }

        /// <summary>
        /// The empty invoice header has text columns first, then decimal, date and short columns,
        /// in the order listed.
        /// </summary>
        internal static System.Data.DataTable CreateInvoiceTable()
        {
            System.Data.DataTable Palbi = new System.Data.DataTable();

            AddColumns(Palbi,
                typeof(string),
                // Direcciones de Referencia al Documento
                "CodUbic",
                "CodClie",
                "CodEsta",

                "BraviroDocID",

                "BraviroUsaCarnet",
                "NumeroR",

                "ComoID",
                "NumeroD",

                "CodUsua",

                "CodSucu",

                "PymntGroup",
                "refDataPrinter",

                "refFactura",

                "Descrip",
                "ID3",

                "TipoFac",
                "Direc1",

                "Direc2",
                "Telef",

                "OrdenC",
                "FechaCred",

                "CodVend",
                "Notas1",

                "Notas2",
                "Notas3"
            );

            AddColumns(Palbi,
                typeof(decimal),
                "TGravable",
                "TExento",

                "CostoPrd",
                "CostoSrv",

                "MtoTotal",
                "Contado",

                "Credito",
                "TotalPrd",

                "TotalSrv",
                "DesctoP",

                "Descto1",
                "Monto",

                "MtoTax",
                "CancelTips",

                "CancelE",
                "Cambio",

                "CancelT",
                "CancelC",

                "CancelA",
                "CancelD",

                "Cortesia"
                );

            AddColumns(Palbi,
                typeof(DateTime),
                "FechaV",
                "FechaE",

                "FechaT",
                "FechaI",
                "refDate"
                );

            AddColumns(Palbi,
                typeof(short),
                "Signo",
                "Factor",
                "EsCorrel"
                );
            return Palbi;
        }
    }
}
