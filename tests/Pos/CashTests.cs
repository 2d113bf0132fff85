extern alias pos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using BraviroUser = pos::FenviNia.BraviroUser;
using CancelledFactLog = pos::Braviro.CancelledFactLog;
using CashDrawerData = pos::Cynero.CashDrawerData;

namespace Tests.Pos
{
	// The launcher's cash and fiscal panel and its cash close, from MainForm's own handlers, on a station past activation,
	// against the SQL Server stand-in and the fiscal printer stand-in.
	public class CashTests
	{
		// A station past activation: the fiscal printer, station and fiscal cash close its configuration chose, a fresh
		// host database with its salesman, and the user Ana (code ANA, password 1234) with the fiscal panel's permission.
		private static DbConnection Behind(string catalog)
		{
			Station.New();
			MainForm.WriteConfigPair(MainForm.PrinterNameKey, "TFHKA (PA) 2.0");
			MainForm.WriteConfigPair(MainForm.PrinterPortKey, "COM3");
			MainForm.WriteConfigPair("useEsta", "CAJA1");
			MainForm.WriteConfigPair("configCierre", "Fiscal");
			DbConnection db = Station.Database(catalog);
			foreach (string sql in new[] {
				"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('01', 'Ana', 1)",
				"INSERT INTO SAESTA (CodEsta, Descrip) VALUES ('CAJA1', 'Caja')",
			})
				Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false) && AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
			Station.User(db, ":MesaFact:");
			return db;
		}

		// The launcher past validation. Validation (ConnectToServer) passes the licence check and loads the settings
		// (TryLoadConfiguration → ConnectAndLoad), whose GetConnection → OpenDatabaseConnection is licence machinery the
		// stand-ins refuse: the test begins behind it, going on as ConnectAndLoad and ConnectToServer do after it with
		// the connection AppHelpers.OpenConnection opens (LoadSettings, SaveAllSettings(false), EnableMainControls).
		private static MainForm Launcher(DbConnection db)
		{
			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			Assert.False((bool)Call(form, "TryLoadConfiguration"));
			Call(form, "LoadSettings", db);
			form.SaveAllSettings(false);
			Forms.Field<Control>(form, "setupPanel").Visible = false;
			Call(form, "EnableMainControls");
			Application.DoEvents();
			AppHelpers.HasPendingMessage = false;
			AppHelpers.PendingMessage = "";
			return form;
		}

		private static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		// A click on a button, with the answers to the dialogs it opens.
		private static void Click(MainForm form, string button, params Action<Form>[] answers)
		{
			using (Dialogs.Answer(answers))
				Forms.Field<Button>(form, button).PerformClick();
			Application.DoEvents();
		}

		// A click on a grid's row, with the answers to the dialogs it opens.
		private static void ClickRow(MainForm form, string grid, string label, params Action<Form>[] answers)
		{
			DataGridView view = Forms.Field<DataGridView>(form, grid);
			Row(view, label).Selected = true;
			using (Dialogs.Answer(answers))
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { EventArgs.Empty });
			Application.DoEvents();
		}

		private static DataGridViewRow Row(DataGridView grid, string label)
		{
			foreach (DataGridViewRow row in grid.Rows)
				if ((string)row.Cells[0].Value == label)
					return row;
			throw new Xunit.Sdk.XunitException("no row " + label);
		}

		private static string Value(MainForm form, string grid, string label)
		{
			return Convert.ToString(Row(Forms.Field<DataGridView>(form, grid), label).Cells[1].Value);
		}

		// The till's side: the columns and tables its first session adds (SalesScreen.Setup.cs LoadSession), a shift opened
		// with its float, and a cash sale of 20 in it.
		private static void Shift(DbConnection db)
		{
			AppHelpers.TryExecute(db, "ALTER TABLE dbo.SAFACT ADD CancelTips decimal(28,4)");
			CancelledFactLog.CreateTable(db);
			CashDrawerData.OpenDrawer(db, "01", "CAJA1", 50m);
			Assert.True(AppHelpers.ExecuteCommand(db, null, "INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, CodEsta, Signo, FechaE, FechaT, FechaV, Monto, MtoTotal, Contado, CancelE) VALUES ('00000', '00000001', 'A', 'CAJA1', 1, GETDATE(), GETDATE(), GETDATE(), 20, 20, 20, 20)", false) && AppHelpers.LastError == "", AppHelpers.LastError);
		}

		private static string Journal()
		{
			return File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR"), "TFHKA-PA.txt"));
		}

		// The panel opens for a user with MesaFact; X and Z reports, a reprint and the two document buttons reach the fiscal
		// printer the settings choose.
		[Fact]
		public void TheFiscalPanelPrintsReportsReprintsAndCancelsThroughTheFiscalPrinter()
		{
			using (DbConnection db = Behind("cash_panel"))
			using (MainForm form = Launcher(db))
			{
				Click(form, "tablesButton", Dialogs.Login("ANA", "1234"));
				Assert.Equal(0, form.Controls.GetChildIndex(Forms.Field<Control>(form, "tablesPanel")));

				Click(form, "roundedControl8", Dialogs.Yes);
				Assert.Equal("Reporte ha sido Impreso", AppHelpers.PendingMessage);
				Click(form, "roundedControl9", Dialogs.Yes);
				Forms.Field<ComboBox>(form, "paymentTypeCombo").SelectedIndex = 0;
				Forms.Field<TextBox>(form, "reprintNumberBox").Text = "12";
				Click(form, "roundedControl12");
				Assert.Equal("Reimpresión ha sido completada", AppHelpers.PendingMessage);
				Click(form, "roundedControl10");
				Click(form, "roundedControl11");

				string journal = Journal();
				Assert.Contains("X REPORT", journal);
				Assert.Contains("Z REPORT #1", journal);
				Assert.Contains("REPRINT RF0000012", journal);
				Assert.Contains("CANCEL", journal);
				Assert.Contains("DRAWER OPEN", journal);
			}
		}

		// Cash close, view: without an open shift the close says so; with one it shows the denominations and the shift's
		// figures (float, cash sales, what the system expects in the drawer).
		[Fact]
		public void TheCashCloseShowsTheOpenShift()
		{
			using (DbConnection db = Behind("cash_view"))
			using (MainForm form = Launcher(db))
			{
				Click(form, "roundedControl13");
				Assert.Equal("No se ha abierto un turno", AppHelpers.PendingMessage);

				Shift(db);
				Click(form, "roundedControl13");
				Assert.True(0 == form.Controls.GetChildIndex(Forms.Field<Control>(form, "overlayPanel")), AppHelpers.PendingMessage);
				Assert.Equal(12, Forms.Field<DataGridView>(form, "denominationGrid").Rows.Count);
				Assert.Equal("50.00", Value(form, "totalsGrid", "FONDO DE CAJA"));
				Assert.Equal("20.00", Value(form, "totalsGrid", "VENTAS CONTADO"));
				Assert.Equal("70.00", Value(form, "totalsGrid", "CIERRE SISTEMA"));
				Assert.Equal("1", Forms.Field<TextBox>(form, "invoiceCountBox").Text);
			}
		}

		private static object Drawer(DbConnection db, string column)
		{
			DataRow row = AppHelpers.GetFirstRow(db, "SELECT " + column + " FROM SACIERRESDECAJA_BRAVIRO WHERE CodeEsta = 'CAJA1'");
			Assert.True(row != null, AppHelpers.PendingMessage);
			return row[0];
		}

		// Cash close, count: a count of notes fills its line and the cash total, an amount typed for a card total fills the
		// drawer total and the difference against the system; the system's own lines take no input.
		[Fact]
		public void CountingTheDrawerFillsItsTotalAndTheDifference()
		{
			using (DbConnection db = Behind("cash_count"))
			using (MainForm form = Launcher(db))
			{
				Shift(db);
				Click(form, "roundedControl13");
				ClickRow(form, "denominationGrid", "5.00", Dialogs.Text("4"));
				Assert.Equal("20.00", Convert.ToString(Row(Forms.Field<DataGridView>(form, "denominationGrid"), "5.00").Cells[2].Value));
				Assert.Equal("20.00", Value(form, "totalsGrid", "TOT. EFECTIVO"));
				ClickRow(form, "totalsGrid", "TOT. CLAVE", Dialogs.Text("30"));
				ClickRow(form, "totalsGrid", "FONDO DE CAJA", Dialogs.Text("99"));
				Assert.Equal("30.00", Value(form, "totalsGrid", "TOT. CLAVE"));
				Assert.Equal("50.00", Value(form, "totalsGrid", "FONDO DE CAJA"));
				Assert.Equal("50.00", Value(form, "totalsGrid", "TOTAL DE GAVETA"));
				Assert.Equal("-20.00", Value(form, "totalsGrid", "DIFERENCIA"));
			}
		}

		// Cash close, pre-close: the counted close prints on the fiscal printer (configCierre Fiscal) and the
		// shift stays open.
		[Fact]
		public void APreCloseReportsTheCountAndKeepsTheShiftOpen()
		{
			using (DbConnection db = Behind("cash_preclose"))
			using (MainForm form = Launcher(db))
			{
				Shift(db);
				Click(form, "roundedControl13");
				ClickRow(form, "denominationGrid", "5.00", Dialogs.Text("4"));
				Click(form, "roundedControl15");

				string journal = Journal();
				Assert.Contains("NON-FISCAL TEXT CIERRE DE CAJA", journal);
				Assert.Contains("NON-FISCAL TEXT Usuario: 01 Ana", journal);
				Assert.Contains("5.00  |      4 |   20.00 |", journal);
				Assert.Contains("NON-FISCAL CLOSE", journal);
				Assert.Equal("OPEN", Drawer(db, "State"));
			}
		}

		// Cash close, final close: the close prints with its number and closes the shift with the counted figures.
		[Fact]
		public void TheFinalCloseClosesTheShiftWithTheCount()
		{
			using (DbConnection db = Behind("cash_close"))
			using (MainForm form = Launcher(db))
			{
				Shift(db);
				Click(form, "roundedControl13");
				ClickRow(form, "denominationGrid", "5.00", Dialogs.Text("4"));
				Click(form, "roundedControl16");

				Assert.Contains("NON-FISCAL TEXT CIERRE DE CAJA #", Journal());
				Assert.Equal("CLOSED", Drawer(db, "State"));
				Assert.Equal(4m, Drawer(db, "NumBillete5"));
				Assert.Equal(20m, Drawer(db, "TotEfectivo"));
				Assert.Equal(-50m, Drawer(db, "DifGavetaTurno"));
				Assert.Equal(1m, Drawer(db, "TotFacturas"));
			}
		}

		// Cash close, denominations: a list typed in replaces the station's denominations (a new one gets its column in the
		// close table); the defaults button brings the country's list back.
		[Fact]
		public void TheDenominationListIsEditedAndRestored()
		{
			using (DbConnection db = Behind("cash_denominations"))
			using (MainForm form = Launcher(db))
			{
				Shift(db);
				Click(form, "roundedControl13");
				Click(form, "roundedControl17", Dialogs.Text("0.25;1;5;20;100;200"));
				Assert.Equal("Cambios completados", AppHelpers.PendingMessage);
				Click(form, "roundedControl13");
				DataGridView denominations = Forms.Field<DataGridView>(form, "denominationGrid");
				Assert.Equal(6, denominations.Rows.Count);
				Assert.Equal("200.00", denominations.Rows[5].Cells[0].Value);
				Assert.Equal(0m, Drawer(db, "NumBillete200"));

				Click(form, "restoreDefaultsButton");
				Click(form, "roundedControl13");
				Assert.Equal(12, denominations.Rows.Count);
			}
		}
	}

	// A station's outside state for a test: fresh settings and fiscal journal folder; messages deferred.
	internal static class Station
	{
		internal static string New()
		{
			// An earlier station's invoice printer (a thread of its own) ends first: it still writes that station's queue.
			Tests.Till.Till.Settle();
			Collect();
			string folder = Path.Combine(Path.GetTempPath(), "station-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("CONFX_SETTINGS", Path.Combine(folder, "Confx.settings"));
			Environment.SetEnvironmentVariable("FISCAL_JOURNAL_DIR", Path.Combine(folder, "FiscalJournal"));
			WebServiceTests.ShippedSettings();
			MainForm.ReloadConfig();
			AppHelpers.DeferMessages = true;
			AppHelpers.HasPendingMessage = false;
			AppHelpers.PendingMessage = "";
			// No statements are queued for the database, as in a fresh program (the queue and its file, from an earlier station).
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Info", "Braviro.sql.cache"));
			((System.Collections.IList)typeof(pos::FenviNia.PendingQueryCache).GetField("pendingQueries", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			return Path.Combine(folder, "FiscalJournal");
		}

		// The windows an earlier test left are finalized now, before this test's windows draw: the finalizer thread is one
		// more thread in libgdiplus (README: the test host's lock around it).
		internal static void Collect()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		// The salesman 01 as the user Ana (code ANA, password 1234) with the given permissions.
		internal static void User(DbConnection db, string config)
		{
			BraviroUser.LoadUsers(db);
			BraviroUser user = BraviroUser.FindUser("01", false);
			user.Code = "ANA";
			user.SetPassword("1234");
			user.Config = config;
			BraviroUser.SaveUsers(db);
		}

		private static readonly string RunId = DateTime.Now.ToString("MMddHHmmss");

		// A fresh host database (one per test and run), stored as the station's connection (what the connection
		// settings save).
		internal static DbConnection Database(string catalog)
		{
			catalog += "_" + RunId;
			MainForm.WriteConfigPair("ConnectionString", ConnectionString(catalog));
			DbConnection db = AppHelpers.OpenConnection(ConnectionString(catalog));
			Assert.True(db != null, AppHelpers.LastConnectionError);
			return db;
		}

		private static string ConnectionString(string catalog)
		{
			return "Data Source=" + TestDatabase.Server + ";Persist Security Info=true;Initial Catalog=" + catalog + ";User Id=" + TestDatabase.User + ";Password=" + TestDatabase.Password + ";";
		}
	}

	// Answers the modal dialogs a handler opens, in order, from a WinForms timer (a modal dialog blocks the test).
	internal static class Dialogs
	{
		internal static readonly Action<Form> Yes = form => form.DialogResult = DialogResult.Yes;

		internal static Action<Form> Login(string user, string password)
		{
			return form =>
			{
				Forms.Field<TextBox>(form, "userBox").Text = user;
				Forms.Field<TextBox>(form, "passwordBox").Text = password;
				form.GetType().GetMethod("Authenticate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
			};
		}

		internal static Action<Form> Text(string text)
		{
			return form =>
			{
				Forms.Field<TextBox>(form, "txtInput").Text = text;
				form.GetType().GetMethod("Keyboard_OkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
			};
		}

		// The scale's window (WeightSelectForm) once it shows a reading, which is passed on, then accepted (ACEPTAR).
		internal static Action<Form> Weight(Action<string> shown)
		{
			return form =>
			{
				Control scale = Forms.Field<Control>(form, "txtScale");
				for (int i = 0; scale.Text == "" && i < 30; i++, System.Threading.Thread.Sleep(100))
					Application.DoEvents();
				shown(scale.Text);
				form.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
			};
		}

		internal static IDisposable Answer(params Action<Form>[] answers)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			Dictionary<Form, int> ticks = new Dictionary<Form, int>();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
				{
					if (!form.Modal || !form.Visible)
						continue;
					int seen;
					ticks.TryGetValue(form, out seen);
					ticks[form] = ++seen;
					// A dialog is answered once it has settled (its second tick); one no answer was meant for, or one its
					// answer left open, is closed: the test fails, not hangs.
					if (seen == 2 && queue.Count > 0)
						queue.Dequeue()(form);
					else if (seen == 2 || seen > 50)
						form.Close();
				}
			};
			timer.Start();
			return timer;
		}
	}
}
