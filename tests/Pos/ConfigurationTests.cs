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
	// The launcher's configuration (Norletia.MainForm), section by section from the handlers its buttons are wired to.
	public class ConfigurationTests : IDisposable
	{
		// A database of its own for each run of the tests.
		private static readonly string Catalog = "config_tests_" + DateTime.Now.ToString("MMddHHmmss");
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
				// The tables the till makes for its voided tables and items (its EnsureSchema), which the report reads.
				pos::Braviro.CancelledFactLog.CreateTable(db);
				pos::Braviro.CancelledItemsTable.EnsureTable(db);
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
					"INSERT INTO SAPROD (CodProd, Descrip, Activo, CodInst, Precio1, Precio2, Precio3, Unidad) VALUES ('HAMB', 'Hamburguesa', 1, 7, 6, 6, 6, 'UND')",
					"INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('HAMB', '01', 20)",
				})
					Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false), AppHelpers.LastError + ": " + sql);
			}
			databaseMade = true;
		}

		// The station files a test leaves beside the test host (the editors' Info\Braviro*.info, the report queries) go
		// with it.
		public void Dispose()
		{
			foreach (string file in new[] { "Adic", "Desc", "Promo", "Pronstas", "Special", "Coman", "SharedComan", "Platos", "Combos" })
				File.Delete(pos::FenviNia.RecordFileBase.GetFilePath("Braviro" + file));
			File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Info", "Braviro.Annual.sql"));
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

		// The server test button reports whether the server in its box answers.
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

		// The printer model shows the port only for models on a port; detecting saves the model and opens the printer (the
		// Bematech stand-in opens its port).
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

		// The scale-label pattern previews where price and weight sit in a barcode; the scale test saves the settings first
		// and, with no scale configured, says so.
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

		// The scale test weighs on the port picked from the port list: the stand-in scale on /dev/ttyUSB0 (stubs/Scale),
		// which answers the activation byte 5 with its weight between the bytes 2 and 3, six long, here with 3 decimals.
		[Fact]
		public void TestsTheScale()
		{
			File.WriteAllText("/tmp/serial-stand-in/weight.txt", "1.250");
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl25");
				ComboBox ports = Forms.Field<ComboBox>(form, "scalePortSelector");
				Assert.Contains("/dev/ttyUSB0", ports.Items.Cast<string>());
				ports.SelectedItem = "/dev/ttyUSB0";
				foreach (string[] box in new[] { new[] { "scaleActivationByteBox", "5" }, new[] { "scaleFirstByteBox", "2" }, new[] { "scaleLastByteBox", "3" }, new[] { "scaleLengthBox", "6" }, new[] { "scaleDecimalsBox", "3" } })
					Forms.Field<TextBox>(form, box[0]).Text = box[1];
				string weight = null;
				using (Dialogs.Answer(Dialogs.Weight(shown => weight = shown)))
					Click(form, "roundedControl52");
				Assert.Equal("1.25", weight);
			}
		}

		// Users: code (PIN), password and permissions edited in the users pane are kept when another salesman is picked and
		// saved to SATALIA_USERS; with passConfigDB a user then signs in with them, and each section opens only with its
		// permission. Saving the users and opening the menu go behind the data layer's licence check.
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

		// A currency added with its exchange rate reaches the rates the till loads (CurrencyRates.LoadRates), a changed rate
		// replaces the old one there, and a removed currency leaves the list, the one after it keeping its own rate.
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
				Forms.Field<ComboBox>(form, "currencyCombo").SelectedItem = "EUR €";
				Click(form, "roundedControl40");
				currencies.SelectedIndex = 1;
				Forms.Field<TextBox>(form, "exchangeRateBox").Text = "42";
				currencies.SelectedIndex = 0;
				Click(form, "roundedControl41");
				Assert.Equal(1, currencies.Items.Count);
				form.SaveAllSettings(false);
				CurrencyRates.LoadRates();
				Assert.Equal(new[] { 42m }, CurrencyRates.rateValues.ToArray());
			}
		}

		// Discounts by amount: a range is added, an overlapping one refused, and once saved the discount applies to amounts
		// within it (GetDiscountForAmount); a removed range no longer applies.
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

		// Sending the report now (OnAnnualClicked) saves the e-mail and report settings; the report
		// (ReportService.GenerateReport) opens its connection through MainForm.OpenConnection, behind the data layer's
		// licence machinery and ValidateLicense, so the click sends nothing here. Behind them, with the connection
		// AppHelpers.OpenConnection opens, the report is generated from the database by the report queries the program
		// ships beside it (Info\Braviro.Annual.sql; here the inventory's products out of stock) and, as OnAnnualClicked
		// goes on, sent: the mail stand-in writes the message into its outbox.
		[Fact]
		public void SendsTheReportByMail()
		{
			string outbox = Path.Combine(Path.GetTempPath(), "outbox-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MAIL_OUTBOX_DIR", outbox);
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Info", "Braviro.Annual.sql"), Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Info", "Braviro.Annual.sql"), true);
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
				Forms.Field<CheckBox>(form, "extraGroupCheck").Checked = true;
				Forms.Field<CheckBox>(form, "extraOptionCheck").Checked = true;
				Click(form, "roundedControl33");
				Assert.Equal("caja@example.com", MainForm.ReadConfigValue("MailFrom"));
				Assert.Equal("Inventario;ExistenciaMenorAMinimo;", MainForm.ReadConfigValue("doConfig"));
				Assert.False(Directory.Exists(outbox));
				using (DbConnection db = Open())
				{
					AppHelpers.ExecuteCommand(db, null, "UPDATE SAEXIS SET Existen = 0 WHERE CodProd = 'HAMB'", false);
					AppHelpers.AppShell.GenerateReport(db);
				}
				Call(form, "SendReportByEmail");
				string mail = File.ReadAllText(Directory.GetFiles(outbox).Single());
				Assert.Contains("To: gerencia@example.com", mail);
				Assert.Contains("Subject: Cierre", mail);
				Assert.Contains("INVENTARIO", mail);
				Assert.Contains("Hamburguesa", mail);
				Assert.DoesNotContain("Papas Fritas", mail);
			}
		}

		// The number of tables is stored and the table-map editor opens in edit mode with it (its work is
		// Tests.Till.TableMapTests).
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

		// An editor of the menu and catalogue (ApplyModeLayout) opened from its button in the catalogue section, with the
		// station's Info file of its entries removed. The product tree loads through GetConnection, the data layer's licence
		// check: the first opening is refused, the test loads the tree (LoadTree) behind it, and the next opening goes on
		// with it (EnsureProductsLoaded does not try again).
		private static MainForm Editor(string button, string file)
		{
			File.Delete(pos::FenviNia.RecordFileBase.GetFilePath(file));
			MainForm form = OpenConfiguration();
			Click(form, "roundedControl23");
			Click(form, button);
			Assert.Equal("No se pudieron cargar los productos", AppHelpers.PendingMessage);
			using (DbConnection db = Open())
				form.LoadTree(db);
			Click(form, "roundedControl23");
			Click(form, button);
			return form;
		}

		// A new entry (or class) named as its user types it.
		private static void Add(MainForm form, string button, string name)
		{
			using (Answer<InputBoxForm> answer = Typing(name))
			{
				Click(form, button);
				Assert.True(answer.Came, AppHelpers.PendingMessage);
			}
		}

		private static TreeNode Product(MainForm form, string code)
		{
			return Forms.Field<pos::KControls.HighlightTreeView>(form, "currencyTree").Nodes.Find("ITEM::" + code, true).Single();
		}

		// The product ticked in the tree for the selected entry, and the editor saved (GUARDAR); the station's Info file
		// is removed, so what the program reads next comes from SACOMUNES_BRAVIRO.
		private static void TickAndSave(MainForm form, string code, string file)
		{
			Product(form, code).Checked = true;
			Application.DoEvents();
			Click(form, "roundedControl62");
			File.Delete(pos::FenviNia.RecordFileBase.GetFilePath(file));
		}

		// The side-dish editor (OnBordersClicked): a group is added and products picked from the tree are added to it;
		// saved, the group offers them where the till reads its side dishes (AdicGroupObject).
		[Fact]
		public void EditsTheSideDishes()
		{
			using (MainForm form = Editor("roundedControl49", "BraviroAdic"))
			{
				Add(form, "addNewButton", "Guarniciones");
				Assert.Equal("Guarniciones", Forms.Field<ListBox>(form, "currencyList").SelectedItem);
				Forms.Field<ComboBox>(form, "sideDishTypeCombo").SelectedItem = "Contorno";
				Forms.Field<pos::KControls.HighlightTreeView>(form, "currencyTree").selectedNodes.Add(Product(form, "PAPAS"));
				Click(form, "roundedControl65");
				Assert.Equal(new object[] { "Papas Fritas" }, Forms.Field<ListBox>(form, "additionItemsList").Items.Cast<object>().ToArray());
				TickAndSave(form, "HAMB", "BraviroAdic");
				var groups = new pos::Braviro.AdicGroupObject();
				Assert.Equal(new[] { "ADD::Guarniciones" }, groups.GetAddItemKeys("HAMB", "Contorno"));
				Assert.Equal("Papas Fritas", groups.Find("ADICITEMOBJ", "VALUE", "ITEM::PAPAS", "Guarniciones").Single().Value);
			}
		}

		// The discounts editor (OnPromoSettingsClicked): a preset fills percent, quantity and promotion; with no end date,
		// the whole day and every weekday, the discount applies to the ticked product where the till looks it up. The preset
		// list's text shows on its background.
		[Fact]
		public void EditsTheDiscounts()
		{
			using (MainForm form = Editor("roundedControl44", "BraviroDesc"))
			{
				Click(form, "roundedControl56");
				Forms.Field<TextBoxBase>(form, "discountHourEndBox").Text = "2359";
				ComboBox presets = Forms.Field<ComboBox>(form, "currencySelector");
				presets.SelectedIndex = 1;
				Assert.NotEqual(presets.BackColor.ToArgb(), presets.ForeColor.ToArgb());
				Add(form, "addNewButton", "Almuerzo");
				CheckedListBox days = Forms.Field<CheckedListBox>(form, "discountWeekDaysList");
				for (int day = 0; day < 7; day++) days.SetItemChecked(day, true);
				TickAndSave(form, "PAPAS", "BraviroDesc");
				var discount = new pos::Braviro.DiscountObject().FindDiscount("PAPAS", 1);
				Assert.Equal(50m, discount.Percent);
				Assert.Equal(1, discount.Quantity);
				Assert.Null(new pos::Braviro.DiscountObject().FindDiscount("HAMB", 1));
			}
		}

		// The promotions editor (OnPromosClicked): the promotion's price typed over the products ticked sets its percent,
		// and the till finds the promotion with its products and percent, active today.
		[Fact]
		public void EditsThePromotions()
		{
			using (MainForm form = Editor("roundedControl42", "BraviroPromo"))
			{
				Forms.Field<TextBoxBase>(form, "promoHourEndBox").Text = "2359";
				Add(form, "addNewButton", "Combo_Papas");
				CheckedListBox days = Forms.Field<CheckedListBox>(form, "promoWeekDaysList");
				for (int day = 0; day < 7; day++) days.SetItemChecked(day, true);
				Product(form, "PAPAS").Checked = true;
				Assert.Equal("2.50", Forms.Field<TextBox>(form, "fullPriceBox").Text);
				Forms.Field<TextBox>(form, "discountedPriceBox").Text = "2.25";
				TickAndSave(form, "HAMB", "BraviroPromo");
				var promos = new pos::Braviro.PromoObject();
				Assert.Equal(new[] { "Combo_Papas" }, promos.GetValidItems(null));
				Assert.Equal(new[] { "ITEM::PAPAS", "ITEM::HAMB" }, promos.GetItemCodes("Combo_Papas"));
				Assert.Equal(10m, decimal.Parse(promos.FindOrAdd("PERCENT", "Combo_Papas").Value));
				Assert.True(promos.IsDiscountActive("Combo_Papas"));
			}
		}

		// The quantity-price editor (OnPromoListClicked): a quantity at a price is added to a list and the till finds
		// the list of a product ticked for it.
		[Fact]
		public void EditsTheQuantityPrices()
		{
			using (MainForm form = Editor("roundedControl43", "BraviroPronstas"))
			{
				Add(form, "addNewButton", "Docena");
				Forms.Field<TextBox>(form, "quantityBox").Text = "12";
				Forms.Field<TextBox>(form, "amountBox").Text = "24.00";
				Click(form, "addEntryButton");
				Assert.Equal(1, Forms.Field<ListBox>(form, "denominationList").Items.Count);
				TickAndSave(form, "PAPAS", "BraviroPronstas");
				var price = new pos::Braviro.PronstaObject().FindPronstaItems("PAPAS", 0).Single();
				Assert.Equal("Docena", price.Description);
				Assert.Equal(12, price.Quantity);
				Assert.Equal(24m, price.Price);
			}
		}

		// The options editor (OnDiscountSettingsClicked) starts with the employee-discount option; a product ticked
		// for it is one the till discounts to employees (SpecialObject.IsEmployee).
		[Fact]
		public void EditsTheOptions()
		{
			using (MainForm form = Editor("roundedControl45", "BraviroSpecial"))
			{
				Assert.Equal("Desc-Empleado", Forms.Field<ListBox>(form, "currencyList").SelectedItem);
				TickAndSave(form, "HAMB", "BraviroSpecial");
				Assert.True(new pos::Braviro.SpecialObject().IsEmployee("HAMB"));
				Assert.False(new pos::Braviro.SpecialObject().IsEmployee("PAPAS"));
			}
		}

		// The kitchen-printer editor (OnCommandsClicked): a new group is a web-order printer, kept in the shared file and
		// in the Printer rows; the till's kitchen tickets route the ticked product to it, in the copies set.
		[Fact]
		public void EditsTheKitchenPrinterRouting()
		{
			using (MainForm form = Editor("roundedControl46", "BraviroSharedComan"))
			{
				Add(form, "roundedControl64", "Cocina Web");
				Assert.Equal("Cocina_Web", Forms.Field<ListBox>(form, "currencyList").SelectedItem);
				Forms.Field<CheckBox>(form, "webOrdersCheckBox").Checked = true;
				Forms.Field<TextBox>(form, "copiesBox").Text = "2";
				TickAndSave(form, "PAPAS", "BraviroSharedComan");
				File.Delete(pos::FenviNia.RecordFileBase.GetFilePath("BraviroComan"));
				var routing = new pos::Braviro.CatalogLoader();
				Assert.Equal(new[] { "Cocina_Web" }, routing.GetPrinterTargets(new System.Collections.Generic.List<pos::Cynero.PrinterEntry>(), "PAPAS").Select(target => target.Text));
				Assert.Empty(routing.GetPrinterTargets(new System.Collections.Generic.List<pos::Cynero.PrinterEntry>(), "HAMB"));
				Assert.Equal(2, routing.GetCopies("Cocina_Web"));
				using (DbConnection db = Open())
					Assert.Equal("Cocina_Web", AppHelpers.GetFirstRow(db, "SELECT Value FROM SACONFIG_TALIAWEB WHERE Tipo = 'Printer'")["Value"]);
			}
		}

		// The dishes editor (OnCommandLayoutClicked): a kind of dish with its products; the till's order finds the
		// product is a dish (PlatoObject.HasPlatoItem).
		[Fact]
		public void EditsTheDishes()
		{
			using (MainForm form = Editor("roundedControl48", "BraviroPlatos"))
			{
				Add(form, "addNewButton", "Fuertes");
				TickAndSave(form, "HAMB", "BraviroPlatos");
				Assert.True(new pos::Braviro.PlatoObject().HasPlatoItem("HAMB"));
				Assert.False(new pos::Braviro.PlatoObject().HasPlatoItem("PAPAS"));
			}
			// A dish kept without a code (Entradas, second) beside one coded 1 takes a code no other dish holds.
			var older = new pos::Braviro.PlatoObject();
			older.SaveSelection("Entradas");
			older.SaveSelection("Postres");
			older.Add("PLATOCODE", "Postres", "1");
			older.Handler.SaveDownloadInfo();
			var platos = new pos::Braviro.PlatoObject();
			Assert.Equal(3, new[] { "Fuertes", "Entradas", "Postres" }.Select(dish => platos.GetValue("PLATOCODE", dish)).Distinct().Count());
		}

		// The combo editors: a combo's groups of choices (OnBorderOptionsClicked: a class, a group in it, its products)
		// and the products sold as the combo (OnCommandSettingsClicked, on the same class); the till finds the combo of
		// the product sold and the choices of its group.
		[Fact]
		public void EditsTheCombos()
		{
			using (MainForm form = Editor("roundedControl50", "BraviroCombos"))
			{
				Add(form, "addClassButton", "Menu");
				Add(form, "addNewButton", "Acompanante");
				Assert.Equal("Menu**,**Acompanante", Forms.Field<ListBox>(form, "currencyList").SelectedItem);
				TickAndSave(form, "PAPAS", "BraviroCombos");
				Click(form, "roundedControl23");
				Click(form, "roundedControl47");
				Assert.Equal("Menu", Forms.Field<ListBox>(form, "classList").SelectedItem);
				Assert.Equal("Menu**,**Acompanante", Forms.Field<ListBox>(form, "currencyList").SelectedItem);
				TickAndSave(form, "HAMB", "BraviroCombos");
				Assert.Equal(new[] { "COMBO::Menu**,**Acompanante" }, new pos::Braviro.ComboMembers().ListComboKeys("HAMB", "Combo"));
				Assert.Equal(new[] { "ITEM::PAPAS" }, new pos::Braviro.ComboDetails().GetItemCodes("Menu**,**Acompanante"));
			}
		}

		// Saving stores the settings of every section and closes the menu; the send schedule (00:00 while empty, then a
		// time added) loads back once, and the till reads it.
		[Fact]
		public void SavesTheSettings()
		{
			using (MainForm form = OpenConfiguration())
			{
				Click(form, "roundedControl20");
				Forms.Field<MaskedTextBox>(form, "timeBox").Text = "0830";
				Click(form, "roundedControl34");
				Click(form, "homeButton");
				Forms.Field<TextBox>(form, "tableNameBox").Text = "TERRAZA";
				Forms.Field<TextBox>(form, "maxOrdersBox").Text = "25";
				Click(form, "roundedControl29");
				Assert.Equal("TERRAZA", MainForm.ReadConfigValue("nameMesas"));
				Assert.Equal("25", MainForm.ReadConfigValue("maxPedidos"));
				Assert.False(Forms.Field<Control>(form, "configMenu").Visible);
				using (DbConnection db = Open())
					Call(form, "LoadSettings", db);
				Assert.Equal(new object[] { "00:00", "08:30" }, Forms.Field<ListBox>(form, "scheduleList").Items.Cast<object>().ToArray());
				Assert.Equal(new[] { 0, 8 * 60 + 30 }, MainForm.ParseScheduleTimes().Select(time => (int)time.TimeOfDay.TotalMinutes));
			}
		}
	}
}
