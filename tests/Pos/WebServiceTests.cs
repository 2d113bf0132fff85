extern alias pos;
using System;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using BenefitsService = pos::FenviNia.BenefitsService;
using CurrencyRates = pos::Iris.CurrencyRates;
using SalesScreen = pos::Braviro.SalesScreen;
using SeniatLookup = pos::FenviNia.SeniatLookup;
using Settings = pos::DorriNix.Properties.Settings;
using TaxpayerLookup = pos::FenviNia.TaxpayerLookup;

namespace Tests.Pos
{
	// The POS's calls to web services (the tax-id lookups, the loyalty payment, the exchange rates), answered by the web
	// services stand-in (stubs/WebServices) at the addresses of the POS's settings.
	public class WebServiceTests
	{
		// The test host reads no Braviro.exe.config: the POS's settings are taken from it, as the program reads them.
		internal static void ShippedSettings()
		{
			ClientSettingsSection section = (ClientSettingsSection)ConfigurationManager.OpenExeConfiguration(typeof(MainForm).Assembly.Location).GetSection("applicationSettings/DorriNix.Properties.Settings");
			foreach (SettingElement setting in section.Settings)
				Settings.Default[setting.Name] = setting.Value.ValueXml.InnerText;
		}

		// The till's customer button opens the customer form; the tax id typed into it is searched (BtnSearch_Click) and the
		// tax office's register fills the new customer's name (Panamá: PanamaTaxScraper). An id it does not know fills
		// nothing, so the form's OK reports the missing name and stays open; the named customer is saved and set.
		[Fact]
		public void ANewCustomersNameComesFromTheTaxRegister()
		{
			using (DbConnection db = Till.Till.Station("web_tests_customer", Till.Till.Standard))
			{
				MainForm.WriteConfigPair("extractSENIAT", "X");
				using (SalesScreen till = Till.Till.Open(db, Dialogs.Login("ANA", "1234"), Dialogs.Yes, Dialogs.Text("100")))
				{
					string unknown = null, found = null;
					bool reported = false;
					Action<Form> customer = form =>
					{
						Forms.Field<TextBox>(form, "txtCustomerRuc").Text = "8-000-1";
						Till.Till.Call(form, "BtnSearch_Click", null, null);
						unknown = Forms.Field<TextBox>(form, "txtCustomerName").Text;
						AppHelpers.HasPendingMessage = false;
						Till.Till.Call(form, "BtnOk_Click", null, null);
						reported = AppHelpers.HasPendingMessage && form.Visible;
						Forms.Field<TextBox>(form, "txtCustomerRuc").Text = "8-742-1190";
						Till.Till.Call(form, "BtnSearch_Click", null, null);
						found = Forms.Field<TextBox>(form, "txtCustomerName").Text;
						Till.Till.Call(form, "BtnOk_Click", null, null);
					};
					using (Dialogs.Answer(customer))
						Till.Till.Call(till, "HandleClientChanged", null, null);
					Assert.Equal("", unknown);
					Assert.True(reported);
					Assert.Equal("CARLOS RUIZ DIAZ", found);
					Assert.Equal("CARLOS RUIZ DIAZ", Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").CurrentCustomer.Name);
					Assert.Equal("CARLOS RUIZ DIAZ", AppHelpers.GetDataTable(db, "SELECT Descrip FROM SACLIE WHERE ID3 = '8-742-1190'").Rows[0][0].ToString().Trim());
				}
			}
		}

		// The lookups of the other countries: Venezuela's SENIAT (a RIF gives the name and tax status) and CNE (a cédula
		// gives the name), Peru's registers through Tecactus (a RUC gives the company and its address, a DNI the
		// person's names, only with the station's Tecactus account); an id the register does not know gives nothing.
		[Fact]
		public void LooksUpTaxIdsOfVenezuelaAndPeru()
		{
			Station.New();
			MainForm.WriteConfigPair("extractSENIAT", "X");
			MainForm.WriteConfigPair("configCountry", "Venezuela");
			SeniatLookup.RifRecord company = SeniatLookup.LookupRif("J-30516778-1");
			Assert.Equal("INVERSIONES LA ESQUINA C.A.", company.Name);
			Assert.True(company.IsIvaTaxpayer && !company.IsWithholdingAgent);
			Assert.Equal("MARIA ALEJANDRA PEREZ GOMEZ", SeniatLookup.LookupRif("14567321").Name);
			Assert.Null(SeniatLookup.LookupRif("J-40000000-1"));
			Assert.Null(SeniatLookup.LookupRif("V-9999999"));
			Assert.Null(TaxpayerLookup.LookupTaxpayer("41234567"));
			MainForm.WriteConfigPair("configCountry", "Perú");
			Assert.Null(TaxpayerLookup.LookupTaxpayer("41234567"));
			MainForm.WriteConfigPair(MainForm.ComoTecactusKey, "token");
			Assert.Equal("JUAN CARLOS QUISPE MAMANI", TaxpayerLookup.LookupTaxpayer("41234567").FullName);
			Assert.Equal("Av. Arequipa 1200, Lima", TaxpayerLookup.LookupTaxpayer("20512345671").Address);
			Assert.Null(TaxpayerLookup.LookupTaxpayer("20000000001"));
			Assert.Null(SeniatLookup.LookupRif("J-30516778-1"));
		}

		// Currencies added with no exchange rate of their own take the rate of the day from the quotes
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

		// The loyalty-points payment: with the loyalty account set, the customer found in it (the customer form's search) is
		// the sale's member; PUNTOS COMO takes the amount typed and, with the member's verification code, pays it from the
		// member's budget, whose balance falls by it. Leaving the payment (VOLVER) gives it back.
		[Fact]
		public void PaysWithLoyaltyPoints()
		{
			using (DbConnection db = Till.Till.Station("web_tests_loyalty", Till.Till.Standard))
			{
				MainForm.WriteConfigPair(MainForm.ComoApiKey, "key");
				MainForm.WriteConfigPair(MainForm.ComoBranchIdKey, "1");
				Func<int> budget = () => int.Parse(BenefitsService.FindMember("", "V14567321").Membership.WeightedPoints);
				int before = budget();
				using (SalesScreen till = Till.Till.Open(db, Dialogs.Login("ANA", "1234"), Dialogs.Yes, Dialogs.Text("100")))
				{
					Till.Till.Call(till, "PressButtonByName", "FOLDER::1");
					Till.Till.Call(till, "PressButtonByName", "PROD::SOPA");
					Action<Form> member = form =>
					{
						Forms.Field<TextBox>(form, "txtCustomerRuc").Text = "V14567321";
						Till.Till.Call(form, "BtnSearch_Click", null, null);
						Till.Till.Call(form, "BtnOk_Click", null, null);
					};
					using (Dialogs.Answer(member))
						Till.Till.Call(till, "HandleClientChanged", null, null);
					Till.Till.Call(till, "OnPayClick", null, null);
					Till.Till.Call(till, "PressButtonByName", "COMO::RedeemContinue");
					Till.Till.Call(till, "PressButtonByName", "PaymentComo");
					Forms.Field<pos::Braviro.LabelTextControl>(till, "AmountInput").ValueText = "5";
					using (Dialogs.Answer(Dialogs.Yes, Dialogs.Text("4821")))
						Till.Till.Call(till, "PressButtonByName", "NumericBaseDollar");
					pos::Documents.OrderDocument sale = Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale");
					Assert.Equal(5m, sale.Payments.Single(payment => payment.TaxCode == "COMOTCARD").Amount);
					Assert.Equal(before - 500, budget());
					Till.Till.Call(till, "PressButtonByName", "PaymentCancel");
					Assert.Equal(before, budget());
				}
			}
		}
	}
}
