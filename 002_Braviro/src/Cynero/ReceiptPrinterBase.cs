/*
 * Abstract contract for receipt printer drivers, with document state and shared text-layout
 * helpers. Drivers implement the abstract members, while callers set the document flags and
 * amounts before or during printing. AddLabeledLine collects lines in PrintLines until FlushLines
 * writes the non-empty ones through the driver's WriteLine and clears them. WriteAmountLine and
 * WriteItemLine build fixed-width rows from the configured no-fiscal line width, and ShowDetails
 * decides whether amounts appear in them.
 */
using System;

using System.Collections.Generic;

using Iris;
using Documents;
using FenviNia;
using Cynero;

namespace Cynero
{
    /// <summary>
    /// Printer
    /// </summary>
    internal abstract class ReceiptPrinterBase : ReportService
    {
        /// <summary>
        /// The kind of document: Report (cash or day close), Invoice, CreditNote, and FiscalCredit
        /// (crédito fiscal), which some drivers can reprint.
        /// </summary>
        internal enum PrintMode
        {
            Report,
            Invoice,
            CreditNote,
            FiscalCredit
        }

        internal enum PaymentMethod
        {
            Cash,
            Card,
            Check,
            Credit,
            Debit,
            Deposit,
            Transfer,
            Other
        }

        internal bool Flag1;

        internal bool Flag2;
        internal bool Flag3;

        /// <summary>
        /// Default before PrintHeader assigns the real number.
        /// </summary>
        internal string InvoiceNumber = "0";

        internal PrintMode Mode;

        internal bool Enabled1 = true;

        internal bool Enabled2 = true;

        /// <summary>
        /// Once WriteTotals sets this, ShowDetails returns true for the rest of the document.
        /// </summary>
        internal bool TotalsPrinted;
        internal bool TipIncluded;
        /// <summary>
        /// The part of the 12% tax bucket that WriteTotals removes when an electronic payment rate
        /// applies.
        /// </summary>
        internal decimal TaxCompensation;
        /// <summary>
        /// Tip that WriteTotals leaves to be shown with the next AddPayment amount.
        /// </summary>
        internal decimal PendingTip;
        internal bool Flag4;

        internal bool Enabled3 = true;

        /// <summary>
        /// Static, so one table is shared by every printer instance; WriteTotals matches each
        /// entry's Amount against a bucket percent and uses its Name as the label.
        /// </summary>
        internal static Dictionary<string, FenviNia.LineAmount> TaxRates;

        internal bool IsDeliveryNote;
        internal bool IsDeposit;

        internal bool Flag5;
        internal decimal Amount1;
        internal decimal Amount2;
        /// <summary>
        /// A positive value shows "Pagado" instead of "Abono" for deposit payments and prints a new
        /// balance line at close.
        /// </summary>
        internal decimal NewBalance;
        internal decimal CreditConsumed;
        internal decimal Amount3;

        internal bool IsCourtesy;
        internal bool Flag6;
        internal bool HasPendingLines;
        /// <summary>
        /// Content of the barcode drawn after the last line; PrintHeader sets it to the invoice
        /// number.
        /// </summary>
        internal string BarcodeData = "";
        internal bool ClientHeaderPrinted;
        /// <summary>
        /// Pending labeled lines; an empty entry stands for an omitted value and is skipped by
        /// FlushLines.
        /// </summary>
        internal System.Collections.Generic.List<string> PrintLines = new System.Collections.Generic.List<string>();

        // Glb Descuento Pie
        internal FiscalTotals Pricing;

        // Layout and capabilities that PrintInvoice asks of a driver.
        internal bool IsSingleAddressLine;
        internal bool IsWideFormat;
        internal bool SkipZeroLines;
        internal bool PricesIncludeTax;
        internal bool SuppressTips;
        // The drawer opens with an invoice when both are set.
        internal bool OpenDrawerOnPrint = true;
        internal bool SupportsDuplicate = true;
        internal bool IsCorrelativePrinter;
        // A pre-close (cash close that is not final).
        internal bool IsPartial;

        // Deposits: the amount deposited now, earlier deposits, the lines a deposit receipt prints;
        // the amount already paid
        internal decimal DepositAmount;
        internal decimal PreviousDeposits;
        internal int DepositItemCount;
        internal decimal PrepaidAmount;

        internal abstract bool IsReady(string name);
        internal abstract string GetPrinterCode();
        internal abstract void Reset();
        internal abstract string GetTaxRateLabel(int index);
        internal abstract void OpenDrawer();
        internal abstract bool PrintHeader(string customerName, string customerTaxId, string text3, string referenceNumber, DateTime date, string text6, string invoiceNumber, bool flag1, bool flag2);
        internal abstract void WriteLine(string text);
        internal abstract bool PrintItem(string code, string[] descriptionParts, System.Collections.Generic.List<string> serials, decimal price, decimal discount, decimal quantity, string unit, decimal taxRate, string extra);
        internal abstract bool AddPayment(PaymentMethod method, string reference, decimal amount);
        internal abstract bool CloseDocument();
        internal abstract bool OpenPrinter2();
        internal abstract void ForwardLine(string text);
        internal abstract void PrintDocument();
        internal abstract bool EjectPaper();
        internal abstract bool SupportsCut();
        internal abstract bool SupportsBarcode();
        internal abstract bool IsBuffered();
        internal abstract decimal WriteTotals(decimal discount, decimal subtotal, decimal tax, decimal tip, bool serviceOnly, decimal electronicRate);
        internal abstract bool ReprintDocument(PrintMode mode, string number);
        internal abstract bool ClosePrinter();
        internal abstract string GetTrailerText();
        internal abstract string GetSubtitle();
        internal abstract string GetSerialNumber();

        internal bool ShowDetails()
        {
            // False only when no totals are printed yet, the country is Venezuela, enableVenValues
            // is off and fiscal mode is on.
            return this.TotalsPrinted || Norletia.Country.GetCurrentCountry() != Norletia.Country.Venezuela || Norletia.MainForm.IsSettingEnabled("enableVenValues") || !Iris.ReportService.IsFiscalMode;
        }

        internal bool IsTipInvoice()
        {
            return Norletia.Country.GetCurrentCountry() == Norletia.Country.Nicaragua && Norletia.MainForm.IsSettingEnabled("configPropinaFactura");
        }

        internal string FormatTaxRate(decimal rate)
        {
            return this.GetTaxRateLabel(this.FindTaxRateIndex(rate));
        }

        internal int FindTaxRateIndex(decimal rate)
        {
            // A rate missing from IvaRates reports "Tasa inválida" and falls back to index 0, so
            // FormatTaxRate labels it as the first rate.
            int index = (int)ReferenceData.IvaRates.IndexOf(rate);
            if (index < 0)
            {
                FenviNia.AppHelpers.ReportMessage("Tasa inválida: " + rate, true);
                return 0;
            }
            return index;
        }

        internal void FlushLines()
        {
            // Empty entries are skipped, then the list is cleared and the pending flag reset, so
            // each line prints once.
            foreach (string line in this.PrintLines)
            {
                if (line != "")
                {
                    this.WriteLine(line);
                }
            }
            this.PrintLines.Clear();
            this.HasPendingLines = false;
        }

        internal void AddLabeledLine(string label, string value)
        {
            // "N/A" becomes an empty value, and labels are dropped unless addLabels is enabled;
            // e.g. label "RUC" with value "123" gives "RUC: 123", while an empty value is still
            // stored.
            if (value == "N/A")
            {
                value = "";
            }
            if (!Norletia.MainForm.IsSettingEnabled("addLabels"))
            {
                label = "";
            }
            if (value != "" && label != "")
            {
                value = label + ": " + value;
            }
            this.PrintLines.Add(value);
            this.HasPendingLines = true;
        }

        internal void WriteAmountLine(string label, string currency, decimal amount)
        {
            // A null currency prints as "B/.", and "%" prints the amount rounded to a whole number
            // followed by " % ", with no currency column.
            if (currency == null)
            {
                currency = "B/.";
            }
            string amountText = "";
            if (currency == "%")
            {
                amountText = ((int)System.Math.Round(amount, 0)).ToString() + " % ";
                currency = "";
            }
            else
            {
                amountText = Iris.ReportService.FormatMoney(amount);
            }
            int width;
            if (currency != "")
            {
                // With a currency, a row is the label padded to width − 14, a 4-character currency
                // and a 10-character amount; e.g. width 40 gives 26 + 4 + 10.
                width = Norletia.MainForm.GetNoFiscalLineWidth() - 14;
                if (width < 1)
                {
                    width = 1;
                }
                this.WriteLine(label.PadRight(width, ' ') + (this.ShowDetails() ? currency.PadLeft(4, ' ') + Iris.ReportService.PadLeftText(amountText, 10) : ""));
                return;
            }
            // Without a currency, the label takes width − 10 and the amount takes the last 10
            // characters; when ShowDetails is false, only the padded label is written.
            int plainWidth = Norletia.MainForm.GetNoFiscalLineWidth() - 10;
            if (plainWidth < 1)
            {
                plainWidth = 1;
            }
            this.WriteLine(label.PadRight(plainWidth, ' ') + (this.ShowDetails() ? Iris.ReportService.PadLeftText(amountText, 10) : ""));
        }

        private string FormatAmount(decimal amount, int width)
        {
            return Iris.ReportService.PadLeftText(Iris.ReportService.FormatMoney(amount), width);
        }

        internal void WriteItemLine(string text, decimal amount, decimal discount)
        {
            // Two blank rows of the line width are filled in place; with width 40 the text takes
            // 32 columns and the amount the last 8.
            int width = Norletia.MainForm.GetNoFiscalLineWidth();
            List<string> lines = new List<string> { };

            string cleanText = text.Replace("(E)", "");

            for (int row = 1; row <= 2; row++)
            {
                lines.Add(new String(' ', width));
            }

            int amountWidth = 8;
            int textWidth = width - amountWidth;

            int offset = 0;
            if (cleanText != text)
            {
                text = cleanText;
            }
            // The text fills row 0, overflow goes to row 1, and anything beyond two rows is
            // dropped.
            this.WriteWrapped(lines, 0, text, textWidth - offset);

            lines[0] = this.Overlay(lines[0], textWidth, this.FormatAmount(amount, amountWidth), amountWidth);
            if (discount > 0)
            {
                string label = " DESCUENTO:";
                // A discount puts " DESCUENTO:" ending at the text column limit and the negated
                // discount in the amount columns of row 1, overwriting any overflow text there.
                lines[1] = this.Overlay(lines[1], textWidth - label.Length, label, label.Length);
                lines[1] = this.Overlay(lines[1], textWidth, this.FormatAmount(-discount, amountWidth), amountWidth);
            }

            this.WriteLines(lines);
        }

        internal void WriteLines(System.Collections.Generic.List<string> lines)
        {
            foreach (string line in lines)
            {
                // Rows left all blank, such as an unused second row, are not written.
                if (line.Trim() != "")
                {
                    this.WriteLine(line);
                }
            }
        }

        internal void WriteWrapped(System.Collections.Generic.List<string> lines, int start, string text, int length)
        {
            string rest;
            lines[0] = this.Overlay(lines[0], start, text, length, out rest);
            if (rest != "")
            {
                // The overflow is placed at the same start column; text that still does not fit is
                // discarded.
                lines[1] = this.Overlay(lines[1], start, rest, length);
            }
        }

        internal string Overlay(string line, int start, string text, int length)
        {
            string rest;
            return this.Overlay(line, start, text, length, out rest);
        }

        /// <summary>
        /// Example: a 10-space line, start 2, text "ABCDEF" and length 3 give "  ABC     " with
        /// rest "DEF"; the result keeps the line's length.
        /// </summary>
        internal string Overlay(string line, int start, string text, int length, out string rest)
        {
            string result = "";
            rest = text ?? "";
            if (length > text.Length)
            {
                length = text.Length;
            }
            for (int position = 0; position < line.Length; position++)
            {
                if (position >= start && position < start + length)
                {
                    result += text[position - start];
                    // Each placed character is removed from rest, so rest ends up holding what did
                    // not fit.
                    rest = rest.Remove(0, 1);
                }
                else
                {
                    result += line[position];
                }
            }
            return result;
        }
    }
}
