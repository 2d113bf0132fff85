/*
 * Answers per-printer questions for order tickets from the records of an item-selection catalog.
 * The base constructor loads ValidCodes, the printer codes; each method scans them for a code and
 * reads the matching record through Find, or tests IsItemAllowed to decide which printers take a
 * product.
 */
using Evsalio;
using FenviNia;
using Norletia;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Braviro;

namespace Cynero
{
    class WaiterOrderCatalog : ItemSelectionBase
    {
        internal const string OrderObjectKey = "COMANOBJ";
        internal const string OrderCopiesKey = "COPIASCOMANDAS";
        internal const string WebOrdersKey = "WEBCOMANDAS";

        public WaiterOrderCatalog() : 
            base(WaiterOrderCatalog.OrderObjectKey, "BraviroComan")
        { }

        internal Int32 GetCopies(string CodPrint) // Copias que se imprimiran por cada impresora de Comandas
        {
            // Stays 0 when CodPrint is not among ValidCodes; if a code appears twice the last
            // match wins.
            Int32 copiasOut = 0;

            foreach (string aPrint in ValidCodes)
            {
                if (aPrint == CodPrint)
                {
                    InfoRecord r = Find(WaiterOrderCatalog.OrderCopiesKey, aPrint)[0];
                    copiasOut = r.ValueAsInt(); 
                }
            }
            return copiasOut;
        }

        internal bool IsWebOrder(string CodPrint)
        {
            foreach (string aPrint in ValidCodes) // Cargando las opciones de comandas
            {
                if (aPrint == CodPrint)
                {
                    InfoRecord r = Find(WaiterOrderCatalog.WebOrdersKey, aPrint)[0];
                    // Only an exact "X" counts as a web order; the loop returns at the first
                    // matching code.
                    return r.Value == "X"; 
                }
            }
            return false;
        }

        internal List<TextPrinterValid> GetPrinterTargets(List<PrinterEntry> EstacionesTrabajo, string _item)
        {
            List<TextPrinterValid> l = new List<TextPrinterValid>();
            TextPrinterValid g;

            foreach (string validItem in ValidCodes)
            {
                if (IsItemAllowed(validItem, _item))
                {
                    g = new TextPrinterValid();
                    g.Text = validItem;

                    // An entry is added even when no workstation matches; its cmd is then left
                    // unset.
                    PrinterEntry est = PrinterEntry.FindPrinter(EstacionesTrabajo, validItem);
                    if (est != null) 
                    {
                        g.cmd = est;
                    }

                    l.Add(g);
                }
            }
            return l;
        }
    }
}
