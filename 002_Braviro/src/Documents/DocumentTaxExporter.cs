/*
 * Turns a document's line taxes into SATAXITF rows and queues them. The constructor prepares an
 * insert builder with fixed CodSucu, NumeroD and NroLineaC values. WriteTaxLines appends one row
 * per tax entry of each line, and SaveTaxRecord, called afterwards, hands the builder to
 * PendingQueryCache. For a tax-exempt customer no builder exists, and every method returns at
 * once.
 */
namespace Documents
{
    using System;
    using System.Data.Common;
    using System.Windows.Forms;
    using FenviNia;

    class DocumentTaxExporter
    {
        private InsertStatementBuilder taxBuilder;
        private OrderDocument document;
        internal DocumentTaxExporter(OrderDocument _curDoc) {
			document = _curDoc;
			if(document.CurrentCustomer.IsTaxExempt) {
				return;
			}
			taxBuilder = new InsertStatementBuilder(Result.Insert, "SATAXITF", "CodSucu='00000',TipoFac,NumeroD='VAR_CORREL',NroLinea,NroLineaC=0,CodTaxs,CodItem,Monto,TGravable,MtoTax");
		} 
		public void WriteTaxLines() {
			if(document.CurrentCustomer.IsTaxExempt) {
				return;
			}
			foreach(DocumentLine current in document.Lines) {
				// Ticket-kind documents produce no tax rows.
				if(document.IsTicketKind()) {
					continue;
				}
				foreach(System.Collections.Generic.KeyValuePair<string, decimal> current2 in current.TaxProfile) {
					taxBuilder.Unbind();
					taxBuilder.SetValue("TipoFac", document.CodeType);
					taxBuilder.SetValue("NroLinea", (decimal)current.Rank);
					taxBuilder.SetValue("CodItem", current.ProductCode);
					taxBuilder.SetValue("CodTaxs", current2.Key);
					// Monto is amount × rate × discount factor / 100, rounded to 4 places, so 10,
					// 12 and 0.9 give 1.08. TGravable is the discounted amount, 9.00.
					taxBuilder.SetValue("Monto", Math.Round(current.GetRoundedAmount(false) * current2.Value * document.GetDiscountFactor() / 100m, 4));
					taxBuilder.SetValue("TGravable", Math.Round(current.GetRoundedAmount(false) * document.GetDiscountFactor(), 2)).SetValue("MtoTax", current2.Value);
					taxBuilder.Append();
				}
			}
		}
		public void SaveTaxRecord() {
			if(document.CurrentCustomer.IsTaxExempt) {
				return;
			}
			// Only standard-kind documents with at least one row are queued.
			if(document.IsStandardKind() && taxBuilder.Values != "") {
				PendingQueryCache.Enqueue(taxBuilder);
			}
		}
	}
}
