extern alias pos;
using System;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using SalesScreen = pos::Braviro.SalesScreen;

namespace Tests.Till
{
	// The till's other functions, from its own buttons, keys and dialogs.
	public class TillJobsTests
	{
		// A retail till (standard mode): Ana logs in and opens her shift with a float of 50.
		// Settings (name, value) and rows (SQL) a test adds to the station come first.
		private static SalesScreen Open(DbConnection db, params string[] station)
		{
			for (int i = 0; i < station.Length; i++)
				if (station[i].StartsWith("INSERT "))
					Assert.True(AppHelpers.ExecuteCommand(db, null, station[i], false) && AppHelpers.LastError == "", AppHelpers.LastError);
				else
					MainForm.WriteConfigPair(station[i], station[++i]);
			return Till.Open(db, Tests.Pos.Dialogs.Login("ANA", "1234"), Tests.Pos.Dialogs.Yes, Tests.Pos.Dialogs.Text("50"));
		}

		private static void Click(SalesScreen till, string button, params Action<Form>[] answers)
		{
			using (Tests.Pos.Dialogs.Answer(answers))
				Forms.Field<Button>(till, button).PerformClick();
			Application.DoEvents();
			Till.Settle();
		}

		// A press of one of the till's own buttons (its grids of tiles), with the answers to the dialogs it opens.
		private static void Press(SalesScreen till, string key, params Action<Form>[] answers)
		{
			using (Tests.Pos.Dialogs.Answer(answers))
				Assert.True((bool)Till.Call(till, "PressButtonByName", key), key);
			Application.DoEvents();
			Till.Settle();
		}

		private static string Journal(string device = "TFHKA-PA")
		{
			return File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR"), device + ".txt"));
		}

		// A product scanned into the sale (its code typed and Enter).
		private static void Scan(SalesScreen till, string code)
		{
			Forms.Field<pos::Braviro.LabelTextControl>(till, "InputBox2").ValueText = code;
			Till.Call(till, "OnSearchEnter", null, EventArgs.Empty);
			Application.DoEvents();
		}

		private static dynamic Sale(SalesScreen till)
		{
			return Forms.Field<object>(till, "CurrentSale");
		}

		// CAMBIAR CLIENTE (payment screen) opens the customer form; a customer without a name is refused, one with its name
		// and tax id is created in the host database and becomes the sale's customer.
		[Fact]
		public void ACustomerIsCreatedFromTheTill()
		{
			using (DbConnection db = Till.Station("till_j18", Till.Standard))
			using (SalesScreen till = Open(db))
			{
				Scan(till, "SOPA");
				Click(till, "PaymentPanel");
				bool refused = false;
				Press(till, "ClienteAction", form =>
				{
					Forms.Field<Control>(form, "txtCustomerRuc").Text = "8-123-456";
					Till.Call(form, "BtnOk_Click", null, null);
					refused = AppHelpers.HasPendingMessage && form.Visible;
					Forms.Field<Control>(form, "txtCustomerName").Text = "Rosa Diaz";
					Forms.Field<Control>(form, "txtCustomerPhone").Text = "6000-1234";
					Till.Call(form, "BtnOk_Click", null, null);
				});
				Assert.True(refused);
				Assert.Equal("Rosa Diaz", AppHelpers.GetFirstRow(db, "SELECT Descrip FROM SACLIE WHERE ID3 = '8-123-456'")[0]);
				Assert.Equal("Rosa Diaz", Sale(till).CurrentCustomer.Name);
			}
		}

		// The customer form's search by tax id, which fills in the one customer it finds, and its OK.
		private static Action<Form> Customer(string taxId)
		{
			return form =>
			{
				Forms.Field<Control>(form, "txtCustomerRuc").Text = taxId;
				Till.Call(form, "BtnSearch_Click", null, null);
				Till.Call(form, "BtnOk_Click", null, null);
			};
		}

		// A customer's balance shows and prints; the advance receipt shows what an order on hold leaves to pay; a top-up in cash raises it and prints its receipt.
		[Fact]
		public void ACustomersBalanceShowsAndIsToppedUp()
		{
			using (DbConnection db = Till.Station("till_j19", Till.Standard))
			using (SalesScreen till = Open(db, "INSERT INTO SACLIE (FechaUV, CodClie, Descrip, ID3, Activo, TipoCli, PagosA) VALUES (GETDATE(), 'ROSA', 'Rosa Diaz', '8-123-456', 1, 0, 15)"))
			{
				string shown = null;
				Click(till, "balanceQueryButton", Customer("8-123-456"), form =>
				{
					shown = Forms.Field<Control>(form, "txtMessage").Text + " " + Forms.Field<Control>(form, "txtInput").Text;
					Till.Call(form, "btnOtherOption_Click", null, null);
				});
				Assert.Equal("Saldo de: Rosa Diaz 15.00", shown);
				Assert.Contains("NON-FISCAL TEXT SALDO          :", Journal());

				Click(till, "topUpButton");
				Press(till, "RECARGA::E");
				Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "20";
				Press(till, "NumericBaseDollar", Customer("8-123-456"));
				Assert.Contains("NON-FISCAL TEXT NUEVO MONTO:", Journal());
				Assert.Equal(35m, AppHelpers.GetFirstRow(db, "SELECT PagosA FROM SACLIE WHERE CodClie = 'ROSA'")[0]);

				using (DbConnection host = AppHelpers.GetSqlConnection())
					Assert.True(AppHelpers.ExecuteCommand(host, null, "INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, CodClie, FechaE, MtoTotal) VALUES ('00000', 'P0007', 'E', 'ROSA', GETDATE(), 40)", false), AppHelpers.LastError);
				Click(till, "rechargeQueryButton", Customer("8-123-456"));
				Assert.Contains("NON-FISCAL TEXT SALDO PENDIENTE:        5.00", Journal());
				Assert.Contains("NON-FISCAL TEXT #PEDIDO: P0007", Journal());
			}
		}

		// The customer's second screen (what the till opens when its setting is on) plays the video folder and shows the
		// sale; the till minimises, and its exit, confirmed, closes both.
		[Fact]
		public void TheSecondScreenFollowsTheSaleAndClosesWithTheTill()
		{
			using (DbConnection db = Till.Station("till_j23", Till.Standard))
			using (SalesScreen till = Open(db, "useVideo", "X", "dirImages", Path.GetTempPath()))
			{
				Till.Call(till, "ShowSecondWindow");
				for (int i = 0; i < 50 && till.receiptView == null; i++)
					System.Threading.Thread.Sleep(100);
				Form display = till.receiptView;
				// Mono disables every other window while a modal one runs, of any thread (Windows those of its own thread).
				Assert.False(till.Enabled);
				till.Enabled = true;
				Assert.Equal(Path.GetTempPath(), Forms.Field<dynamic>(display, "hostVideo").URL);
				Scan(till, "SOPA");
				Assert.Contains("Sopa [UND]", (string)Forms.Field<DataGridView>(display, "billGrid").Rows[0].Cells[1].Value);
				// Xvfb has no window manager to iconify a window: the minimise button's handler runs, its state stays.
				Click(till, "minimizeButton");
				// The second screen, a modal window too, is the first the answers meet: it takes none.
				Click(till, "exitButton", form => { }, Tests.Pos.Dialogs.Yes, Tests.Pos.Dialogs.Yes);
				for (int i = 0; i < 50 && till.receiptView != null; i++)
					System.Threading.Thread.Sleep(100);
				Assert.Null(till.receiptView);
				Assert.False(till.Visible);
			}
		}

		// The product buttons of the panel shown: key and place (column, row, page).
		private static string Tiles(SalesScreen till)
		{
			var tiles = new System.Collections.Generic.SortedSet<string>();
			foreach (Control control in Forms.Field<Control>(till, "ActivePanel").Controls)
			{
				dynamic tile = control;
				tiles.Add(tile.Unit + " " + tile.PosX + "," + tile.PosY + "," + tile.Level);
			}
			return string.Join(" ", tiles);
		}

		private static void RightClick(SalesScreen till, string key)
		{
			Control tile = null;
			foreach (Control control in Forms.Field<Control>(till, "ActivePanel").Controls)
				if (((dynamic)control).Unit == key)
					tile = control;
			typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tile, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0) });
			Application.DoEvents();
		}

		// With the move toggle a product button takes another's place, with the hide toggle one goes; the layout is saved as
		// the till closes and is the same when it opens again (on Ana's open shift).
		[Fact]
		public void ProductButtonsMovedAndHiddenStaySo()
		{
			// The layout file is the station's (beside the program): this test starts without one, the others' till too.
			File.Delete(Path.Combine("Info", "BraviroButton.info"));
			using (DbConnection db = Till.Station("till_j22", Till.Standard))
			try
			{
				using (SalesScreen till = Open(db))
				{
					Press(till, "FOLDER::1");
					Assert.Equal("OpenMenu::1 0,0,0 PROD::PAPAS 2,0,0 PROD::SOPA 1,0,0", Tiles(till));
					Forms.Field<CheckBox>(till, "editPriceToggle").Checked = true;
					RightClick(till, "PROD::PAPAS");
					RightClick(till, "PROD::SOPA");
					Assert.Equal("OpenMenu::1 0,0,0 PROD::PAPAS 1,0,0 PROD::SOPA 2,0,0", Tiles(till));
					Forms.Field<CheckBox>(till, "editPriceToggle").Checked = false;
					Forms.Field<CheckBox>(till, "multiSelectToggle").Checked = true;
					RightClick(till, "PROD::SOPA");
					Assert.Equal("OpenMenu::1 0,0,0 PROD::PAPAS 1,0,0", Tiles(till));
					Click(till, "exitButton", Tests.Pos.Dialogs.Yes);
				}
				using (SalesScreen till = Till.Open(AppHelpers.GetSqlConnection(), Tests.Pos.Dialogs.Login("ANA", "1234"), Tests.Pos.Dialogs.Yes))
				{
					Press(till, "FOLDER::1");
					Assert.Equal("OpenMenu::1 0,0,0 PROD::PAPAS 1,0,0", Tiles(till));
				}
			}
			finally
			{
				File.Delete(Path.Combine("Info", "BraviroButton.info"));
			}
		}

		// A sale put on hold under a name leaves the till empty; the held invoices list it, and it comes back.
		[Fact]
		public void AnInvoiceIsPutOnHoldAndRecalled()
		{
			using (DbConnection db = Till.Station("till_j16", Till.Standard))
			using (SalesScreen till = Open(db))
			{
				Scan(till, "SOPA");
				Click(till, "saveInvoiceButton", Tests.Pos.Dialogs.Text("Mesa de Rosa"));
				Assert.Equal(0, Sale(till).Lines.Count);
				Written("SELECT Name FROM SAARCHIVOS_BRAVIRO");
				Click(till, "openArchiveButton");
				Assert.Equal("Mesa de Rosa", ((dynamic)Till.Call(till, "FindButton", "ARCHIVE::1")).NameText);
				Press(till, "ARCHIVE::1");
				Assert.Equal("SOPA", Sale(till).Lines[0].ProductCode);
			}
		}

		// With the host's orders (setting doPedidoSaint), a pending order of the host system (an 'E' document) shows among
		// the orders and comes into the sale with its lines.
		[Fact]
		public void AHostOrderIsPulledIntoTheSale()
		{
			using (DbConnection db = Till.Station("till_j17", Till.Standard))
			using (SalesScreen till = Open(db, "doPedidoSaint", "X",
				"INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, CodClie, FechaE, Monto, MtoTotal) VALUES ('00000', '00000042', 'E', 'CONTADO', GETDATE(), 5, 5)",
				"INSERT INTO SAITEMFAC (CodSucu, NumeroD, TipoFac, NroLinea, CodItem, CodUbic, Descrip1, Precio, Cantidad, TotalItem, FechaE) VALUES ('00000', '00000042', 'E', 1, 'PAPAS', '01', 'Papas Fritas', 2.5, 2, 5, GETDATE())"))
			{
				Click(till, "getOrderButton");
				Assert.StartsWith("00000042\n", ((dynamic)Till.Call(till, "FindButton", "PEDIDO::1")).NameText);
				Press(till, "PEDIDO::1");
				Assert.Equal("PAPAS", Sale(till).Lines[0].ProductCode);
				Assert.Equal(2m, Sale(till).Lines[0].Quantity);
			}
		}

		// A credit note takes the invoice's number, brings its lines back, and prints on the fiscal printer.
		[Fact]
		public void ACreditNoteReturnsAnInvoiceOnTheFiscalPrinter()
		{
			using (DbConnection db = Till.Station("till_j15", Till.Standard))
			using (SalesScreen till = Open(db,
				"INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, CodClie, CodEsta, Signo, FechaE, FechaT, Monto, MtoTotal, Descto1, NumeroF, NumeroP) VALUES ('00000', '00000007', 'A', 'CONTADO', 'CAJA1', 1, GETDATE(), GETDATE(), 5, 5.35, 0, '00000007', 'TFHKA01')",
				"INSERT INTO SAITEMFAC (CodSucu, NumeroD, TipoFac, NroLinea, CodItem, CodUbic, Descrip1, Precio, Cantidad, TotalItem, FechaE) VALUES ('00000', '00000007', 'A', 1, 'SOPA', '01', 'Sopa', 5, 1, 5, GETDATE())"))
			{
				Click(till, "creditNoteButton", Tests.Pos.Dialogs.Text("00000007"));
				Assert.Equal("B", Sale(till).CodeType);
				Assert.Equal("SOPA", Sale(till).Lines[0].ProductCode);
				Click(till, "PaymentPanel");
				Press(till, "Payment0");
				Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "5.35";
				Press(till, "NumericBaseDollar", summary => summary.Close());
				Assert.Contains("HEADER jF00000007", Journal());
				Assert.Contains("ITEM d1000000050000001000SOPA Sopa [UND]", Journal());
				Assert.Contains("CLOSE CREDIT NOTE #1", Journal());
				Assert.Equal(5.35m, Written("SELECT MtoTotal FROM SAFACT WHERE TipoFac = 'B'")[0]);
			}
			// On the Hasar printer the note names its invoice's date, and a line's name longer than 40 characters (a product's
			// 40 and its unit) prints whole.
			using (DbConnection db = Till.Station("till_j15h", Till.Standard))
			using (SalesScreen till = Open(db, "configFPrint", "Hasar",
				"INSERT INTO SAPROD (CodProd, Descrip, Activo, CodInst, Precio1, Precio2, Precio3, Unidad) VALUES ('SOPA2', 'Sopa de la casa con pollo y verduras (L)', 1, 1, 5, 5, 5, 'UND')",
				"INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, CodClie, CodEsta, Signo, FechaE, FechaT, Monto, MtoTotal, Descto1, NumeroF, NumeroP) VALUES ('00000', '00000007', 'A', 'CONTADO', 'CAJA1', 1, '2026-03-05T16:20:00', '2026-03-05T16:20:00', 5, 5, 0, '00000007', 'HASAR01')",
				"INSERT INTO SAITEMFAC (CodSucu, NumeroD, TipoFac, NroLinea, CodItem, CodUbic, Descrip1, Precio, Cantidad, TotalItem, FechaE) VALUES ('00000', '00000007', 'A', 1, 'SOPA2', '01', 'Sopa', 5, 1, 5, GETDATE())"))
			{
				Click(till, "creditNoteButton", Tests.Pos.Dialogs.Text("00000007"));
				Click(till, "PaymentPanel");
				Press(till, "Payment0");
				Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "5";
				Press(till, "NumericBaseDollar", summary => summary.Close());
				string journal = Journal("HASAR");
				Assert.Contains("REF 00000007 HASAR01 05/03/2026", journal);
				Assert.Contains("% Sopa de la casa con pollo y verduras (L) [UND]", journal);
			}
		}

		// A row the till writes to the host database from its queue (after printing), waited for.
		private static System.Data.DataRow Written(string sql)
		{
			System.Data.DataRow row = null;
			for (int i = 0; i < 50 && row == null; i++, Application.DoEvents(), System.Threading.Thread.Sleep(100))
				using (DbConnection host = AppHelpers.GetSqlConnection())
					row = AppHelpers.GetFirstRow(host, sql);
			Assert.True(row != null, sql);
			return row;
		}

		private static void Key(SalesScreen till, Keys key, params Action<Form>[] answers)
		{
			using (Tests.Pos.Dialogs.Answer(answers))
				typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(till, new object[] { new KeyEventArgs(key) });
			Application.DoEvents();
		}

		// On the payment screen a global discount above the user's limit (Ana's 25 %) is refused, one within it taken; F7
		// makes the sale a quote, written with its discount.
		[Fact]
		public void AGlobalDiscountAndAQuote()
		{
			using (DbConnection db = Till.Station("till_j14", Till.Standard))
			using (SalesScreen till = Open(db))
			{
				Scan(till, "SOPA");
				Click(till, "PaymentPanel");
				Press(till, "PaymentDescuento");
				Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "30";
				Press(till, "NumericBasePercent");
				Assert.StartsWith("Descuento no puede ser mayor de 25 %", AppHelpers.PendingMessage);
				Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "10";
				Press(till, "NumericBasePercent");
				Assert.Equal(10m, Sale(till).DiscountPercent);
				Key(till, Keys.F7);
				Assert.Equal(4.82m, Written("SELECT MtoTotal FROM SAFACT WHERE TipoFac = 'F'")[0]);
				Assert.Equal(0, Sale(till).Lines.Count);
			}
		}

		// From the payment screen F6 keeps the sale as an order, NOTA DE ENTREGA (with the delivery note on the fiscal
		// printer) and CORTESÍA print and write their documents.
		[Fact]
		public void AnOrderADeliveryNoteAndACourtesy()
		{
			using (DbConnection db = Till.Station("till_j14b", Till.Standard))
			using (SalesScreen till = Open(db, "useNotaEntrega", "X", "useNotaEntregaFiscal", "X"))
			{
				Scan(till, "SOPA");
				Click(till, "PaymentPanel");
				Key(till, Keys.F6);
				Assert.Equal(5.35m, Written("SELECT MtoTotal FROM SAFACT WHERE TipoFac = 'E'")[0]);
				Scan(till, "PAPAS");
				Click(till, "PaymentPanel");
				Press(till, "PaymentEntrega", summary => summary.Close());
				Assert.Equal(2.5m, Written("SELECT MtoTotal FROM SAFACT WHERE TipoFac = 'C'")[0]);
				Assert.Contains("NON-FISCAL TEXT NOTA DE ENTREGA #00000001", Journal());
				Scan(till, "SOPA");
				Click(till, "PaymentPanel");
				Press(till, "PaymentCortesia", summary => summary.Close());
				Assert.Equal(0m, Written("SELECT MtoTotal FROM SAFACT WHERE TipoFac = 'A'")[0]);
				Assert.Contains("NON-FISCAL TEXT FACTURA DE CORTESÍA #00000001", Journal());
			}
		}

		// The member card (CARNET) takes the card holder's discount and pays the sale from the card's balance.
		[Fact]
		public void AMemberCardPaysWithItsDiscount()
		{
			using (DbConnection db = Till.Station("till_j14c", Till.Standard))
			using (SalesScreen till = Open(db, "useCarnet", "X", "desCarnet", "10"))
			using (DbConnection host = AppHelpers.GetSqlConnection())
			{
				// The card's column is one the till's first session adds to the host's customers.
				Assert.True(AppHelpers.ExecuteCommand(host, null, "INSERT INTO SACLIE (FechaUV, FechaE, CodClie, Descrip, ID3, Activo, TipoCli, PagosA, CarnetDescuento) VALUES (GETDATE(), GETDATE(), 'ROSA', 'Rosa Diaz', '8-123-456', 1, 0, 15, 1)", false) && AppHelpers.LastError == "", AppHelpers.LastError);
				Scan(till, "SOPA");
				Click(till, "PaymentPanel");
				Press(till, "ClienteActionCarnet", form =>
				{
					Forms.Field<Control>(form, "txtFindClient").Text = "8-123-456";
					Till.Call(form, "BtnSearchSpecial_Click", null, null);
				}, summary => summary.Close());
				System.Data.DataRow invoice = Written("SELECT MtoTotal, CodClie FROM SAFACT WHERE TipoFac = 'A'");
				Assert.Equal(4.82m, invoice[0]);
				Assert.Equal("ROSA", invoice[1]);
				Assert.Contains("TEXT  (CON DESCUENTO: 4.50)", Journal());
				Assert.Contains("CLOSE INVOICE #1", Journal());
			}
		}

		// The drawer opens through the fiscal printer; an expense voucher takes a reason (one too short is refused and asked
		// again) and an amount, and prints with the drawer opened.
		[Fact]
		public void TheDrawerOpensAndAnExpenseVoucherPrints()
		{
			using (DbConnection db = Till.Station("till_j20", Till.Standard))
			using (SalesScreen till = Open(db, "configCierre", "Fiscal"))
			{
				Click(till, "openDrawerButton");
				Assert.Contains("DRAWER OPEN", Journal());
				Click(till, "egressButton", Tests.Pos.Dialogs.Text("hielo"), Tests.Pos.Dialogs.Text("Compra de hielo"));
				Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "12.5";
				Press(till, "NumericBaseDollar");
				Assert.Contains("NON-FISCAL TEXT ASUNTO:         Compra de hielo", Journal());
				Assert.Contains("NON-FISCAL TEXT MONTO EGRESADO:      12.50", Journal());
				Assert.Equal(12.5m, AppHelpers.GetFirstRow(db, "SELECT Value FROM SAEGRESOS_BRAVIRO WHERE Descrip = 'Compra de hielo'")[0]);
			}
		}

		// The price checker shows a product's name, price, tax and total.
		[Fact]
		public void ThePriceCheckerShowsAProductsPriceAndTax()
		{
			using (DbConnection db = Till.Station("till_j21", Till.Standard))
			using (SalesScreen till = Open(db))
			{
				string shown = null;
				Click(till, "priceViewerButton", form =>
				{
					Forms.Field<Control>(form, "txtCodeProduct").Text = "SOPA";
					Till.Call(form, "btnOK_Click", null, null);
					shown = Forms.Field<Control>(form, "txtNameProduct").Text + " " + Forms.Field<Control>(form, "txtPriceProduct").Text + " " + Forms.Field<Control>(form, "txtTaxProduct").Text + " " + Forms.Field<Control>(form, "txtTotalProduct").Text;
					form.Close();
				});
				Assert.Equal("Sopa 5.00 0.35 5.35", shown);
			}
		}
	}
}
