/*
 * Sums sales per vendor from document lines and posts the sums to monthly vendor statistics.
 * AddLine is called for each line, keyed by the line's ExtraText. PostTotals then, only for
 * standard-kind documents, queues an insert of the vendor's period row and an update that adds or
 * subtracts the totals. The dictionary is not cleared after posting.
 */
using FenviNia;
using Norletia;
using System.Collections.Generic;
using System.Globalization;

namespace Documents
{
    /// <summary>
    /// registra las ventas de cada vendedor en las estadísticas...
    /// </summary>
    internal class VendorSalesPoster
    {
        internal OrderDocument Document;

        /// <summary>
        /// The key is the line's ExtraText, so lines with the same text are summed together.
        /// VendorTotal holds the rounded amount and the quantity.
        /// </summary>
        internal Dictionary<string, VendorTotal> VendorTotals = new Dictionary<string, VendorTotal>(); // el vendedor, sus ventas y la cantidad que vendió que hay que registrar en estad
        public VendorSalesPoster(OrderDocument _curDoc)
        {
            Document = _curDoc;
        }

        internal void AddLine(DocumentLine det)
        {
            // The first line for a vendor creates zero totals, so the additions below always find
            // an entry.
            if (!VendorTotals.ContainsKey(det.ExtraText))
                VendorTotals.Add(det.ExtraText, new VendorTotal(0, 0));
            VendorTotals[det.ExtraText].Amount += det.GetRoundedAmount(false);
            VendorTotals[det.ExtraText].Count += det.Quantity;
        }

        internal void PostTotals()
        {
            if (Document.IsStandardKind())
            {
                // Code type "A" adds to the statistics; any other code type subtracts the same
                // figures.
                string simbolo = Document.CodeType == "A" ? "+" : "-";
                decimal ventasRounded;
                foreach (string vendedor in VendorTotals.Keys)
                {
                    // The summed amount is scaled by the document's discount factor and rounded to
                    // cents. For example, 200 with a factor of 0.9 posts 180.00.
                    ventasRounded = System.Math.Round(VendorTotals[vendedor].Amount * Document.GetDiscountFactor(), 2);
                    // The period row is inserted before the update so the update has a row to
                    // change. Both statements use invariant culture, so the SQL always gets a '.'
                    // decimal point.
                    PendingQueryCache.Enqueue("INSERT INTO SAEMEC (CodMeca , Periodo) VALUES (" + AppHelpers.QuoteSql(vendedor) + ", YEARMONTH )", false);
                    PendingQueryCache.Enqueue("UPDATE SAEMEC SET MtoVentas=ROUND(MtoVentas" + simbolo + ventasRounded.ToString(CultureInfo.InvariantCulture) + ",2), CntVentas=CntVentas" + simbolo + VendorTotals[vendedor].Count.ToString(CultureInfo.InvariantCulture) + " WHERE (Periodo=YEARMONTH) AND (SAEMEC.CodMeca = " + AppHelpers.QuoteSql(vendedor) + ")", true);
                }
            }
        }
    }
    internal class VendorTotal
    {
        internal decimal Amount;
        internal decimal Count;

        internal VendorTotal(decimal vv, decimal ie)
        {
            Amount = vv;
            Count = ie;
        }

    }
}
