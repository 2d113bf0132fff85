/*
 * Builds one sales-invoice header row from an OrderDocument and queues it, together with deletes,
 * item, tax, receivable, stock and payment statements, into PendingQueryCache, then hands the
 * document to InvoicePrinter. The constructor prepares a fresh source row and an insert builder.
 * BuildRecord fills them, and CommitInvoice queues everything in a fixed order. BuildRecord must
 * run before CommitInvoice, because CommitInvoice queues the header statement that BuildRecord has
 * filled and appended. Both public save paths run these two steps and then open the viewer, and
 * only SaveAndPrint also saves the orders.
 */
using FenviNia;
using Norletia;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System;
using System.Data.Common;
using Evsalio;
using Iris;

namespace Documents
{
	internal class InvoiceRecorder
	{
		/// <summary>
		/// Insert builder for the SAFACT header; its values are set in BuildRecord and it is queued
		/// last by EnqueueStatement.
		/// </summary>
		private InsertStatementBuilder statement;
		internal OrderDocument Context;
		private InvoiceItemWriter itemWriter;
		private TaxPoster taxPoster;
		private ReceivableWriter receivableWriter;
		
		/// <summary>
		/// Builds and commits the invoice, then saves the orders, passing whether the table is a
		/// delivery table, and finally opens the printer with print on and show off.
		/// </summary>
		internal void SaveAndPrint(bool useNotes, string notes1, string notes2)
		{
			this.BuildRecord(useNotes, notes1, notes2);
			this.CommitInvoice();
			this.Context.SaveOrders(TableMapForm.IsDeliveryTable(this.Context.TableId));
			this.OpenViewer(true, false);
		}
		
		/// <summary>
		/// Clearing InvoiceTable before NewRow gives the document an empty source row. The
		/// CancelTips column is added only if ShowTipPrompt is true now, and BuildRecord sets
		/// CancelTips under the same check, so both calls must return the same answer.
		/// </summary>
		public InvoiceRecorder(OrderDocument document)
		{
			this.Context = document;
			document.Context.InvoiceTable.Clear();
			this.Context.SourceRow = document.Context.InvoiceTable.NewRow();
			this.statement = new InsertStatementBuilder(Result.Insert, "SAFACT", "CodSucu='00000',BraviroDocID,BraviroUsaCarnet,DesctoP,NumeroD='VAR_CORREL',NumeroR,TipoFac,CodEsta,CodUsua='001',EsCorrel=1,Signo,FechaT=GETDATE(),FechaV=GETFUTUREDATE(),Factor=1,CodClie,CodVend,CodUbic,Descrip,ID3,Direc1,Direc2,Telef,OrdenC,Monto,MtoTax,TGravable,TExento,CostoPrd,CostoSrv,ComoID,FechaI=GETDATE(),FechaE=GETDATE(),Notas1,Notas2,Notas3,MtoTotal,Contado,Credito,CancelE,CancelC,CancelA,CancelT,Cambio,Descto1,TotalPrd,Cortesia,TotalSrv" + (MainForm.ShowTipPrompt() ? ",CancelTips" : ""), document.SeatNumber);
			this.itemWriter = new InvoiceItemWriter(this.Context);
			this.taxPoster = new TaxPoster(this.Context);
			this.receivableWriter = new ReceivableWriter(this.Context);
		}
		
		/// <summary>
		/// Recalculates the document and writes its items and taxes before any header value is
		/// read, then fills every header column and appends the row.
		/// </summary>
		public void BuildRecord(bool useNotes, string notes1, string notes2)
		{
			this.Context.Recalculate();
			this.itemWriter.WriteItems();
			this.taxPoster.PostTaxes();
			// CodVend is later read from DefaultSeries.Key, so non-standard kinds, or a missing
			// default, take the current Series here.
			if (!this.Context.IsStandardKind() || this.Context.DefaultSeries == null)
			{
				this.Context.DefaultSeries = this.Context.Series;
			}
			// Values can only be set after the builder is bound to the source row.
			this.statement.Bind(this.Context.SourceRow);
			if (MainForm.ShowTipPrompt())
			{
				this.statement.SetValue("CancelTips", Math.Round(this.Context.TipAmount, 2));
			}
			// The caller's notes are honoured only in seated mode or when notes1 is exactly "0;0".
			// Otherwise Notas1 gets the table label, for example the nameMesas setting plus " 12"
			// for TableId 12. A TableId of -1 or 10000 and above gets the '**NULL**' marker.
			if (this.Context.IsSeatedMode() || notes1 == "0;0")
			{
				if (useNotes)
				{
					this.statement.SetValue("Notas1", notes1);
					this.statement.SetValue("Notas2", notes2);
					// A SeatIndex of 3 gives "Comensal 3", and -1 gives the marker.
					this.statement.SetValue("Notas3", (this.Context.SeatIndex == -1) ? "**NULL**" : ("Comensal " + this.Context.SeatIndex));
				}
				else
				{
					this.statement.SetValue("Notas1", (this.Context.TableId != -1 && this.Context.TableId < 10000) ? (MainForm.ReadConfigValue("nameMesas") + " " + this.Context.TableId) : "**NULL**");
					this.statement.SetValue("Notas2", "**NULL**");
					this.statement.SetValue("Notas3", "**NULL**");
				}
			}
			else
			{
				this.statement.SetValue("Notas1", (this.Context.TableId != -1 && this.Context.TableId < 10000) ? (MainForm.ReadConfigValue("nameMesas") + " " + this.Context.TableId) : "**NULL**");
				this.statement.SetValue("Notas2", "**NULL**");
				this.statement.SetValue("Notas3", "**NULL**");
			}
			// Ecuador issues a special sequence number for codes A and B. With first 100, current
			// -1 and last 150, current starts at 100, Observations becomes the prefix plus the
			// number formatted to six digits, and 101 is stored. With current 151, a message is
			// shown and Observations is left unchanged. A last of -1 means no upper limit, and a
			// first of -1 skips all of this.
			if (Country.GetCurrentCountry() == Country.Ecuador)
			{
				if (this.Context.CodeType == "A" || this.Context.CodeType == "B")
				{
					int current = MainForm.ReadIntSetting(-1, MainForm.SpecCorrelCurrentKey);
					int first = MainForm.ReadIntSetting(-1, MainForm.SpecCorrelFirstKey);
					int last = MainForm.ReadIntSetting(-1, MainForm.SpecCorrelLastKey);
					if (first != -1)
					{
						if (current == -1)
						{
							current = first;
						}
						if (current > last && last != -1)
						{
							AppHelpers.ShowOrDeferMessage("El correlativo especial actual supera el rango asignado", true);
						}
						else
						{
							this.Context.Observations = MainForm.ReadConfigValue(MainForm.SpecCorrelPrefixKey) + ReportService.FormatNumber(current, 6);
							current++;
							MainForm.WriteConfigPair(MainForm.SpecCorrelCurrentKey, "" + current);
							MainForm.ActivateLicense(AppHelpers.PrimaryCode);
						}
					}
				}
			}
			this.statement.SetValue("BraviroDocID", this.Context.Observations);
			this.statement.SetValue("BraviroUsaCarnet", this.Context.UsesCarnet ? 1 : 0);
			// This runs before the Dominican tip is added to BalanceDue, so the customer balance
			// excludes that tip.
			if (this.Context.UsesCarnetBilling())
			{
				this.Context.CurrentCustomer.Balance += this.Context.BalanceDue;
			}
			this.statement.SetValue("OrdenC", "**NULL**");
			this.statement.SetValue("TipoFac", this.Context.CodeType);
			// Code B carries the reference document and a sign of -1. Every other code stores the
			// marker and a sign of 1.
			this.statement.SetValue("NumeroR", (this.Context.CodeType != "B") ? "**NULL**" : this.Context.ReferenceDocument);
			this.statement.SetValue("Signo", (this.Context.CodeType != "B") ? 1 : -1);
			this.statement.SetValue("FechaCred", 0m);
			this.statement.SetValue("DesctoP", this.Context.Credit);
			this.statement.SetValue("CodUbic", MainForm.ReadConfigValue("useUbic")).SetValue("CodEsta", MainForm.ReadConfigValue("useEsta")).SetValue("CodClie", this.Context.CurrentCustomer.CustomerCode).SetValue("ID3", this.Context.CurrentCustomer.TaxId);
			this.statement.SetValue("ComoID", (this.Context.CurrentCustomer.CustomerTerms == null) ? "" : this.Context.CurrentCustomer.CustomerTerms.Notes);
			// The address is split into two 60-character columns. For example, 150 characters give
			// Direc1 characters 0–59 and Direc2 characters 60–119, and the last 30 are dropped. An
			// empty part is stored as the marker.
			string text = this.Context.CurrentCustomer.ShortAddress;
			string text2 = "";
			if (text.Length > 60)
			{
				text2 = text.Substring(60);
				text = text.Substring(0, 60);
			}
			if (text2.Length > 60)
			{
				text2 = text2.Substring(0, 60);
			}
			this.statement.SetValue("Direc1", (text == "") ? "**NULL**" : text);
			this.statement.SetValue("Direc2", (text2 == "") ? "**NULL**" : text2);
			this.statement.SetValue("Telef", this.Context.CurrentCustomer.Phone);
			// The rounded tip, for example 5.256 → 5.26, is added to BalanceDue and to the first
			// non-zero bucket in this order: ChangeDue, CashPayments, VoucherPayments,
			// OtherPayments. If all four are zero, only BalanceDue grows.
			if (MainForm.IsSettingEnabled("askPOSPropina") && Country.GetCurrentCountry() == Country.DominicanRepublic)
			{
				decimal d = Math.Round(this.Context.TipAmount, 2);
				this.Context.BalanceDue += d;
				if (this.Context.ChangeDue != 0m)
				{
					this.Context.ChangeDue += d;
				}
				else if (this.Context.CashPayments != 0m)
				{
					this.Context.CashPayments += d;
				}
				else if (this.Context.VoucherPayments != 0m)
				{
					this.Context.VoucherPayments += d;
				}
				else if (this.Context.OtherPayments != 0m)
				{
					this.Context.OtherPayments += d;
				}
			}
			this.statement.SetValue("Descrip", this.Context.CurrentCustomer.Name);
			this.statement.SetValue("MtoTax", this.Context.RoundingAdjustment);
			this.statement.SetValue("TGravable", this.Context.TaxableBase);
			this.statement.SetValue("TExento", this.Context.NonTaxable);
			this.statement.SetValue("CostoPrd", this.Context.Subtotal);
			this.statement.SetValue("CostoSrv", this.Context.Tax);
			this.statement.SetValue("MtoTotal", this.Context.BalanceDue);
			this.statement.SetValue("Contado", this.Context.NetPaid);
			this.statement.SetValue("Credito", this.Context.CreditBalance);
			this.statement.SetValue("CancelE", this.Context.ChangeDue);
			this.statement.SetValue("CancelC", this.Context.VoucherPayments);
			this.statement.SetValue("CancelA", this.Context.OtherPayments);
			this.statement.SetValue("CancelT", this.Context.CashPayments);
			this.statement.SetValue("Descto1", this.Context.NetTotal);
			this.statement.SetValue("TotalPrd", this.Context.ServiceCharge);
			this.statement.SetValue("TotalSrv", this.Context.Surcharge);
			this.statement.SetValue("Cambio", this.Context.Overpayment);
			this.statement.SetValue("Monto", this.Context.GrossTotal);
			this.statement.SetValue("Cortesia", this.Context.PendingAmount);
			this.statement.SetValue("CodVend", this.Context.DefaultSeries.Key);
			// Adds the filled row to the builder so EnqueueStatement can queue it.
			this.statement.Append();
		}
		
		/// <summary>
		/// Queues deletes of rows left by an earlier save of this document type, together with the
		/// related E rows of merged or loaded orders.
		/// </summary>
		public void DeletePreviousRows()
		{
			PendingQueryCache.Enqueue("DELETE FROM SAFACT WHERE NumeroD = 'VAR_CORREL' AND TipoFac = " + AppHelpers.QuoteSql(this.Context.CodeType), true);
			PendingQueryCache.Enqueue("DELETE FROM SAITEMFAC WHERE NumeroD = 'VAR_CORREL' AND TipoFac = " + AppHelpers.QuoteSql(this.Context.CodeType), true);
			if (this.Context.CodeType == "A")
			{
				// A code-A invoice for a single occupied seat, with a loaded document, adds that
				// document as a pending action with table -1. Its E rows are then deleted, but no
				// SAORDENES_BRAVIRO row is, because the table check below fails.
				if (this.Context.CountOccupiedSeats() == 1 && this.Context.LoadedDocument != "")
				{
					this.Context.PendingActions.Add(new TableInfo(this.Context.LoadedDocument, -1));
				}
			}
			foreach (TableInfo current in this.Context.PendingActions)
			{
				// Entries with an empty StaffCode are skipped entirely.
				if (current.StaffCode != "")
				{
					PendingQueryCache.Enqueue("DELETE FROM SAFACT WHERE NumeroD = " + AppHelpers.QuoteSql(current.StaffCode) + " AND TipoFac = 'E'", true);
					PendingQueryCache.Enqueue("DELETE FROM SAITEMFAC WHERE NumeroD = " + AppHelpers.QuoteSql(current.StaffCode) + " AND TipoFac = 'E'", true);
					if (current.TableNumber != -1)
					{
						PendingQueryCache.Enqueue("DELETE FROM SAORDENES_BRAVIRO WHERE Pedido = " + current.TableNumber, true);
					}
				}
			}
			if (this.Context.IsStandardKind())
			{
				PendingQueryCache.Enqueue("DELETE FROM SATAXITF WHERE NumeroD = 'VAR_CORREL' AND TipoFac = " + AppHelpers.QuoteSql(this.Context.CodeType), true);
			}
			// Whole-table seated invoices also remove E rows matched by the 'Mesa N' text, except
			// for the Ö and Ü codes.
			if (this.Context.IsSeatedMode() && this.Context.IsWholeTable() && this.Context.CodeType != "Ö" && this.Context.CodeType != "Ü")
			{
				PendingQueryCache.Enqueue("DELETE FROM SAFACT WHERE Notas1 = 'Mesa " + this.Context.TableId + "' AND TipoFac = 'E'", true);
				PendingQueryCache.Enqueue("DELETE FROM SAITEMFAC WHERE BraviroMesa = 'Mesa " + this.Context.TableId + "' AND TipoFac = 'E'", true);
			}
		}
		
		public void BeginQuerySet()
		{
			// Queues a marker naming the printer, with a false flag, unlike the statements that
			// follow it.
			PendingQueryCache.Enqueue("START_NEW_QUERY_SET_FOR: " + this.Context.GetPrinterName(), false);
		}
		
		public void CommitInvoice()
		{
			// A closed document queues nothing, although BuildRecord may already have changed the
			// context and the customer balance.
			if (this.Context.IsClosed)
			{
				return;
			}
			// The order matters. The query-set marker comes first so that the following statements
			// follow it, the deletes precede the new inserts, and the header goes last.
			this.receivableWriter.Apply();
			this.BeginQuerySet();
			this.DeletePreviousRows();
			this.itemWriter.CommitItems();
			this.receivableWriter.Submit();
			this.taxPoster.CommitTaxes();
			this.PostStockAndPayments();
			this.EnqueueStatement();
		}
		
		private void EnqueueStatement()
		{
			PendingQueryCache.Enqueue(this.statement);
			// Item components are cleared only after the header has been queued.
			this.itemWriter.ClearComponents();
		}
		
		/// <summary>
		/// Queues stock and date updates for standard kinds, then one SAIPAVTA row for each
		/// qualifying payment.
		/// </summary>
		private void PostStockAndPayments()
		{
			if (this.Context.IsStandardKind())
			{
				if (this.Context.CodeType == "A")
				{
					PendingQueryCache.Enqueue("update saprod set FechaUV=GETDATE() WHERE ISNULL((SELECT SUM(s.NroLinea) from SAITEMFAC s WITH (NOLOCK) where codprod=s.Coditem and s.TipoFac = 'A' AND s.EsServ=0 AND s.NumeroD='VAR_CORREL'),0) <> 0", true);
					PendingQueryCache.Enqueue("update saserv set FechaUV=GETDATE() WHERE ISNULL((SELECT SUM(s.NroLinea) from SAITEMFAC s WITH (NOLOCK) where codserv=s.Coditem and s.TipoFac = 'A' AND s.EsServ=1 AND s.NumeroD='VAR_CORREL'),0) <> 0", true);
				}
				PendingQueryCache.Enqueue("update saprod set existen=isnull((select sum(existen) from saexis WITH (NOLOCK) where saexis.codprod=saprod.codprod),0)", true);
				PendingQueryCache.Enqueue("UPDATE SAVEND set FechaUV=GETDAY() WHERE CodVend = " + AppHelpers.QuoteSql(this.Context.Series.Key), true);
			}
			// A memo adds a payment of HeldAmount and continues even for non-standard kinds.
			// Without a memo, non-standard kinds stop here.
			if (this.Context.Memo != "")
			{
				this.Context.Payments.Add(new ItemTax(ItemStyle.StyleTwo, this.Context.Memo, this.Context.HeldAmount));
			}
			else if (!this.Context.IsStandardKind())
			{
				return;
			}
			using (List<ItemTax>.Enumerator enumerator = this.Context.Payments.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ItemTax current = enumerator.Current;
					if (current.Style == ItemStyle.StyleTwo && current.TaxCode != "BRAVIRO_INTERN")
					{
						// ChangeReturned is subtracted from the payment. If it exceeds the amount,
						// for example 30 against 20, the payment becomes 0 and ChangeReturned
						// becomes 10.
						current.Amount -= this.Context.ChangeReturned;
						if (current.Amount < 0m)
						{
							this.Context.ChangeReturned = -current.Amount;
							current.Amount = 0m;
						}
						// NumeroD is 'VAR_CORREL' without a memo and empty with one.
						// InvariantCulture keeps a dot as the decimal separator in the SQL text.
						PendingQueryCache.Enqueue("INSERT INTO SAIPAVTA (CodSucu,  TipoFac,  NumeroD,              CodPago,         Monto,                  FechaE) VALUES   \t   ('00000',  " + AppHelpers.QuoteSql(this.Context.CodeType) + ", " + ((this.Context.Memo == "") ? "'VAR_CORREL'" : "''") + ", " + AppHelpers.QuoteSql(current.TaxCode) + ", " + current.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", GETDATE() )", true);
					}
				}
			}
		}
		
		internal void OpenViewer(bool print, bool show)
		{
			// The printer is constructed and not kept, so the constructor itself does the printing
			// or showing.
			new InvoicePrinter(this.Context, print, show);
		}
		
		/// <summary>
		/// Same as SaveAndPrint, but it skips saving the orders and shows instead of printing.
		/// </summary>
		internal void SaveAndShow(bool useNotes, string notes1, string notes2)
		{
			this.BuildRecord(useNotes, notes1, notes2);
			this.CommitInvoice();
			this.OpenViewer(false, true);
		}
	}
}
