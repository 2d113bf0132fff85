/*
 * Builds batched INSERT statements for a document's tax rows and line-item rows, and hands them to
 * PendingQueryCache. Both classes follow the same sequence: construct, then accumulate rows with
 * Post or Write, then enqueue with Commit. Rows are added to an InsertStatementBuilder by binding
 * or unbinding it, setting column values, and appending. InvoiceItemWriter also fills a sales-line
 * DataTable that it attaches to the document. It delegates serials, tax export, stock movements
 * and vendor totals to helper writers, whose Record/Write calls run before their
 * Persist/Save/Apply calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cynero;
using FenviNia;

namespace Documents
{
	// Registro de TAXES implicitas
	class TaxPoster
	{
		InsertStatementBuilder salesTaxes,   // SATAXVTA
			receivableTaxes;  // SATAXCXC

		OrderDocument document;

		/// <summary>
		/// For a document that is not of standard kind, both builders stay null. PostTaxes and
		/// CommitTaxes return early on the same test, so they never touch them.
		/// </summary>
		internal TaxPoster(OrderDocument _curDoc)
		{
			this.document = _curDoc;

			// Nada que hacer...
			if (!document.IsStandardKind())
				return;

			// The column spec fixes NumeroD and CodSucu inline. Only the remaining columns are set
			// per row.
			salesTaxes = new InsertStatementBuilder(default(Result), "SATAXVTA", "TipoFac,NumeroD='VAR_CORREL',CodSucu='00000',CodTaxs,Monto,MtoTax,TGravable");

			// Receivable tax rows have no TipoFac column. They are linked through NroPpal instead.
			receivableTaxes = new InsertStatementBuilder(default(Result), "SATAXCXC", "NroPpal=VAR_CXC,CodSucu='00000',CodTaxs,Monto,MtoTax,TGravable");

			// con el cliente por defecto puede desabilitar las cxc
			if (ReferenceEquals(document.CurrentCustomer, document.Context.CurrentCustomer)
				&& Norletia.MainForm.IsSettingEnabled("disableCXC"))
				receivableTaxes = null;
		}

		/// <summary>
		/// Appends one row per tax rate in the context whose computed tax amount is non-zero. Rates
		/// with a zero amount leave no row.
		/// </summary>
		public void PostTaxes()
		{
			if (!document.IsStandardKind())
				return;

			Dictionary<string, LineAmount> curGlo = document.Context.TaxRates;

			foreach (KeyValuePair<string, LineAmount> par in curGlo)
			{
				// Obtien el acumulador de Taxes por tipo de código
				int n = FiscalTotals.ToTenths(par.Value.Amount);

				// Ignora si es 0
				if (document.Calculator.TaxAmounts[n] != 0)
				{
					// Unbind before setting values so that each Append adds a new row, not a row
					// tied to a previous binding.
					salesTaxes.Unbind();
					if (receivableTaxes != null)
						receivableTaxes.Unbind();

					salesTaxes.SetValue("TipoFac", (string)document.CodeType);

					salesTaxes.SetValue("CodTaxs", par.Key).SetValue("Monto", document.Calculator.TaxAmounts[n]).SetValue("MtoTax", par.Value.Amount).SetValue("TGravable", document.Calculator.RawBases[n]);

					// The receivable row mirrors the sales row's amounts and base.
					if (receivableTaxes != null)
						receivableTaxes.SetValue("CodTaxs", par.Key).SetValue("Monto", document.Calculator.TaxAmounts[n]).SetValue("MtoTax", par.Value.Amount).SetValue("TGravable", document.Calculator.RawBases[n]);

					salesTaxes.Append();
					if (receivableTaxes != null)
						receivableTaxes.Append();
				}
			}
		}

		/// <summary>
		/// Enqueues the sales tax rows only if at least one row was appended. Receivable rows are
		/// enqueued only for type "A" documents, and only when sales rows exist and receivables
		/// were not disabled.
		/// </summary>
		public void CommitTaxes()
		{
			if (!document.IsStandardKind())
				return;

			if (salesTaxes.Values != "")
				PendingQueryCache.Enqueue(salesTaxes);

			if (document.CodeType != "A")
				return;

			if (salesTaxes.Values != "" && receivableTaxes != null)
				PendingQueryCache.Enqueue(receivableTaxes);
		}
	}

	// Registro de ITEMS de factura
	class InvoiceItemWriter
	{
		/// <summary>
		/// One multi-row INSERT into SAITEMFAC covering every line and every expanded child line.
		/// </summary>
		InsertStatementBuilder itemStatement;    // SAITEMFAC

		internal OrderDocument currentDoc;
		internal SerialWriter lotRecorder;
		internal DocumentTaxExporter serialRecorder;

		internal StockUpdater inventoryWriter;
		internal VendorSalesPoster componentWriter;

		/// <summary>
		/// Gets one row per line that has no source line. The same table is assigned to the
		/// document as SourceTable.
		/// </summary>
		System.Data.DataTable salesLines;

		/// <summary>
		/// The table column is "Mesa " plus the table id, or the special table name when the id is
		/// 10000 or above. It is empty when there is no table (-1) or the document is not in seated
		/// mode. Child lines get the "**NULL**" marker for the seat and state columns. A line
		/// without its own parent uses its own kind and state; otherwise the parent's are used.
		/// </summary>
		void WriteBraviroColumns(DocumentLine line, bool isChild)
		{
			itemStatement.SetValue("BraviroMesa", currentDoc.TableId == -1 ? "" : (currentDoc.IsSeatedMode() ? ("Mesa " + (currentDoc.TableId >= 10000 ? currentDoc.SpecialTableName : (currentDoc.TableId.ToString()))) : ""));
			itemStatement.SetValue("BraviroComment", line.Components == null ? "" : string.Join("///", line.Components));
			itemStatement.SetValue("BraviroSeat", isChild ? "**NULL**" : (line.ParentLine == null ? line.LineKind.ToString() : line.ParentLine.LineKind.ToString()));
			itemStatement.SetValue("BraviroCPrinter", Iris.ReportService.CenterText(line.Hint, 480));
			itemStatement.SetValue("BraviroItemState", isChild ? "**NULL**" : (line.ParentLine == null ? line.ContextCode : "ST_SLA"));
			itemStatement.SetValue("BraviroItemCState", isChild ? "**NULL**" : (line.ParentLine == null ? line.Status.GetName() : line.ParentLine.Status.GetName()));
			itemStatement.SetValue("BraviroUUID", line.DisplayText);
		}

		/// <summary>
		/// The Braviro columns join the column list only when the context enables Braviro
		/// extensions.
		/// </summary>
		public InvoiceItemWriter(OrderDocument _curDoc)
		{
			this.currentDoc = _curDoc;

			salesLines = ReferenceData.CreateSalesLineTable();
			salesLines.Rows.Clear();

			currentDoc.SourceTable = salesLines;

			this.itemStatement = new InsertStatementBuilder(default(Result), "SAITEMFAC", "CodSucu='00000',BraviroDocID,FechaV,FechaL,Refere,NumeroD='VAR_CORREL',TipoFac,NroLinea,CodItem,CodUbic,OTipo,ONumero,Descrip1,Descrip2,Descrip3,NroLineaC," +
				(currentDoc.Context.BraviroExtensionsEnabled ? "BraviroSeat,BraviroItemState,BraviroItemCState,BraviroCPrinter,BraviroUUID,BraviroComment,BraviroMesa," : "") +
				"ExistAnt,ExistAntU,DEsComp,DEsLote,NroUnicoL,NroLote,EsUnid,DEsSeri,Cantidad,CantMayor,Signo=1,CodVend,TotalItem,Costo,Precio,Descto,EsServ,EsExento,CodMeca,UsaServ,FechaE=GETDATE(),MtoTax,PriceO");

			lotRecorder = new SerialWriter(_curDoc);
			inventoryWriter = new StockUpdater(_curDoc);
			componentWriter = new VendorSalesPoster(_curDoc);
			serialRecorder = new DocumentTaxExporter(_curDoc);
		}

		/// <summary>
		/// Lines are ranked from 1 in document order. The rank feeds NroLinea, both for the line
		/// and for any line whose SourceLine points to it. Serial and tax lines are recorded only
		/// after every item has been written.
		/// </summary>
		public void WriteItems()
		{
			int n = 0;

			foreach (DocumentLine line in currentDoc.Lines)
			{
				n++;
				line.Rank = n;

				WriteItem(line);
			}

			lotRecorder.RecordSerialLines();
			serialRecorder.WriteTaxLines();
		}

		/// <summary>
		/// Helper records are committed first, then the item INSERT, which is skipped when the
		/// document has no lines.
		/// </summary>
		public void CommitItems()
		{
			lotRecorder.PersistSerials();
			serialRecorder.SaveTaxRecord();
			inventoryWriter.ApplyStockMovements();

			if (currentDoc.Lines.Count != 0)
				PendingQueryCache.Enqueue(itemStatement);

			// For a table order with no seat index, the order's CID is replaced with two random
			// letters A–Z, a timestamp and the table id modulo 10000. For example, TableId 10012
			// contributes "12".
			if (currentDoc.TableId != -1 && currentDoc.SeatIndex == -1)
				if (currentDoc.CodeType != "Ö" && currentDoc.CodeType != "Ü")
					PendingQueryCache.Enqueue("UPDATE SAORDENES_BRAVIRO SET CID = " + AppHelpers.QuoteSql(AppHelpers.RandomChars(2, 'A', 'Z') + System.DateTime.Now.ToString("MMddHHssmm") + Math.Abs(currentDoc.TableId) % 10000) + " WHERE Pedido = " + currentDoc.TableId, true);
		}

		public void ClearComponents()
		{
			componentWriter.PostTotals();
		}

		/// <summary>
		/// Writes one SAITEMFAC row for the line, then recurses into its ExpandedLines, so each
		/// parent row comes before its children.
		/// </summary>
		public void WriteItem(DocumentLine line)
		{
			if (line.ExtraText != "")
				componentWriter.AddLine(line);

			bool flag = false;

			DocumentLine par = line;

			// A line with a SourceLine is treated as a child. Its NroLinea, CantMayor, PriceO,
			// MtoTax and exemption values come from the child rules below.
			if (line.SourceLine != null)
			{
				par = line.SourceLine;
				flag = true;
			}

			// The net unit price goes into Precio, and the negated per-unit margin goes into
			// Descto.
			decimal num = line.UnitPrice - line.GetMarginPerUnit();

			System.Data.DataRow dataRow = salesLines.NewRow();

			itemStatement.Bind(dataRow);

			itemStatement.SetValue("BraviroDocID", currentDoc.Observations);
			itemStatement.SetValue("CodUbic", line.GroupName);
			itemStatement.SetValue("NroLineaC", (decimal)line.ChildSequence);
			itemStatement.SetValue("DEsComp", (decimal)(line.ExpandedLines == null ? 0 : 1));
			// A BreakIndex of -1 means no lot. Any other value indexes the product's LotRecords
			// for the unique id and lot number.
			itemStatement.SetValue("DEsLote", (decimal)(line.BreakIndex == -1 ? 0 : 1));
			itemStatement.SetValue("NroUnicoL", (decimal)(line.BreakIndex == -1 ? 0 : line.ProductData.LotRecords[line.BreakIndex].uniqueId));
			itemStatement.SetValue("NroLote", line.BreakIndex == -1 ? "**NULL**" : line.ProductData.LotRecords[line.BreakIndex].lotNumber);
			itemStatement.SetValue("FechaL", line.BreakIndex == -1 ? "**NULL**" : "GETTIME()");
			itemStatement.SetValue("DEsSeri", (decimal)(line.Notes.Count == 0 ? 0 : 1));
			// The origin type and number are set only for type "B" documents on non-child lines.
			// The number is the last DefaultKey characters of ReferenceDocument.
			itemStatement.SetValue("OTipo", currentDoc.CodeType != "B" || flag ? "**NULL**" : "A");
			itemStatement.SetValue("FechaV", currentDoc.CodeType != "B" ? "**NULL**" : "GETTIME()");
			itemStatement.SetValue("ONumero", currentDoc.CodeType != "B" || flag ? "**NULL**" : currentDoc.ReferenceDocument.Substring(currentDoc.ReferenceDocument.Length - OrderDocument.DefaultKey));
			itemStatement.SetValue("TipoFac", currentDoc.CodeType);
			itemStatement.SetValue("EsUnid", line.SellsByUnit ? "1" : "0");

			line.TryReadStoredAmounts(out decimal por, out decimal por2);
			itemStatement.SetValue("ExistAnt", por).SetValue("ExistAntU", por2);

			itemStatement.SetValue("CodItem", line.ProductCode).SetValue("Refere", currentDoc.CodeType != "B" && !flag ? line.ProductCode : "**NULL**");

			// Only the first three chunks are stored. Non-empty DetailLines entries 2 and 3 later
			// overwrite Descrip2 and Descrip3.
			List<string> list = AppHelpers.SplitIntoChunks(line.Description, 40);

			itemStatement.SetValue("Descrip1", list.Count > 0 ? list[0] : "");
			itemStatement.SetValue("Descrip2", list.Count > 1 ? list[1] : "");
			itemStatement.SetValue("Descrip3", list.Count > 2 ? list[2] : "");
			itemStatement.SetValue("Cantidad", line.Quantity).SetValue("CantMayor", flag ? line.SourceLine.Quantity : 1m).SetValue("TotalItem", line.GetRoundedAmount(false));
			itemStatement.SetValue("Costo", line.UnitFactor);
			itemStatement.SetValue("Precio", num);
			line.GetMarginPerUnit();
			itemStatement.SetValue("Descto", -line.GetMarginPerUnit());
			_ = -line.GetMarginPerUnit();
			// A line is marked exempt only when it is not a child and its tax profile is empty.
			itemStatement.SetValue("EsServ", (decimal)(line.LineType == "Serv" ? 1 : 0)).SetValue("EsExento", (decimal)(!line.TaxProfile.IsEmpty() || flag ? 0 : 1)).SetValue("NroLinea", (decimal)par.Rank);
			itemStatement.SetValue("CodMeca", line.ExtraText != "" ? line.ExtraText : "**NULL**");
			itemStatement.SetValue("UsaServ", (decimal)(line.ExtraText != "" ? 1 : 0));
			decimal valor = !flag ? line.OriginalPrice : line.UnitPrice;
			// Tax per unit is price × percent / 100, rounded to 4 places. For example, 10.00 at 16
			// gives 1.6000. Child lines store 0.
			itemStatement.SetValue("PriceO", valor).SetValue("MtoTax", !flag ? Math.Round(line.UnitPrice * (decimal)line.GetTaxPercent() / 100m, 4) : 0m);

			itemStatement.SetValue("CodVend", line.Reference == null ? currentDoc.Series.Key : line.Reference);

			for (int i = 2; i <= 3; i++)
			{
				string value = "";

				if (line.DetailLines != null && line.DetailLines[i] != null)
					value = line.DetailLines[i];

				if (value != "")
					itemStatement.SetValue("Descrip" + i, value);
			}

			// Child rows still get an INSERT row, but they are left out of the sales-line table.
			if (!flag)
				salesLines.Rows.Add(dataRow);

			WriteBraviroColumns(line, flag);
			itemStatement.Append();

			if (line.ExpandedLines != null)
				for (int j = 0; j < line.ExpandedLines.Count; j++)
					WriteItem(line.ExpandedLines[j]);
		}
	}
}
