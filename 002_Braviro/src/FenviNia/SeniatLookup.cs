/*
 * Resolves a Venezuelan ID or RIF to a RifRecord. LookupRif normalises the input. V or E IDs with
 * fewer than nine digits get their name from the CNE page through ScrapeCedulaName. Every other
 * value downloads the SENIAT RIF response and reads tag values with ExtractBetween. Disabled
 * extraction, empty input, a not-found result and any exception all yield null.
 */
using System;
using Norletia;
using System.Net;

namespace FenviNia {
    internal static class SeniatLookup {
          
        internal static String BuildRifUrl(string k) {
            return DorriNix.Properties.Settings.Default.SeniatRifUrl + k;
        }

        internal static string BuildCedulaUrl(char k, string n) {
            return DorriNix.Properties.Settings.Default.CneCedulaUrl + k + "&cedula=" + n;
        }

        internal static bool IsSeniatExtractionEnabled() {
            return MainForm.IsSettingEnabled("extractSENIAT") && Country.GetCurrentCountry() == Country.Venezuela;
        }

        /// <summary>
        /// The constructor cuts Name at the first "(" found after position 0. Both flags are true
        /// only for the exact text "SI".
        /// </summary>
        internal class RifRecord {
            public string Name;
            public bool IsWithholdingAgent;
            public bool IsIvaTaxpayer;
            public string TaxRate;
            public string Rif;

            public RifRecord(string k, string sNombre, string sAgenteRetencionIVA, string sContribuyenteIVA, string sTasa) {
                Rif = k;
                Name = sNombre;
                int x = Name.IndexOf("(");
                // For example, "NAME (X)" becomes "NAME " with the trailing space kept. A "(" at
                // index 0 leaves the name whole.
                if (x > 0) {
                    Name = Name.Substring(0, x);
                }
                IsWithholdingAgent = (sAgenteRetencionIVA == "SI");
                IsIvaTaxpayer = (sContribuyenteIVA == "SI");
                TaxRate = sTasa;
            }
        }
      
        internal static RifRecord LookupRif(string nCI_RIF) {
            if (!IsSeniatExtractionEnabled()) {
                return null;
            }
            if (nCI_RIF.Length == 0) {
                return null;
            }
            // Removes separators, so "V-1234 567" becomes "V1234567".
            nCI_RIF = nCI_RIF.Replace("-", "").Replace(" ", "");
            try {
                char chType = nCI_RIF[0];
                // A value that starts with a digit is treated as a V ID, so "12345678" becomes
                // "V12345678".
                if (char.IsDigit(nCI_RIF[0])) {
                    chType = 'V';
                    nCI_RIF = "V" + nCI_RIF;
                }
                // Removes every occurrence of the type letter from the value, leaving the number
                // part, so "V12345678" gives "12345678".
                string nCI = nCI_RIF.Replace("" + chType, "");
                if (chType == 'V' || chType == 'E') {
                    // IDs shorter than nine characters go to CNE. Longer ones fall through to the
                    // SENIAT RIF download below.
                    if (nCI.Length < 9) {
                        string name = ScrapeCedulaName(chType, nCI);
                        
                        if (name == "") {
                            return null;
                        }
                        // A result that contains "bgcolor" is page markup rather than a name, so
                        // it counts as not found.
                        if (name.IndexOf("bgcolor") >= 0) {
                            return null;
                        }                        
                        // CNE results carry no fiscal data, so fixed values are filled in: not a
                        // withholding agent, not an IVA taxpayer, rate "100".
                        return new RifRecord(nCI_RIF, name, "NO", "NO", "100");
                    }
                }

                WebClient myWebClient = new WebClient();
                string xmlResponse = myWebClient.DownloadString(BuildRifUrl(nCI_RIF));

                RifRecord fiscalStatus = new RifRecord(nCI_RIF, AppHelpers.ExtractBetween(xmlResponse, @"<rif:Nombre>", @"</rif:Nombre>"), AppHelpers.ExtractBetween(xmlResponse, @"<rif:AgenteRetencionIVA>", @"</rif:AgenteRetencionIVA>"),
                                    AppHelpers.ExtractBetween(xmlResponse, @"<rif:ContribuyenteIVA>", @"</rif:ContribuyenteIVA>"), AppHelpers.ExtractBetween(xmlResponse, @"<rif:Tasa>", @"</rif:Tasa>"));

                // SENIAT reports a missing RIF by leaving out the name tag, so an empty name means
                // not found.
                if (fiscalStatus.Name == "") {
                    return null;
                }
                return fiscalStatus;
            } catch (System.Exception e) {
                return null;
            }
        }
        /// <summary>
        /// Busca en el CNE y retorna los datos del contribuyente
        /// </summary>
        internal static string ScrapeCedulaName(char ch, string nCI) {
            try {
                WebClient myWebClient = new WebClient();

                string html = myWebClient.DownloadString(BuildCedulaUrl(ch, nCI));
                // Rewrites bold cells that are followed by a font tag so that they no longer match
                // the start marker below. The first plain bold cell after a left alignment is then
                // the one extracted.
                html = html.Replace("><b><font", "><bfont");
                string a = AppHelpers.ExtractBetween(html, "align=\"left\"><b>", "</b>");


                // On a download failure the method returns an empty string, which LookupRif treats
                // as not found.
                return a;
            } catch (System.Exception e) {
                return "";
            }
          
        }

        
    }
}
