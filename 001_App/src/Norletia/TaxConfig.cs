/*
 * Per-country tax texts. Each CountryValueMap stores one string per Country. TaxConfig holds two
 * maps, tax ID labels and tax names, which are read through GetForCurrentCountry for the
 * configured country.
 */
using System.Collections.Generic;

namespace Norletia
{
    static class TaxConfig
    {
        /// <summary>
        /// The arguments follow the constructor's parameter order, not the Country field order.
        /// Here the fifth argument, "CJ", is Costa Rica's label.
        /// </summary>
        internal static CountryValueMap TaxIdLabels = new CountryValueMap("RUC", "RIF", "RNC", "RTN", "CJ", "NIT", "RUC", "ID", "RUC", "RUC", "NIT");
        internal static CountryValueMap TaxNames = new CountryValueMap("ITBMS", "IVA", "ITBIS", "ISV", "IVA", "IVA", "IVA", "TAX", "IVA", "IGV", "ICO");
    }
    class CountryValueMap
    {
        Dictionary<Country, string> valuesByCountry = new Dictionary<Country, string>();
        /// <summary>
        /// The parameters follow the CountryNames order, with Costa Rica fifth and Aruba eighth. So
        /// TaxNames gives Peru "IGV" and Aruba "TAX".
        /// </summary>
        public CountryValueMap (string panama , string venezuela , string dominicanRepublic , string honduras , string costaRica ,string guatemala , string nicaragua ,string aruba ,string ecuador , string peru , string colombia)
        {
            this.valuesByCountry.Add(Country.Panama, panama);
            this.valuesByCountry.Add(Country.Venezuela, venezuela);
            this.valuesByCountry.Add(Country.DominicanRepublic, dominicanRepublic);
            this.valuesByCountry.Add(Country.Honduras, honduras);
            this.valuesByCountry.Add(Country.CostaRica, costaRica);
            this.valuesByCountry.Add(Country.Ecuador, ecuador);
            this.valuesByCountry.Add(Country.Peru, peru);
            this.valuesByCountry.Add(Country.Guatemala, guatemala);
            this.valuesByCountry.Add(Country.Nicaragua, nicaragua);
            this.valuesByCountry.Add(Country.Aruba, aruba);
            this.valuesByCountry.Add(Country.Colombia, colombia);
        }
        public string GetForCurrentCountry()
        {
            // The Dictionary indexer throws KeyNotFoundException if Current returns a country not
            // added here. An empty country setting yields Panama's entry, such as "ITBMS".
            return this.valuesByCountry[Country.Current()];
        }
    }
}
