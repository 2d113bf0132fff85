extern alias pos;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using BenefitsService = pos::FenviNia.BenefitsService;
using CurrencyRates = pos::Iris.CurrencyRates;
using PanamaTaxScraper = pos::FenviNia.PanamaTaxScraper;
using PurchaseRequest = pos::FenviNia.PurchaseRequest;
using SeniatLookup = pos::FenviNia.SeniatLookup;
using Settings = pos::DorriNix.Properties.Settings;
using TaxpayerLookup = pos::FenviNia.TaxpayerLookup;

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

		// The other countries' lookups of the same search: Panama's tax office page, searched as a browser would
		// (PanamaTaxScraper), and Peru's registers through Tecactus (a RUC gives the company and its address, a DNI the
		// person's names), each only with the station's country and (Peru) its Tecactus account.
		[Fact]
		public void LooksUpTaxIdsOfPanamaAndPeru()
		{
			Station.New();
			MainForm.WriteConfigPair("extractSENIAT", "X");
			MainForm.WriteConfigPair("configCountry", "Panamá");
			Assert.Equal("CARLOS RUIZ DIAZ", PanamaTaxScraper.LookupRuc("8-742-1190"));
			Assert.Equal("", PanamaTaxScraper.LookupRuc("8-000-1"));
			Assert.Null(TaxpayerLookup.LookupTaxpayer("41234567"));
			MainForm.WriteConfigPair("configCountry", "Perú");
			Assert.Null(TaxpayerLookup.LookupTaxpayer("41234567"));
			MainForm.WriteConfigPair(MainForm.ComoTecactusKey, "token");
			Assert.Equal("JUAN CARLOS QUISPE MAMANI", TaxpayerLookup.LookupTaxpayer("41234567").FullName);
			Assert.Equal("Av. Arequipa 1200, Lima", TaxpayerLookup.LookupTaxpayer("20512345671").Address);
			Assert.Null(TaxpayerLookup.LookupTaxpayer("20000000001"));
			Assert.Null(PanamaTaxScraper.LookupRuc("8-742-1190"));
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

		// Job 13, the loyalty-points payment, as the till's payment code makes its calls (SalesScreen ConfirmAmountEntry,
		// "Como" mode): the member's budget is probed, the payment asked with the member's verification code pays the
		// amount from the budget, which falls by it; a wrong code is refused; cancelling the payment gives it back.
		[Fact]
		public void PaysWithLoyaltyPoints()
		{
			Station.New();
			MainForm.WriteConfigPair(MainForm.ComoApiKey, "key");
			MainForm.WriteConfigPair(MainForm.ComoBranchIdKey, "1");
			Func<int> budget = () => int.Parse(BenefitsService.FindMember("", "V14567321").Membership.BudgetWeighted);
			int before = budget();
			PurchaseRequest sale = new PurchaseRequest("T1", "", "", "", "01", 12.5m, 0m, new List<pos::DorriNix.Item>(), new string[0], "", "V14567321", new List<pos::Documents.ItemTax>(), "");
			Assert.True(BenefitsService.CanPayWithBudget(sale, 12.5m));
			Assert.Null(BenefitsService.PayWithBudget(sale, "0000", 12.5m));
			Assert.Equal("Código de verificación no válido", AppHelpers.PendingMessage);
			pos::FenviNia.LineAmount paid = BenefitsService.PayWithBudget(sale, "4821", 12.5m);
			Assert.Equal(12.5m, paid.Amount);
			Assert.Equal(before - 1250, budget());
			BenefitsService.CancelBudgetPayment(paid.Name);
			Assert.Equal(before, budget());
		}
	}
}
