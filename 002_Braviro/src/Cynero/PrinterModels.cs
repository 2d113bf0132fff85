/*
 * Holds the printer model names as constants and exposes them in one fixed order through
 * ModelNames and GetModelList.
 */
using System.Collections.Generic;

namespace Cynero
{
    static class PrinterModels
    {
        public const string TestModel = "TEST";
        public const string NoFiscal = "No Fiscal";
        public const string Sewoo = "Sewoo (PA)";
        public const string Tremol = "Tremol (PA)";
        public const string Bematech = "Bematech";
        public const string VmaxPa = "Vmax (PA)";
        public const string VmaxVe = "Vmax (VE)";
        public const string TfhkaPa1 = "TFHKA (PA) 1.0";
        public const string TfhkaPa2 = "TFHKA (PA) 2.0";
        public const string TfhkaTally = "TFHKA TALLY (PA)";
        public const string TfhkaDo = "TFHKA (DO)";
        public const string TfhkaVe = "TFHKA (VE)";
        public const string Hasar = "Hasar";
        public const string Hasar1120 = "Hasar 1120";
        public const string Hasar15 = "Hasar 15";
        public const string HasarVe = "Hasar (VE)";
        public const string Epson = "Epson";

        /// <summary>
        /// GetModelList returns names in this order, not the order the constants are declared in,
        /// with TestModel and NoFiscal last.
        /// </summary>
        public static string[] ModelNames = new string[] { Sewoo, Hasar, Hasar1120, Hasar15, Tremol, Bematech, Epson, VmaxPa, VmaxVe, TfhkaPa1, TfhkaPa2, TfhkaTally, TfhkaDo, TfhkaVe, HasarVe, TestModel, NoFiscal };

        public static List<string> GetModelList()
        {
            // Each call builds a new list, so changing the result does not change ModelNames.
            List<string> models = new List<string>();
            models.AddRange(ModelNames);
            return models;
        }
    }
}
