/*
 * Loads exchange rates against the main currency into four parallel lists, filled together for
 * each entry. Each rate comes from a configured value or, when none is set, from a download of the
 * quotes URL. PAB is treated as USD for the main currency and for each entry. An entry that fails
 * is reported and skipped, which keeps the lists aligned.
 */
namespace Iris
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using FenviNia;

	static class CurrencyRates
	{
		internal static string mainSymbol;
		internal static string mainCurrency;
		internal static List<CurrencyRate> rates = new List<CurrencyRate>(); internal static List<string> symbols = new List<string>();
		internal static List<decimal> rateValues = new List<decimal>(); internal static List<string> rateDescriptions = new List<string>(); internal static int selectedRate = 0; internal static int currentRateIndex = -1;
		/// <summary>
		/// Clears every list first. With no main symbol configured, nothing is loaded and
		/// mainCurrency stays empty.
		/// </summary>
		internal static void LoadRates() {
			mainCurrency = "";
			rates.Clear(); rateValues.Clear(); symbols.Clear(); rateDescriptions.Clear();
			mainSymbol = Norletia.MainForm.ReadConfigValue("currencyMainSymbol");
			if(mainSymbol == "") {
				return;
			}
            string text = Norletia.MainForm.ReadConfigValue(Norletia.MainForm.CurrencyMainKey);
			if(text == "PAB") {
				text = "USD";
			}
			mainCurrency = text;
			WebClient webClient = new WebClient();
            string[] array = FenviNia.AppHelpers.SplitNonEmpty(Norletia.MainForm.ReadConfigValue(Norletia.MainForm.CurrencyCodeMainKey), "[,]");
            string[] array2 = FenviNia.AppHelpers.SplitNonEmpty(Norletia.MainForm.ReadConfigValue(Norletia.MainForm.CurrencyCodeTypesKey), "[,]");
			// Creates one entry per configured code, taking its type from the same position in the
			// types list. A missing type throws and skips the entry.
			for(int i = 0; i < array.Length; i++) {
                try
                {
                    if (array2[i] == "PAB")
                    {
                        array2[i] = "USD";
                    }
                    decimal num = 0m;
                    decimal num2 = 0m;
					// A configured rate may use a decimal comma, so "36,5" is read as 36.5.
					string text2 = Norletia.MainForm.ReadConfigValue(string.Concat(Norletia.MainForm.CurrencyTasaKey, i.ToString())).Replace(",", ".");
					if(text2 == "") {
						// Splits the downloaded text on commas and parses its second field as the
						// rate.
						string address = DorriNix.Properties.Settings.Default.CurrencyQuotesUrl + text + array2[i] + "=X";
						string[] array3 = FenviNia.AppHelpers.SplitNonEmpty(webClient.DownloadString(address), ",");
						num2 = (num = decimal.Parse(array3[1], System.Globalization.CultureInfo.InvariantCulture));
					} else {
						num2 = (num = decimal.Parse(text2, System.Globalization.CultureInfo.InvariantCulture));
						// With inversion enabled, 36.5 is stored as 1/36.5 ≈ 0.0274 while num2
						// keeps 36.5. A zero rate is never inverted.
						if(Norletia.MainForm.IsSettingEnabled(Norletia.MainForm.CurrencyTasaInvertKey) && num != 0m)
						{
							num = 1m / num;
						}
					}
					CurrencyRates.rateValues.Add(num);
					CurrencyRates.symbols.Add(array2[i]);
					// An inverted rate reads "36.5 MAIN / 1 SYM" and an uninverted one "1 MAIN /
					// 36.5 SYM", both rounded to two places.
					if(num2 != num) {
						CurrencyRates.rateDescriptions.Add(Math.Round(num2, 2) + " " + mainCurrency + " / 1 " + array2[i]);
					} else {
						CurrencyRates.rateDescriptions.Add("1 " + mainCurrency + " / " + Math.Round(num2, 2) + " " + array2[i]);
					}
                    // Index keeps the configuration position, which differs from the list position
                    // after a skipped entry.
                    CurrencyRates.rates.Add(new CurrencyRate(array[i], array2[i], num, i));
				} catch {
					FenviNia.AppHelpers.ShowOrDeferMessage("", true);
				}
			}
		}
	} 

    internal class CurrencyRate : FenviNia.ServiceHandle
    {
        internal CurrencyRate(string code, string symbol, decimal value, int index) {
			Code = code;
			Symbol = symbol;
			Value = value;
			Index = index;
		}
        internal string Code;
        internal string Symbol;
        internal decimal Value;
        internal int Index;
    }
}
