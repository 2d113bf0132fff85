extern alias pos;
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;

namespace Tests.Pos
{
	// The launcher (Norletia.MainForm) as Program.Main runs it, on a fresh station.
	public class LauncherTests
	{
		[Fact]
		public void AFreshStationStopsAtActivation()
		{
			Environment.SetEnvironmentVariable("CONFX_SETTINGS", Path.Combine(Path.GetTempPath(), "confx-" + Guid.NewGuid().ToString("N")));
			MainForm.ReloadConfig();
			AppHelpers.DeferMessages = true;
			using (MainForm form = new MainForm())
			{
				form.Show();
				System.Windows.Forms.Application.DoEvents();
				Assert.True(Forms.Field<System.Windows.Forms.Control>(form, "setupPanel").Visible);
				Assert.False(Forms.Field<System.Windows.Forms.Control>(form, "launchButton").Enabled);
			}
		}

		// Activating the licence, validating, checking for updates and launching the till, from the handlers the launcher's
		// buttons are wired to.
		private const string Catalog = "launcher_tests";
		private static readonly string ConnectionString = "Data Source=" + TestDatabase.Server + ";Persist Security Info=true;Initial Catalog=" + Catalog + ";User Id=" + TestDatabase.User + ";Password=" + TestDatabase.Password;

		// A fresh station's launcher, shown (Shown starts the session); its connection to the host database stored.
		private static MainForm Launcher()
		{
			Environment.SetEnvironmentVariable("CONFX_SETTINGS", Path.Combine(Path.GetTempPath(), "confx-" + Guid.NewGuid().ToString("N")));
			MainForm.ReloadConfig();
			MainForm.WriteConfigPair("ConnectionString", ConnectionString);
			AppHelpers.DeferMessages = true;
			AppHelpers.SuppressUi = false;
			AppHelpers.PrimaryCode = AppHelpers.SecondaryCode = AppHelpers.LicenseId = "";
			// The host database holds a depot (kept from an earlier run, the insert fails as a duplicate and is let be).
			using (DbConnection db = AppHelpers.OpenConnection(ConnectionString))
				AppHelpers.ExecuteCommand(db, null, "INSERT INTO SADEPO (CodUbic, Descrip) VALUES ('01', 'Principal')", false);
			MainForm form = new MainForm();
			form.Show();
			Application.DoEvents();
			AppHelpers.HasPendingMessage = false;
			AppHelpers.PendingMessage = "";
			return form;
		}

		private static void Click(MainForm form, string button)
		{
			Forms.Field<Button>(form, button).PerformClick();
			Application.DoEvents();
		}

		private static object Call(MainForm form, string method, params object[] args)
		{
			return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
		}

		// Behind the licence check: the station's record as ValidateLicense's success path leaves it (SetConfigFlag, then
		// ActivateLicense). Validation (VALIDAR → ConnectToServer) then passes and loads the settings up to
		// ConnectAndLoad's OpenDatabaseConnection, licence machinery (CFXSU) the stand-ins refuse; from there the
		// connection AppHelpers.OpenConnection opens (what OpenDatabaseConnection opens before its check) goes to
		// LoadSettings, as ConnectAndLoad goes on; the setup panel hides and EnableMainControls opens the buttons, as
		// ConnectToServer and OnValidateClicked go on.
		private static void PassValidation(MainForm form)
		{
			MainForm.SetConfigFlag(Catalog);
			MainForm.ActivateLicense("SFX0A1B2C3D4E5F");
			Click(form, "roundedControl6");
			Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Forms.Field<TextBox>(form, "installIdBox").Text);
			Assert.False(Forms.Field<Control>(form, "launchButton").Enabled);
			using (DbConnection db = AppHelpers.OpenConnection(ConnectionString))
				Call(form, "LoadSettings", db);
			Forms.Field<Control>(form, "setupPanel").Visible = false;
			Call(form, "EnableMainControls");
		}

		[Fact]
		public void ActivatingALicenceShowsTheServiceRefusalAndActivatesNothing()
		{
			using (MainForm form = Launcher())
			{
				Click(form, "licenseButton");
				Assert.Equal("Instalación inválida. Contacte su administrador", AppHelpers.PendingMessage);
				// With the installation's code recorded (as the till's LoadSession records it), the key is asked of Welmevex.
				MainForm.WriteConfigValue("SFX0A1B2C3D4E5F");
				Click(form, "licenseButton");
				Assert.Equal("Acceso denegado al comprobar llave. Contacte el administrador", AppHelpers.PendingMessage);
				Assert.Equal("", Forms.Field<TextBox>(form, "serverBox").Text);
				AppHelpers.PendingMessage = "";
				Click(form, "renewButton");
				Assert.Equal("Acceso denegado al comprobar llave. Contacte el administrador", AppHelpers.PendingMessage);
				Assert.False(form.IsDisposed);
				Assert.False(MainForm.CheckConnection());
				Assert.Equal("", MainForm.GetConfigFileName());
				Assert.True(Forms.Field<Control>(form, "setupPanel").Visible);
				Assert.False(Forms.Field<Control>(form, "launchButton").Enabled);
			}
		}

		[Fact]
		public void ValidatingOpensTheMainButtonsOnlyBehindTheLicenceCheck()
		{
			using (MainForm form = Launcher())
			{
				foreach (string button in new[] { "roundedControl6", "roundedControl2", "roundedControl1" })
				{
					Click(form, button);
					Assert.True(Forms.Field<Control>(form, "setupPanel").Visible, button);
					Assert.False(Forms.Field<Control>(form, "launchButton").Enabled, button);
				}
				Assert.Equal("", MainForm.ReadConfigValue("NorletiaCreateProc"));
				PassValidation(form);
				Assert.True(Forms.Field<Control>(form, "launchButton").Enabled);
				Assert.True(Forms.Field<Control>(form, "configButton").Enabled);
				Assert.Contains("01", Forms.Field<ComboBox>(form, "depotCombo").Items.Cast<string>());
				Assert.Equal("TCT_1.5.68.b9", MainForm.ReadConfigValue("NorletiaCreateProc"));
			}
		}

		[Fact]
		public void CheckingForUpdatesFindsNone()
		{
			using (MainForm form = Launcher())
			{
				Click(form, "roundedControl3");
				Assert.Equal("No se encontraron nuevas actualizaciones", AppHelpers.PendingMessage);
				Assert.False(AppHelpers.PendingErrorIcon);
				Assert.Equal("", MainForm.ReadConfigValue("lastUpdateWelmevex"));
				Assert.False(form.IsDisposed);
			}
		}

		[Fact]
		public void LaunchingTheTillStopsAtTheDataLayersLicenceCheck()
		{
			using (MainForm form = Launcher())
			{
				PassValidation(form);
				AppHelpers.PrimaryCode = "";
				Click(form, "launchButton");
				Assert.Equal("ERROR", AppHelpers.PrimaryCode);
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), open => open.GetType().Name == "SalesScreen");
				Assert.Equal("", MainForm.ReadConfigValue("specialCode"));
				Assert.Equal(0, form.Controls.GetChildIndex(Forms.Field<Control>(form, "startPanel")));
			}
		}
	}
}
