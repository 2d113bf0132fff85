extern alias pos;
using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using CurrencyRates = pos::Iris.CurrencyRates;
using SeniatLookup = pos::FenviNia.SeniatLookup;
using Settings = pos::DorriNix.Properties.Settings;

namespace Tests.Pos
{
	// The POS's calls to web services (job 18's tax-id lookups, job 13's loyalty payment, job 7e's exchange rates),
	// answered by the web services stand-in (stubs/WebServices) at the addresses of the POS's settings.
	public class WebServiceTests
	{
		// The test host reads no Braviro.exe.config: the POS's settings are taken from it, as the program reads them.
		internal static void ShippedSettings()
		{
			ClientSettingsSection section = (ClientSettingsSection)ConfigurationManager.OpenExeConfiguration(typeof(MainForm).Assembly.Location).GetSection("applicationSettings/DorriNix.Properties.Settings");
			foreach (SettingElement setting in section.Settings)
				Settings.Default[setting.Name] = setting.Value.ValueXml.InnerText;
		}

		// Job 18: a new customer's tax id is looked up as the customer form's search does (SeniatLookup.LookupRif): a RIF
		// in SENIAT's register gives the name and tax status, a cédula the name the CNE holds; an id neither knows, none.
		[Fact]
		public void LooksUpANewCustomersTaxId()
		{
			Station.New();
			MainForm.WriteConfigPair("configCountry", "Venezuela");
			MainForm.WriteConfigPair("extractSENIAT", "X");
			SeniatLookup.RifRecord company = SeniatLookup.LookupRif("J-30516778-1");
			Assert.Equal("INVERSIONES LA ESQUINA C.A.", company.Name);
			Assert.True(company.IsIvaTaxpayer && !company.IsWithholdingAgent);
			Assert.Equal("MARIA ALEJANDRA PEREZ GOMEZ", SeniatLookup.LookupRif("14567321").Name);
			Assert.Null(SeniatLookup.LookupRif("J-40000000-1"));
			Assert.Null(SeniatLookup.LookupRif("V-9999999"));
		}

		// Job 7e: currencies added with no exchange rate of their own take the rate of the day from the quotes
		// (CurrencyRates.LoadRates asks for one main-currency unit in each); a pair with no quote is left out, and said.
		[Fact]
		public void TakesExchangeRatesFromTheQuotes()
		{
			ShippedSettings();
			using (MainForm form = ConfigurationTests.OpenConfiguration())
			{
				ConfigurationTests.Click(form, "roundedControl22");
				Forms.Field<ComboBox>(form, "mainCurrencyCombo").SelectedItem = "VES Bs";
				foreach (string currency in new[] { "USD $", "COP $", "CRC ₡" })
				{
					Forms.Field<ComboBox>(form, "currencyCombo").SelectedItem = currency;
					ConfigurationTests.Click(form, "roundedControl40");
				}
				form.SaveAllSettings(false);
				CurrencyRates.LoadRates();
				Assert.Equal(new[] { "USD", "COP" }, CurrencyRates.rates.Select(rate => rate.Symbol).ToArray());
				Assert.Equal(new[] { 0.027397m, 108.2192m }, CurrencyRates.rateValues.ToArray());
				Assert.True(AppHelpers.HasPendingMessage);
			}
		}
	}
}
