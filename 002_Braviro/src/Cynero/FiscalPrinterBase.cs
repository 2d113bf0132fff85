/*
 * Turns the generic receipt-printing calls of ReceiptPrinterBase into text commands for fiscal
 * printers, and hands every command to the abstract SendCommand, which each subclass binds to a
 * concrete driver. Within a document, PrintHeader must come before the item, total, payment and
 * close steps, because it calls ConfigureModel, which fills the prefixes, payment codes and extra
 * commands those steps read. Status values such as document numbers and the tax id come through
 * ReadStatusField, whose cache PrintHeader clears. LineNumber is shared by PrintHeader, PrintItem
 * and WriteLine to number continuation text.
 */
namespace Cynero {
    using System;
    using System.Collections.Generic;

    internal abstract class FiscalPrinterBase : ReceiptPrinterBase {
        internal const bool DebugMode = false;
        /// <summary>
        /// Command prefixes are set by each subclass's ConfigureModel. PrintHeader sends
        /// RecordPrefix with the customer id, ReceiptPrefix with the name and, for credit notes,
        /// TotalPrefix with the reference number. ItemPrefix starts each numbered line from
        /// WriteLine, and its first character decides the credit-note extras.
        /// </summary>
        internal string RecordPrefix;
        internal string ReceiptPrefix;
        internal string ItemPrefix;
        internal string TotalPrefix;
        /// <summary>
        /// When set, item discounts are sent multiplied by 10, and total discounts get a trailing
        /// "0" through BuildQuantityCommand.
        /// </summary>
        internal bool UsesTenfoldAmounts;
        /// <summary>
        /// Running number for lines sent by WriteLine. PrintHeader sets it to 1 and PrintItem sets
        /// it to -1, and only values below 10 are actually sent.
        /// </summary>
        private int LineNumber;
        /// <summary>
        /// Selects FormatAmountShort instead of FormatAmount for the quantity in PrintItem.
        /// </summary>
        internal bool UsesAlternateFormat;
        /// <summary>
        /// Wide mode sends the whole description in the item command (width 180 instead of 40),
        /// drops the separate continuation lines, and skips the barcode in WriteTotals.
        /// </summary>
        internal bool UsesWideLines;
        /// <summary>
        /// These are optional commands. ModelCommand is sent right after ConfigureModel,
        /// FiscalHeaderCommand at the end of the header, and PendingSuffix once before the first
        /// item. Each is sent only when not empty.
        /// </summary>
        internal string ModelCommand = "";
        internal string FiscalHeaderCommand = "";
        internal string PendingSuffix = "";
        /// <summary>
        /// 0x26 is 38 characters for item text, and 0x27 is 39 for header and numbered lines.
        /// ConfiguredLengthDriver overrides both from settings.
        /// </summary>
        internal int TextWidth = 0x26;
        internal int HeaderWidth = 0x27;
        /// <summary>
        /// Printer-side payment codes are chosen per model in ConfigureModel. A model that leaves
        /// one unset sends 0 for it.
        /// </summary>
        internal short CashPaymentCode;
        internal short CardPaymentCode;
        internal short TransferPaymentCode;
        internal short CheckPaymentCode;
        internal short CreditPaymentCode;
        /// <summary>
        /// CloseDocument sends PreCommand and then PostCommand before it reads the document number.
        /// </summary>
        internal string PreCommand = "";
        internal string PostCommand = "";
        /// <summary>
        /// The value "0" makes BuildLegacyItemCommand fall back to BuildItemCommand.
        /// </summary>
        internal string ModelCode = "";
        // Until the port opens.
        internal bool IsOffline = true;

        protected FiscalPrinterBase() {
        }

        internal abstract bool OpenPort(string port);
        internal abstract void ConfigureModel(string printerOption, bool isCreditNote, bool alternateDocument);
        internal abstract object ReadStatusField(Cynero.PrintMode field);
        internal abstract void ResetStatusCache();
        internal abstract bool SendCommand(string command);
        internal abstract void ClosePort();

        /// <summary>
        /// Maps a tax index to one character counted up from the space character, so index 1 gives
        /// '!' (0x21).
        /// </summary>
        internal override string GetTaxRateLabel(int index) {
            return string.Concat((char)(0x20 + index));
        }

        /// <summary>
        /// Sends "7" and reports whether the driver accepted it. PrintHeader calls it before
        /// configuring the model.
        /// </summary>
        internal override bool IsBuffered() {
            return this.SendCommand("7");
        }

        /// <summary>
        /// Opens non-fiscal output with BuildCancelCommand on an empty value, which yields "800".
        /// </summary>
        internal override bool OpenPrinter2() {
            bool sent = this.SendCommand(this.BuildCancelCommand(""));
            return sent;
        }

        internal override void ForwardLine(string text) {
            this.SendCommand(this.BuildTextCommand(text));
        }

        internal override void PrintDocument() {
            this.SendCommand(this.BuildCloseCommand(""));
        }

        internal override bool IsReady(string port) {
            return this.OpenPort(port);
        }

        internal override string GetSerialNumber() {
            return (string)this.ReadStatusField(Cynero.PrintMode.MachineNumber);
        }

        internal string BuildRecordCommand(string value) {
            return this.RecordPrefix + value;
        }

        internal string BuildTotalCommand(string value) {
            return this.TotalPrefix + value;
        }

        internal string BuildReceiptCommand(string value) {
            return this.ReceiptPrefix + value;
        }

        /// <summary>
        /// Numbered-line command made of ItemPrefix, then the line number as text, then the chunk.
        /// For example, prefix "i0", number 2 and "ABC" give "i02ABC".
        /// </summary>
        internal string BuildFormattedCommand(string index, string text) {
            return this.ItemPrefix + index + text;
        }

        internal string BuildCancelCommand(string value) {
            return "800" + value;
        }

        internal string BuildTextCommand(string text) {
            return "80*" + text;
        }

        internal string BuildCloseCommand(string value) {
            return "810,,,,,,,,,,";
        }

        /// <summary>
        /// Non-fiscal line: "@" followed by the text passed through CenterText at TextWidth.
        /// </summary>
        internal string BuildNonFiscalLine(string text) {
            return "@" + Iris.ReportService.CenterText(text, this.TextWidth);
        }

        internal string BuildStatusCommand() {
            return "3";
        }

        /// <summary>
        /// Item command layout: the tax label from FormatTaxRate, then the price through
        /// PadRightText at width 10, the quantity at width 8, and the description through
        /// CenterText at 180 in wide mode or 40 otherwise.
        /// </summary>
        internal string BuildItemCommand(int taxIndex, string price, string quantity, string description) {
            string command = this.FormatTaxRate((decimal)taxIndex);
            command += Iris.ReportService.PadRightText(price, 10);
            command += Iris.ReportService.PadRightText(quantity, 8);
            command += Iris.ReportService.CenterText(description, this.UsesWideLines ? 180 : 40);
            return command;
        }

        /// <summary>
        /// Discount command. It starts with "q*" and appends an extra "0" to the amount when
        /// tenfold, or starts with "q-" without it. The amount then goes through PadRightText at
        /// width 9, so "1.50" tenfold becomes "q*" plus the padded "1.500".
        /// </summary>
        internal string BuildQuantityCommand(string amount, bool tenfold) {
            string command = "q" + (tenfold ? "*" : "-");
            command += Iris.ReportService.PadRightText(amount + (tenfold ? "0" : ""), 9);
            return command;
        }

        /// <summary>
        /// Used for non-invoice documents. Unless ModelCode is "0", it keeps the field layout of
        /// BuildItemCommand but starts with "d" and the tax index found by FindTaxRateIndex.
        /// </summary>
        internal string BuildLegacyItemCommand(int taxIndex, string price, string quantity, string description) {
            if (this.ModelCode == "0") {
                return this.BuildItemCommand(taxIndex, price, quantity, description);
            }

            string command = this.FindTaxRateIndex((decimal)taxIndex).ToString();
            command = "d" + command;
            command += Iris.ReportService.PadRightText(price, 10);
            command += Iris.ReportService.PadRightText(quantity, 8);
            command += Iris.ReportService.CenterText(description, this.UsesWideLines ? 180 : 40);
            return command;
        }

        /// <summary>
        /// Joins prefix, code and the amount after PadRightText at width 12. AddPayment calls it
        /// with prefix "2".
        /// </summary>
        internal string BuildLineCommand(string prefix, string code, string amount) {
            amount = Iris.ReportService.PadRightText(amount, 12);
            string command = (prefix + code) + amount;
            return command;
        }

        internal override bool PrintHeader(string customerName, string customerId, string extraInfo, string referenceNumber, DateTime referenceDate, string referenceSerial, string printerOption, bool openDrawer, bool alternateDocument) {
            // Zero-value lines are skipped unless the configDoZeroes setting is on.
            this.SkipZeroLines = !Norletia.MainForm.IsSettingEnabled("configDoZeroes");
            if (openDrawer) {
                this.OpenDrawer();
            }

            // The order matters here. The "7" command and the cache reset happen before
            // ConfigureModel, and ConfigureModel must run before the Build methods below, because
            // it sets the prefixes they read.
            this.IsBuffered();
            this.ResetStatusCache();
            this.ConfigureModel(printerOption, this.Mode == ReceiptPrinterBase.PrintMode.CreditNote, alternateDocument);
            if (this.ModelCommand != "") {
                this.SendCommand(this.ModelCommand);
            }

            // Each send overwrites the result, so the method returns the outcome of the last
            // command sent.
            bool sent = this.SendCommand(this.BuildRecordCommand(customerId));
            sent = this.SendCommand(this.BuildReceiptCommand(customerName));
            if (this.Mode == ReceiptPrinterBase.PrintMode.CreditNote) {
                // Credit notes always send a reference; an empty one is sent as "00000".
                if (referenceNumber == "") {
                    referenceNumber = "00000";
                }

                sent = this.SendCommand(this.BuildTotalCommand(referenceNumber));
                // 0x69 is 'i'. Only models whose ItemPrefix starts with 'i' also send the
                // reference serial and the reference date, formatted dd-MM-yyyy.
                if (this.ItemPrefix[0] == 0x69) {
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    sent = this.SendCommand("iI*" + referenceSerial);
                    sent = this.SendCommand("iD*" + referenceDate.ToString("dd-MM-yyyy"));
                }
            }
            if (this.FiscalHeaderCommand != "") {
                sent = this.SendCommand(this.FiscalHeaderCommand);
            }

            // Numbered lines written after the header start at 1.
            this.LineNumber = 1;
            return sent;
        }

        internal override void WriteLine(string text) {
            if (this.HasPendingLines) {
                List<string> chunks = FenviNia.AppHelpers.SplitIntoChunks(text, this.HeaderWidth);
                foreach (string chunk in chunks) {
                    if (this.LineNumber < 10) {
                        this.SendCommand(this.BuildFormattedCommand(this.LineNumber.ToString(), chunk.Trim()));
                    }

                    this.LineNumber += 1;
                }
            } else {
                this.SendCommand(this.BuildNonFiscalLine(text));
            }
        }

        internal override bool PrintItem(string code, string[] descriptionLines, List<string> serialNumbers, decimal unitPrice, decimal discount, decimal quantity, string unit, decimal taxRate, string note) {
            // PendingSuffix from ConfigureModel is sent before the first item of the document and
            // then cleared, so later items skip it.
            if (this.PendingSuffix != "") {
                this.SendCommand(this.PendingSuffix);
                this.PendingSuffix = "";
            }

            // The item code is prefixed to the first description line, and fullDescription keeps
            // that combined text for wide mode. descriptionLines needs at least ten entries, since
            // indexes 1 to 9 are read.
            descriptionLines[1] = (code + " ") + descriptionLines[1];
            string fullDescription = descriptionLines[1];
            string overflow;
            if (descriptionLines[1].Length > 0x23) {
                overflow = descriptionLines[1];
                descriptionLines[1] = Iris.ReportService.CenterText(descriptionLines[1], 0x23);
                descriptionLines[2] = overflow.Replace(descriptionLines[1], "") + descriptionLines[2];
            }

            string remainder;
            if (descriptionLines[1].Length > this.TextWidth) {
                remainder = descriptionLines[1];
                descriptionLines[1] = Iris.ReportService.CenterText(descriptionLines[1], this.TextWidth);
                descriptionLines[2] = remainder.Replace(descriptionLines[1], "") + descriptionLines[2];
            }

            string[] extraLines = new string[0x14];
            int extraCount = 0;
            for (int line = 2; line <= 9; line++) {
                string rest;
                if (descriptionLines[line].Length > this.TextWidth) {
                    rest = descriptionLines[line];
                    do {
                        extraLines[extraCount] = rest;
                        if (extraLines[extraCount].Length > this.TextWidth) {
                            extraLines[extraCount] = extraLines[extraCount].Substring(0, this.TextWidth);
                        }

                        extraCount += 1;
                        // rest drops the piece just stored, and its remainder is parked in the
                        // next slot, so the final short piece is kept when the loop exits.
                        rest = rest.Substring(extraLines[extraCount - 1].Length, rest.Length - extraLines[extraCount - 1].Length);
                        extraLines[extraCount] = rest;
                    }
                    while (rest.Length > this.TextWidth);
                } else {
                    extraLines[extraCount] = descriptionLines[line];
                }

                extraCount += 1;
            }

            // Restarts the numbering so the continuation lines written after the item are numbered
            // from -1 upward.
            this.LineNumber = -1;
            string quantityText = this.UsesAlternateFormat ? Iris.ReportService.FormatAmountShort(quantity) : Iris.ReportService.FormatAmount(quantity);
            if (quantity < 0M) {
                quantityText = "-" + quantityText;
            }

            List<string> wideLines = null;
            // In wide mode, the first line is cut into 40-character chunks and only the first
            // chunk is kept in descriptionLines[1]. The item command itself receives
            // fullDescription.
            if (this.UsesWideLines) {
                wideLines = FenviNia.AppHelpers.SplitIntoChunks(descriptionLines[1], 40);
                descriptionLines[1] = wideLines[0];
                wideLines[0] = "";
            }

            bool printed;
            // Invoices use BuildItemCommand; every other document mode goes through
            // BuildLegacyItemCommand.
            if (this.Mode == ReceiptPrinterBase.PrintMode.Invoice) {
                printed = this.SendCommand(this.BuildItemCommand((int)taxRate, Iris.ReportService.FormatAmount(unitPrice), quantityText, this.UsesWideLines ? fullDescription : descriptionLines[1]));
            } else {
                printed = this.SendCommand(this.BuildLegacyItemCommand((int)taxRate, Iris.ReportService.FormatAmount(unitPrice), quantityText, this.UsesWideLines ? fullDescription : descriptionLines[1]));
            }

            // A line discount follows the item as a "q-" command. With UsesTenfoldAmounts the
            // value is multiplied by 10 first, so 1.50 is sent as FormatAmount(15.00).
            if (discount != 0M) {
                printed = this.SendCommand(this.BuildQuantityCommand(Iris.ReportService.FormatAmount(discount * (this.UsesTenfoldAmounts ? 10M : 1M)), false));
            }

            // Continuation text, the note and serial numbers are written through WriteLine only if
            // the last item or discount command succeeded. Empty extra lines are skipped.
            if (printed) {
                if (!this.UsesWideLines) {
                    for (int index = 0; index < extraCount; index++) {
                        if (extraLines[index] != "") {
                            this.WriteLine(extraLines[index]);
                        }
                    }
                }

                if (note != "") {
                    this.WriteLine(note);
                }

                if (serialNumbers.Count != 0) {
                    foreach (string serial in serialNumbers) {
                        this.WriteLine("SERIES: " + serial);
                    }
                }
            }

            return printed;
        }

        internal override decimal WriteTotals(decimal discount, decimal subtotal, decimal taxAmount, decimal total, bool roundTotal, decimal paidAmount) {
            // Sends "3" first, then any total discount using the tenfold "0" suffix rule.
            this.SendCommand(this.BuildStatusCommand());
            if (discount != 0M) {
                this.SendCommand(this.BuildQuantityCommand(Iris.ReportService.FormatAmount(discount), this.UsesTenfoldAmounts));
            }

            // The barcode goes through PadRightText and CenterText at width 17 and is sent after
            // "y". The adjusted value is stored back into BarcodeData. Wide models skip this step.
            if (!this.UsesWideLines && this.BarcodeData != "") {
                this.BarcodeData = Iris.ReportService.CenterText(Iris.ReportService.PadRightText(this.BarcodeData, 17), 17);
                this.SendCommand("y" + this.BarcodeData);
            }

            decimal result = 0M;
            return result;
        }

        internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string description, decimal amount) {
            // code starts at 0, so a method with no mapping, or one whose code field was never
            // set, is sent as 0.
            short code = 0;
            if (method == ReceiptPrinterBase.PaymentMethod.Cash) {
                code = this.CashPaymentCode;
            }

            if (method == ReceiptPrinterBase.PaymentMethod.Card) {
                code = this.CardPaymentCode;
            }

            if (method == ReceiptPrinterBase.PaymentMethod.Transfer) {
                code = this.TransferPaymentCode;
            }

            if (method == ReceiptPrinterBase.PaymentMethod.Check) {
                code = this.CheckPaymentCode;
            }

            if (method == ReceiptPrinterBase.PaymentMethod.Credit) {
                code = this.CreditPaymentCode;
            }

            // The code goes through FormatNumber at width 2 and the amount through FormatAmount,
            // and both go to BuildLineCommand with prefix "2".
            bool sent = this.SendCommand(this.BuildLineCommand("2", Iris.ReportService.FormatNumber((int)code, 2), Iris.ReportService.FormatAmount(amount)));
            return sent;
        }

        internal override bool CloseDocument() {
            if (this.PreCommand != "") {
                this.SendCommand(this.PreCommand);
            }

            if (this.PostCommand != "") {
                this.SendCommand(this.PostCommand);
            }

            // The number is read after PreCommand and PostCommand. PrintHeader cleared the status
            // cache, so the first read in this document fetches fresh data. Other modes leave
            // InvoiceNumber unchanged.
            if (this.Mode == ReceiptPrinterBase.PrintMode.Invoice) {
                this.InvoiceNumber = string.Concat((int)this.ReadStatusField(Cynero.PrintMode.LastInvoiceNumber));
            }

            if (this.Mode == ReceiptPrinterBase.PrintMode.CreditNote) {
                this.InvoiceNumber = string.Concat((int)this.ReadStatusField(Cynero.PrintMode.LastCreditNoteNumber));
            }

            // Waits 2000 ms (0x7d0), then reports true regardless of how the earlier commands
            // went.
            System.Threading.Thread.Sleep(0x7d0);
            return true;
        }

        internal override bool EjectPaper() {
            return true;
        }

        internal override bool ReprintDocument(ReceiptPrinterBase.PrintMode mode, string number) {
            // Waits 1000 ms (0x3e8), then sends "RF", "RC" or "RZ" according to the mode (nothing
            // for any other mode), followed by the number twice, each through PadRightText at
            // width 7.
            System.Threading.Thread.Sleep(0x3e8);
            string command = "";
            if (mode == ReceiptPrinterBase.PrintMode.Invoice) {
                command = "RF";
            }

            if (mode == ReceiptPrinterBase.PrintMode.CreditNote) {
                command = "RC";
            }

            if (mode == ReceiptPrinterBase.PrintMode.Report) {
                command = "RZ";
            }

            command = command + Iris.ReportService.PadRightText(number, 7) + Iris.ReportService.PadRightText(number, 7);
            bool sent = this.SendCommand(command);
            return sent;
        }

        internal override bool ClosePrinter() {
            this.ClosePort();
            return true;
        }

        internal override bool SupportsCut() {
            bool sent = this.SendCommand("I0X");
            return sent;
        }

        internal override bool SupportsBarcode() {
            // ModelCode is appended as it stands, so it stays empty unless a driver sets it.
            string command = "I0Z" + this.ModelCode;
            bool sent = this.SendCommand(command);
            return sent;
        }

        internal override string GetTrailerText() {
            return "";
        }

        internal override string GetSubtitle() {
            // Reads the TaxId status field, whose source property differs per driver.
            return (string)this.ReadStatusField(Cynero.PrintMode.TaxId);
        }
    }
}
