/*
 * Binds FiscalPrinterBase to a TFHKADIR.Tfhka driver object, which OpenPort creates and every
 * other member uses, so OpenPort must run first. Status values are fetched in one getS1PrinterData
 * call and served from that snapshot until ResetStatusCache clears StatusLoaded. Two concrete
 * classes add a "j"-prefixed command layout, and one of them also takes its line widths from
 * settings.
 */
namespace Cynero {
    using System;

    internal abstract class LegacyTfhkaDriverBase : FiscalPrinterBase {
        private TFHKADIR.Tfhka LegacyDriver;
        private bool StatusLoaded;
        /// <summary>
        /// Set by GetPrinterCode when the driver reports "End of Paper".
        /// </summary>
        internal bool OutOfPaper;

        protected LegacyTfhkaDriverBase() {
        }

        internal override void OpenDrawer() {
            this.SendCommand("0");
        }

        internal override bool OpenPort(string port) {
            this.LegacyDriver = new TFHKADIR.Tfhka(port);
            this.IsOffline = false;
            return this.LegacyDriver.CheckFprinter();
        }

        internal override string GetPrinterCode() {
            string description = this.LegacyDriver.getPrinterStatus().PrinterErrorDescription;
            if (description == "End of Paper") {
                this.OutOfPaper = true;
            }

            return description;
        }

        /// <summary>
        /// Polls the printer status every 250 ms until its status code is 4, then waits another
        /// 2000 ms. ClosePort calls this before closing.
        /// </summary>
        internal override void Reset() {
            int status;
            for (status = 0; status != 4; status = this.LegacyDriver.getPrinterStatus().PrinterStatusCode) {
                this.LegacyDriver.getPrinterStatus();
                System.Threading.Thread.Sleep(250);
            }

            System.Threading.Thread.Sleep(0x7d0);
        }

        internal override void ResetStatusCache() {
            this.StatusLoaded = false;
        }

        /// <summary>
        /// The snapshot is loaded on the first read after a reset. Fields not listed return an
        /// empty string.
        /// </summary>
        internal override object ReadStatusField(Cynero.PrintMode field) {
            if (!this.StatusLoaded) {
                this.LegacyDriver.getS1PrinterData();
                this.StatusLoaded = true;
            }

            if (field == Cynero.PrintMode.LastInvoiceNumber) {
                return this.LegacyDriver.S1Estado1.getLastInvoiceNumber();
            }

            if (field == Cynero.PrintMode.LastCreditNoteNumber) {
                return this.LegacyDriver.S1Estado1.getLastNCNumber();
            }

            if (field == Cynero.PrintMode.MachineNumber) {
                return this.LegacyDriver.S1Estado1.getRegisteredMachineNumber();
            }

            if (field == Cynero.PrintMode.TaxId) {
                return this.LegacyDriver.S1Estado1.getRUC();
            }

            return "";
        }

        internal override bool SendCommand(string command) {
            // Empty commands count as sent without reaching the driver, so callers can pass
            // optional commands that were never set.
            if (command == "") {
                return true;
            }

            return this.LegacyDriver.SendCmd(command);
        }

        internal override void ClosePort() {
            this.Reset();
            this.LegacyDriver.CloseFpctrl();
            System.Threading.Thread.Sleep(250);
        }
    }

    internal class LegacyTfhkaGenericDriver : LegacyTfhkaDriverBase {
        internal override void ConfigureModel(string printerOption, bool isCreditNote, bool alternateDocument) {
            // The "j" prefix does not start with 'i', so PrintHeader sends no reference serial or
            // date for credit notes on this model.
            this.RecordPrefix = "jR";
            this.ReceiptPrefix = "jS";
            this.ItemPrefix = "j";
            this.TotalPrefix = "jF";
            this.UsesAlternateFormat = true;
            this.CashPaymentCode = 1;
            this.CardPaymentCode = 5;
            this.TransferPaymentCode = 9;
            this.CheckPaymentCode = 0x10;
            this.CreditPaymentCode = 12;
        }
    }

    internal class ConfiguredLengthDriver : LegacyTfhkaGenericDriver {
        /// <summary>
        /// IsWideFormat is set at construction, before any header is printed.
        /// </summary>
        internal ConfiguredLengthDriver() {
            this.IsWideFormat = true;
        }

        internal override bool PrintHeader(string customerName, string customerId, string extraInfo, string referenceNumber, DateTime referenceDate, string referenceSerial, string printerOption, bool openDrawer, bool alternateDocument) {
            // Widths come from the tallyLen and tallyLenHeader settings, each defaulting to "39"
            // when empty. A non-numeric value makes int.Parse throw before anything is sent.
            string length = Norletia.MainForm.ReadConfigValue("tallyLen");
            if (length == "") {
                length = "39";
            }

            this.TextWidth = int.Parse(length);
            length = Norletia.MainForm.ReadConfigValue("tallyLenHeader");
            if (length == "") {
                length = "39";
            }

            this.HeaderWidth = int.Parse(length);
            // Existing PrintLines are re-centred to the new HeaderWidth before the base header
            // runs, and wide lines are switched on for the item commands.
            for (int index = 0; index < this.PrintLines.Count; index++) {
                this.PrintLines[index] = Iris.ReportService.CenterText(this.PrintLines[index], this.HeaderWidth);
            }

            this.UsesWideLines = true;
            return base.PrintHeader(customerName, customerId, extraInfo, referenceNumber, referenceDate, referenceSerial, printerOption, openDrawer, alternateDocument);
        }
    }
}
