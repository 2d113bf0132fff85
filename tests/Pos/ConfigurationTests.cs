extern alias pos;
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using BraviroUser = pos::FenviNia.BraviroUser;
using CurrencyRates = pos::Iris.CurrencyRates;
using InputBoxForm = pos::Eco.InputBoxForm;
using LoginForm = pos::Braviro.LoginForm;
using TableMapForm = pos::Evsalio.TableMapForm;

namespace Tests.Pos
{
	// Launcher job 7, the configuration (Norletia.MainForm), section by section from the handlers its buttons are wired to.
	public class ConfigurationTests
	{
		private const string Catalog = "config_tests";
		private static readonly string ConnectionString = "Data Source=" + TestDatabase.Server + ";Persist Security Info=true;Initial Catalog=" + Catalog + ";User Id=" + TestDatabase.User + ";Password=" + TestDatabase.Password;
		private static bool databaseMade;

		// A fresh station on a host database with two salesmen, a depot, a customer and a product.
		private static void FreshStation()
		{
			// The installed program's Info folder, where it keeps its station files.
			Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Info"));
			AppHelpers.DeferMessages = true;
			AppHelpers.HasPendingMessage = false;
			AppHelpers.PendingMessage = "";
			Environment.SetEnvironmentVariable("CONFX_SETTINGS", Path.Combine(Path.GetTempPath(), "confx-" + Guid.NewGuid().ToString("N")));
			MainForm.ReloadConfig();
			if (databaseMade) return;
			using (DbConnection db = Open())
			{
				AppHelpers.TryExecute(db, "DELETE FROM SATALIA_USERS");
				AppHelpers.TryExecute(db, "DELETE FROM SACOMUNES_BRAVIRO");
				foreach (string sql in new[] {
					"DELETE FROM SAVEND", "DELETE FROM SADEPO", "DELETE FROM SACLIE",
					"DELETE FROM SAINSTA", "DELETE FROM SAPROD", "DELETE FROM SAEXIS",
					"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('01', 'Ana', 1)",
					"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('02', 'Luis', 1)",
					"INSERT INTO SADEPO (CodUbic, Descrip) VALUES ('01', 'Principal')",
					"INSERT INTO SACLIE (FechaUV, CodClie, Descrip, ID3, Activo, TipoCli) VALUES (GETDATE(), 'CONTADO', 'Contado', '000', 1, 0)",
					"INSERT INTO SAINSTA (CodInst, Descrip, InsPadre, TipoIns) VALUES (7, 'Acompañantes', 0, 2)",
					"INSERT INTO SAPROD (CodProd, Descrip, Activo, CodInst, Precio1, Precio2, Precio3, Unidad) VALUES ('PAPAS', 'Papas Fritas', 1, 7, 2.5, 2.5, 2.5, 'UND')",
					"INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('PAPAS', '01', 40)",
				})
					Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false), AppHelpers.LastError + ": " + sql);
			}
			databaseMade = true;
		}

		private static DbConnection Open()
		{
			DbConnection db = AppHelpers.OpenConnection(ConnectionString);
			Assert.True(db != null, AppHelpers.LastConnectionError);
			return db;
		}

		private static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}

		// The launcher of a station whose connection is stored, past validation. Validation (OnValidateClicked →
		// ConnectToServer) passes the licence check and loads the settings (TryLoadConfiguration → ConnectAndLoad), whose
		// GetConnection → OpenDatabaseConnection is licence machinery the stand-ins refuse: the test begins behind it.
		// TryLoadConfiguration runs up to that refusal; then, as ConnectAndLoad and ConnectToServer go on after it, the
		// connection from AppHelpers.OpenConnection (what OpenDatabaseConnection opens before its check) goes to
		// LoadSettings, SaveAllSettings(false) follows, the setup panel hides and EnableMainControls opens the buttons.
		private static MainForm Launcher()
		{
			FreshStation();
			MainForm.WriteConfigPair("ConnectionString", ConnectionString);
			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			Assert.False((bool)Call(form, "TryLoadConfiguration"));
			using (DbConnection db = Open())
				Call(form, "LoadSettings", db);
			form.SaveAllSettings(false);
			Forms.Field<Control>(form, "setupPanel").Visible = false;
			Call(form, "EnableMainControls");
			Application.DoEvents();
			AppHelpers.HasPendingMessage = false;
			AppHelpers.PendingMessage = "";
			return form;
		}

		// The configuration menu as OnAuthenticate opens it once the settings load (SetPanelVisible(true)); the load
		// itself is behind the same licence machinery (TryLoadConfiguration), so the test opens the menu behind it.
		internal static MainForm OpenConfiguration()
		{
			MainForm form = Launcher();
			Call(form, "SetPanelVisible", true);
			Application.DoEvents();
			return form;
		}

		internal static void Click(Form form, string button)
		{
			Forms.Field<Button>(form, button).PerformClick();
			Application.DoEvents();
		}

		// Answers the next modal window of type T from a WinForms timer, as its user would.
		private sealed class Answer<T> : IDisposable where T : Form
		{
			private readonly Timer timer = new Timer { Interval = 50 };
			internal bool Came;
			private int seen;

			internal Answer(Action<T> answer)
			{
				timer.Tick += (sender, e) =>
				{
					T window = null;
					foreach (Form open in Application.OpenForms)
						if (open is T && open.Visible) window = (T)open;
					// The window is answered once it has settled (its second tick).
					if (window == null || ++seen < 2) return;
					timer.Stop();
					Came = true;
					answer(window);
				};
				timer.Start();
			}

			public void Dispose()
			{
				timer.Dispose();
			}
		}

		private static Answer<InputBoxForm> Typing(string text)
		{
			return new Answer<InputBoxForm>(box =>
			{
				Forms.Field<TextBox>(box, "txtInput").Text = text;
				Call(box, "Keyboard_OkClicked", null, null);
			});
		}

		// Authentication: with a passConfig password the configuration opens to that password only. The right one lets
		// OnAuthenticate go on to load the configuration (TryLoadConfiguration), which stops at the licence machinery
		// of the data layer here, so the menu itself stays shut.
		[Fact]
		public void TheConfigurationAsksForItsPassword()
		{
			using (MainForm form = Launcher())
			{
				MainForm.WriteConfigPair(MainForm.PassConfigKey, "1234");
				using (Answer<InputBoxForm> answer = Typing("9999"))
				{
					Click(form, "configButton");
					Assert.True(answer.Came, AppHelpers.PendingMessage);
				}
				Assert.False(Forms.Field<Control>(form, "configMenu").Visible);
				Assert.False(AppHelpers.HasPendingMessage);
				using (Answer<InputBoxForm> answer = Typing("1234"))
				{
					Click(form, "configButton");
					Assert.True(answer.Came, AppHelpers.PendingMessage);
				}
				Assert.True(AppHelpers.HasPendingMessage);
				Assert.False(Forms.Field<Control>(form, "configMenu").Visible);
			}
		}

		// a. The server test button reports whether the server in its box answers.
		[Fact]
		public void TestsTheDatabaseServer()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl21");
				Assert.True(Forms.Field<Control>(form, "priceSelector").Visible);
				TextBox server = Forms.Field<TextBox>(form, "serverAddressBox");
				server.Text = ConnectionString;
				Click(form, "roundedControl36");
				Assert.Equal("Servidor encontrado", AppHelpers.PendingMessage);
				server.Text = ConnectionString.Replace(TestDatabase.Password, "wrong");
				Click(form, "roundedControl36");
				Assert.Equal("Error: Servidor no encontrado", AppHelpers.PendingMessage);
			}
		}

		// b. The printer model shows the port only for models on a port; detecting saves the model and opens the
		// printer (the Bematech stand-in opens its port).
		[Fact]
		public void DetectsTheFiscalPrinter()
		{
			string journal = Path.Combine(Path.GetTempPath(), "journal-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("FISCAL_JOURNAL_DIR", journal);
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl26");
				ComboBox model = Forms.Field<ComboBox>(form, "printerModelCombo");
				model.SelectedItem = "TFHKA (PA) 2.0";
				Assert.True(Forms.Field<Control>(form, "portComboBox").Visible);
				Assert.True(Forms.Field<Control>(form, "doZeroesCheck").Visible);
				model.SelectedItem = "Bematech";
				Assert.False(Forms.Field<Control>(form, "portComboBox").Visible);
				Click(form, "roundedControl53");
				Assert.Equal("Impresora detectada", AppHelpers.PendingMessage);
				Assert.Equal("Bematech", MainForm.ReadConfigValue(MainForm.PrinterNameKey));
				Assert.Contains("PORT OPEN", File.ReadAllText(Path.Combine(journal, "BEMATECH.txt")));
			}
		}

		// c. The scale-label pattern previews where price and weight sit in a barcode; the scale test saves the
		// settings first and, with no scale configured, says so. (A scale itself is a serial device not had here.)
		[Fact]
		public void SetsTheScaleLabelPattern()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl25");
				Forms.Field<TextBox>(form, "scaleProductStartBox").Text = "2";
				Forms.Field<TextBox>(form, "scaleProductLengthBox").Text = "5";
				Forms.Field<TextBox>(form, "scaleMeasureStartBox").Text = "8";
				Forms.Field<TextBox>(form, "scaleMeasureLengthBox").Text = "5";
				Forms.Field<TextBox>(form, "scaleMeasureDecimalsBox").Text = "3";
				Assert.StartsWith("XPPPPPXMMDDDX", Forms.Field<TextBox>(form, "patternBox").Text);
				Forms.Field<TextBox>(form, "scaleActivationByteBox").Text = "";
				Click(form, "roundedControl52");
				Assert.Equal("No se pudo encontrar una balanza", AppHelpers.PendingMessage);
				Assert.Equal("2", MainForm.ReadConfigValue("valBalanProdInit"));
				Assert.Equal("3", MainForm.ReadConfigValue("valBalanMedDec"));
			}
		}

		// d. Users: code (PIN), password and permissions edited in the users pane are kept when another salesman is
		// picked and saved to SATALIA_USERS; with passConfigDB a user then signs in with them, and each section opens
		// only with its permission. Saving the users and opening the menu go behind the data layer's licence check.
		[Fact]
		public void UsersSignInWithTheirCodePasswordAndPermissions()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl19");
				Assert.True(Forms.Field<Control>(form, "subtotalSelector").Visible);
				ComboBox vendors = Forms.Field<ComboBox>(form, "vendorListCombo");
				Assert.Equal(new object[] { "Ana - 01", "Luis - 02" }, vendors.Items.Cast<object>().ToArray());
				Forms.Field<TextBox>(form, "codeBox").Text = "AN";
				Forms.Field<TextBox>(form, "passwordBox").Text = "4321";
				Forms.Field<CheckBox>(form, "configPermCheck1").Checked = true;
				vendors.SelectedIndex = 1;
				Forms.Field<TextBox>(form, "codeBox").Text = "LU";
				Forms.Field<TextBox>(form, "passwordBox").Text = "55";
				Forms.Field<CheckBox>(form, "configPermCheck3").Checked = true;
				Forms.Field<CheckBox>(form, "passDbCheck").Checked = true;
				Click(form, "roundedControl29");
				Assert.False(Forms.Field<Control>(form, "configMenu").Visible);
				using (DbConnection db = Open())
				{
					BraviroUser.SaveUsers(db);
					DataRow ana = AppHelpers.GetFirstRow(db, "SELECT Code, Config FROM SATALIA_USERS WHERE CodVend = '01'");
					Assert.Equal("AN", ana["Code"]);
					Assert.Contains(":ConfigApp:", (string)ana["Config"]);
					Assert.Contains(":ConfigImpresora:", (string)ana["Config"]);
					Assert.DoesNotContain(":ConfigUsuarios:", (string)ana["Config"]);
				}
				bool signedIn = false;
				using (Answer<LoginForm> answer = new Answer<LoginForm>(login =>
				{
					Forms.Field<TextBox>(login, "userBox").Text = "AN";
					Forms.Field<TextBox>(login, "passwordBox").Text = "4321";
					Call(login, "Authenticate", null, null);
					signedIn = LoginForm.CurrentCredentials != null;
					if (!signedIn) Call(login, "CancelLogin", null, null);
				}))
				{
					Click(form, "configButton");
					Assert.True(answer.Came, AppHelpers.PendingMessage);
				}
				Assert.True(signedIn, AppHelpers.PendingMessage);
				Call(form, "SetPanelVisible", true);
				Click(form, "roundedControl19");
				Assert.Equal("Permisos insuficientes", AppHelpers.PendingMessage);
				Assert.False(Forms.Field<Control>(form, "subtotalSelector").Visible);
				Click(form, "roundedControl26");
				Assert.True(Forms.Field<Control>(form, "orderSelector").Visible);
			}
		}

		// e. A currency added with its exchange rate reaches the rates the till loads (CurrencyRates.LoadRates), a
		// changed rate replaces the old one there, and a removed currency leaves the list.
		[Fact]
		public void KeepsCurrenciesAndExchangeRates()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl22");
				Forms.Field<ComboBox>(form, "mainCurrencyCombo").SelectedItem = "VES Bs";
				Forms.Field<ComboBox>(form, "currencyCombo").SelectedItem = "USD $";
				Click(form, "roundedControl40");
				ListBox currencies = Forms.Field<ListBox>(form, "currencyCodesList");
				Assert.Equal(1, currencies.Items.Count);
				currencies.SelectedIndex = 0;
				Forms.Field<TextBox>(form, "exchangeRateBox").Text = "36.5";
				form.SaveAllSettings(false);
				CurrencyRates.LoadRates();
				Assert.Equal("VES", CurrencyRates.mainCurrency);
				Assert.Equal("USD", CurrencyRates.rates.Single().Symbol);
				Assert.Equal(36.5m, CurrencyRates.rates.Single().Value);
				Forms.Field<TextBox>(form, "exchangeRateBox").Text = "40";
				form.SaveAllSettings(false);
				CurrencyRates.LoadRates();
				Assert.Equal(new[] { 40m }, CurrencyRates.rateValues.ToArray());
				Click(form, "roundedControl41");
				Assert.Equal(0, currencies.Items.Count);
			}
		}

		// f. Discounts by amount: a range is added, an overlapping one refused, and once saved the discount applies to
		// amounts within it (GetDiscountForAmount); a removed range no longer applies.
		[Fact]
		public void KeepsDiscountsByAmountRange()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl24");
				Forms.Field<TextBox>(form, "minAmountBox").Text = "100";
				Forms.Field<TextBox>(form, "maxAmountBox").Text = "500";
				Forms.Field<TextBox>(form, "discountValueBox").Text = "10";
				Click(form, "addRangeButton");
				Forms.Field<TextBox>(form, "minAmountBox").Text = "200";
				Forms.Field<TextBox>(form, "maxAmountBox").Text = "600";
				Click(form, "addRangeButton");
				Assert.Equal("Rango inválido", AppHelpers.PendingMessage);
				Assert.Equal(1, Forms.Field<ListBox>(form, "rangeList").Items.Count);
				form.SaveAllSettings(false);
				Assert.Equal(10m, MainForm.GetDiscountForAmount(250m));
				Assert.Equal(0m, MainForm.GetDiscountForAmount(500m));
				Forms.Field<ListBox>(form, "rangeList").SelectedIndex = 0;
				Click(form, "roundedControl51");
				form.SaveAllSettings(false);
				Assert.Equal(0m, MainForm.GetDiscountForAmount(250m));
			}
		}

		// g. E-mail settings are saved when the report is sent now; the report itself (ReportService.GenerateReport)
		// opens its connection through MainForm.OpenConnection, behind the licence check, so nothing is sent here.
		[Fact]
		public void SavesTheMailSettingsButSendsNoReportUnlicensed()
		{
			string outbox = Path.Combine(Path.GetTempPath(), "outbox-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MAIL_OUTBOX_DIR", outbox);
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl20");
				Assert.True(Forms.Field<Control>(form, "itemSelector").Visible);
				Forms.Field<TextBox>(form, "mailFromBox").Text = "caja@example.com";
				Forms.Field<TextBox>(form, "mailPasswordBox").Text = "secreto";
				Forms.Field<TextBox>(form, "smtpHostBox").Text = "127.0.0.1";
				Forms.Field<TextBox>(form, "smtpPortBox").Text = "2525";
				Forms.Field<TextBox>(form, "mailSubjectBox").Text = "Cierre";
				Forms.Field<TextBox>(form, "mailToBox").Text = "gerencia@example.com";
				Click(form, "roundedControl33");
				Assert.Equal("caja@example.com", MainForm.ReadConfigValue("MailFrom"));
				Assert.Equal("gerencia@example.com", MainForm.ReadConfigValue("MailTo"));
				Assert.False(Directory.Exists(outbox) && Directory.GetFiles(outbox).Length > 0);
			}
		}

		// h. The number of tables is stored and the table-map editor opens in edit mode with it. (Placing tables in
		// the editor needs the product's table pictures, Images\UG_REST_*.PNG, which are not had.)
		[Fact]
		public void OpensTheTableMapEditorWithTheNumberOfTables()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "homeButton");
				Forms.Field<TextBox>(form, "maxTablesBox").Text = "12";
				int tables = 0;
				bool editing = false;
				using (Answer<TableMapForm> answer = new Answer<TableMapForm>(map =>
				{
					editing = Forms.Field<Control>(map, "EditPanel").Visible && !Forms.Field<Control>(map, "FactPanel").Visible;
					tables = Forms.Field<int>(map, "maxTables");
					map.Close();
				}))
				{
					Click(form, "roundedControl31");
					Assert.True(answer.Came, AppHelpers.PendingMessage);
				}
				Assert.Equal("12", MainForm.ReadConfigValue("maxMesas"));
				Assert.True(editing);
				Assert.Equal(12, tables);
			}
		}

		// i. The side-dish editor (OnBordersClicked): a group is added, products picked from the tree and saved; the
		// editor's file is kept in SACOMUNES_BRAVIRO. The product tree loads through GetConnection, the data layer's
		// licence check: the first opening is refused, the test loads the tree (LoadTree) behind it, and the next
		// opening goes on with it (EnsureProductsLoaded does not try again). The station's Info file, which the program
		// keeps beside the executable (here the test host's), is removed before and after.
		[Fact]
		public void EditsTheSideDishes()
		{
			string file = pos::FenviNia.RecordFileBase.GetFilePath("BraviroAdic");
			File.Delete(file);
			try
			{
				using (MainForm form = OpenConfiguration())
				{
					Click(form, "roundedControl23");
					Click(form, "roundedControl49");
					Assert.Equal("No se pudieron cargar los productos", AppHelpers.PendingMessage);
					using (DbConnection db = Open())
						form.LoadTree(db);
					Click(form, "roundedControl23");
					Click(form, "roundedControl49");
					using (Answer<InputBoxForm> answer = Typing("Guarniciones"))
					{
						Click(form, "addNewButton");
						Assert.True(answer.Came, AppHelpers.PendingMessage);
					}
					Assert.Equal("Guarniciones", Forms.Field<ListBox>(form, "currencyList").SelectedItem);
					var tree = Forms.Field<pos::KControls.HighlightTreeView>(form, "currencyTree");
					tree.selectedNodes.Add(tree.Nodes.Find("ITEM::PAPAS", true).Single());
					Click(form, "roundedControl65");
					Assert.Equal(new object[] { "Papas Fritas" }, Forms.Field<ListBox>(form, "additionItemsList").Items.Cast<object>().ToArray());
					Click(form, "roundedControl62");
					using (DbConnection db = Open())
					{
						string text = (string)AppHelpers.GetFirstRow(db, "SELECT FileText FROM SACOMUNES_BRAVIRO WHERE FileName = 'BraviroAdic'")["FileText"];
						Assert.Contains("Guarniciones", text);
						Assert.Contains("ITEM::PAPAS", text);
					}
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		// j. Saving stores the settings of every section and closes the menu.
		[Fact]
		public void SavesTheSettings()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "homeButton");
				Forms.Field<TextBox>(form, "tableNameBox").Text = "TERRAZA";
				Forms.Field<TextBox>(form, "maxOrdersBox").Text = "25";
				Click(form, "roundedControl29");
				Assert.Equal("TERRAZA", MainForm.ReadConfigValue("nameMesas"));
				Assert.Equal("25", MainForm.ReadConfigValue("maxPedidos"));
				Assert.False(Forms.Field<Control>(form, "configMenu").Visible);
			}
		}
	}
}
