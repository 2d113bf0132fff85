/*
 * Maps the ReceiptPrinterBase operations onto calls to the CLANDESClass1 device. Most overrides
 * make one or two device calls and turn the integer result into a bool, with 0 meaning success.
 * IsReady opens the port with abrirpuerto and ClosePrinter closes it with cerrarpuerto. A fiscal
 * receipt goes through PrintHeader (cancelarcf, then abrircf), PrintItem per line, WriteTotals for
 * global discounts, AddPayment and CloseDocument (cerrarcf). Free text goes through OpenPrinter2
 * (abrircnf), ForwardLine (lineacnf) and PrintDocument, which closes with cerrarcnf and then calls
 * cortarpapel.
 */
using System;
using System.Collections.Generic;
using FiscalCLAndesDLL;
using FenviNia;
using Iris;
using System.Data.SqlClient;
using System.Data.Common;

namespace Cynero
{
    class ClandesFiscalPrinter: ReceiptPrinterBase
    {
        CLANDESClass1 device;
        /// <summary>
        /// Sum of the tax of every item passed to PrintItem on this instance.
        /// </summary>
        decimal taxTotal;

        internal override void Reset()
        {
        }

        internal override void OpenDrawer()
        {
            this.device.abrircajondedinero();
        }

        internal ClandesFiscalPrinter()
        {
            this.device = new CLANDESClass1();
        }

        internal override string GetPrinterCode()
        {
            return "";
        }

        internal override bool IsReady(string port)
        {
            // The port result is captured first. ReportService.InitializeNative then runs whether
            // or not the port opened.
            bool opened = this.device.abrirpuerto(port) == 0;
            ReportService.InitializeNative();
            return opened;
        }

        internal override bool IsBuffered()
        {
            // Calls cancelarcf, the same call PrintHeader makes before abrircf, and returns true
            // when the device reports 0.
            return this.device.cancelarcf() == 0;
        }

        internal override bool OpenPrinter2()
        {
            return this.device.abrircnf() == 0;
        }

        internal override void ForwardLine(string text)
        {
            this.device.lineacnf(text);
        }

        internal override void PrintDocument()
        {
            this.device.cerrarcnf();
            this.device.cortarpapel();
        }

        internal override bool PrintHeader(string customerName, string customerId, string address, string documentNumber, DateTime date, string reference, string extra, bool openDrawer, bool isCopy)
        {
            this.device.cancelarcf();
            if (openDrawer)
            {
                this.device.abrircajondedinero();
            }

            // Document type 0 is an invoice and 1 a credit note, the same codes ReprintDocument uses.
            byte documentType = 0;
            if (this.Mode == PrintMode.CreditNote)
            {
                documentType = 1;
            }
            // abrircf gets fixed-width fields. The name is centred in 59 characters, the id is
            // padded with spaces to 19, the document number with '0' to 8 and the reference with
            // '0' to 13.
            customerName = ReportService.CenterText(customerName, 59);
            customerId = ReportService.PadText(customerId, 19, " ");
            documentNumber = ReportService.PadText(documentNumber, 8, "0");
            reference = ReportService.PadText(reference, 13, "0");

            // The date goes to the device as day, month and four-digit year with no separators
            // (ddMMyyyy).
            string dateText = date.ToString("ddMMyyyy");


            bool opened = this.device.abrircf(documentType, customerName, customerId, documentNumber, dateText, reference) == 0;
            return opened;
        }

        internal override void WriteLine(string text)
        {
            // The text is padded with spaces to 60 and then cut to its first 39 characters. Longer
            // text is truncated, and comentariocf gets exactly 39 characters as long as PadText
            // returns at least that many.
            this.device.comentariocf(ReportService.PadText(text, 60, " ").Substring(0, 39));
        }

        internal override decimal WriteTotals(decimal discount, decimal total, decimal taxes, decimal amount, bool flag, decimal other)
        {
            // Only a nonzero global discount prints anything. First comes a dashed line, then one
            // itemcf line with quantity 0 and type "2" for each nonzero bucket in
            // Pricing.BaseAmounts. The buckets are keyed by rate times ten: 0, 70, 100 and 150 for
            // the 0%, 7%, 10% and 15% labels, sent with tax index "0" to "3". The other parameters
            // are not read.
            if (discount != new decimal(0))
            {
                this.WriteLine(ReportService.PadText("", 39, "-"));
                
                if(this.Pricing.BaseAmounts[0] != new decimal(0))
                {
                    this.device.itemcf("0000", " DESC GLOBAL EXEN", ReportService.FormatMoney(this.Pricing.BaseAmounts[0]), ReportService.FormatMoneyPlain(new decimal(0)), "2", "0");
                }

                if(this.Pricing.BaseAmounts[70] != new decimal(0))
                {
                    this.device.itemcf("0000", " DESC GLOBAL 7 %", ReportService.FormatMoney(this.Pricing.BaseAmounts[70]), ReportService.FormatMoneyPlain(new decimal(0)), "2", "1");
                }
                if(this.Pricing.BaseAmounts[100] != new decimal(0))
                {
                    this.device.itemcf("0000", " DESC GLOBAL 10 %", ReportService.FormatMoney(this.Pricing.BaseAmounts[100]), ReportService.FormatMoneyPlain(new decimal(0)), "2", "2");
                }
                if(this.Pricing.BaseAmounts[150] != new decimal(0))
                {
                    this.device.itemcf("0000", " DESC GLOBAL 15 %", ReportService.FormatMoney(this.Pricing.BaseAmounts[150]), ReportService.FormatMoneyPlain(new decimal(0)), "2", "3");
                }
            }
            // The result is 0 whatever the inputs.
            return new decimal(0);
        }

        internal override string GetTaxRateLabel(int rate)
        {
            return rate.ToString();
        }

        internal override bool PrintItem(string code, string[] lines, List<string> serials, decimal price, decimal discount, decimal quantity, string itemType, decimal taxRate, string note)
        {
            string rate = this.FormatTaxRate(taxRate);
            // lines[1] is the description sent to itemcf, with a leading space added. Indexes up
            // to 9 are read, so lines needs at least ten entries.
            lines[1] = " " + lines[1];
            // Example: price 10.00, quantity 2, discount 1.00 and rate 7 add (20.00 − 1.00) × 7 /
            // 100 = 1.33.
            this.taxTotal += ((price * quantity) - discount) * taxRate / 100;
            int result = this.device.itemcf(code, lines[1], ReportService.FormatMoney(price), ReportService.FormatMoneyPlain(quantity), itemType, rate);
            // A nonzero discount is sent as a second itemcf with quantity 0 and type "2" at the
            // same rate. It is sent even if the item itself failed, and its result does not affect
            // the return value.
            if (discount != new decimal(0))
            {
                device.itemcf(code, 
                " DESCUENTO", ReportService.FormatMoney(discount), 
                ReportService.FormatMoneyPlain(new decimal(0)), "2", rate);
            }

            // The extra description lines, the note and the serial numbers print only after itemcf
            // accepted the item. Empty strings are skipped.
            if (result == 0)
            {
                for (int index = 2; index <= 9; index++)
                {
                    if (lines[index] != "")
                    {
                        this.WriteLine(lines[index]);
                    }
                }
                if (note != "")
                {
                    this.WriteLine(note);
                }

                if (serials.Count != 0)
                {
                    foreach (string serial in serials)
                    {
                        this.WriteLine("SERIES: " + serial);
                    }
                }
            }
            return result == 0;
        }

        internal override bool AddPayment(ReceiptPrinterBase.PaymentMethod method, string description, decimal amount)
        {
            // Card and Transfer both map to code "2", Debit to "3", Check to "8", and any other
            // method to "0". pagocf always gets "1" as its first argument.
            string paymentCode = "0";
            if (method == ReceiptPrinterBase.PaymentMethod.Card)
            {
                paymentCode = "2";
            }
            if (method == ReceiptPrinterBase.PaymentMethod.Debit)
            {
                paymentCode = "3";
            }
            if (method == ReceiptPrinterBase.PaymentMethod.Check)
            {
                paymentCode = "8";
            }
            if (method == ReceiptPrinterBase.PaymentMethod.Transfer)
            {
                paymentCode = "2";
            }


            return device.pagocf("1", paymentCode, description, ReportService.FormatMoney(amount)) == 0;
        }

        internal override bool CloseDocument()
        {
            try
            {
                // Counter 75 is read before cerrarcf, and going through uint drops leading zeros,
                // so "00000123" is stored as "123". If the text does not parse, the exception is
                // swallowed and InvoiceNumber keeps its previous value.
                this.InvoiceNumber = uint.Parse(this.device.contadores(75)) + "";
            }
            catch { }
            return this.device.cerrarcf() == 0;
        }

        internal override bool EjectPaper()
        {
            return this.device.expulsar_papel() == 0;
        }

        internal override bool ReprintDocument(PrintMode mode, string number)
        {
            // Invoice and any mode not listed map to 0, CreditNote to 1 and Report to 6. A number
            // that does not parse is sent as 0.
            byte documentType = 0;
            if (mode == PrintMode.Invoice)
            {
                documentType = 0;
            }
            if (mode == PrintMode.CreditNote)
            {
                documentType = 1;
            }
            if (mode == PrintMode.Report)
            {
                documentType = 6;
            }

            uint documentNumber = 0;
            uint.TryParse(number, out documentNumber);

            int result = device.reimpresiondedocumentos(documentType, documentNumber);
            // A device result of 1 counts as success, the same as 0.
            return result == 0 || result == 1;
        }

        internal override bool ClosePrinter()
        {
            return this.device.cerrarpuerto() == 0;
        }

        internal override bool SupportsCut()
        {
            // Runs the device's reportex call and returns whether it reported 0.
            return this.device.reportex() == 0;
        }

        internal override bool SupportsBarcode()
        {
            // Runs the device's reportez call and returns whether it reported 0.
            return this.device.reportez() == 0;
        }

        internal override string GetTrailerText()
        {
            // GetTrailerText, GetSubtitle and GetSerialNumber read ObtenerDatosFiscalizacion with
            // indexes 0, 2 and 3.
            return this.device.ObtenerDatosFiscalizacion(0);
        }

        internal override string GetSubtitle()
        {
            return this.device.ObtenerDatosFiscalizacion(2);
        }

        internal override string GetSerialNumber()
        {
            return this.device.ObtenerDatosFiscalizacion(3);
        }
    }
}
