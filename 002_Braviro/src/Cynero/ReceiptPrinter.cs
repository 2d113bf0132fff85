/*
 * Builds a receipt as a list of text lines and prints it through System.Drawing printing; when
 * constructed with another ReceiptPrinterBase, it forwards each line and the open, print and close
 * calls to that proxy instead. A caller starts a document with PrintHeader, which resets the
 * totals and the buffered lines. It then calls PrintItem for each line, WriteTotals, AddPayment
 * for each payment, and finally CloseDocument, which writes change or the pending balance and the
 * footer, then sends the copies to the printer. RunningTotal is state shared by these calls: items
 * add to it, WriteTotals adds tax, payments subtract, and its sign at close selects the closing
 * message. OnPrintPage renders BufferedLines page by page, resuming from lineIndex, which
 * PrintCopies resets before each copy.
 */
using System;
using Cynero;
using Norletia;
using Iris;

using Documents;
using FenviNia;

using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Printing;

namespace Cynero
{
    internal class ReceiptPrinter : ReceiptPrinterBase
    {
        /// <summary>
        /// Set by PrintHeader from ShowDetails(); together with ProxyPrinter it decides whether
        /// WriteTotals and AddPayment write anything and which item amounts PrintItem shows.
        /// </summary>
        internal bool ShowAmounts;

        /// <summary>
        /// Created by InitializeDocument only when there is no proxy; PrintCopies calls Print on
        /// it, and its PrintPage event runs OnPrintPage.
        /// </summary>
        private PrintDocument printDocument;

        /// <summary>
        /// Receives every line WriteLine produces when there is no proxy, is cleared by
        /// PrintHeader, and is read by OnPrintPage, which may also pad it with blank lines.
        /// </summary>
        internal System.Collections.Generic.List<string> BufferedLines = new System.Collections.Generic.List<string>();

        // Proxy printer.
        // When this instance acts as an adapter for a different printer,
        // this field references the proxied printer instance.
        // Otherwise it is null.
        protected ReceiptPrinterBase ProxyPrinter;
        /// <summary>
        /// Assigned only on the non-proxy path of InitializeDocument, so with a proxy it stays null
        /// and WriteAmountLine substitutes "B/.".
        /// </summary>
        private string currencySymbol;

        /// <summary>
        /// Example: PrintItem with quantity 2, price 5.00 and discount 1.00 adds 9.00. WriteTotals
        /// adds tax, AddPayment subtracts each payment, and at close a positive value means an
        /// amount is still due while a negative one means change.
        /// </summary>
        internal decimal RunningTotal;
        /// <summary>
        /// Sum of the rounded per-item tax from PrintItem, reset to 0 by PrintHeader.
        /// </summary>
        private decimal taxTotal;

        /// <summary>
        /// True when PrintHeader receives "**PEDIDO**" as the reference number; it drops the tax id
        /// line and the numbered title, and CloseDocument skips the balance messages.
        /// </summary>
        internal bool IsOrder;
        /// <summary>
        /// Set only for Guatemala. Item prices and discounts are then shown with their tax added,
        /// and WriteTotals prints SUBTOTAL before the discounts and skips the per-rate tax
        /// breakdown.
        /// </summary>
        private bool pricesIncludeTax;
        /// <summary>
        /// Set by PrintHeader so that only the first PrintItem of a document writes the column
        /// header.
        /// </summary>
        private bool itemHeaderPending;
        /// <summary>
        /// Set by WriteTotals for the Dominican Republic with askPOSPropina; CloseDocument adds it
        /// back to RunningTotal before computing change.
        /// </summary>
        private decimal extraTip;
        private Font printFont;
        /// <summary>
        /// Index into BufferedLines where the next page resumes; it persists between PrintPage
        /// events and is reset for each copy.
        /// </summary>
        private int lineIndex;
        /// <summary>
        /// Keeps the barcode from being drawn twice when an extra page is requested for it; reset
        /// for each copy.
        /// </summary>
        private bool barcodePrinted;

        internal override void Reset() { }
        internal override void OpenDrawer() { }
        internal override string GetPrinterCode() { return ""; }
        internal override string GetTaxRateLabel(int index) { return index.ToString(); }
        internal override bool IsBuffered() { return true; }

        internal ReceiptPrinter()
        { }

        /// <summary>
        /// After this constructor, WriteLine, InitializeDocument, PrintCopies and ClosePrinter all
        /// route to proxyPrinter, and no PrintDocument is created.
        /// </summary>
        internal ReceiptPrinter(ReceiptPrinterBase proxyPrinter)
        {
            this.ProxyPrinter = proxyPrinter;
        }

        internal virtual bool InitializeDocument()
        {
            if (this.ProxyPrinter == null)
            {
                this.printDocument = new System.Drawing.Printing.PrintDocument();
                this.printDocument.PrintController = new System.Drawing.Printing.StandardPrintController();
                // Fiscal mode in Ecuador reads the printer name from the "usePCPrinters" setting;
                // every other case reads "usePrinters".
                this.printDocument.PrinterSettings.PrinterName = Norletia.MainForm.ReadConfigValue(ReportService.IsFiscalMode && Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador ? "usePCPrinters" : "usePrinters");
                // Each call builds a fresh PrintDocument, so the handler is attached once to the
                // document that PrintCopies will use.
                this.printDocument.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
                this.currencySymbol = Iris.CurrencyRates.mainSymbol;
                return true;
            }
            // With a proxy, the result comes from the proxy's own OpenPrinter2.
            return this.ProxyPrinter.OpenPrinter2();
        }

        internal override bool IsReady(string name)
        {
            return true;
        }

        internal override bool OpenPrinter2()
        {
            return this.InitializeDocument();
        }

        /// <summary>
        /// Lines that another printer forwards here go through this instance's WriteLine, so they
        /// are buffered or passed on to this instance's own proxy.
        /// </summary>
        internal override void ForwardLine(string text)
        {
            this.WriteLine(text);
        }

        internal override void PrintDocument()
        {
            this.PrintCopies();
        }

        internal override bool PrintHeader(string customerName, string customerTaxId, string text3, string referenceNumber, DateTime date, string text6, string invoiceNumber, bool flag1, bool flag2)
        {
            // Every header reopens the document, so a new PrintDocument (or a proxy OpenPrinter2)
            // is made for each receipt.
            this.InitializeDocument();
            this.IsOrder = referenceNumber == "**PEDIDO**";
            // Totals, the tip and the buffer are cleared here, so PrintHeader must come before
            // PrintItem, WriteTotals and AddPayment for each receipt.
            this.RunningTotal = 0;
            this.taxTotal = 0;
            this.extraTip = 0;
            this.BufferedLines.Clear();
            this.Flag5 = false;
            this.ShowAmounts = this.ShowDetails();
            // Header text comes from one config value in which "**ENTER**" separates the lines; a
            // blank spacer follows only when at least one header line exists.
            string[] headerLines = FenviNia.AppHelpers.SplitNonEmpty(Norletia.MainForm.ReadConfigValue(Norletia.MainForm.NoFiscalHeaderKey), "**ENTER**");
            foreach (string headerLine in headerLines)
            {
                this.WriteLine(headerLine);
            }
            if (headerLines.Length > 0)
            {
                this.WriteLine(" ");
            }
            this.InvoiceNumber = invoiceNumber;
            // Later assignments win, so precedence is: void, pre-bill in fiscal mode, order,
            // deposit, delivery note, then invoice for Invoice mode. Every other mode gets
            // "NOTA DE CRÉDITO".
            string title = this.Mode == ReceiptPrinterBase.PrintMode.Invoice ? Norletia.MainForm.GetInvoiceLabel() + (this.IsCourtesy ? " DE CORTESÍA" : "") : "NOTA DE CRÉDITO";
            if (this.IsDeliveryNote)
            {
                title = "NOTA DE ENTREGA";
            }
            if (this.IsDeposit)
            {
                title = "ABONO";
            }
            if (this.IsOrder)
            {
                title = "PEDIDO";
            }
            // Cuenta anulada o Precuenta
            if (ReportService.IsVoidMode)
            {
                title = "CUENTA ANULADA";
            }
            else if (ReportService.IsFiscalMode)
            {
                title = "PRE-CUENTA";
            }
            // Non-order titles are written as title, "#", the configured suffix (omitted in fiscal
            // mode) and the number; in Ecuador no title line is written, and orders print the bare
            // title.
            if (!this.IsOrder)
            {
                if (Norletia.Country.GetCurrentCountry() != Norletia.Country.Ecuador)
                {
                    this.WriteLine(title + " #" + (ReportService.IsFiscalMode ? "" : Norletia.MainForm.ReadConfigValue(Norletia.MainForm.NoFiscalSufixKey)) + invoiceNumber);
                }
            }
            else
            {
                this.WriteLine(title);
            }
            // If the first pending labeled line equals the invoice number, it is blanked so
            // FlushLines, which skips empty entries, does not print the number a second time.
            if (this.PrintLines.Count > 0)
            {
                if (this.PrintLines[0] == invoiceNumber)
                {
                    this.PrintLines[0] = "";
                }
            }
            // The invoice number becomes the barcode content that OnPrintPage draws after the last
            // line.
            this.BarcodeData = invoiceNumber;
            // Empty, "00000" and the order marker mean there is no reference invoice to print.
            if (referenceNumber != "" && referenceNumber != "00000" && referenceNumber != "**PEDIDO**")
            {
                this.WriteLine("FACTURA DE REFERENCIA: #" + referenceNumber);
            }
            if (Norletia.Country.GetCurrentCountry() == Norletia.Country.DominicanRepublic)
            {
                this.WriteLine("VENCIMIENTO SEQUENCIA: " + Norletia.MainForm.ReadConfigValue(Norletia.MainForm.NoFiscalDomVsKey));
            }
            // The customer line is passed to SplitIntoChunks with a width of 40, and each returned
            // piece goes through WriteLine.
            System.Collections.Generic.List<string> customerLines = FenviNia.AppHelpers.SplitIntoChunks("CLIENTE: " + customerName, 40);
            foreach (string customerLine in customerLines)
            {
                this.WriteLine(customerLine);
            }
            this.ClientHeaderPrinted = true;
            if (!this.IsOrder)
            {
                this.WriteLine(Norletia.TaxLabelSets.TaxIdNames.GetLabel() + ": " + customerTaxId);
            }
            this.itemHeaderPending = true;
            this.pricesIncludeTax = Norletia.Country.GetCurrentCountry() == Norletia.Country.Guatemala;
            return true;
        }

        internal override void WriteLine(string text)
        {
            // Without a proxy, the text is split at the configured line width and each piece is
            // buffered; a proxy receives the unsplit text through ForwardLine.
            if (this.ProxyPrinter == null)
            {
                System.Collections.Generic.List<string> chunks = FenviNia.AppHelpers.SplitIntoChunks(text, Norletia.MainForm.GetNoFiscalLineWidth());
                foreach (string chunk in chunks)
                {
                    this.BufferedLines.Add(chunk);
                }
            }
            else
            {
                this.ProxyPrinter.ForwardLine(text);
            }
        }

        internal override decimal WriteTotals(decimal discount, decimal subtotal, decimal tax, decimal tip, bool serviceOnly, decimal electronicRate)
        {
            // A proxied, non-courtesy, non-delivery receipt with amounts hidden writes no totals;
            // the method returns 0 on every path.
            if ((!this.IsCourtesy && this.ProxyPrinter != null && !this.IsDeliveryNote && !ShowAmounts))
            {
                return 0;
            }
            this.TotalsPrinted = true;
            // With an electronic payment rate, the running total is replaced by subtotal +
            // discount instead of the sum of the items.
            if (electronicRate != 0)
            {
                this.RunningTotal = subtotal + discount;
            }
            string symbol = Iris.CurrencyRates.mainSymbol;
            if (symbol == "")
            {
                symbol = "B/.";
            }
            // Electronic-rate totals in fiscal mode get a heading instead of the dashed separator.
            if (electronicRate == 0 || !ReportService.IsFiscalMode)
            {
                this.WriteLine(FenviNia.AppHelpers.RepeatChar('-', Norletia.MainForm.GetNoFiscalLineWidth()));
            }
            else
            {
                this.WriteLine("TOTAL PARA PAGO ELECTRÓNICO");
            }

            // The total before discounts is the base of each discount percentage: a bucket of
            // 10.00 against 200.00 prints as "-5 % ".
            decimal initialTotal = this.RunningTotal;
            // no es normal subtotal > desc > imp, sino subtotal > imp > desc
            if (this.pricesIncludeTax)
            {
                this.WriteTotalLine("SUBTOTAL:", this.RunningTotal + tax, false);
            }
            if (discount != 0)
            {
                // Each nonzero bucket of Pricing.BaseAmounts, indexes 0 through 499, is subtracted
                // and printed as a global discount labeled with FiscalTotals.ToPercent(index);
                // with tax-inclusive prices, the printed amount also adds amount × index / 100.
                for (int index = 0; index < 500; index++)
                {
                    if (this.Pricing.BaseAmounts[index] != 0)
                    {
                        this.RunningTotal -= this.Pricing.BaseAmounts[index];
                        string label = "DESC GLOB " + FiscalTotals.ToPercent(index).ToString().PadLeft(2, ' ') + "%";
                        this.WriteTotalLine(label, -(this.Pricing.BaseAmounts[index] + (this.pricesIncludeTax ? Pricing.BaseAmounts[index] * index / 100 : 0)), false);
                        this.WriteAmountLine("", "%", System.Math.Round(-(Pricing.BaseAmounts[index] * 100 / initialTotal), 0));
                    }
                }
            }
            if (!this.pricesIncludeTax)
            {
                this.WriteTotalLine("SUBTOTAL:", this.RunningTotal, false);
            }
            if (!this.pricesIncludeTax)
            {
                string rateLabel = "";
                this.TaxCompensation = 0;
                // Tax buckets are indexed in tenths of a percent, so index 120 gives the label ",
                // 12%".
                for (int index = 0; index < 500; index++)
                {
                    if (this.Pricing.TaxAmounts[index] != 0)
                    {
                        decimal taxAmount = this.Pricing.TaxAmounts[index];
                        rateLabel = ", " + ((decimal)index / 10) + "%";
                        // Electronic-rate adjustment of the 12% bucket: a tax of 12.00 at rate 10
                        // gives a compensation of 12 − 12 × 10 / 12 = 2.00, a printed tax of 10.00
                        // and the label ", 10%".
                        if (index == 120 && electronicRate != 0)
                        {
                            this.TaxCompensation = taxAmount - taxAmount * electronicRate / 12;
                            rateLabel = rateLabel.Replace("12", electronicRate.ToString());
                            taxAmount -= this.TaxCompensation;
                        }
                        string taxName = Norletia.TaxLabelSets.TaxRateNames.GetLabel();
                        // When TaxRates holds an entry whose Amount equals the bucket's percent,
                        // its Name replaces the default tax label; the last matching entry wins.
                        if (ReceiptPrinterBase.TaxRates != null)
                        {
                            foreach (KeyValuePair<string, FenviNia.LineAmount> entry in ReceiptPrinterBase.TaxRates)
                            {
                                if (FiscalTotals.ToPercent(index) == entry.Value.Amount)
                                {
                                    taxName = ReceiptPrinterBase.TaxRates[entry.Key].Name;
                                }
                            }
                        }
                        this.WriteTotalLine(Iris.ReportService.CenterText(taxName + rateLabel, 14) + ":", taxAmount, false);
                    }
                }
                // The tax total line prints the tax argument, not a sum of the printed buckets.
                this.WriteTotalLine("TOTAL " + Norletia.TaxLabelSets.TaxRateNames.GetLabel() + ":", tax, false);
            }

            if (!serviceOnly)
            {
                if (Norletia.MainForm.ShowTipPrompt())
                {
                    if (this.pricesIncludeTax || Norletia.MainForm.IsSettingEnabled("askPOSPropina"))
                    {
                        this.WriteTotalLine(Norletia.MainForm.IsSettingEnabled("askPOSPropina") ? "% LEY" : "SERVICIO VOLUNTARIO:", tip, false);
                    }
                }
                bool tipAdded = false;
                // In Honduras, a suggested tip is printed and added to the total here, and
                // tipAdded stops it from being added a second time below.
                if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Honduras && Norletia.MainForm.GetTipType(ReportService.IsFiscalMode) == Norletia.PrinterKind.Suggested)
                {
                    this.WriteTotalLine("SERV. SUGERIDO", tip, false);
                    RunningTotal += tip;
                    tipAdded = true;
                    this.TipIncluded = true;
                }
                this.RunningTotal += tax;
                if (!ReportService.IsFiscalMode || !Norletia.MainForm.IsSettingEnabled("configPropinaFactura"))
                {
                    this.WriteLine(FenviNia.AppHelpers.RepeatChar('-', Norletia.MainForm.GetNoFiscalLineWidth()));
                }
                // The voluntary tip is offered only outside fiscal mode, for Nicaragua with
                // configPropinaFactura, and when the tip is nonzero.
                bool offerTip = !ReportService.IsFiscalMode && this.IsTipInvoice() && tip != 0;
                if (Norletia.MainForm.IsSettingEnabled("askPOSPropina") || (Norletia.Country.GetCurrentCountry() == Norletia.Country.Guatemala && Norletia.MainForm.ShowTipPrompt() || offerTip))
                {
                    if (!tipAdded)
                    {
                        RunningTotal += tip;
                    }
                    tipAdded = true;
                    this.TipIncluded = true;
                    if (offerTip)
                    {
                        this.WriteTotalLine("PROPINA VOLUNTARIA:", tip, false);
                    }
                    // PendingTip is added to the amount printed by the next AddPayment and
                    // cleared there.
                    if (offerTip) { this.PendingTip = tip; }
                    if (Norletia.Country.GetCurrentCountry() == Norletia.Country.DominicanRepublic && Norletia.MainForm.IsSettingEnabled("askPOSPropina"))
                    {
                        this.extraTip = tip;
                    }
                }
                if (!ReportService.IsFiscalMode || !Norletia.MainForm.IsSettingEnabled("configPropinaFactura"))
                {
                    // The final total passes isFinal = true, so WriteTotalLine also prints it in
                    // the other currencies; the label adds " OPERAC." for deposits, or " A PAGAR"
                    // when a tip was added or the country is Panama.
                    this.WriteTotalLine("TOTAL" + (this.IsDeposit ? " OPERAC." : tipAdded || Norletia.Country.GetCurrentCountry() == Norletia.Country.Panama ? " A PAGAR" : "") + ":", this.RunningTotal, true);
                    if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Honduras)
                    {
                        // The decimal part becomes cents: 125.50 prints "CON 50/100" after the
                        // amount in words.
                        this.WriteLine("Son L. " + FenviNia.AppHelpers.NumberToSpanishWords(this.RunningTotal) + " CON " + (int)((RunningTotal - ((int)RunningTotal)) * 100) + "/100");
                    }
                }
                // The tip is removed again once the total is printed, so AddPayment and
                // CloseDocument work from the amount without the tip; the Dominican tip returns
                // through extraTip at close.
                if (tipAdded)
                {
                    RunningTotal -= tip;
                }
            }
            else
            {
                // With serviceOnly, only the service line is written, RunningTotal ×
                // GetPercentSetting() rounded to 2 places, and RunningTotal itself is unchanged.
                this.WriteTotalLine(Norletia.Country.GetCurrentCountry() == Norletia.Country.Honduras ? "SERV. SUGERIDO" : "SERVICIO:", System.Math.Round(this.RunningTotal * Norletia.MainForm.GetPercentSetting(), 2), false);
            }
            if (!ReportService.IsFiscalMode || !Norletia.MainForm.IsSettingEnabled("configPropinaFactura"))
            {
                this.WriteLine(FenviNia.AppHelpers.RepeatChar('-', Norletia.MainForm.GetNoFiscalLineWidth()));
            }

            return 0;
        }

        private Image CreateBarcodeImage()
        {
            BarcodeLib.Barcode barcode = new BarcodeLib.Barcode();
            // Encodes BarcodeData (an empty string when null) as CODE128, black on white, with 200
            // and 100 passed as the size.
            System.Drawing.Image image = barcode.Encode(BarcodeLib.TYPE.CODE128, this.BarcodeData ?? "", System.Drawing.Color.Black, System.Drawing.Color.White, 200, 100);
            return image;
        }

        internal void WriteTotalLine(string label, decimal amount, bool isFinal)
        {
            this.WriteAmountLine(label, this.currencySymbol, amount);

            // Conversions are printed for the final total, or for every total line when
            // CurrencyItemsKey is enabled, and never for zero amounts or in void mode.
            bool showRates = isFinal || (Norletia.MainForm.IsSettingEnabled(Norletia.MainForm.CurrencyItemsKey));
            if (showRates && amount != 0 && !ReportService.IsVoidMode)
            {
                if (ReportService.IsFiscalMode)
                {
                    // Fiscal mode prints one converted line per rate, e.g. 100.00 × 0.5 shows
                    // 50.00; otherwise only the selected rate is used, and -1 means none is
                    // selected.
                    foreach (CurrencyRate rate in Iris.CurrencyRates.rates)
                    {
                        this.WriteAmountLine("", rate.Code, amount * rate.Value);
                    }
                }
                else if (Iris.CurrencyRates.currentRateIndex != -1)
                {
                    this.WriteAmountLine("", Iris.CurrencyRates.rates[(int)Iris.CurrencyRates.currentRateIndex].Code, amount * Iris.CurrencyRates.rates[(int)Iris.CurrencyRates.currentRateIndex].Value);
                }
            }
        }

        internal override bool PrintItem(string code, string[] descriptionParts, System.Collections.Generic.List<string> serials, decimal price, decimal discount, decimal quantity, string unit, decimal taxRate, string extra)
        {
            // Column header written once per document; its padding is line width − 19.
            if (this.itemHeaderPending)
            {
                this.WriteLine(" ");
                this.WriteLine((this.ProxyPrinter == null && !ShowAmounts ? "" : "CANT    ") + "DESCRIPCION" + FenviNia.AppHelpers.RepeatChar(' ', Norletia.MainForm.GetNoFiscalLineWidth() - 19) + (this.ProxyPrinter == null && !ShowAmounts ? "   TOTAL" : ""));
                this.WriteLine("_____________________________");
                this.itemHeaderPending = false;
            }
            decimal lineTotal = quantity * price;
            this.RunningTotal += lineTotal - discount;
            // Example: quantity 2, price 5.00, discount 1.00 and a tax rate of 12 give lineTotal
            // 10.00, add 9.00 to RunningTotal and give lineTax Round(1.08, 2) = 1.08.
            decimal lineTax = System.Math.Round(((lineTotal - discount) * taxRate) / 100, 2);
            this.taxTotal += lineTax;
            // The regex drops a trailing ".0", so quantity "2.0" shows as "2 x 5.00"; with
            // tax-inclusive prices the unit price shown has lineTax added.
            string quantityText = System.Text.RegularExpressions.Regex.Replace(Iris.ReportService.FormatMoneyPlain(quantity), "\\.0$", "") + " x " + Iris.ReportService.FormatMoney(price + (pricesIncludeTax ? lineTax : 0));
            // Description parts 1 through 9 are joined with spaces and empty parts are skipped;
            // part 0 is not read, and the array needs at least 10 entries.
            string description = descriptionParts[(int)1];
            int part;
            for (part = 2; part <= 9; part++)
            {
                if (descriptionParts[part] != "")
                {
                    description = description + " " + descriptionParts[part];
                }
            }
            // Zero-rated items get the "(E)" marker, which WriteItemLine strips from its compact
            // layout.
            if (taxRate == 0)
            {
                description += " (E)";
            }
            bool hideCode = ReportService.IsFiscalMode && !ReportService.IsVoidMode;
            if (this.ProxyPrinter != null && ShowAmounts)
            {
                hideCode = false;
            }
            // Non-fiscal Ecuador appends the serials and writes a single compact line such as
            // "2x5.00 Item" with its amount, then returns without the code, wrapped description or
            // serial lines.
            if (!ReportService.IsFiscalMode && Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador)
            {
                if (serials.Count != 0)
                {
                    foreach (string serial in serials)
                    {
                        description = description + " " + serial;
                    }
                }
                this.WriteItemLine(quantityText.Replace(" ", "") + " " + description, lineTotal, discount);
                return true;
            }
            else if (!this.ShowDetails() && (this.ProxyPrinter == null && !ShowAmounts || this.IsCourtesy || ShowAmounts))
            {
                description = System.Text.RegularExpressions.Regex.Replace(Iris.ReportService.FormatMoneyPlain(quantity), "\\.0$", "") + " x " + description;
            }
            if (!hideCode)
            {
                this.WriteLine(code);
            }
            // The description is wrapped at 28 characters, and each wrapped line is written
            // separately.
            List<string> wrappedLines = FenviNia.AppHelpers.WrapText(description, 28);
            for (int line = 0; line < wrappedLines.Count; line++)
            {
                this.WriteLine(wrappedLines[line]);
            }
            if (this.ShowDetails())
            {
                if (this.ProxyPrinter == null && !ShowAmounts || this.IsCourtesy || ShowAmounts)
                {
                    this.WriteTotalLine(quantityText, lineTotal + (this.pricesIncludeTax ? lineTax : 0), false);
                    if (discount != 0)
                    {
                        decimal discountTax = System.Math.Round(discount * taxRate / 100, 2);
                        this.WriteTotalLine("DESCUENTO:", -(discount + (this.pricesIncludeTax ? discountTax : 0)), false);
                        if (lineTotal != 0)
                        {
                            // The discount percent is taken against the gross line total: 1.00 off
                            // 10.00 prints "-10 % "; a zero line total skips it.
                            this.WriteAmountLine("", "%", -(discount * 100 / lineTotal));
                        }
                    }
                }
            }
            if (serials.Count != 0)
            {
                foreach (string serial in serials)
                {
                    this.WriteLine("SERIES: " + serial);
                }
            }
            this.WriteLine(" ");
            return true;
        }

        internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string reference, decimal amount)
        {
            // Same skip condition as WriteTotals; nothing is printed or subtracted, but the call
            // still reports success.
            if (!this.IsCourtesy && this.ProxyPrinter != null && !this.IsDeliveryNote && !ShowAmounts)
            {
                return true;
            }
            // Cash, Transfer and Other keep "Efectivo"; a deposit method or the "PAGO-ABONO"
            // reference shows "Pagado" when a new balance remains, else "Abono".
            string label = "Efectivo";
            if (method == PaymentMethod.Deposit || reference == "PAGO-ABONO")
            {
                label = this.NewBalance > 0 ? "Pagado" : "Abono";
            }
            if (method == PaymentMethod.Check)
            {
                label = "Cheque";
            }
            if (method == PaymentMethod.Card)
            {
                label = "Tarjeta";
            }
            if (method == PaymentMethod.Credit)
            {
                label = "Crédito";
            }
            if (method == PaymentMethod.Debit)
            {
                label = "Débito";
            }
            // The label column is line width − 12 (at least 1), followed by a 12-character amount
            // column.
            int width = Norletia.MainForm.GetNoFiscalLineWidth() - 12;
            if (width < 1)
            {
                width = 1;
            }
            // A pending tip is added to the first printed payment only and then cleared, while
            // RunningTotal drops by the payment amount alone.
            this.WriteLine((label + ":").PadRight(width, ' ') + Iris.ReportService.PadLeftText(Iris.ReportService.FormatMoney(amount + this.PendingTip), 12));
            this.PendingTip = 0;
            this.RunningTotal -= amount;
            return true;
        }

        internal virtual bool PrintCopies()
        {
            if (this.ProxyPrinter == null)
            {
                try
                {
                    // With "doCopy" enabled, 2 copies are printed, except in Report mode, which
                    // always prints one.
                    int copies = Norletia.MainForm.IsSettingEnabled("doCopy") ? 2 : 1;
                    if (this.Mode == PrintMode.Report)
                    {
                        copies = 1;
                    }
                    for (int copy = 0; copy < copies; copy++)
                    {
                        // Each copy restarts at the first buffered line with the barcode not yet
                        // drawn, so every copy prints the whole receipt.
                        lineIndex = 0;
                        barcodePrinted = false;
                        this.printDocument.Print();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                // La proxy printer se encarga
                this.ProxyPrinter.PrintDocument();
                return true;
            }
        }

        internal void PrintTrailer()
        {
            // Footer lines come from one config value split on "**ENTER**", after a blank spacer.
            string[] footerLines = FenviNia.AppHelpers.SplitNonEmpty(Norletia.MainForm.ReadConfigValue(Norletia.MainForm.NoFiscalFooterKey), "**ENTER**");
            this.WriteLine(" ");
            foreach (string footerLine in footerLines)
            {
                this.WriteLine(footerLine);
            }
        }

        internal override bool CloseDocument()
        {
            // A proxy with hidden amounts gets only the footer and the print call, with no balance
            // or exchange rate lines.
            if (this.ProxyPrinter != null && !ShowAmounts)
            {
                this.PrintTrailer();
                return this.PrintCopies();
            }
            bool result = true;
            // Change, pending and balance messages are written only for ordinary receipts outside
            // fiscal mode, never for orders, delivery notes or deposits.
            if (!this.IsOrder && !ReportService.IsFiscalMode && !this.IsDeliveryNote && !this.IsDeposit)
            {
                if (this.RunningTotal > 0)
                {
                    this.WriteLine("ERROR. PENDIENTE:    " + Iris.ReportService.FormatMoney(this.RunningTotal).PadLeft(8, ' '));
                }
                else
                {
                    if (this.extraTip != 0)
                    {
                        this.RunningTotal += this.extraTip;
                    }
                    // Example: a total of 95.00 paid with 100.00 leaves RunningTotal at −5.00,
                    // printed as CAMBIO 5.00.
                    if (this.RunningTotal < 0)
                    {
                        this.WriteLine("CAMBIO:              " + Iris.ReportService.FormatMoney(-(this.RunningTotal)).PadLeft(8, ' '));
                    }
                    if (this.NewBalance > 0)
                    {
                        Iris.ReportService.PrintSeparatorLine(this);
                        this.WriteLine("NUEVO SALDO:         " + Iris.ReportService.FormatMoney(this.NewBalance).PadLeft(8, ' '));
                    }
                    if (this.CreditConsumed > 0)
                    {
                        Iris.ReportService.PrintSeparatorLine(this);
                        this.WriteLine("CREDITO CONSUMIDO:   " + Iris.ReportService.FormatMoney(this.CreditConsumed).PadLeft(8, ' '));
                    }
                }
                // result is true on every path, so the return value comes from PrintCopies.
                if (this.RunningTotal > 0)
                {
                    result = true;
                }
            }
            // The exchange rate line appears only when a rate is selected and descriptions exist.
            if (Iris.CurrencyRates.currentRateIndex != -1 && Iris.CurrencyRates.rateDescriptions.Count != 0)
            {
                this.WriteLine(FenviNia.AppHelpers.RepeatChar('-', Norletia.MainForm.GetNoFiscalLineWidth()));
                this.WriteLine("TASA CAMBIO: " + Iris.CurrencyRates.rateDescriptions[Iris.CurrencyRates.currentRateIndex]);
            }
            this.PrintTrailer();
            return result && this.PrintCopies();
        }

        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // A new font is built on each page from the configured size.
            this.printFont = new System.Drawing.Font("Consolas", (float)Norletia.MainForm.GetNoFiscalFontSize());
            int top = 0;
            int linesPrinted = 0;
            int left = 0;
            int offsetY = 0;
            Rectangle margins = e.MarginBounds;
            // Number of lines on a page, based on the font size in question.
            int linesPerPage = (int)(margins.Height / this.printFont.GetHeight(e.Graphics));

            int minimumLines = Norletia.MainForm.GetNoFiscalHeaderLines();
            if (!ReportService.IsFiscalMode && Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador && minimumLines > 0)
            {
                // Non-fiscal Ecuador pads the buffer with blank lines up to the configured minimum
                // before drawing.
                while (BufferedLines.Count < minimumLines)
                {
                    BufferedLines.Add(" ");
                }
            }

            while (this.lineIndex < this.BufferedLines.Count && linesPrinted < linesPerPage)
            {
                string remainder = "";
                string text = BufferedLines[lineIndex];
                while (true)
                {
                    // Vertical position counts from 0, not from the margin, with one font height
                    // per drawn row.
                    top = offsetY + linesPrinted * (int)this.printFont.GetHeight(e.Graphics);
                    // Rows longer than 80 characters are cut, and the remainder continues on the
                    // next row indented by 7 spaces; each piece counts toward the page limit, so
                    // one long line can run past it.
                    if (text.Length > 80)
                    {
                        remainder = text.Substring(80);
                        text = text.Substring(0, 80);
                    }
                    else { remainder = ""; }
                    e.Graphics.DrawString(text, this.printFont, System.Drawing.Brushes.Black, left, top, new StringFormat());
                    linesPrinted++;
                    if (remainder != "")
                    {
                        text = "       " + remainder;
                    }
                    else { break; }
                }
                this.lineIndex++;
            }
            if (this.lineIndex != this.BufferedLines.Count)
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }

            // Imprime QR/Barcode de la factura
            if (Norletia.MainForm.IsSettingEnabled("barCode") && this.lineIndex == this.BufferedLines.Count && this.BarcodeData != "" && !barcodePrinted)
            {
                Rectangle bounds = e.MarginBounds;
                // The barcode needs 130 units below the last row; if they are missing, another
                // page is requested, and on that page no text is drawn, top stays 0 and the
                // barcode lands at 30.
                int freeSpace = bounds.Height - (top + 130);
                if (freeSpace > 0)
                {
                    e.Graphics.DrawImage(CreateBarcodeImage(), new Point(e.MarginBounds.Width / 2 - 300, top + 30));
                    barcodePrinted = true;
                }
                else
                {
                    e.HasMorePages = true;
                }
            }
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
            // Closes the proxy printer, if there is one.
            return this.ProxyPrinter == null || this.ProxyPrinter.ClosePrinter();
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
            return "PRINTER-TESTER";
        }
    }
}
