/*
 * Builds tax line inserts for the SATAXITF table from an order document and queues them in
 * PendingSqlCache. The QueryBuilder is created only for customers who are not tax exempt, and both
 * methods check the same flag before touching it. WriteTaxLines appends one clause per entry of
 * each line's Discount dictionary, keyed by tax code, and FlushTaxes queues the builder, so
 * FlushTaxes must be called after WriteTaxLines.
 */
using FenviNia;
using System;
using System.Collections.Generic;
using System.Data.Common;
namespace App.Invoicing
{
    internal class StockWriter
    {
        private FenviNia.QueryBuilder SAITEMIMPU;
        private OrderDocument CabeceraDocumento;
        internal StockWriter(OrderDocument _curDoc)
        {
            CabeceraDocumento = _curDoc;
            if (!CabeceraDocumento.customer.IsTaxExempt)
            {
                // CodSucu, NroLineaC and the VAR_CORREL placeholder for NumeroD are fixed in the
                // template; the other columns are bound per clause.
                SAITEMIMPU = new FenviNia.QueryBuilder(FenviNia.SourceKind.Insert, "SATAXITF", "CodSucu='00000',TipoFac,NumeroD='VAR_CORREL',NroLinea,NroLineaC=0,CodTaxs,CodItem,Monto,TGravable,MtoTax");
            }
        }
        public void WriteTaxLines()
        {
            if (CabeceraDocumento.customer.IsTaxExempt)
            {
                return;
            }
            foreach (InvoiceLine currentLine in CabeceraDocumento.items)
            {
                // blh() does not look at the current line, so when it is true every line is
                // skipped.
                if (CabeceraDocumento.blh())
                {
                    continue;
                }
                foreach (KeyValuePair<string, decimal> currentTax in currentLine.Discount)
                {
                    SAITEMIMPU.BindNull();
                    _ = SAITEMIMPU.SetText("TipoFac", CabeceraDocumento.codeType);
                    _ = SAITEMIMPU.SetNumber("NroLinea", currentLine.Revision);
                    _ = SAITEMIMPU.SetText("CodItem", currentLine.bar);
                    _ = SAITEMIMPU.SetText("CodTaxs", currentTax.Key);
                    // Example: a rounded margin of 200, a tax value of 12 and a discount factor of
                    // 0.9 give Monto = 200*12*0.9/100 = 21.6 and TGravable = 200*0.9 = 180.
                    _ = SAITEMIMPU.SetNumber("Monto", Math.Round(((currentLine.GetRoundedMargin(false) * currentTax.Value) * CabeceraDocumento.GetDiscountFactor()) / 100m, 4));
                    _ = SAITEMIMPU.SetNumber("TGravable", Math.Round(currentLine.GetRoundedMargin(false) * CabeceraDocumento.GetDiscountFactor(), 2)).SetNumber("MtoTax", currentTax.Value);
                    SAITEMIMPU.AppendClause();
                }
            }
        }
        public void FlushTaxes()
        {
            if (CabeceraDocumento.customer.IsTaxExempt)
            {
                return;
            }
            if (CabeceraDocumento.bla() && SAITEMIMPU.whereClause != "")
            {
                PendingSqlCache.Enqueue(SAITEMIMPU);
            }
        }
    }
}
