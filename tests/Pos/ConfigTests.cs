/*
 * Checks the station's settings and licence check through MainForm's static methods. Each test
 * first calls FreshStation, which gives it an empty settings file of its own and clears the
 * pending message. The tests then write, save and reload values and read them back. The receipt
 * test builds its printer by reflection, and the licence test reads the messages it leaves.
 */
extern alias pos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;

namespace Tests.Pos
{
	// The station's settings (Confx) through MainForm's own static methods, and the till's licence check.
	public class ConfigTests
	{
		private static void FreshStation()
		{
			// The new GUID name means no test reads values another test saved, and ReloadConfig
			// makes MainForm read this empty file.
			Environment.SetEnvironmentVariable("CONFX_SETTINGS", Path.Combine(Path.GetTempPath(), "confx-" + Guid.NewGuid().ToString("N")));
			MainForm.ReloadConfig();
			AppHelpers.DeferMessages = true;
			AppHelpers.HasPendingMessage = false;
			AppHelpers.PendingMessage = "";
			AppHelpers.SuppressUi = false;
		}

		[Fact]
		public void ASettingSurvivesAReloadOnceSaved()
		{
			FreshStation();
			Assert.Equal("MESA", MainForm.GetStringSetting("nameMesas", "MESA"));
			MainForm.WriteConfigPair("nameMesas", "SALON");
			MainForm.WriteConfigPair("maxMesas", "24");
			// SaveAllSettings(true) saves with ActivateLicense; the configuration's back button reloads (OnBackToMenuClicked).
			MainForm.ActivateLicense(AppHelpers.PrimaryCode);
			// This write comes after the save, so the reload drops it and SALON comes back.
			MainForm.WriteConfigPair("nameMesas", "TERRAZA");
			MainForm.ReloadConfig();
			Assert.Equal("SALON", MainForm.GetStringSetting("nameMesas", "MESA"));
			Assert.Equal(24, MainForm.GetIntSettingWithDefault("maxMesas", 10));
		}

		[Fact]
		public void AFlagSettingIsOnOnlyWhenMarked()
		{
			FreshStation();
			Assert.False(MainForm.IsSettingEnabled("useAlarm"));
			MainForm.SetSettingFlag("useAlarm", true);
			Assert.True(MainForm.IsSettingEnabled("useAlarm"));
			MainForm.SetSettingFlag("useAlarm", false);
			Assert.False(MainForm.IsSettingEnabled("useAlarm"));
			// Switching the flag off leaves an empty value.
			Assert.Equal("", MainForm.ReadConfigValue("useAlarm"));
		}

		[Fact]
		public void AReceiptPrintsAnAmountFormattedToItsConfiguredWidth()
		{
			FreshStation();
			MainForm.WriteConfigPair(MainForm.NoFiscalSeparatorKey, "32");
			// The tests do not reference System.ServiceProcess, whose ServiceBase the printers derive from: reached by name.
			Type printer = typeof(MainForm).Assembly.GetType("Cynero.ReceiptPrinter");
			// The true argument lets Activator use a non-public constructor.
			object receipt = Activator.CreateInstance(printer, true);
			printer.GetMethod("AddPayment", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(receipt, new object[] { Enum.Parse(printer.BaseType.GetNestedType("PaymentMethod", BindingFlags.NonPublic), "Card"), "", 1234.505m });
			// Width 32 splits into the label "Tarjeta:" padded to 20 and the amount right-aligned
			// in 12. 1234.505 shows as 1234.51.
			Assert.Equal("Tarjeta:            " + "     1234.51", Assert.Single((List<string>)printer.GetField("BufferedLines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(receipt)));
		}

		[Fact]
		public void TheLicenceCheckRefusesAFreshStationAndAnotherDatabase()
		{
			FreshStation();
			AppHelpers.PrimaryCode = "SFX0A1B2C3D4E5F";
			AppHelpers.SecondaryCode = "pos";
			// Fresh: the online activation (Welmevex ExtractSFID) refuses, and nothing is recorded.
			Assert.Equal("", MainForm.ValidateLicense("BRAVIRO"));
			Assert.Equal("Error de acceso: Instalación inválida. Contacte el administrador", AppHelpers.PendingMessage);
			// After the refusal no configuration file name is recorded.
			Assert.Equal("", MainForm.GetConfigFileName());
			Assert.False(MainForm.CheckConnection());
			// Activated for another database: refused at once, without asking the service.
			MainForm.SetConfigFlag("otra");
			// Clearing the flag lets the next assert catch any message the second call raises.
			AppHelpers.HasPendingMessage = false;
			Assert.Equal("", MainForm.ValidateLicense("BRAVIRO"));
			Assert.False(AppHelpers.HasPendingMessage);
		}
	}
}
