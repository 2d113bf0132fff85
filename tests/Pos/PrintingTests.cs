extern alias pos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using pos::Cynero;
using pos::Documents;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;

namespace Tests.Pos
{
	// The printing path of a sale: the till hands its document to Cynero.FiscalPrinter, which opens the driver the
	// station's settings choose (Iris.ReportService.OpenPrinter) and prints the invoice through it
	// (ReportService.PrintInvoice). The fiscal printer stand-in keeps what it was sent in its journal.
	public class PrintingTests
	{
		// A row of the program's own table layout (ReferenceData), as InvoiceRecorder binds it before it sets its values.
		private static DataRow Blank(DataTable table)
		{
			DataRow row = table.NewRow();
			foreach (DataColumn column in table.Columns)
				row[column] = column.DataType == typeof(string) ? "" : column.DataType == typeof(DateTime) ? DateTime.Now : Convert.ChangeType(0, column.DataType);
			return row;
		}

		// A cash sale of two coffees at 2.50 with 7% tax, paid with 10, as the till's InvoiceRecorder leaves it to print;
		// the till's reference data (taxes and the printer's tax rates) comes from the host database as it loads it.
		private static OrderDocument Sale()
		{
			ReferenceData environment = new ReferenceData(false);
			using (DbConnection db = Station.Database("printing_tests"))
			{
				foreach (string sql in new[] {
					"INSERT INTO SATAXES (CodTaxs, Descrip, MtoTax, TipoIVA) VALUES ('ITBMS', 'ITBMS', 7, 1)",
					"INSERT INTO SATAXPRD (CodProd, CodTaxs, Monto) VALUES ('CAFE1', 'ITBMS', 7)",
				})
					Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false) && AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
				environment.LoadReferenceTables(db);
			}
			Customer2 customer = new Customer2("CONTADO", "Contado", "000", 0m, false, true, 1, false, "", "", "", "", 0, false);
			AliasEntry seller = new AliasEntry("01", "Ana");
			OrderDocument sale = new OrderDocument(environment, seller, customer, "00000001", "A", "", -1, -1, new List<string>(), "", null);
			sale.DefaultSeries = seller;

			sale.SourceRow = Blank(environment.InvoiceTable);
			sale.SourceRow["Descrip"] = "Contado";
			sale.SourceRow["ID3"] = "000";
			sale.SourceRow["CodVend"] = "01";
			sale.SourceRow["FechaCred"] = "0";
			sale.SourceRow["Monto"] = 5m;
			sale.SourceRow["MtoTax"] = 0.35m;
			sale.SourceRow["MtoTotal"] = 5.35m;
			sale.SourceRow["CancelE"] = 10m;
			sale.SourceRow["Cambio"] = -4.65m;

			sale.SourceTable = ReferenceData.CreateSalesLineTable();
			DataRow line = Blank(sale.SourceTable);
			line["CodItem"] = "CAFE1";
			line["Descrip1"] = "Cafe Con Leche";
			line["Cantidad"] = 2m;
			line["TotalItem"] = 5m;
			line["NroLinea"] = 1;
			sale.SourceTable.Rows.Add(line);
			return sale;
		}

		[Fact]
		public void AFiscalInvoicePrintsThroughTheDriverTheSettingsChoose()
		{
			string journal = Station.New();
			MainForm.WriteConfigPair(MainForm.PrinterNameKey, "TFHKA (PA) 2.0");
			MainForm.WriteConfigPair(MainForm.PrinterPortKey, "COM3");

			Assert.True(FiscalPrinter.PrintInvoice(Sale()), AppHelpers.PendingMessage);

			string printed = File.ReadAllText(Path.Combine(journal, "TFHKA-PA.txt"));
			Assert.Contains("PORT OPEN COM3", printed);
			Assert.Contains("OPEN INVOICE", printed);
			Assert.Contains("ITEM !000000025000002000CAFE1 Cafe Con Leche", printed);
			Assert.Contains("PAYMENT 201", printed);
			Assert.Contains("CLOSE INVOICE #1", printed);
		}
	}
}
