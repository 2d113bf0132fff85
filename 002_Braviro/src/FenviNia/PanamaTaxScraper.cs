/*
 * Looks up a taxpayer name for a RUC by driving an Internet Explorer instance through COM. It
 * opens the query page, waits for the input field, fills it in, clicks search, waits for the
 * result grid and cuts one cell out of the grid's HTML. The static browser is created and quit
 * inside LookupRuc, so NavigateTo, FindElement and WaitForElement only work while a lookup is in
 * progress. The lookup returns null when extraction is off for Panama, and an empty string when no
 * result is found or anything throws.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using SHDocVw;
using MSHTML;
using Norletia;
using System.Web;
using System.Threading;


namespace FenviNia {
    internal static partial class PanamaTaxScraper {

        

        /// <summary>
        /// Navigate2 takes its optional COM parameters by ref, so Missing.Value is passed in a
        /// variable.
        /// </summary>
        static object missing = System.Reflection.Missing.Value;

        static InternetExplorer browser;

        internal static string GetTaxQueryUrl() {
            return DorriNix.Properties.Settings.Default.PanamaTaxQueryUrl;
        }

        internal static bool IsExtractionEnabled() {
            return MainForm.IsSettingEnabled("extractSENIAT") && Country.GetCurrentCountry() == Country.Panama;
        }

        internal static bool NavigateTo(string url) {
            try {
                object urlObject = (object)url;
                browser.Navigate2(ref urlObject, ref missing, ref missing, ref missing, ref missing);
                return true;
            } catch (Exception e) {
                // The error is shown and false is returned. LookupRuc ignores the result and goes
                // on to poll for elements, which then time out.
                AppHelpers.ShowOrDeferMessage("Error: " + e.Message, true);
                return false;
            }
        }

        /// <summary>
        /// The element with this id in the page the browser holds, or null while there is no page.
        /// </summary>
        static IHTMLElement FindElement(string token) {
            return browser.Document == null ? null : ((IHTMLDocument3)browser.Document).getElementById(token);
        }

        internal static IHTMLElement WaitForElement(string token) {
            // Each failed check sleeps 40 ms and pumps messages with DoEvents so the page can
            // load. After 61 failed checks, about 2.4 s of sleeping, it gives up with null.
            int counter = 0;
            IHTMLElement elem = null;
            while((elem = FindElement(token)) == null) {
                System.Threading.Thread.Sleep(40);
                Application.DoEvents();
                counter++;
                if(counter > 60) {
                    return null;
                }
            }
            return elem;
        }

        internal static string LookupRuc(string rif) {
            try {
                if (!IsExtractionEnabled()) {
                    return null;
                }
                string outerHTML = "";
                browser = new InternetExplorerClass();
                NavigateTo(GetTaxQueryUrl());
                // Gives the browser a short head start before the first element poll.
                System.Threading.Thread.Sleep(300);
                Application.DoEvents();
                IHTMLInputElement htmlText = (IHTMLInputElement)(WaitForElement("Contenedor_Contenedor_C_RUC"));
                if (htmlText != null) {
                    htmlText.value = rif;
                    IHTMLElement btnBuscar = (WaitForElement("Contenedor_Contenedor_botonBuscar"));
                    if (btnBuscar != null) {
                        btnBuscar.click();
                        IHTMLElement responseGrid = (WaitForElement("Contenedor_Contenedor_grv"));
                        outerHTML = responseGrid.innerHTML;
                    }
                }
                // The browser is quit here on the normal path, and in the catch block when an
                // exception occurs.
                browser.Quit();
                browser = null;
                if (outerHTML == "") {
                    return "";
                }
                if (outerHTML.IndexOf("No hay registros para mostrar") > 1) {
                    return "";
                }


                // Splits the grid HTML on the nowrap cell opening tag, takes the fifth piece
                // (index 4), and keeps the text before its closing tag.
                return AppHelpers.SplitNonEmpty(AppHelpers.SplitNonEmpty(outerHTML, @"<td style=""white-space: nowrap;"">")[4], "</td>")[0];

            } catch (Exception ex) {
                if (browser != null) {
                    browser.Quit();
                    browser = null;
                }
                return "";
            }
        }
    }
}
