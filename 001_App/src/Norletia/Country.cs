/*
 * Named countries as StringEnum instances built from display names. Current reads the configured
 * country name and maps it back to an instance, returning Panama when the setting is empty.
 * IsCurrent compares an instance with that result.
 */
using System;

namespace Norletia
{
    class Country : FenviNia.StringEnum<Country>
    {
        internal static Country Panama = Create("Panamá");
        internal static Country Venezuela = Create("Venezuela");
        internal static Country DominicanRepublic = Create("Rep. Dominicana");
        internal static Country Honduras = Create("Honduras");
        internal static Country Guatemala = Create("Guatemala");
        internal static Country Nicaragua = Create("Nicaragua");
        internal static Country CostaRica = Create("Costa Rica");
        internal static Country Ecuador = Create("Ecuador");
        internal static Country Peru = Create("Perú");
        internal static Country Aruba = Create("Aruba");
        internal static Country Colombia = Create("Colombia");


        /// <summary>
        /// Ordered differently from the fields above. CostaRica comes before Guatemala, and Aruba
        /// before Ecuador.
        /// </summary>
        public static string[] CountryNames = new string[] {Panama.GetName(), Venezuela.GetName(), DominicanRepublic.GetName(), Honduras.GetName(), CostaRica.GetName(),  Guatemala.GetName(), Nicaragua.GetName(),Aruba.GetName(), Ecuador.GetName(), Peru.GetName(), Colombia.GetName() };

        public bool IsCurrent()
        {
            return (Current() == this); 
        }
     public static Country Current()
        {
            // An empty setting picks Panama. Any other text is passed to Lookup.
            string  rc = ConfigForm.sd("configCountry");
            if (rc == String.Empty)
            {
                return Country.Panama; 
            }
            else
            {
              return    Country.Lookup(rc);
          
            }

        }
    } 
  
}
