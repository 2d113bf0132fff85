/*
 * Writes a document's per-tax totals into two batched inserts, SATAXVTA for sales and SATAXCXC for
 * receivables; when the document has no taxes, every method returns at once. The constructor drops
 * the receivable builder when the customer is the environment's own customer and the disableCXC
 * flag is set. PostTaxes adds one clause per configured tax whose calculator slot is non-zero.
 * FlushTaxWriters then enqueues the builders.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cynero;
using FenviNia;
using Polimnia;
using Norletia;

namespace App.Invoicing
{
    class TaxJournalWriter
    {
        private QueryBuilder salesTaxes, receivableTaxes;
        private OrderDocument document;

        internal TaxJournalWriter(OrderDocument _curDoc)
        {
            document = _curDoc;
            if (!document.HasTaxes())
            {
                return;
            }
            salesTaxes = new QueryBuilder(SourceKind.Table, "SATAXVTA", "TipoFac,NumeroD='VAR_CORREL',CodSucu='00000',CodTaxs,Monto,MtoTax,TGravable");
            receivableTaxes = new QueryBuilder(SourceKind.Table, "SATAXCXC", "NroPpal=VAR_CXC,CodSucu='00000',CodTaxs,Monto,MtoTax,TGravable");
            if (document.customer == document.environment.Customer && ConfigForm.GetFlag("disableCXC"))
            {
                receivableTaxes = null;
            }
        }

        public void PostTaxes()
        {
            if (!document.HasTaxes())
            {
                return;
            }
            var taxes = document.environment.TaxByCode;
            int slot;
            foreach (var item in taxes)
            {
                // Converts the tax's amount into a slot index shared by taxCalculator.slots and
                // periodCounts. A tax whose slot total is zero writes no clause to either builder.
                slot = AmountRounder.ConvertUnits(item.Value.Amount);
                if (document.taxCalculator.slots[slot] != 0)
                {
                    salesTaxes.BindNull();
                    if (receivableTaxes != null)
                    {
                        receivableTaxes.BindNull();
                    }
                    salesTaxes.SetText("TipoFac", document.codeType);
                    salesTaxes.SetText("CodTaxs", item.Key).SetNumber("Monto", document.taxCalculator.slots[slot]).SetNumber("MtoTax", item.Value.Amount)
                        .SetNumber("TGravable", document.taxCalculator.periodCounts[slot]);
                    if (receivableTaxes != null)
                    {
                        receivableTaxes.SetText("CodTaxs", item.Key).SetNumber("Monto", document.taxCalculator.slots[slot]).SetNumber("MtoTax", item.Value.Amount)
                            .SetNumber("TGravable", document.taxCalculator.periodCounts[slot]);
                    }
                    salesTaxes.AppendClause();
                    if (receivableTaxes != null)
                    {
                        receivableTaxes.AppendClause();
                    }
                }
            }
        }

        public void FlushTaxWriters()
        {
            if (!document.HasTaxes())
            {
                return;
            }
            // Nothing is enqueued while salesTaxes.whereClause is empty. The receivable insert
            // repeats that check, so it is never sent without the sales insert.
            if (salesTaxes.whereClause != "")
            {
                PendingSqlCache.Enqueue(salesTaxes);
            }

            // Receivable taxes are enqueued only for codeType A documents.
            if (document.codeType != "A")
            {
                return;
            }

            if (salesTaxes.whereClause != "" && receivableTaxes != null)
            {
                PendingSqlCache.Enqueue(receivableTaxes);
            }
        }
    }
}
