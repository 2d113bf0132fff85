/*
 * Loads one company's working data and prices products for an order. The constructor registers
 * this instance on the ReferenceData, fills the per-product alternate depot map, then builds the
 * serial tracker and product catalog from the same connection and stores the LenCorrel setting in
 * OrderDocument.DefaultKey. ComputePrice looks a code up in the catalog and returns either the
 * available price or -999999 as a "cannot price" value.
 */
using FenviNia;
using System.Data.Common;
using System.Windows.Forms;
using Braviro;

namespace Documents
{
    using Evsalio;
    using Norletia;
    using System.Collections.Generic;
    using System.Data;

    class DocumentProcessor
    {
        internal ProductCatalog Items;
        internal SerialTracker Serials;
        internal ReferenceData Owner;
        internal bool IsRetail;
        internal List<InvoiceLine> ItemLines = new List<InvoiceLine>();
        internal Dictionary<string, string> DepotByProduct = new Dictionary<string, string>();

        public DocumentProcessor(ReferenceData curBraviroOptions, DbConnection cn, bool IsChild, string ubicSerials, int cantidad_dias)
        {
            // Set first so the back-reference exists before ProductCatalog receives this instance;
            // DepotByProduct is likewise filled before the catalog is built.
            curBraviroOptions.Company = this;
            IsRetail = IsChild;
            Owner = curBraviroOptions;

            InitAltDepos(cn);

            Serials = new SerialTracker(cn, ubicSerials);
            Items = new ProductCatalog(cn, this, IsChild, ubicSerials, cantidad_dias, false);

            object mValor = AppHelpers.GetFirstRow(cn, "SELECT  s.ValueInt FROM SACORRELSIS s  WITH (NOLOCK) WHERE FieldName = 'LenCorrel'")["ValueInt"];

            // The unboxing cast needs ValueInt to be a boxed int; a DBNull or any other type
            // throws here.
            OrderDocument.DefaultKey = (int)mValor;
        }

        private void InitAltDepos(DbConnection cn)
        {
            LeeRegDepoAlt(cn);
        }

        private void LeeRegDepoAlt(DbConnection cn)
        {
            DataTable dt = null;
            string sSql = "SELECT s.CodProd, s.NumDeposito FROM SAPROD_01 s WITH (NOLOCK)";
            // With the useAltDepo setting off no query runs and DepotByProduct stays empty.
            if (MainForm.IsSettingEnabled("useAltDepo"))
            {
                dt = AppHelpers.GetDataTable(cn, sSql);

                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string NumDeposito = row["NumDeposito"].ToString();
                        if (NumDeposito != "")
                        {
                            // Rows with an empty depot are skipped; a repeated CodProd makes
                            // Dictionary.Add throw.
                            DepotByProduct.Add(row["CodProd"].ToString(), NumDeposito);
                        }
                    }
                }
            }
        }

        internal decimal ComputePrice(OrderDocument curDoc, string strManualEan, bool esPax)
        {
            InvoiceLine ItemReg = Items.GetProduct(strManualEan, esPax);

            if (ItemReg == null)
            {
                return -999999m;
            }

            if (ItemReg.Note == "Serv")
            {
                return -999999m;
            }

            // For pax lookups each bound component's Product is replaced by a fresh pax lookup of
            // its own code before the price is computed.
            if (esPax && ItemReg.Bindings != null)
            {
                foreach (ProductQuantity pkt in ItemReg.Bindings)
                {
                    pkt.Product = Items.GetProduct(pkt.Product.ProductCode, true);
                }
            }

            bool Is_Update = false;
            decimal dPrice = ItemReg.ComputeAvailable(curDoc, false, out Is_Update, -1);

            // Is_Update set by ComputeAvailable also yields -999999, the same value used for a
            // missing product or a "Serv" note.
            if (Is_Update)
                return -999999m;

            return dPrice;
        }
    }
}
