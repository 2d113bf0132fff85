/*
 * Turns an order document's lines into SQL stock movements queued on PendingQueryCache. Nothing is
 * queued unless the header is configured; the sign is "+" for type B or ticket documents and "-"
 * for all others. Each line is replaced by its expanded parts when it has any, and every part
 * first gets a zero-stock SAEXIS insert; inventoried parts then get purchase (E) updates to
 * committed counters, lot updates in SALOTE, or a call to TR_ADM_UPDATE_EXISTENCIAS, chosen by
 * document type and lot index. Types A and C also lower committed counters for non-stock parts.
 */
using Evsalio;
using FenviNia;
using Braviro;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Documents
{
    class StockUpdater
    {
        internal OrderDocument Header;
        public StockUpdater(OrderDocument _curDoc)
        {
            Header = _curDoc;
        }

        internal void ApplyStockMovements()
        {
            if (!Header.IsConfigured())
                return;

            string SIGN_EXIS = (Header.CodeType == "B" || Header.IsTicketKind()) ? "+" : "-";
            foreach (DocumentLine item in Header.Lines)
            {
                // A line with ExpandedLines is handled only through those parts; the line itself
                // gets no update.
                List<DocumentLine> partItems = new List<DocumentLine>();
                if (item.ExpandedLines != null)
                    partItems.AddRange(item.ExpandedLines);
                else
                    partItems.Add(item);
                
                foreach (DocumentLine part in partItems)
                {
                    // A part that is the line itself uses its own Quantity; a component is scaled
                    // by its parent line, so a line of 3 with a component of 2 gives "6".
                    // Invariant culture keeps the decimal point, as in "1.5".
                    string mCantidad = ((object)part == (object)item ? part.Quantity : item.Quantity * part.Quantity).ToString(CultureInfo.InvariantCulture);
                    // Queued before this part's UPDATEs so they find a SAEXIS row for that product
                    // and location.
                    PendingQueryCache.Enqueue("INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES (" + AppHelpers.QuoteSql(part.ProductCode) + ", " + AppHelpers.QuoteSql(part.GroupName) + ", 0)", false);  // Por si el producto no tiene existencias

                    if (part.IsInventoried)
                    {
                        if (Header.CodeType == "E") // Facturas de Compra
                        {
                            // Parts that carry their own expansion skip the SAEXIS committed
                            // counters.
                            if (part.ExpandedLines == null)
                            {
                                if (part.SellsByUnit)
                                    PendingQueryCache.Enqueue("UPDATE SAEXIS set UnidCom=(UnidCom" + SIGN_EXIS + mCantidad + ") WHERE CodProd=" + AppHelpers.QuoteSql(part.ProductCode) + " AND CodUbic=" + AppHelpers.QuoteSql(part.GroupName), true);
                                else
                                    PendingQueryCache.Enqueue("UPDATE SAEXIS set CantCom=(CantCom" + SIGN_EXIS + mCantidad + ") WHERE CodProd=" + AppHelpers.QuoteSql(part.ProductCode) + " AND CodUbic=" + AppHelpers.QuoteSql(part.GroupName), true);
                            }
                            // SAPROD.Compro changes only for parts with no SourceLine that are not
                            // sold by unit.
                            if (part.SourceLine == null && !part.SellsByUnit)
                            {
                                PendingQueryCache.Enqueue("UPDATE SAPROD set Compro=(Compro" + SIGN_EXIS + mCantidad + ") WHERE CodProd=" + AppHelpers.QuoteSql(part.ProductCode), true);
                            }
                        }
                        else  if (part.BreakIndex != -1) // Comandas y Facturas de Venta y Pedidos, utilizan Existencias de Productos_Lote_Serial
                        {
                            // By-unit lot updates write the absolute quantities held in the
                            // in-memory lot record, while bulk updates apply the signed delta.
                            if (part.SellsByUnit)
                                PendingQueryCache.Enqueue("UPDATE SALOTE set Cantidad=" + part.ProductData.LotRecords[part.BreakIndex].quantity.ToString(CultureInfo.InvariantCulture) + ", CantidadU=" + part.ProductData.LotRecords[part.BreakIndex].unitQuantity.ToString(CultureInfo.InvariantCulture) + "  WHERE NroUnico=" + part.ProductData.LotRecords[part.BreakIndex].uniqueId, true);
                            else
                                PendingQueryCache.Enqueue("UPDATE SALOTE set Cantidad=(Cantidad" + SIGN_EXIS + mCantidad + ") WHERE NroUnico=" + part.ProductData.LotRecords[part.BreakIndex].uniqueId, true);
                        }
                        else  // Comandas y Facturas de Venta y Pedidos, utilizan Existencias normales cuando no tiene Productos_Lote_Serial
                        {
                            string param =  SIGN_EXIS + mCantidad;
                            // Collapses the sign pair so the procedure gets a plain signed number:
                            // "-" with "2" stays "-2", "-" with "-2" becomes "2", and "+" with "3"
                            // becomes "3".
                            param = param.Replace("--", "+").Replace("+-", "-").Replace("++", "").Replace("+", "");
                            PendingQueryCache.Enqueue("EXEC TR_ADM_UPDATE_EXISTENCIAS " + AppHelpers.QuoteSql(part.ProductCode) + ", " + AppHelpers.QuoteSql(part.GroupName) + "," + param + "," + (part.SellsByUnit ? "1" : "0") + "," + AppHelpers.QuoteSql(DateTime.Now.ToString("yyyy-MM-dd")), true);
                        }
                    }
                    // These always subtract, whatever SIGN_EXIS is.
                    if (Header.CodeType == "A" || Header.CodeType == "C")
                    {
                        if (part.IsNonStock)
                        {
                            if (part.SellsByUnit)
                                PendingQueryCache.Enqueue("UPDATE SAEXIS set UnidCom=(UnidCom-" + mCantidad + ") WHERE CodProd=" + AppHelpers.QuoteSql(part.ProductCode) + " AND CodUbic=" + AppHelpers.QuoteSql(part.GroupName), true);
                            else
                            {
                                PendingQueryCache.Enqueue("UPDATE SAEXIS set CantCom=(CantCom-" + mCantidad + ") WHERE CodProd=" + AppHelpers.QuoteSql(part.ProductCode) + " AND CodUbic=" + AppHelpers.QuoteSql(part.GroupName), true);
                                PendingQueryCache.Enqueue("UPDATE SAPROD set Compro=(Compro-" + mCantidad + ") WHERE CodProd=" + AppHelpers.QuoteSql(part.ProductCode), true);
                            }
                        }
                    }
                }
            }
        }
    }
}
