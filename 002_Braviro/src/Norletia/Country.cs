/*
 * Countries are named lookup items held as static fields, and the current one is read from the
 * configCountry setting. CountryLabelMap stores one label per country, and GetLabel returns the
 * label of the current country. TaxLabelSets holds two such maps, one for tax id names and one for
 * tax rate names.
 */
using System.Collections.Generic;

using FenviNia;

namespace Norletia
{
    class Country : TypedLookupItem<Country>
    {
        public bool IsCurrentCountry()
        {
            // This compares by reference, so it is true only when the lookup returns this very
            // instance.
            return object.ReferenceEquals(GetCurrentCountry(), this);
        }

        public static Country GetCurrentCountry()
        {
            string name = MainForm.ReadConfigValue("configCountry");
            // An unset country falls back to Panama.
            if (name == "")
            {
                return Panama;
            }
            return TypedLookupItem<Country>.Get(name);
        }

        public Country()
        {
        }

        internal static Country Panama = TypedLookupItem<Country>.CreateNamed("Panamá");
        internal static Country Venezuela = TypedLookupItem<Country>.CreateNamed("Venezuela");
        internal static Country DominicanRepublic = TypedLookupItem<Country>.CreateNamed("Rep. Dominicana");
        internal static Country Honduras = TypedLookupItem<Country>.CreateNamed("Honduras");
        internal static Country Guatemala = TypedLookupItem<Country>.CreateNamed("Guatemala");
        internal static Country Nicaragua = TypedLookupItem<Country>.CreateNamed("Nicaragua");
        internal static Country CostaRica = TypedLookupItem<Country>.CreateNamed("Costa Rica");
        internal static Country Ecuador = TypedLookupItem<Country>.CreateNamed("Ecuador");
        internal static Country Peru = TypedLookupItem<Country>.CreateNamed("Perú");
        internal static Country Aruba = TypedLookupItem<Country>.CreateNamed("Aruba");
        internal static Country Colombia = TypedLookupItem<Country>.CreateNamed("Colombia");

        /// <summary>
        /// This is initialized after the country fields because static fields initialize in textual
        /// order; here Costa Rica comes before Guatemala, unlike the field order.
        /// </summary>
        public static string[] CountryNames = new string[] { Panama.GetName(), Venezuela.GetName(), DominicanRepublic.GetName(), Honduras.GetName(), CostaRica.GetName(), Guatemala.GetName(), Nicaragua.GetName(), Aruba.GetName(), Ecuador.GetName(), Peru.GetName(), Colombia.GetName() };
    }

    static class TaxLabelSets
    {
        /// <summary>
        /// The arguments follow the constructor's order, so Costa Rica sits fifth, before
        /// Guatemala, Nicaragua and Aruba. Panama gets RUC and Costa Rica gets CJ.
        /// </summary>
        internal static CountryLabelMap TaxIdNames = new CountryLabelMap("RUC", "RIF", "RNC", "RTN", "CJ", "NIT", "RUC", "ID", "RUC", "RUC", "NIT");
        internal static CountryLabelMap TaxRateNames = new CountryLabelMap("ITBMS", "IVA", "ITBIS", "ISV", "IVA", "IVA", "IVA", "TAX", "IVA", "IGV", "ICO");
    }

    class CountryLabelMap
    {
        private Dictionary<Country, string> labels = new Dictionary<Country, string>();

        /// <summary>
        /// Parameter order and insertion order differ, so each label is tied to its country by
        /// parameter name, not by position.
        /// </summary>
        public CountryLabelMap(string panama, string venezuela, string dominicanRepublic, string honduras, string costaRica, string guatemala, string nicaragua, string aruba, string ecuador, string peru, string colombia)
        {
            labels.Add(Country.Panama, panama);
            labels.Add(Country.Venezuela, venezuela);
            labels.Add(Country.DominicanRepublic, dominicanRepublic);
            labels.Add(Country.Honduras, honduras);
            labels.Add(Country.CostaRica, costaRica);
            labels.Add(Country.Ecuador, ecuador);
            labels.Add(Country.Peru, peru);
            labels.Add(Country.Guatemala, guatemala);
            labels.Add(Country.Nicaragua, nicaragua);
            labels.Add(Country.Aruba, aruba);
            labels.Add(Country.Colombia, colombia);
        }

        public string GetLabel()
        {
            // The indexer throws KeyNotFoundException when the current country is not one of the
            // eleven added.
            return labels[Country.GetCurrentCountry()];
        }
    }
}
