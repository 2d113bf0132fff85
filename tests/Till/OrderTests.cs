extern alias pos;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using Dialogs = Tests.Pos.Dialogs;
using SalesScreen = pos::Braviro.SalesScreen;

namespace Tests.Till
{
	// The till's orders and payments, from its own buttons and keys.
	public class OrderTests
	{
		// A standard (retail) till: the cashier signs in (Ana, PIN 1234) and opens her shift with a float of 50.
		internal static SalesScreen Standard(DbConnection db)
		{
			return Till.Open(db, Dialogs.Login("ANA", "1234"), Dialogs.Yes, Dialogs.Text("50"));
		}

		private static string Journal()
		{
			return File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR"), "TFHKA-PA.txt"));
		}

		// A standard sale of a soup (5.00 plus 7% tax) and fries (2.50) from the category and product buttons, paid with 20
		// in cash on the keypad: the fiscal invoice prints, the summary shows the change of 12.15 and the invoice is in the
		// host database.
		[Fact]
		public void AStandardSaleIsPaidInCashAndPrintedOnTheFiscalPrinter()
		{
			using (DbConnection db = Till.Station("till_standard", Till.Standard))
			using (SalesScreen till = Standard(db))
			{
				Assert.Equal(50m, (decimal)AppHelpers.GetFirstRow(db, "SELECT TotFondo FROM SACIERRESDECAJA_BRAVIRO WHERE State = 'OPEN'")[0]);
				Till.Press(till, "FOLDER::1");
				Till.Press(till, "PROD::SOPA");
				Till.Press(till, "PROD::PAPAS");
				Assert.Equal(new[] { "SOPA\nSopa [UND] | 1 | 5.00 | 0 | 5.00", "PAPAS\nPapas Fritas [UND] | 1 | 2.50 | 0 | 2.50" }, Till.Lines(till));
				Till.Call(till, "OnPayClick", null, null);
				Till.Press(till, "Payment0");
				Till.Press(till, "NumericBase2");
				Till.Press(till, "NumericBase0");
				string change = null;
				Till.Press(till, "NumericBaseDollar", summary => { change = summary.Controls["txtChange"].Text; summary.Close(); });
				Assert.Equal("12.15", change);
				Assert.Contains("ITEM !000000050000001000SOPA Sopa [UND]", Journal());
				Assert.Contains("PAYMENT 201000000002000", Journal());
				Assert.Contains("CLOSE INVOICE #1", Journal());
				Assert.Equal(7.85m, (decimal)Till.Row("SELECT MtoTotal FROM SAFACT WHERE TipoFac = 'A'")[0]);
				Assert.Empty(Till.Lines(till));
			}
		}
	

		// A service given by a server (UsaServ; the host's servers, SAMECA): the till asks which server gave it, and the paid
		// sale adds the service's 5.00 and its unit to that server's sales of the month (SAEMEC).
		[Fact]
		public void AServiceGivenByAServerAddsToTheServersSales()
		{
			using (DbConnection db = Till.Station("till_server_sales", Till.Standard))
			{
				AppHelpers.ExecuteCommand(db, null, "INSERT INTO SASERV (CodServ, Descrip, Activo, CodInst, Precio1, Precio2, Precio3, UsaServ) VALUES ('MASAJE', 'Masaje', 1, 1, 5, 5, 5, 1)", false);
				AppHelpers.ExecuteCommand(db, null, "INSERT INTO SAMECA (CodMeca, Descrip, Activo) VALUES ('01', 'Pedro', 1)", false);
				using (SalesScreen till = Standard(db))
				{
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::MASAJE");
					Till.Press(till, "SERVER::01");
					Till.Call(till, "OnPayClick", null, null);
					Till.Press(till, "Payment0");
					Till.Press(till, "NumericBase1");
					Till.Press(till, "NumericBase0");
					Till.Press(till, "NumericBaseDollar", summary => summary.Close());
					DataRow sales = Till.Row("SELECT MtoVentas, CntVentas FROM SAEMEC WHERE CodMeca = '01'");
					Assert.Equal("5.00 1", sales == null ? "" : ((decimal)sales["MtoVentas"]).ToString("0.00") + " " + ((decimal)sales["CntVentas"]).ToString("0"));
				}
			}
		}

		// The pole display (usePole, poleCom: the stand-in on /dev/ttyUSB1, stubs/PoleDisplay) shows each line added, its
		// description and price, and the sale's TOTAL.
		[Fact]
		public void ThePoleDisplayShowsTheLinesAndTheTotal()
		{
			string pole = "/tmp/serial-stand-in/pole.txt";
			long start = new FileInfo(pole).Length;
			using (DbConnection db = Till.Station("serial_pole", Till.Standard))
			{
				pos::Norletia.MainForm.SetSettingFlag("usePole", true);
				pos::Norletia.MainForm.WriteConfigPair("poleCom", "/dev/ttyUSB1");
				using (SalesScreen till = Standard(db))
				{
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::SOPA");
					Till.Call(till, "OnPayClick", null, null);
					foreach (string key in new[] { "Payment0", "NumericBase1", "NumericBase0" })
						Till.Press(till, key);
					Till.Press(till, "NumericBaseDollar", summary => summary.Close());
				}
			}
			string shown = "";
			for (int i = 0; !shown.Contains("TOTAL\r\n\n5.35") && i < 20; i++, System.Threading.Thread.Sleep(100))
				shown = File.ReadAllText(pole).Substring((int)start);
			Assert.Contains("Sopa [UND]\r\n\n5.00\r\n\n", shown);
			Assert.Contains("TOTAL\r\n\n5.35\r\n\n", shown);
		}

		// A split payment: 3.00 on the Visa card (the card buttons come from the host's cards), the rest in cash with 5.00:
		// both payments reach the fiscal printer and the summary shows the change.
		[Fact]
		public void ASaleIsPaidPartlyByCardAndTheRestInCash()
		{
			using (DbConnection db = Till.Station("till_card", Till.Standard))
			using (SalesScreen till = Standard(db))
			{
				Till.Press(till, "FOLDER::1");
				Till.Press(till, "PROD::SOPA");
				Till.Call(till, "OnPayClick", null, null);
				foreach (string key in new[] { "Payment1", "CARD::VISA", "NumericBase3", "NumericBaseDollar", "Payment0", "NumericBase5" })
					Till.Press(till, key);
				string change = null;
				Till.Press(till, "NumericBaseDollar", summary => { change = summary.Controls["txtChange"].Text; summary.Close(); });
				Assert.Equal("2.65", change);
				Assert.Contains("PAYMENT 201000000000500", Journal());
				Assert.Contains("PAYMENT 205000000000300", Journal());
				// With no prepaid card named (braviroCardName), the till adds no card of its own to the host's.
				Assert.Equal(1, Convert.ToInt32(Till.Row("SELECT COUNT(*) AS Cards FROM SATARJ")["Cards"]));
			}
		}

		// A payment in a foreign currency: the euro at 0.5 to the dollar (the launcher's currency settings); 20 euros in cash
		// pay the 2.68 euros due (5.35 dollars) as 40 dollars, with 34.65 dollars of change.
		[Fact]
		public void ASaleIsPaidInAForeignCurrency()
		{
			using (DbConnection db = Till.Station("till_currency", Till.Standard))
			{
				foreach (string[] setting in new[] { new[] { "currencyMainSymbol", "$" }, new[] { "currencyMain", "USD" }, new[] { "currencyCodeMain", "Euro" }, new[] { "currencyCodeTypes", "EUR" }, new[] { "currencyTasa0", "0.5" } })
					pos::Norletia.MainForm.WriteConfigPair(setting[0], setting[1]);
				using (SalesScreen till = Standard(db))
				{
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::SOPA");
					Till.Call(till, "OnPayClick", null, null);
					Till.Press(till, "Payment0");
					Till.Press(till, "CURRENCY::EUR");
					Assert.Equal("2.68", Forms.Field<Control>(till, "AmountBox").Text);
					Till.Press(till, "NumericBase2");
					Till.Press(till, "NumericBase0");
					string change = null;
					Till.Press(till, "NumericBaseDollar", summary => { change = summary.Controls["txtChange"].Text; summary.Close(); });
					Assert.Equal("34.65", change);
					Assert.Contains("PAYMENT 201000000004000", Journal());
				}
			}
		}

		// Typed into the till's code box and entered (the scanner's Enter).
		private static void Enter(SalesScreen till, string text)
		{
			Forms.Field<pos::Braviro.LabelTextControl>(till, "InputBox2").ValueText = text;
			Click(till, "hiddenScanButton");
		}

		// On a fast-food till: order 1 opened by its number, a dish scanned by its code and a weighed one from a scale label
		// (code at 3 for 5, weight at 8 for 5 with 3 decimals, the launcher's label patterns).
		[Fact]
		public void AFastFoodOrderIsOpenedByNumberAndItsDishesScanned()
		{
			using (DbConnection db = Till.Station("till_fastfood", Till.FastFood))
			using (SalesScreen till = Till.Open(db))
			{
				foreach (string[] setting in new[] { new[] { "valBalanProdInit", "3" }, new[] { "valBalanProdLen", "5" }, new[] { "valBalanMedInit", "8" }, new[] { "valBalanMedLen", "5" }, new[] { "valBalanMedDec", "3" } })
					pos::Norletia.MainForm.WriteConfigPair(setting[0], setting[1]);
				Enter(till, "1");
				Assert.Equal(1, Forms.Field<int>(Forms.Field<object>(till, "CurrentSale"), "TableId"));
				Enter(till, "SOPA");
				Enter(till, "20PAPAS015000");
				Enter(till, "NADA");
				Assert.Equal(new[] { "SOPA\nSopa [UND] | 1 | 5.00 | 0 | 5.00", "PAPAS\nPapas Fritas [UND] | 1.5 | 2.50 | 0 | 3.75" }, Till.Lines(till));
				Assert.Equal("El código NADA no fue encontrado", AppHelpers.PendingMessage);
				Assert.Equal("9.10", Forms.Field<Control>(till, "TotalBox").Text);
			}
		}

		internal static void Select(SalesScreen till, int row)
		{
			DataGridView grid = Forms.Field<DataGridView>(till, "ItemsGrid");
			grid.ClearSelection();
			grid.Rows[row].Selected = true;
			Till.Call(till, "OnRowSelectionChanged", grid, EventArgs.Empty);
			Application.DoEvents();
		}

		internal static void Click(SalesScreen till, string button, params Action<Form>[] answers)
		{
			using (Dialogs.Answer(answers))
				Forms.Field<Button>(till, button).PerformClick();
			Till.Settle();
		}

		// The selected line's quantity typed on the keypad; a line removed; the second price tier; a partial discount above
		// the allowed 25% refused, then one of 1.00; a price typed with its tax; the kitchen comment edited (EDITAR COMANDA)
		// to two lines, then back to one.
		[Fact]
		public void LinesAreEdited()
		{
			using (DbConnection db = Till.Station("till_lines", Till.Standard))
			using (SalesScreen till = Standard(db))
			{
				Till.Press(till, "FOLDER::1");
				Till.Press(till, "PROD::SOPA");
				Till.Press(till, "PROD::PAPAS");
				Select(till, 0);
				Click(till, "CancelButton");
				Till.Press(till, "NumericBase3");
				Till.Press(till, "NumericBaseDollar");
				Assert.Equal("SOPA\nSopa [UND] | 3 | 5.00 | 0 | 15.00", Till.Lines(till)[0]);
				Select(till, 1);
				Click(till, "removeItemButton");
				Assert.Single(Till.Lines(till));
				Select(till, 0);
				Click(till, "DeleteButton");
				Till.Press(till, "ChangePrice2");
				Assert.Equal("SOPA\nSopa [UND] | 3 | 4.50 | 0 | 13.50", Till.Lines(till)[0]);
				foreach (string discount in new[] { "9", "1" })
				{
					Select(till, 0);
					Click(till, "EditButton");
					Till.Press(till, "NumericBase" + discount);
					Till.Press(till, "NumericBaseDollar");
				}
				Assert.Equal("Descuento no puede ser mayor de 25 % o  1.13", AppHelpers.PendingMessage);
				Assert.Equal("SOPA\nSopa [UND] | 3 | 4.50 | 22.22 | 10.50", Till.Lines(till)[0]);
				Select(till, 0);
				Click(till, "TaxPanel");
				Till.Press(till, "NumericBase6");
				Till.Press(till, "NumericBaseDollar");
				Assert.Equal("SOPA\nSopa [UND] | 3 | 5.61 | 0 | 16.83", Till.Lines(till)[0]);
				Assert.Equal("18.01", Forms.Field<Control>(till, "TotalBox").Text);
				foreach (string comment in new[] { "SIN SAL\r\nBIEN CALIENTE", "SIN SAL" })
				{
					Select(till, 0);
					Click(till, "ConfirmButton", form => { Forms.Field<TextBox>(form, "txtComandas").Text = comment; Till.Call(form, "btnOK_Click", null, null); });
				}
				Assert.StartsWith("SOPA\nSopa [UND]\nSIN SAL | 3 |", Till.Lines(till)[0]);
			}
		}

		// A soup sold by the fraction (ExDecimal): 1.5 of them with a partial discount of 0.50 each are 6.75, and the sale
		// 7.22 with the soup's 7% tax, the discount taken once.
		[Fact]
		public void AFractionalLineWithADiscountIsTotalledOnce()
		{
			using (DbConnection db = Till.Station("till_fraction_discount", Till.Standard))
			{
				AppHelpers.ExecuteCommand(db, null, "UPDATE SAPROD SET ExDecimal = 1 WHERE CodProd = 'SOPA'", false);
				using (SalesScreen till = Standard(db))
				{
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::SOPA");
					Select(till, 0);
					Click(till, "CancelButton");
					foreach (string key in new[] { "1", "Dot", "5", "Dollar" })
						Till.Press(till, "NumericBase" + key);
					Select(till, 0);
					Click(till, "EditButton");
					foreach (string key in new[] { "0", "Dot", "5", "Dollar" })
						Till.Press(till, "NumericBase" + key);
					Assert.Equal(new[] { "SOPA\nSopa [UND] | 1.5 | 5.00 | 10 | 6.75" }, Till.Lines(till));
					Assert.Equal("7.22", Forms.Field<Control>(till, "TotalBox").Text);
				}
			}
		}
	}
}
