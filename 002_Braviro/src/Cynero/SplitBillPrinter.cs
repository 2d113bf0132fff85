/*
 * Splits one receipt across several ReceiptPrinter instances, opening a new one every
 * itemsPerPrinter items. PrintHeader only stores the header fields. Lines written before the first
 * item wait in pendingLines and are repeated on each new printer after its header and an internal
 * correlative line. WriteTotals and AddPayment then spread the discount and the payment over the
 * printers in order, and CloseDocument closes each one. The port, drawer, reprint and report
 * members do nothing and report success.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Cynero;

namespace Cynero
{
    class SplitBillPrinter : ReceiptPrinterBase
    {
        List<ReceiptPrinter> printers = new List<ReceiptPrinter>();
        int currentPrinter = -1;
        /// <summary>
        /// Starts at -1 so the first PrintItem brings it to 0, and 0 % itemsPerPrinter == 0 opens
        /// the first printer. With 2300 per printer, items 0, 2300 and 4600 each open a new one.
        /// </summary>
        int itemCount = -1;
        int itemsPerPrinter = 2300;
        string customerName, customerId, correlative, address, documentNumber, reference, extra;
        DateTime documentDate;
        List<string> pendingLines = new List<string>();

        internal override void Reset()
        {
        }

        internal override void OpenDrawer()
        {
        }

        internal override string GetPrinterCode()
        {
            return "";
        }

        internal override string GetTaxRateLabel(int rate)
        {
            return rate.ToString();
        }

        internal override bool IsBuffered()
        {
            return true;
        }

        internal override bool IsReady(string port)
        {
            return true;
        }

        internal override bool OpenPrinter2()
        {
            return true;
        }

        internal override void ForwardLine(string text)
        {
        
        }

        internal override void PrintDocument()
        {
      
        }

        internal override bool PrintHeader(string name, string idAndCorrelative, string customerAddress, string number, DateTime date, string referenceText, string extraText, bool openDrawer, bool isCopy)
        {
            if (!Iris.ReportService.IsFiscalMode)
            {
                // Outside fiscal mode the limit comes from ReadIntSetting, called with 1000 and
                // NoFiscalItemsKey. In fiscal mode it stays 2300.
                this.itemsPerPrinter = Norletia.MainForm.ReadIntSetting(1000, Norletia.MainForm.NoFiscalItemsKey);
            }
            this.customerName = name;
            // This argument carries the customer id and the internal correlative as
            // "id:correlative". Example: "A1:000045" gives id "A1" and correlative "000045". If
            // there is no second part, the correlative becomes "ERROR".
            string[] parts = FenviNia.AppHelpers.SplitNonEmpty(idAndCorrelative, ":");
            this.customerId = parts[0];
            this.correlative = parts.Length == 1 ? "ERROR" : parts[1];
            this.address = customerAddress;
            this.documentNumber = number;
            this.documentDate = date;
            this.reference = referenceText;
            this.extra = extraText;
            return true;
        }

        internal void OpenNextPrinter()
        {
            this.currentPrinter++;
            this.printers.Add(new ReceiptPrinter());
            // Each part's header is printed with openDrawer and isCopy false. Pricing is then
            // replaced with a new FiscalTotals so each part sums only its own items.
            this.printers[this.currentPrinter].PrintHeader(this.customerName, this.customerId, this.address, this.documentNumber, this.documentDate, this.reference, this.extra, false, false);
            this.printers[this.currentPrinter].WriteLine("CORRELATIVO INTERNO: " + this.correlative);

            foreach (string line in this.pendingLines)
            {
                this.printers[this.currentPrinter].WriteLine(line);
            }

            this.printers[this.currentPrinter].Pricing = new FiscalTotals();
        }

        internal override void WriteLine(string text)
        {
            if (this.currentPrinter == -1)
            {
                // Before the first item there is no printer, so the text is queued. After that it
                // goes only to the current printer, and printers opened later do not get it.
                this.pendingLines.Add(text);
                return;
            }
            this.printers[this.currentPrinter].WriteLine(text);
        }

        internal override decimal WriteTotals(decimal discount, decimal total, decimal taxes, decimal amount, bool flag, decimal other)
        {
            int index = 0;
            foreach (ReceiptPrinter printer in this.printers)
            {
                int remaining = this.printers.Count - index;
                // Each share is the printer's RunningTotal over total + discount, rounded to 2
                // decimals. The last printer takes whatever is left, so the shares add up to the
                // discount exactly. Example: discount 10, total 90, RunningTotals 60 and 40: the
                // first share is round(10 × 60 / 100) = 6, and the last gets 4.
                decimal share = remaining == 1 ? discount : Math.Round((discount * printer.RunningTotal) / (total + discount), 2);
                discount -= share;

                // The share and the printer's net total go to its own Pricing, and that printer's
                // taxes come from Pricing.SumTaxes.
                printer.Pricing.Distribute(share, printer.RunningTotal - share);
                printer.WriteTotals(share, printer.RunningTotal - share, printer.Pricing.SumTaxes(), amount, flag, other);
                index++;
            }

            return new decimal(0);
        }

        internal override bool PrintItem(string code, string[] lines, List<string> serials, decimal price, decimal discount, decimal quantity, string itemType, decimal taxRate, string note)
        {
            this.itemCount++;
            if (this.itemCount % this.itemsPerPrinter == 0)
            {
                this.OpenNextPrinter();
            }
            // The current printer's own PrintItem result is ignored. The item is also added to
            // that printer's Pricing for the later discount and tax split.
            this.printers[this.currentPrinter].PrintItem(code, lines, serials, price, discount, quantity, itemType, taxRate, note);

            List<decimal> rates = new List<decimal>() { taxRate };
            this.printers[this.currentPrinter].Pricing.AddLine(price, quantity, discount, rates);
     
            return true;
        }

        internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string description, decimal amount)
        {
            int index = 0;
            foreach (ReceiptPrinter printer in this.printers)
            {
                int remaining = this.printers.Count - index;
                // Printers are filled in order. Each gets up to its RunningTotal and the last gets
                // everything left. A printer with a RunningTotal of zero or less is skipped unless
                // it is last. Example: 100 against 60 and 40 pays 60 then 40, and 70 pays 60 then
                // 10.
                if (amount > new decimal(0))
                {
                    if (printer.RunningTotal > new decimal(0) || remaining == 1)
                    {
                        decimal part = printer.RunningTotal > amount || remaining == 1 ? amount : printer.RunningTotal;
                        amount -= part;
                        if (part > new decimal(0))
                        {
                            printer.AddPayment(method, description, part);
                        }
                    }
                }
                index++;
            }
            return true;
        }

        internal override bool CloseDocument()
        {
            bool closed = true;
            foreach (ReceiptPrinter printer in this.printers)
            {
                // Because && short-circuits, once one printer fails to close, the printers after
                // it are not closed.
                closed = closed && printer.CloseDocument();
            }
            return closed;
        }

        internal override bool EjectPaper()
        {
            return true;
        }

        internal override bool ReprintDocument(ReceiptPrinterBase.PrintMode mode, string number)
        {
            return true;
        }

        internal override bool ClosePrinter()
        {
            return true;
        }

        internal override bool SupportsCut()
        {
            return true;
        }

        internal override bool SupportsBarcode()
        {
            return true;
        }

        internal override string GetTrailerText()
        {
            return "";
        }

        internal override string GetSubtitle()
        {
            return "";
        }

        internal override string GetSerialNumber()
        {
            return "";
        }
    }
}
