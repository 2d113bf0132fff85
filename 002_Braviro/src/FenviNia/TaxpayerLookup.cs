/*
 * Peruvian taxpayer lookup. It is enabled only when the extraction setting is on, the country is
 * Peru and an API key is configured. A value of exactly 11 characters after trimming is queried as
 * a RUC and returns the company name and address. Any other value is queried as a DNI and returns
 * the person's full name with an empty address. Any exception returns null.
 */
using System;
using Norletia;

namespace FenviNia {
    internal static class TaxpayerLookup {

        internal static bool IsTaxLookupEnabled() {
            return MainForm.IsSettingEnabled("extractSENIAT") && Country.GetCurrentCountry() == Country.Peru && MainForm.ReadConfigValue(MainForm.ComoTecactusKey) != "";
        }

        internal static TaxpayerInfo LookupTaxpayer(string val) {
            if (!IsTaxLookupEnabled()) {
                return null;
            }
            TaxpayerInfo fiscalStatus = new TaxpayerInfo();
            val = val.Trim();

            if (val.Length == 11) {
                val = Iris.ReportService.PadRightText(val, 8);
                try {
                    Tecactus.Api.Sunat.Ruc myRuc = new Tecactus.Api.Sunat.Ruc(MainForm.ReadConfigValue(MainForm.ComoTecactusKey));

                    Tecactus.Api.Sunat.Company company = myRuc.get(val);

                    fiscalStatus.FullName = company.razon_social;
                    fiscalStatus.Address = company.direccion;             
                    return fiscalStatus;
                } catch (System.Exception e) {
                    return null;
                }
            } else {
                try {
                    Tecactus.Api.Reniec.Dni myDni = new Tecactus.Api.Reniec.Dni(MainForm.ReadConfigValue(MainForm.ComoTecactusKey));

                    Tecactus.Api.Reniec.Person person = myDni.get(val);                  
                    // Builds the full name as given names, then paternal surname, then maternal
                    // surname, separated by single spaces.
                    fiscalStatus.FullName = person.nombres + " " + person.apellido_paterno + " " + person.apellido_materno;
                    fiscalStatus.Address = "";
                    return fiscalStatus;
                } catch (System.Exception e) {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// Result holder for LookupTaxpayer. Address is left empty for DNI lookups.
    /// </summary>
    internal class TaxpayerInfo {
        internal string FullName;
        internal string Address;
    }
}
