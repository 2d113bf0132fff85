/*
 * Builds the item-detail part of an invoice. Each order line, and recursively each of its variant
 * lines, becomes one clause of a single batched SAITEMFAC insert. Non-variant lines are also added
 * as rows to a DataTable that the document exposes as its detail table. The constructor creates
 * the query and four helper writers that share the same document. NumberAndPostLines numbers and
 * writes the lines and then asks two helpers to build their own lines. FinishDocument lets the
 * helpers save, enqueues the item insert and may enqueue an update for the order's table, while
 * FlushServices posts the service summaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FenviNia;

namespace App.Invoicing
{
    class ItemInvoiceWriter
    {
        /// <summary>
        /// Collects one clause per written line through AppendClause, and FinishDocument enqueues
        /// it once at the end.
        /// </summary>
        private QueryBuilder itemQuery;

        internal OrderDocument document;

        internal SerialItemSaver taxPoster;
        internal StockWriter stockWriter;
        internal StockUpdater2 serialWriter;
        internal SalesSummaryPoster serviceWriter;
        /// <summary>
        /// Holds rows for non-variant lines only; the constructor assigns this same table object to
        /// document.detailTable, so rows added here are visible through the document.
        /// </summary>
        private DataTable itemTable;

        /// <summary>
        /// Sets the Braviro columns for the line currently bound. The table label is empty when
        /// tableId is -1 or the document is not in config mode; otherwise tableId 12 gives "Mesa
        /// 12", and ids of 10000 or more use specialTableName. Seat and state columns take the
        /// parent's values when the line has a parent, and a variant gets the **NULL** marker
        /// instead.
        /// </summary>
        private void WriteBraviroFields(InvoiceLine line, bool isVariant)
        {
            itemQuery.SetText("BraviroMesa", document.tableId == -1 ? "" : document.IsConfigMode() ? "Mesa " + (document.tableId >= 10000 ? document.specialTableName : document.tableId + "") : "");
            itemQuery.SetText("BraviroComment", line.Segments == null ? "" : string.Join("///", line.Segments));
            itemQuery.SetText("BraviroSeat", isVariant ? "**NULL**" : line.Parent == null ? line.Kind + "" : line.Parent.Kind + "");
            itemQuery.SetText("BraviroCPrinter", Iris.NativeConfig.FitText(line.Reference, 480));
            itemQuery.SetText("BraviroItemState", isVariant ? "**NULL**" : line.Parent == null ? line.Tag : "ST_SLA");
            itemQuery.SetText("BraviroItemCState", isVariant ? "**NULL**" : line.Parent == null ? line.Status.ToCode() : line.Parent.Status.ToCode());
            itemQuery.SetText("BraviroUUID", line.Memo);
        }

        /// <summary>
        /// The schema table is cleared and then shared with the document. The seven Braviro columns
        /// join the column list only when the environment has Braviro enabled. Entries written with
        /// '=' in the list, such as CodSucu='00000', Signo=1 and FechaE=GETDATE(), are given in the
        /// list itself and are not set in WriteLine.
        /// </summary>
        public ItemInvoiceWriter(OrderDocument _curDoc)
        {
            document = _curDoc;
            itemTable = InvoiceData.BuildItemSchema();
            itemTable.Rows.Clear();
            document.detailTable = itemTable;
            itemQuery = new QueryBuilder(SourceKind.Table, "SAITEMFAC", "CodSucu='00000',BraviroDocID,FechaV,FechaL,Refere,NumeroD='VAR_CORREL',TipoFac,NroLinea,CodItem,CodUbic,OTipo,ONumero,Descrip1,Descrip2,Descrip3,NroLineaC," + (document.environment.IsBraviroEnabled ? "BraviroSeat,BraviroItemState,BraviroItemCState,BraviroCPrinter,BraviroUUID,BraviroComment,BraviroMesa," : "") +
                                  "ExistAnt,ExistAntU,DEsComp,DEsLote,NroUnicoL,NroLote,EsUnid,DEsSeri,Cantidad,CantMayor,Signo=1,CodVend,TotalItem,Costo,Precio,Descto,EsServ,EsExento,CodMeca,UsaServ,FechaE=GETDATE(),MtoTax,PriceO");

            taxPoster = new SerialItemSaver(_curDoc);
            serialWriter = new StockUpdater2(_curDoc);
            serviceWriter = new SalesSummaryPoster(_curDoc);
            stockWriter = new StockWriter(_curDoc);
        }

        public void NumberAndPostLines()
        {
            int lineNumber = 0;
            foreach (var line in document.items)
            {
                lineNumber++;
                line.Revision = lineNumber;
                WriteLine(line);
            }

            taxPoster.BuildInvoiceLines();
            stockWriter.WriteTaxLines();
        }

        /// <summary>
        /// The helpers save first. The item insert is enqueued only when there is at least one
        /// item, so an empty document adds no insert.
        /// </summary>
        public void FinishDocument()
        {
            taxPoster.SaveSerialChanges();
            stockWriter.FlushTaxes();
            serialWriter.ApplyStockMovements();
            if (document.items.Count != 0)
            {
                PendingSqlCache.Enqueue(itemQuery);
            }

            // Runs only for an order tied to a table (tableId not -1) with no seat chosen
            // (seatIndex -1), and only for codeType values other than the two excluded.
            if (document.tableId != -1 && document.seatIndex == -1)
            {
                if (document.codeType != "Ö" && document.codeType != "Ü")
                {
                    // The new CID is two random letters A–Z, the current time as MMddHHssmm, and
                    // the absolute tableId modulo 10000; for tableId 10023 the tail is 23.
                    PendingSqlCache.Enqueue("UPDATE SAORDENES_BRAVIRO SET CID = " + AppHelpers.SqlQuote(AppHelpers.GenerateRandomString(2, 'A', 'Z') + System.DateTime.Now.ToString("MMddHHssmm") + (Math.Abs(document.tableId) % 10000)) + " WHERE Pedido = " + document.tableId, true);
                }
            }
        }

        public void FlushServices()
        {
            serviceWriter.PostSummaries();
        }

        /// <summary>
        /// Binds a fresh row, sets every column for one line, appends it as a clause and then
        /// recurses into Variants, so each variant's clause follows its parent's. A line with a
        /// Template is a variant: it takes NroLinea and CantMayor from the template, is left out of
        /// itemTable, and gets zero or the **NULL** marker in several columns.
        /// </summary>
        public void WriteLine(InvoiceLine line)
        {
            // Lines with a Notice also feed the service totals that FlushServices later posts.
            if (line.Notice != "")
            {
                serviceWriter.AccumulateTotals(line);
            }

            bool isVariant = false;
            InvoiceLine owner = line;
            if (line.Template != null)
            {
                owner = line.Template;
                isVariant = true;
            }

            // Precio is BasePrice minus the unit net total, and Descto is that total negated. For
            // example, BasePrice 10 and a unit net total of -2 give Precio 12 and Descto 2.
            decimal price = line.BasePrice - line.GetUnitNetTotal();
            DataRow row = itemTable.NewRow();
            itemQuery.BindRow(row);
            itemQuery.SetText("BraviroDocID", document.phoneNumber);
            itemQuery.SetText("CodUbic", line.Header);
            itemQuery.SetNumber("NroLineaC", line.Sequence);
            itemQuery.SetNumber("DEsComp", line.Variants == null ? 0 : 1);
            itemQuery.SetNumber("DEsLote", line.TierIndex == -1 ? 0 : 1);
            // TierIndex -1 means no batch; otherwise it indexes Record.Batches to get the batch's
            // unique number and batch number.
            itemQuery.SetNumber("NroUnicoL", line.TierIndex == -1 ? 0 : line.Record.Batches[line.TierIndex].UniqueNumber);
            itemQuery.SetText("NroLote", line.TierIndex == -1 ? "**NULL**" : line.Record.Batches[line.TierIndex].BatchNumber);
            itemQuery.SetText("FechaL", line.TierIndex == -1 ? "**NULL**" : "GETTIME()");
            itemQuery.SetNumber("DEsSeri", line.Messages.Count == 0 ? 0 : 1);
            itemQuery.SetText("OTipo", document.codeType != "B" || isVariant ? "**NULL**" : "A");
            itemQuery.SetText("FechaV", document.codeType != "B" ? "**NULL**" : "GETTIME()");
            // For codeType B, ONumero keeps the last OrderDocument.searchMask characters of
            // refDocument, so a mask of 8 on a 12-character reference keeps the final 8.
            // refDocument must be at least that long or Substring throws.
            itemQuery.SetText("ONumero", document.codeType != "B" || isVariant ? "**NULL**" : document.refDocument.Substring(document.refDocument.Length - OrderDocument.searchMask));
            itemQuery.SetText("TipoFac", document.codeType);
            itemQuery.SetText("EsUnid", line.IsByUnit ? "1" : "0");
            line.GetRecordTotals(out decimal existing, out decimal existingUnits);
            itemQuery.SetNumber("ExistAnt", existing).SetNumber("ExistAntU", existingUnits);
            // Refere repeats the item code only for lines that are neither codeType B nor
            // variants.
            itemQuery.SetText("CodItem", line.ItemCode).SetText("Refere", document.codeType != "B" && !isVariant ? line.ItemCode : "**NULL**");
            List<string> descriptionParts = AppHelpers.SplitIntoChunks(line.Description, 40);
            itemQuery.SetText("Descrip1", descriptionParts.Count > 0 ? descriptionParts[0] : "");
            itemQuery.SetText("Descrip2", descriptionParts.Count > 1 ? descriptionParts[1] : "");
            itemQuery.SetText("Descrip3", descriptionParts.Count > 2 ? descriptionParts[2] : "");
            // CantMayor is the template's quantity for a variant and 1 otherwise.
            itemQuery.SetNumber("Cantidad", line.Quantity).SetNumber("CantMayor", isVariant ? line.Template.Quantity : 1).SetNumber("TotalItem", line.GetRoundedMargin(false));
            itemQuery.SetNumber("Costo", line.Measure);
            itemQuery.SetNumber("Precio", price);
            line.GetUnitNetTotal();
            itemQuery.SetNumber("Descto", -line.GetUnitNetTotal());
            // EsExento is 1 only for a non-variant line whose Discount reports exempt.
            itemQuery.SetNumber("EsServ", line.Category == "Serv" ? 1 : 0).SetNumber("EsExento", !line.Discount.IsExempt() || isVariant ? 0 : 1).SetNumber("NroLinea", owner.Revision);
            itemQuery.SetText("CodMeca", line.Notice != "" ? line.Notice : "**NULL**");
            itemQuery.SetNumber("UsaServ", line.Notice != "" ? 1 : 0);

            decimal originalPrice = !isVariant ? line.OriginalPrice : line.BasePrice;
            // MtoTax is BasePrice times the discount percent divided by 100, rounded to 4 places;
            // 12.5 at 16 gives 2. Variants get 0.
            itemQuery.SetNumber("PriceO", originalPrice).SetNumber("MtoTax", !isVariant ? decimal.Round(line.BasePrice * line.GetDiscountPercentValue() / 100, 4) : 0);
            // The seller falls back to the document's seller code when Grouping is null.
            itemQuery.SetText("CodVend", line.Grouping == null ? document.saleInfo.SellerCode : line.Grouping);
            // Replaces the Descrip2 and Descrip3 values set above with TaxCodes[2] and
            // TaxCodes[3], or with empty text when TaxCodes or the entry is null.
            for (int index = 2; index <= 3; index++)
            {
                string text = "";
                if (line.TaxCodes != null && line.TaxCodes[index] != null)
                {
                    text = line.TaxCodes[index];
                }
                itemQuery.SetText("Descrip" + index, text);
            }
            // The row is still bound for the query, but only non-variant lines are kept as
            // detail-table rows.
            if (!isVariant)
            {
                itemTable.Rows.Add(row);
            }

            // The Braviro fields are set before AppendClause so that they land in this line's
            // clause.
            WriteBraviroFields(line, isVariant);
            itemQuery.AppendClause();
            if (line.Variants != null)
            {
                for (int variant = 0; variant < line.Variants.Count; variant++)
                {
                    WriteLine(line.Variants[variant]);
                }
            }
        }
    }
}
