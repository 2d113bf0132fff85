extern alias pos;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using FiscalPrinter = pos::Cynero.FiscalPrinter;
using InvoicePrinter = pos::Documents.InvoicePrinter;
using InvoiceRecorder = pos::Documents.InvoiceRecorder;
using LabelTextControl = pos::Braviro.LabelTextControl;
using OrderDocument = pos::Documents.OrderDocument;
using ProductTile = pos::Braviro.ProductTile;
using SalesScreen = pos::Braviro.SalesScreen;
using WaiterOrderCatalog = pos::Cynero.WaiterOrderCatalog;

namespace Tests.Till
{
	// COMANDAR sends a fast-food order to the kitchen (OnPayClick → CompleteSale →
	// Cynero.OrderTicketPrinter.DispatchOrder). Each new line prints on the kitchen printers the routing sends its product
	// to, through System.Drawing.Printing: the printer "Cocina" is the stand-in CUPS queue of cups-pdf that .ci/run
	// installs, which writes each job as a PDF into $HOME/PDF.
	public class KitchenTests
	{
		// A fast-food station whose kitchen routing sends the soup to the printer Cocina and the fries nowhere; the
		// station's settings as given.
		private static DbConnection Kitchen(string catalog, params string[] settings)
		{
			DbConnection db = Till.Station(catalog, Till.FastFood);
			foreach (string setting in settings)
				MainForm.SetSettingFlag(setting, true);
			WaiterOrderCatalog routing = new WaiterOrderCatalog();
			routing.FindValidItem("Cocina").Value = "ITEM::SOPA;CODE;;";
			routing.Add(WaiterOrderCatalog.OrderCopiesKey, "Cocina", "0");
			routing.Save();
			return db;
		}

		private static void Click(SalesScreen till, params string[] tiles)
		{
			foreach (string tile in tiles)
				((ProductTile)Till.Call(till, "FindButton", tile)).RaiseClick();
		}

		// The tiles clicked in turn, then COMANDAR, waiting for the printing it starts.
		private static void Send(SalesScreen till, params string[] tiles)
		{
			Click(till, tiles);
			Forms.Field<Button>(till, "PaymentPanel").PerformClick();
			for (int i = 0; i < 100 && InvoicePrinter.isPrinting; i++)
				Thread.Sleep(100);
		}

		private static string[] Rows(DbConnection db, string sql)
		{
			return AppHelpers.GetDataTable(db, sql).Rows.Cast<DataRow>().Select(row => string.Join(" ", row.ItemArray)).ToArray();
		}

		// The kitchen ticket shows the dish routed to it, and with sendPegasus the order is written as an 'Ö' document,
		// which the kitchen monitor reads, beside the order itself ('E'); each line keeps the printers it went to.
		[Fact]
		public void SendsTheOrderToTheKitchen()
		{
			DateTime since = DateTime.UtcNow.AddSeconds(-1);
			using (DbConnection db = Kitchen("till_kitchen", "sendPegasus"))
			using (SalesScreen till = Till.Open(db))
			{
				Send(till, "MESA::1", "FOLDER::1", "PROD::SOPA", "PROD::PAPAS");
				string ticket = Till.Printed(since, "Sopa");
				Assert.Contains("1 x Sopa", ticket);
				Assert.Contains("CANT.", ticket);
				Assert.DoesNotContain("Papas", ticket);
				Assert.Equal(new[] { "E SOPA Cocina", "E PAPAS ", "Ö SOPA Cocina", "Ö PAPAS " }, Rows(db, "SELECT TipoFac, CodItem, BraviroCPrinter FROM SAITEMFAC ORDER BY TipoFac, NroLinea"));
			}
		}

		// With the host system's report format (saintFmtComanda) each kitchen printer gets its own 'Ü' document of the
		// lines routed to it, printed by prnReports.dll's format "Comanda" on that printer.
		[Fact]
		public void WithTheHostFormatEachKitchenPrinterGetsItsDocument()
		{
			using (DbConnection db = Kitchen("till_kitchen_fmt", "saintFmtComanda"))
			using (SalesScreen till = Till.Open(db))
			{
				Send(till, "MESA::1", "FOLDER::1", "PROD::SOPA", "PROD::PAPAS");
				Assert.Equal(new[] { "Ü SOPA" }, Rows(db, "SELECT TipoFac, CodItem FROM SAITEMFAC WHERE TipoFac <> 'E'"));
				string number = Rows(db, "SELECT NumeroD FROM SAFACT WHERE TipoFac = 'Ü'").Single();
				string journal = Path.Combine(Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR"), "prnReports.txt");
				Assert.Contains("REPORT Comanda TO Printer Cocina COPIES 1 FILTER Tipofac,NumeroD = 'Ü','" + number + "'", File.ReadAllText(journal));
			}
		}

		// A dish removed from an order already sent is voided in the kitchen: its printer gets it marked as void and it
		// is recorded among the voided items.
		[Fact]
		public void ARemovedDishIsVoidedInTheKitchen()
		{
			using (DbConnection db = Kitchen("till_kitchen_void"))
			using (SalesScreen till = Till.Open(db))
			{
				Send(till, "MESA::1", "FOLDER::1", "PROD::SOPA");
				Click(till, "MESA::1");
				Forms.Field<DataGridView>(till, "ItemsGrid").Rows[0].Selected = true;
				Forms.Field<Button>(till, "removeItemButton").PerformClick();
				DateTime since = DateTime.UtcNow.AddSeconds(-1);
				Send(till);
				Assert.Contains("1 x Sopa [UND]\n( ITEM ANULADO )", Till.Printed(since, "ANULADO"));
				Assert.Equal(new[] { "SOPA Sopa [UND] 1 1" }, Rows(db, "SELECT ProdCode, ProdDesc, Mesa, Cantidad FROM SACANCELLEDITEMS_BRAVIRO"));
			}
		}

		// The non-fiscal receipt of a "No Fiscal" station prints through System.Drawing.Printing on the printer its setting
		// usePrinters names (the stand-in queue Caja): a sale of 2.05 soups, recorded and printed as CompleteSale and
		// InvoicePrinter do it, shows its quantity as it is.
		[Fact]
		public void TheReceiptShowsAFractionalQuantity()
		{
			using (DbConnection db = Till.Station("till_kitchen_receipt", Till.FastFood))
			{
				MainForm.WriteConfigPair(MainForm.PrinterNameKey, "No Fiscal");
				MainForm.WriteConfigPair("usePrinters", "Caja");
				using (SalesScreen till = Till.Open(db))
				{
					Click(till, "MESA::1", "FOLDER::1", "PROD::SOPA");
					Forms.Field<DataGridView>(till, "ItemsGrid").Rows[0].Selected = true;
					Forms.Field<Button>(till, "CancelButton").PerformClick();
					Forms.Field<LabelTextControl>(till, "AmountInput").ValueText = "2.05";
					Till.Call(till, "ConfirmAmountEntry", null, null);
					OrderDocument sale = Forms.Field<OrderDocument>(till, "CurrentSale");
					new InvoiceRecorder(sale).BuildRecord(false, "", "");
					DateTime since = DateTime.UtcNow.AddSeconds(-1);
					Assert.True(FiscalPrinter.PrintInvoice(sale), AppHelpers.PendingMessage);
					Assert.Contains("2.05 x 5.00", Till.Printed(since, "Sopa"));
				}
			}
		}
	}
}
