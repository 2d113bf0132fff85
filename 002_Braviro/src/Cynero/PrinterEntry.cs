/*
 * Wraps the names of the printers installed on the machine, each with a list of command strings,
 * and offers lookups over them. GetPrinterList builds a new list and FillPrinterList refills a
 * given one in place. Both read from GetInstalledPrinters, which turns any failure to read the
 * installed printers into a message and an empty collection, so callers simply loop zero times.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cynero
{
    class PrinterEntry
    {
        internal const string PrintBold = "PRINTBOLD";
        internal const string PrintNormal = "PRINTNORMAL";

        internal String PrinterName;
        internal List<String> Commands = new List<String>();

        internal PrinterEntry(String name)
        {
            this.PrinterName = name;
        }

        internal static List<PrinterEntry> GetPrinterList()
        {
            List<PrinterEntry> printers = new List<PrinterEntry>();
            PrinterEntry.FillPrinterList(printers);
            return printers;
        }

        internal static void FillPrinterList(List<PrinterEntry> printers)
        {
            printers.Clear();
            foreach (String name in PrinterEntry.GetInstalledPrinters())
            {
                printers.Add(new PrinterEntry(name));
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match, or null when none
        /// matches.
        /// </summary>
        internal static PrinterEntry FindPrinter(List<PrinterEntry> printers, String name)
        {
            foreach (PrinterEntry printer in printers)
            {
                if (printer.PrinterName == name)
                {
                    return printer;
                }
            }
            return null;
        }

        internal static System.Drawing.Printing.PrinterSettings.StringCollection GetInstalledPrinters()
        {
            try
            {
                return System.Drawing.Printing.PrinterSettings.InstalledPrinters;
            }
            catch
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("No se pudo encontrar el servicio de cola de impresión", true);
                string[] r = new string[] { };
                return new System.Drawing.Printing.PrinterSettings.StringCollection(r);
            }
        }

        /// <summary>
        /// Appends to missing every installed printer name that known does not contain, judged by
        /// the list's IndexOf, which compares strings by equality.
        /// </summary>
        internal static void AddMissingPrinters(IList known, IList missing)
        {
            System.Drawing.Printing.PrinterSettings.StringCollection installed = PrinterEntry.GetInstalledPrinters();
            foreach (string s1 in installed)
            {
                if (known.IndexOf(s1) == -1)
                {
                    missing.Add(s1);
                }
            }
        }
    }
}
