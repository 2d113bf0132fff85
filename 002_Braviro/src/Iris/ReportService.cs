/*
 * Prints invoices to receipt and fiscal printers through a Cynero.ReceiptPrinterBase driver, and
 * builds an HTML sales report from database queries that it then e-mails. OpenPrinter picks and
 * opens a driver from configuration. PrintInvoice then runs the printing in order: client details,
 * header, merged item lines, totals, tip and footer blocks, payments, closing, paper eject and an
 * optional copy. Static flags such as IsFiscalMode, IsVoidMode and IsReceiptEnabled change what
 * each stage writes. For reports, GenerateReport fills the instance field ReportBody section by
 * section through BuildSection, and SendReportMail sends it afterwards over SmtpClient or CDO,
 * with MailError carrying the send result between the sender and the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Iris
{
    internal class ReportService : System.ServiceProcess.ServiceBase
    {
        internal const bool ReportsEnabled = true;

        internal const string CardLabel = "Tarjeta";

        internal const string CreditLabel = "Crédito";

        internal const string EmptyCell = "<td></td>";

        /// <summary>
        /// Set to true by BuildSection whenever a section has at least one row. GenerateReport
        /// clears it before a group of sections so it can add the "no sales" message when none of
        /// them returned data.
        /// </summary>
        internal bool HasSalesData;

        /// <summary>
        /// Placed in front of ReportBody, ahead of the cancellations block, by
        /// PrependCancellations.
        /// </summary>
        internal static string ReportHeader;

        /// <summary>
        /// Accumulated HTML of the report. GenerateReport sets it to null when the mail settings
        /// are incomplete, and SendReportMail then sends nothing.
        /// </summary>
        internal string ReportBody;

        /// <summary>
        /// Switches PrintClientDetails to its short date-only layout and makes PrintAmountLine use
        /// the fiscal total-line call. In PrintInvoice it selects the tip, footer and special-tax
        /// paths and skips the payment block.
        /// </summary>
        internal static bool IsFiscalMode;

        /// <summary>
        /// When set, PrintInvoice prints the void authorization block instead of the invoice
        /// personalization block and skips the tip lines.
        /// </summary>
        internal static bool IsVoidMode;

        /// <summary>
        /// When false, PrintClientDetails returns at once, so no address, seller, notes or balance
        /// lines are printed.
        /// </summary>
        internal static bool IsReceiptEnabled = true;

        /// <summary>
        /// Suffix for the alternate printer name and port keys. OpenPrinter reads it and then
        /// clears it, so an override applies to one open only.
        /// </summary>
        internal static string PendingPrinterOverride = "";

        /// <summary>
        /// Written quoted as the "paramSeconds" parameter before the monthly sellers section in
        /// GenerateReport.
        /// </summary>
        internal static string MonthKey = "";

        /// <summary>
        /// Result of the last send: empty after success, or the exception message. SendReportMail
        /// reads it to choose its message.
        /// </summary>
        internal static string MailError = "";

        /// <summary>
        /// While true, BuildCell adds a top border to every cell. PrependCancellations sets it only
        /// around the total row.
        /// </summary>
        internal static bool IsTotalRow = false;

        internal static bool IsCompactMode = false;

        internal static bool IsAutoPrintEnabled = true;

        /// <summary>
        /// Entry points in Confx.dll, called with stdcall. String arguments are passed as BSTR and
        /// returned strings are marshaled as ANSI LPStr.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Confx.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern decimal ParseAmount([System.Runtime.InteropServices.MarshalAs(
                                               System.Runtime.InteropServices.UnmanagedType.BStr)] string
                                           p0);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatAmount(decimal p0);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatAmountShort(decimal p0);

        /// <summary>
        /// These three formatters take an object marshaled by the custom marshaler
        /// "Norletia.NorletiaCur". Callers can therefore pass a boxed decimal or a DataRow cell
        /// such as row["Total"] directly.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatCurrency([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "Norletia.NorletiaCur")] object
                                          p0);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatMoney([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "Norletia.NorletiaCur")] object
                                          p0);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatMoneyPlain([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "Norletia.NorletiaCur")] object
                                          p0);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern void InitializeNative();

        /// <summary>
        /// PrintSeparatorLine calls this with an empty string, a width and "-" to produce a line of
        /// dashes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Confx.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string PadText([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0, int newsize,
                                          [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string          padChar);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string PadLeftText([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0, int newsize);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string PadRightText([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0, int newsize);

        /// <summary>
        /// Two overloads, for int and uint, that both take a target size.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatNumber(int p0, int newsize);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string FormatNumber(uint p0, int newsize);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        internal static extern string CenterText([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string p0, int newsize);

        [System.Runtime.InteropServices.DllImport("Confx.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        internal static extern void AttachWindow(nint hwnd, int handle);

        /// <summary>
        /// Writes the client and document detail lines through AddLabeledLine. Outside fiscal mode
        /// it prints address, phone, purchase order, issue and due dates, credit days and a tax
        /// reduction notice. In fiscal mode it prints only the FechaV date. In both modes it then
        /// adds the seller line, the notes and, unless the configured printer is "No Fiscal", the
        /// balance lines.
        /// </summary>
        private static void PrintClientDetails(Cynero.ReceiptPrinterBase printer, System.Data.DataRow invoice, string documentNumber, string sellerName, decimal taxReduction)
        {
            if (!IsReceiptEnabled) {
                return;
            }

            if (!IsFiscalMode) {
                // Direc1 and Direc2 are joined and split on "»" into the non-empty pieces. For
                // example, "Av 1»Local 3" gives two lines.
                string[] addressLines = FenviNia.AppHelpers.SplitNonEmpty((invoice["Direc1"].ToString() + invoice["Direc2"].ToString()).Trim(), "»");
                // The correlative line is printed only outside Ecuador and when the configured
                // printer is not "No Fiscal".
                if (Norletia.Country.GetCurrentCountry() != Norletia.Country.Ecuador && Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNameKey) != "No Fiscal") {
                    printer.AddLabeledLine("", "Correlativo Saint: " + documentNumber);
                }

                // Only the first piece gets the "Dirección: " prefix. A printer with
                // IsSingleAddressLine prints that first piece alone, so "Av 1»Local 3" becomes
                // just "Dirección: Av 1".
                if (addressLines.Length >= 1) {
                    addressLines[0] = "Dirección: " + addressLines[0];
                    for (int index = 0; index < addressLines.Length; index++) {
                        if (index == 0 || !printer.IsSingleAddressLine) {
                            printer.AddLabeledLine("", addressLines[index]);
                        }
                    }
                }

                string phone = invoice["Telef"].ToString();
                string purchaseOrder = invoice["OrdenC"].ToString();
                if (phone != "") {
                    printer.AddLabeledLine("", "Telef. " + phone);
                }

                if (purchaseOrder != "") {
                    printer.AddLabeledLine("", "Orden de Compra: " + purchaseOrder);
                }

                // When FechaE is DBNull, issueDate stays at the current time, and FechaV is then
                // compared against now.
                System.DateTime issueDate = System.DateTime.Now;
                if (invoice["FechaE"] != System.DBNull.Value) {
                    printer.AddLabeledLine("", (printer.IsWideFormat ? "Fecha" : "F") + ": " + ((System.DateTime) invoice["FechaE"]).ToString("dd-MM-yyyy hh:mm tt"));
                    issueDate = (System.DateTime) invoice["FechaE"];
                }

                // FechaV is cast without a DBNull check, so it must hold a date. The due date is
                // printed only when it differs from the issue date and the document is not a
                // deposit.
                if (!printer.IsDeposit && (System.DateTime) invoice["FechaV"] != issueDate) {
                    printer.AddLabeledLine("", (printer.IsWideFormat ? "Fecha" : "F") + " Venc: " + ((System.DateTime) invoice["FechaV"]).ToString("dd-MM-yyyy hh:mm tt"));
                }

                // FechaCred must hold integer text, otherwise int.Parse throws FormatException.
                // Zero or negative values print nothing.
                int creditDays = int.Parse(invoice["FechaCred"].ToString());
                if (creditDays > 0) {
                    printer.AddLabeledLine("", "Días de Cred: " + creditDays);
                }

                // The notice appears only when both the reduction and the invoice tax are nonzero.
                // A reduction of 9 prints "3" and 7 prints "5". Any other value leaves the rate
                // text empty.
                if (taxReduction != 0 && (decimal) invoice["MtoTax"] != 0) {
                    string reductionRate = "";
                    if (taxReduction == 9) {
                        reductionRate = "3";
                    }

                    if (taxReduction == 7) {
                        reductionRate = "5";
                    }

                    printer.AddLabeledLine("", "*Se aplicó una rebaja del " + reductionRate + ".00% al IVA*");
                    printer.AddLabeledLine("", "*Según decreto 3.085/G.O.41.239*");
                }
            }
            else {
                // The fiscal layout prints only FechaV, without the AM/PM designator used in the
                // non-fiscal lines.
                printer.AddLabeledLine("", "Fecha: " + ((System.DateTime) invoice["FechaV"]).ToString("dd-MM-yyyy hh:mm"));
            }

            // A non-empty "tipoVend" setting replaces the default "Vendedor" label.
            string sellerLabel = Norletia.MainForm.ReadConfigValue("tipoVend");
            if (invoice["CodVend"] != null) {
                printer.AddLabeledLine("", (sellerLabel == "" ? "Vendedor" : sellerLabel) + ": " + invoice["CodVend"] + " " + sellerName);
            }

            PrintNotes(printer, invoice);
            // Balance lines are skipped when the configured printer is "No Fiscal" and also when
            // their amounts are zero.
            if (Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNameKey) != "No Fiscal") {
                if (printer.NewBalance != 0) {
                    printer.AddLabeledLine("", "NUEVO SALDO: " + FormatMoney(printer.NewBalance));
                }

                if (printer.CreditConsumed != 0) {
                    printer.AddLabeledLine("", "SALDO CONSUMIDO A CRÉDITO: " + FormatMoney(printer.CreditConsumed));
                }
            }
        }

        /// <summary>
        /// Scans every row and compares the string form of keyColumn with key. It returns the
        /// matching valueColumn strings in row order, keeping duplicates, and returns an empty list
        /// when nothing matches.
        /// </summary>
        private static System.Collections.Generic.List<string> CollectValues(System.Data.DataTable table, string keyColumn, string key, string valueColumn)
        {
            System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataRow row in table.Rows) {
                if (row[keyColumn].ToString() == key) {
                    values.Add(row[valueColumn].ToString());
                }
            }

            return values;
        }

        /// <summary>
        /// Prints one invoice and returns true only if every stage succeeded. A failed format probe
        /// or header returns false at once, before CloseDocument and EjectPaper. A failed item
        /// skips totals and payments, but the document is still closed and ejected. The lines table
        /// is changed in place: duplicate rows are merged and removed.
        /// </summary>
        internal static bool PrintInvoice(Cynero.ReceiptPrinterBase printer, Cynero.ReceiptPrinterBase.PrintMode mode, string documentNumber, System.Data.DataRow invoice, System.Data.DataRow reference, System.Data.DataTable lines, System.Collections.Generic.List<Documents.NumberedItem> serials, bool allExempt, string customerInfo,
                                 System.Data.DataTable productTaxes, System.Data.DataTable serviceTaxes, string sellerName, bool duplicate, bool debitEnabled, decimal taxReduction, bool includeDocId, bool showUnits, bool extendedHeader)
        {
            bool result = true;
            // A fresh FiscalTotals for each invoice, so line sums from an earlier invoice never
            // reach these totals.
            printer.Pricing = new Cynero.FiscalTotals();
            string clientName = invoice["Descrip"].ToString();
            string clientId = invoice["ID3"].ToString();
            bool paymentOk = true;
            string refInvoice = "";
            string refPrinter = "";
            System.DateTime refDate = System.DateTime.Now;

            // Without a reference row, the header receives "00000", an empty printer id and the
            // current time.
            refInvoice = "00000";
            if (reference != null) {
                refInvoice = reference["refFactura"].ToString();
                refPrinter = reference["refDataPrinter"].ToString();
                refDate = (System.DateTime) reference["refDate"];
                // The stored year is shifted up by 2000 here and brought back later for years
                // above 4000. A stored year 24 becomes 2024 and stays. A stored year 2024 becomes
                // 4024 and is then reduced to 2024.
                refDate = refDate.AddYears(2000);
            }

            // The mode must be set before the first output so that the driver opens the right kind
            // of document.
            printer.Mode = mode;
            // If the native formatter returns an empty string for a sample amount, nothing is
            // printed and the call fails.
            if (FormatMoney(0.1m) == "") {
                FenviNia.AppHelpers.ReportMessage("", true);
                return false;
            }

            PrintClientDetails(printer, invoice, documentNumber, sellerName, taxReduction);
            // The rebuilt DateTime keeps the date and time down to the second and drops any
            // fraction of a second.
            if (refDate.Year > 4000) {
                refDate = new System.DateTime(refDate.Year - 2000, refDate.Month, refDate.Day, refDate.Hour, refDate.Minute, refDate.Second);
            }

            // When enabled and present, the document id is appended to the client id with a colon,
            // for example "J123" becomes "J123:45".
            string docId = includeDocId ? invoice["BraviroDocID"].ToString() : "";
            if (docId != "") {
                clientId = clientId + ":" + docId;
            }

            // A duplicate is requested only when the caller asks for one and the driver supports
            // it.
            if (!printer.PrintHeader(clientName, clientId, customerInfo, refInvoice, refDate, refPrinter, documentNumber, duplicate && printer.SupportsDuplicate, extendedHeader)) {
                FenviNia.AppHelpers.ReportMessage("Ocurrió algún error. " + printer.GetPrinterCode(), true);
                return false;
            }

            printer.FlushLines();
            // subtotal is Monto less the global discount Descto1. It is the base for discount
            // distribution, the discounted-line note and the tip amounts.
            decimal subtotal = (decimal) invoice["Monto"];
            decimal discount = (decimal) invoice["Descto1"];
            subtotal -= discount;

            // Merges rows that have the same CodItem, unit price (TotalItem/Cantidad), total line
            // discount (|Descto|×Cantidad), exempt flag and service flag, summing Cantidad and
            // TotalItem into the first row. Removing a row invalidates the enumerator, so each
            // removal breaks out and rescans, and each merged row restarts the outer pass. For
            // example, two rows of item A with quantity 1 and total 5 become one row with quantity
            // 2 and total 10. Cantidad must be nonzero, because the price division throws
            // otherwise.
            bool merged = true;
            while (merged) {
                merged = false;
                foreach (System.Data.DataRow row in lines.Rows) {
                    string code = row["CodItem"].ToString();
                    decimal mergedQuantity = (decimal) row["Cantidad"];
                    decimal discountTotal = System.Math.Abs((decimal) row["Descto"]) * mergedQuantity;
                    short exemptFlag = (short) row["EsExento"];
                    short serviceFlag = (short) row["EsServ"];
                    decimal mergedTotal = (decimal) row["TotalItem"];
                    decimal rowPrice = (decimal) row["TotalItem"] / (decimal) row["Cantidad"];
                    bool unchanged = true;
                    bool removed = true;
                    while (removed) {
                        removed = false;
                        foreach (System.Data.DataRow other in lines.Rows) {
                            if (other != row) {
                                string otherCode = other["CodItem"].ToString();
                                decimal otherQuantity = (decimal) other["Cantidad"];
                                decimal otherDiscount = System.Math.Abs((decimal) other["Descto"]) * otherQuantity;
                                short otherExempt = (short) other["EsExento"];
                                short otherService = (short) other["EsServ"];
                                decimal otherPrice = (decimal) other["TotalItem"] / otherQuantity;
                                if (otherCode == code && discountTotal == otherDiscount && rowPrice == otherPrice && exemptFlag == otherExempt && serviceFlag == otherService) {
                                    mergedQuantity += otherQuantity;
                                    mergedTotal += (decimal) other["TotalItem"];
                                    lines.Rows.Remove(other);
                                    unchanged = false;
                                    removed = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (!unchanged) {
                        row["Cantidad"] = mergedQuantity;
                        row["TotalItem"] = mergedTotal;
                        merged = true;
                        break;
                    }
                }
            }

            int lineIndex = 0;
            bool itemFailed = false;
            foreach (System.Data.DataRow line in lines.Rows) {
                lineIndex++;
                // A deposit prints only its first DepositItemCount lines.
                if (printer.IsDeposit && lineIndex > printer.DepositItemCount) {
                    break;
                }

                string itemCode = line["CodItem"].ToString();
                bool exempt = false;
                // A line is exempt when its EsExento is "1" or the whole invoice is exempt. Exempt
                // lines carry no tax rates.
                if (line["EsExento"].ToString() == "1" || allExempt) {
                    exempt = true;
                }

                System.Collections.Generic.List<decimal> rates = new System.Collections.Generic.List<decimal>();
                if (!exempt) {
                    // Service lines take their rates from serviceTaxes and other lines from
                    // productTaxes, matched by Code. With a nonzero taxReduction, a rate of 12 is
                    // replaced by it, and repeated rates are kept once. For example, taxes "12",
                    // "12" and "3" with a reduction of 9 give the rates [9, 3].
                    System.Data.DataTable taxTable = (short) line["EsServ"] == 1 ? serviceTaxes : productTaxes;
                    System.Collections.Generic.List<string> taxValues = CollectValues(taxTable, "Code", itemCode, "Tax");
                    foreach (string taxValue in taxValues) {
                        decimal parsedRate = decimal.Parse(taxValue);
                        if (taxReduction != 0 && parsedRate == 12)
                        {
                            parsedRate = taxReduction;
                        }

                        if (!rates.Contains(parsedRate)) {
                            rates.Add(parsedRate);
                        }
                    }
                }

                string separator = "*---*";
                // Only the first non-empty piece of the code before the "*---*" separator is
                // printed.
                itemCode = FenviNia.AppHelpers.SplitNonEmpty(itemCode, separator)[0];
                // Index 0 is never filled. Slots 1 to 9 come from the columns Descrip1 to
                // Descrip9.
                string[] descriptions = new string[10];
                decimal lineTotal = (decimal) line["TotalItem"];
                // Zero-total lines are skipped only when the driver asks for it and the invoice
                // Monto is positive.
                if (!printer.SkipZeroLines || lineTotal != 0 || (decimal) invoice["Monto"] <= 0) {
                    decimal quantity = (decimal) line["Cantidad"];
                    // The rounded line discount is added back to get the gross total, and the unit
                    // price is derived from that. For example, TotalItem 18 with Descto 1 and
                    // Cantidad 2 gives a discount of 2, a gross of 20 and a unit price of 10.
                    decimal lineDiscount = System.Math.Round(System.Math.Abs((decimal) line["Descto"]) * quantity, 2);
                    lineTotal = System.Math.Round(lineTotal + lineDiscount, 2);
                    decimal unitPrice = lineTotal / quantity;
                    for (int index = 1; index <= 9; index++) {
                        descriptions[index] = line["Descrip" + index].ToString();
                    }

                    string extra = "";
                    int lineNumber = (int) line["NroLinea"];
                    System.Collections.Generic.List<string> lineSerials = new System.Collections.Generic.List<string>();
                    // Serials whose Number equals this line's NroLinea are printed with the line.
                    foreach (Documents.NumberedItem item in serials) {
                        if (item.Number == lineNumber) {
                            lineSerials.Add(item.Serial);
                        }
                    }
                    // On wide printers, a fractional quantity or a unit price with more than two
                    // decimals is printed as a single unit at the full line price. For example,
                    // 1.5 units with a gross of 15 print as "1.5 x Cafe", quantity 1, price 15.
                    if (printer.IsWideFormat) {
                            if (quantity - System.Math.Truncate(quantity) != 0 || unitPrice * 100 - System.Math.Truncate(unitPrice * 100) != 0) {
                                unitPrice = lineTotal;
                                descriptions[1] = quantity + " x " + descriptions[1];
                                quantity = 1;
                            }
                        }

                    // UnitName and PackName are cast straight to string, so they must not be
                    // DBNull when showUnits is on. Unit rows get the pack name as a prefix, and
                    // other rows get the unit name if it is not empty.
                    if (showUnits) {
                        short isUnit = (short) line["EsUnid"];
                        string unitName = (string) line["UnitName"];
                        string packName = (string) line["PackName"];
                        if (isUnit == 1) {
                            descriptions[1] = packName + " " + descriptions[1];
                        }
                        else if (unitName != "") {
                            descriptions[1] = unitName + " " + descriptions[1];
                        }
                    }

                    // In fiscal mode, zero-price lines are sent only after the client header has
                    // been printed.
                    if (!IsFiscalMode || unitPrice != 0 || printer.ClientHeaderPrinted) {
                        decimal printedPrice = unitPrice;
                        decimal rateSum = 0;
                        foreach (decimal rate in rates) {
                            rateSum += rate;
                        }

                        // Drivers whose prices include tax receive the unit price plus its
                        // fiscally rounded tax. For example, 10 at 12% prints 11.20.
                        if (printer.PricesIncludeTax) {
                            decimal unitTax = Cynero.FiscalTotals.RoundFiscal(unitPrice * rateSum / 100, 2);
                            printedPrice = unitPrice + unitTax;
                        }

                        if (discount != 0 && descriptions[1].IndexOf("DISCNTSTRL") != -1) {
                            descriptions[1] = descriptions[1].Replace("DISCNTSTRL", "");
                            descriptions[9] = descriptions[9] + " (CON DESCUENTO: " + FormatMoney(quantity * printedPrice - (discount * (quantity * printedPrice) / (subtotal + discount))) + ")";
                        }

                        // On failure, the error is reported, result is cleared and the loop stops.
                        // itemFailed then skips totals and payments.
                        if (!printer.PrintItem(itemCode, descriptions, lineSerials, printedPrice, lineDiscount, quantity, "0", rateSum, extra)) {
                            FenviNia.AppHelpers.ReportMessage("Error en item. " + printer.GetPrinterCode(), true);
                            result = false;
                            printer.IsBuffered();
                            itemFailed = true;
                            break;
                        }

                        // Pricing receives the net unit price, not printedPrice, so the totals
                        // rebuild the tax themselves.
                        printer.Pricing.AddLine(unitPrice, quantity, lineDiscount, rates);
                    }
                }
            }

            if (!itemFailed) {
                decimal taxAmount = (decimal) invoice["MtoTax"];
                // grandTotal is what the payments are checked against when the remainder is posted
                // as "PAGO-OTROS".
                decimal grandTotal = (decimal) invoice["Monto"] + taxAmount - (decimal) invoice["Descto1"];
                // A deposit with no items skips discount distribution and WriteTotals, so
                // forcedPayment stays 0.
                bool depositOnly = printer.DepositItemCount == 0 && printer.IsDeposit;
                Norletia.PrinterKind tipType = Norletia.MainForm.GetTipType(IsFiscalMode);
                decimal tips = 0;
                decimal forcedPayment = 0;
                if (!depositOnly) {
                    printer.Pricing.Distribute(discount, subtotal);
                    if (Norletia.MainForm.ShowTipPrompt()) {
                        tips = (decimal) invoice["CancelTips"];
                    }

                    // A nonzero value returned here replaces the cash, card, check and remainder
                    // amounts posted below. It does not replace the PAGO-ABONO or debit amounts.
                    forcedPayment = printer.WriteTotals(discount, subtotal, taxAmount, tips, tipType == Norletia.PrinterKind.Included && IsFiscalMode, taxReduction);
                }

                // Special tax handling for fiscal printing in Venezuela with "useSpecialTax", used
                // only when subtotal is below 100000000. With no reduction given, a
                // LineTotals[120] above 2000000 selects 7 and a smaller one selects 9.
                if (IsFiscalMode && Norletia.Country.GetCurrentCountry() == Norletia.Country.Venezuela && Norletia.MainForm.IsSettingEnabled("useSpecialTax") && subtotal < 100000000) {
                    if (taxReduction == 0) {
                        if (printer.Pricing.LineTotals[120] > 2000000) {
                            taxReduction = 7;
                        }
                        else if (printer.Pricing.LineTotals[120] < 100000000) {
                            taxReduction = 9;
                        }
                        else {
                            taxReduction = -1;
                        }
                    }

                    // Prints a payable total that includes the tip share and taxes, then a dash
                    // line, then totals again from TotalWithFactor. The return value of this
                    // second WriteTotals is discarded, so forcedPayment keeps its first value.
                    decimal tipShare = System.Math.Round(subtotal * Norletia.MainForm.GetPercentSetting(), 2);
                    PrintAmountLine(printer, "TOTAL A PAGAR:", subtotal + tipShare + printer.Pricing.SumTaxes(), true);
                    printer.WriteLine(FenviNia.AppHelpers.RepeatChar('-', Norletia.MainForm.GetNoFiscalLineWidth()));
                    decimal factorTotal = printer.Pricing.TotalWithFactor(taxReduction);
                    printer.WriteTotals(discount, subtotal, factorTotal, tips, tipType == Norletia.PrinterKind.Included && IsFiscalMode, taxReduction);
                }

                // Difference between the taxes the printer computed and the invoice MtoTax. It is
                // added to the first payment posted and then cleared, so it is applied once. For
                // example, 12.01 against 12.00 adds 0.01.
                decimal taxSum = printer.Pricing.SumTaxes();
                decimal pendingTax = taxSum - taxAmount;
                if (Norletia.MainForm.ShowTipPrompt()) {
                    if (invoice["CancelTips"] != null && !IsVoidMode) {
                        // The tip lines depend on the settings. In Guatemala nothing is printed
                        // here. The suggested types list 10, 15 and 20 percent, for example 5.00,
                        // 7.50 and 10.00 on a subtotal of 50. Other types print one line marked
                        // voluntary, or with the default percent "10".
                        if (IsFiscalMode && !Norletia.MainForm.IsSettingEnabled("askPOSPropina")) {
                            if (tipType != Norletia.PrinterKind.None) {
                                decimal tipAmount = printer.Pricing.ApplyRounding(subtotal * Norletia.MainForm.GetPercentSetting());
                                // In Panama with the suggested type, the suggested total is
                                // printed only when "configPropinaFactura" is on.
                                bool suggestedOnly = tipType == Norletia.PrinterKind.Suggested && Norletia.Country.GetCurrentCountry() == Norletia.Country.Panama;
                                if (Norletia.Country.GetCurrentCountry() != Norletia.Country.Guatemala) {
                                    if (tipType != Norletia.PrinterKind.Included || !IsFiscalMode) {
                                        if (tipType == Norletia.PrinterKind.Suggested || tipType == Norletia.PrinterKind.Included) {
                                            printer.WriteLine(Norletia.MainForm.GetTipLabel().ToUpper() + (suggestedOnly ? " SUGERIDA" : ""));
                                            PrintAmountLine(printer, "10 %:", subtotal * 0.1m, false);
                                            PrintAmountLine(printer, "15 %:", subtotal * 0.15m, false);
                                            PrintAmountLine(printer, "20 %:", subtotal * 0.2m, false);
                                        }
                                        else {
                                            PrintAmountLine(printer, Norletia.MainForm.GetTipLabel().ToUpper() + (Norletia.MainForm.IsSettingEnabled("configPropinaFactura") ? " VOLUNTARIA:" : " " + Norletia.MainForm.GetStringSetting(Norletia.MainForm.TipDefaultKey, "10") + "%:"), tipAmount, false);
                                        }

                                        if (!Norletia.MainForm.IsSettingEnabled("configPropinaFactura")) {
                                            PrintSeparatorLine(printer);
                                        }
                                    }

                                    if (Norletia.MainForm.IsSettingEnabled("configPropinaFactura") || !suggestedOnly) {
                                        // Payable total: subtotal plus the rounded tip plus
                                        // computed taxes, less any amount the printer reports as
                                        // prepaid.
                                        PrintAmountLine(printer, "TOTAL " + (Norletia.MainForm.IsSettingEnabled("configPropinaFactura") ? "A PAGAR:" : "SUGERIDO"), subtotal + tipAmount + printer.Pricing.SumTaxes() - printer.PrepaidAmount, true);
                                    }

                                    if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Panama) {
                                        if (Norletia.MainForm.IsSettingEnabled("configPropinaFactura") || !suggestedOnly) {
                                            PrintSeparatorLine(printer);
                                        }

                                        printer.WriteLine("CUMPLIENDO LEY 34 DEL 2-AGO-2016");
                                    }
                                }
                            }
                        }
                        else if ((decimal) invoice["CancelTips"] != 0 && !printer.SuppressTips) {
                            if (Norletia.MainForm.IsSettingEnabled("askPOSPropina")) {
                                printer.PendingTip = (decimal) invoice["CancelTips"];
                            }
                            else {
                                PrintAmountLine(printer, Norletia.MainForm.GetTipLabel() + ":", (decimal) invoice["CancelTips"], false);
                            }
                        }
                    }

                    // Both blocks are printed only when the tip prompt setting is on. A void takes
                    // precedence over the fiscal personalization block.
                    if (IsVoidMode) {
                        printer.WriteLine(" ");
                        printer.WriteLine("ANULACIÓN DE FACTURA");
                        printer.WriteLine("AUTORIZADA POR:");
                        printer.WriteLine("_____________________________");
                        printer.WriteLine("FIRMA :");
                        printer.WriteLine("_____________________________");
                    }
                    else if (IsFiscalMode) {
                        printer.WriteLine(" ");
                        printer.WriteLine("INFORMACION PARA");
                        printer.WriteLine("PERSONALIZACION DE FACTURA");
                        printer.WriteLine("Nombre / Razon Social:");
                        printer.WriteLine("_____________________________");
                        printer.WriteLine(Norletia.TaxLabelSets.TaxIdNames.GetLabel() + ": ");
                        printer.WriteLine("_____________________________");
                    }
                }

                // Payments are posted only for non-fiscal documents that are not delivery notes.
                // paid starts at the change amount (Cambio). Change is added to the first cash,
                // card, check or debit payment posted, and is then zeroed so it is counted once.
                if (!IsFiscalMode && !printer.IsDeliveryNote) {
                    decimal change = (decimal) invoice["Cambio"];
                    decimal paid = change;
                    // For deposits, the printout shows the previous balance, the deposit and the
                    // new balance. With MtoTotal 300, PreviousDeposits 100 and DepositAmount 50,
                    // it shows 200, 50 and 150. CancelE is then zeroed so no cash payment is
                    // posted unless Monto is 0.
                    if (printer.IsDeposit) {
                        paymentOk = true;
                        decimal documentTotal = (decimal) invoice["MtoTotal"];
                        if (depositOnly) {
                            printer.WriteLine(" ");
                            printer.WriteLine(" ");
                            PrintAmountLine(printer, "SALDO ANTERIOR:", documentTotal - printer.PreviousDeposits, false);
                        }

                        PrintAmountLine(printer, "ABONO:", printer.DepositAmount, false);
                        PrintAmountLine(printer, (depositOnly ? "NUEVO " : "") + "SALDO:", documentTotal - (printer.PreviousDeposits + printer.DepositAmount), false);
                        printer.WriteLine(" ");
                        printer.WriteLine(" ");
                        printer.WriteLine("_____________________________");
                        printer.WriteLine("FIRMA DEL CLIENTE");
                        invoice["CancelE"] = 0;
                    }

                    // CancelA counts toward paid only up to MtoTotal, but the full amount is
                    // posted. pendingTax is cleared here even when only a zero-amount invoice
                    // enters the block.
                    decimal amount = (decimal) invoice["CancelA"];
                    decimal invoiceTotal = (decimal) invoice["MtoTotal"];
                    if (amount != 0 || (decimal) invoice["Monto"] == 0) {
                        if (amount > invoiceTotal) {
                            paid += invoiceTotal;
                        }
                        else {
                            paid += amount;
                        }

                        if (amount != 0) {
                            paymentOk = printer.AddPayment(Cynero.ReceiptPrinterBase.PaymentMethod.Cash, "PAGO-ABONO", amount + pendingTax);
                        }

                        pendingTax = 0;
                    }

                    amount = (decimal) invoice["CancelE"];
                    // A zero-amount invoice still gets a cash payment, so the printer receives at
                    // least one payment.
                    if (amount > 0 || (decimal) invoice["Monto"] == 0) {
                        if (forcedPayment != 0) {
                            amount = forcedPayment;
                        }

                        paid += amount;
                        amount += change;
                        change = 0;
                        paymentOk = printer.AddPayment(Cynero.ReceiptPrinterBase.PaymentMethod.Cash, "PAGO-EFECTIVO", amount + pendingTax);
                        pendingTax = 0;
                    }

                    amount = (decimal) invoice["CancelT"];
                    if (amount != 0) {
                        if (forcedPayment != 0) {
                            amount = forcedPayment;
                        }

                        paid += amount;
                        amount += change;
                        change = 0;
                        paymentOk = printer.AddPayment(Cynero.ReceiptPrinterBase.PaymentMethod.Card, "PAGO-Tarjeta", amount + pendingTax);
                        pendingTax = 0;
                    }

                    amount = (decimal) invoice["CancelC"];
                    if (amount > 0) {
                        if (forcedPayment != 0) {
                            amount = forcedPayment;
                        }

                        paid += amount;
                        amount += change;
                        change = 0;
                        paymentOk = printer.AddPayment(Cynero.ReceiptPrinterBase.PaymentMethod.Check, "PAGO-CHEQUE", amount + pendingTax);
                        pendingTax = 0;
                    }

                    // Debit is posted only when the caller enables it, and it keeps its own amount
                    // even when forcedPayment is nonzero.
                    if (debitEnabled) {
                        amount = (decimal) invoice["CancelD"];
                        if (amount > 0) {
                            paid += amount;
                            amount += change;
                            change = 0;
                            paymentOk = printer.AddPayment(Cynero.ReceiptPrinterBase.PaymentMethod.Debit, "PAGO-DEBITO", amount + pendingTax);
                            pendingTax = 0;
                        }
                    }

                    // Any unpaid balance is posted as "other", except for deposits. For example,
                    // grandTotal 100 with Cambio 5 and CancelE 50 gives paid 55, a cash payment of
                    // 55 and an "other" payment of 45.
                    decimal remaining = grandTotal - paid;
                    if (remaining > 0 && !printer.IsDeposit) {
                        if (forcedPayment != 0) {
                            remaining = forcedPayment;
                        }

                        paymentOk = printer.AddPayment(Cynero.ReceiptPrinterBase.PaymentMethod.Other, "PAGO-OTROS", remaining + pendingTax);
                        pendingTax = 0;
                    }
                }
            }

            // paymentOk holds the result of the most recent AddPayment call or the deposit
            // assignment.
            if (!paymentOk) {
                result = false;
                FenviNia.AppHelpers.ReportMessage("Fallo al pagar. " + printer.GetPrinterCode(), true);
            }

            // Closing and ejecting run even after item or payment failures, and a failure in
            // either also clears result.
            paymentOk = printer.CloseDocument();
            if (!paymentOk) {
                result = false;
            }

            if (!printer.EjectPaper()) {
                result = false;
            }

            // With "doCopy", a copy is reprinted only when everything succeeded. The copy's
            // outcome does not change the returned result.
            bool printCopy = Norletia.MainForm.IsSettingEnabled("doCopy");
            if (printCopy) {
                if (result) {
                    printer.ReprintDocument(mode, printer.InvoiceNumber);
                    printer.EjectPaper();
                }
            }

            return result;
        }

        /// <summary>
        /// Prints Notas1 to Notas3 in order, skipping each one that IsNullOrEmpty reports as empty.
        /// </summary>
        internal static void PrintNotes(Cynero.ReceiptPrinterBase printer, System.Data.DataRow invoice)
        {
            if (!FenviNia.AppHelpers.IsNullOrEmpty(invoice["Notas1"])) {
                printer.AddLabeledLine("", invoice["Notas1"].ToString());
            }

            if (!FenviNia.AppHelpers.IsNullOrEmpty(invoice["Notas2"])) {
                printer.AddLabeledLine("", invoice["Notas2"].ToString());
            }

            if (!FenviNia.AppHelpers.IsNullOrEmpty(invoice["Notas3"])) {
                printer.AddLabeledLine("", invoice["Notas3"].ToString());
            }
        }

        internal static void PrintSeparatorLine(Cynero.ReceiptPrinterBase printer)
        {
            printer.WriteLine(PadText("", Norletia.MainForm.GetNoFiscalLineWidth(), "-"));
        }

        /// <summary>
        /// In fiscal mode the driver is cast to Cynero.ReceiptPrinter, which throws if it is
        /// another type, and bold is honored. Otherwise bold is ignored and the middle column is
        /// empty.
        /// </summary>
        internal static void PrintAmountLine(Cynero.ReceiptPrinterBase printer, string label, decimal amount, bool bold)
        {
            if (IsFiscalMode) {
                ((Cynero.ReceiptPrinter) printer).WriteTotalLine(label, amount, bold);
            }
            else {
                printer.WriteAmountLine(label, "", amount);
            }
        }

        /// <summary>
        /// Reads the printer name and port from the normal keys, or from the alternate keys with
        /// PendingPrinterOverride appended, for example PrinterNameAltKey + "2". A chain of name
        /// comparisons chooses the driver, and a name matching none of them returns null without a
        /// message. The driver is returned only when IsReady accepts the port.
        /// </summary>
        internal static Cynero.ReceiptPrinterBase OpenPrinter()
        {
            string printerName = PendingPrinterOverride == "" ? Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNameKey) : Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNameAltKey + PendingPrinterOverride);
            string port = PendingPrinterOverride == "" ? Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterPortKey) : Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNPortKey + PendingPrinterOverride);
            PendingPrinterOverride = "";
            // A supported printer with no port configured is rejected before any driver is
            // created.
            if (port == "" && Norletia.MainForm.IsSupportedPrinter(printerName)) {
                FenviNia.AppHelpers.ReportMessage("", true);
                return null;
            }

            Cynero.ReceiptPrinterBase printer = null;
            if (printerName == "TEST") {
                printer = new Cynero.TextFilePrinter();
            }

            // "No Fiscal" maps to SplitBillPrinter in Ecuador and to CorrelativePrinter elsewhere.
            if (printerName == "No Fiscal") {
                if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Ecuador) {
                    printer = new Cynero.SplitBillPrinter();
                }
                else {
                    printer = new Cynero.CorrelativePrinter();
                }
            }

            if (printerName == "Sewoo (PA)") {
                printer = new Cynero.ClandesFiscalPrinter();
            }

            if (printerName == "Epson") {
                printer = new Cynero.EpsonFiscalPrinter();
            }

            if (printerName == "Hasar") {
                printer = new Cynero.HasarPrinterDriver(true);
            }

            if (printerName == "Hasar 1120") {
                printer = new Cynero.HasarPrinterDriver(false);
            }

            if (printerName == "Hasar 15") {
                printer = new Cynero.ReceiptPrinterService();
            }

            if (printerName == "Hasar (VE)") {
                printer = null;
            }

            if (printerName == "Tremol (PA)") {
                printer = new Cynero.ZekaPrinter();
            }

            if (printerName == "Bematech") {
                printer = new Cynero.BematechPrinter();
            }

            if (printerName == "Vmax (PA)") {
                printer = new Cynero.VmaxPrinter();
            }

            if (printerName == "Vmax (VE)") {
                printer = new Cynero.AxVmaxPrinter();
            }

            if (printerName == "TFHKA (PA) 1.0") {
                printer = new Cynero.LegacyTfhkaGenericDriver();
            }

            if (printerName == "TFHKA TALLY (PA)") {
                printer = new Cynero.ConfiguredLengthDriver();
            }

            if (printerName == "TFHKA (PA) 2.0") {
                printer = new Cynero.TfhkaPaDriver();
            }

            if (printerName == "TFHKA (DO)") {
                printer = new Cynero.TfhkaDoDriver();
            }

            if (printerName == "TFHKA (VE)") {
                printer = new Cynero.TfhkaVeDriver();
            }

            if (printer == null) {
                return null;
            }

            // On success, the config value keyed by the driver's serial number is deleted before
            // the driver is returned.
            if (printer.IsReady(port)) {
                Norletia.MainForm.DeleteConfigValue(printer.GetSerialNumber());
                return printer;
            }

            string portInfo = "";
            // The port is named in the error only for supported printers.
            if (!Norletia.MainForm.IsSupportedPrinter(printerName)) {
                portInfo = "";
            }
            else {
                portInfo = ": " + port;
            }

            FenviNia.AppHelpers.ReportMessage("No se puede abrir puerto" + portInfo + ". " + printer.GetPrinterCode(), true);
            return null;
        }

        /// <summary>
        /// Tests whether the "doConfig" list contains the name followed by ";". For example,
        /// "Ventas;Cierre;" enables both "Ventas" and "Cierre".
        /// </summary>
        private bool IsReportEnabled(string name)
        {
            return Norletia.MainForm.ReadConfigValue("doConfig").IndexOf(name + ";") >= 0;
        }

        /// <summary>
        /// All six mail settings must be non-empty, otherwise a message is shown and false is
        /// returned.
        /// </summary>
        internal bool ValidateMailSettings()
        {
            if (Norletia.MainForm.ReadConfigValue("MailFromSMTP") == "" || Norletia.MainForm.ReadConfigValue("MailFromPort") == "" || Norletia.MainForm.ReadConfigValue("MailFrom") == "" || Norletia.MainForm.ReadConfigValue("MailFromPassword") == "" || Norletia.MainForm.ReadConfigValue("MailTo") == "" || Norletia.MainForm.ReadConfigValue("MailFromSubject") == "") {
                FenviNia.AppHelpers.ReportMessage("", true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Renders one report section as HTML, or returns "" when the section is disabled, its
        /// query returns null or it returns no rows. The doConfig name and the query name both come
        /// from the title with its spaces removed, so "Ventas Diarias" uses "VentasDiarias;" and
        /// "QueryVentasDiarias". With "extCierre" on, every section is built regardless of
        /// doConfig.
        /// </summary>
        private string BuildSection(System.Data.Common.DbConnection connection, string title, bool showTotals, FenviNia.SortOrder dateOrder, string caption)
        {
            if (!Norletia.MainForm.IsSettingEnabled("extCierre") && !IsReportEnabled(title.Replace(" ", ""))) {
                return "";
            }

            string currency = Norletia.MainForm.ReadConfigValue("currencyMainSymbol");
            // With no main currency symbol configured, "$" is used.
            if (currency == "") {
                currency = "$";
            }

            System.Data.DataTable data = FenviNia.AppHelpers.LoadQueryTable(connection, "Query" + title.Replace(" ", ""));
            if (data == null) {
                return "";
            }
            if (data.Rows.Count == 0) {
                return "";
            }

            bool showCost = IsReportEnabled("showCosto");
            bool showStock = IsReportEnabled("showExis");
            System.Collections.Generic.List<FenviNia.ColumnSpec> columns = new System.Collections.Generic.List<FenviNia.ColumnSpec>();
            foreach (System.Data.DataColumn column in data.Columns) {
                string name = column.Caption;
                int width = 90;
                bool highlighted = false;
                bool isDecimal = column.DataType == typeof(decimal);
                bool sum = isDecimal && showTotals;
                string symbol = currency;
                bool isQuantity = false;
                // Columns whose names begin with "Cant" or "Exis" are quantities: they get no
                // currency symbol and no sum.
                if (name.IndexOf("Cant") == 0 || name.IndexOf("Exis") == 0) {
                    symbol = "";
                    sum = false;
                    isQuantity = true;
                }

                if (isDecimal) {
                    width = 80;
                }

                // "Exis" columns are shown only with "showExis", and "Cost" columns only with
                // "showCosto". Decimal columns whose names contain "%" get no symbol, and only
                // date columns get the requested date ordering.
                if (name.IndexOf("Exis") != 0 || showStock) {
                    if (name.IndexOf("Cost") != 0 || showCost) {
                        FenviNia.ColumnSpec spec = new FenviNia.ColumnSpec(name, width, highlighted, isDecimal, column.DataType == typeof(System.DateTime) ? dateOrder : FenviNia.SortOrder.None,
                                                             column.DataType == typeof(decimal) ? name.IndexOf("%") != -1 ? "" : symbol : "", sum, isQuantity);

                        columns.Add(spec);
                    }
                }
            }

            FenviNia.ReportBuilder builder = new FenviNia.ReportBuilder(columns, showTotals);
            // This is reached only when the query returned rows, so HasSalesData marks real data.
            HasSalesData = true;
            foreach (System.Data.DataRow row in data.Rows) {
                builder.AddRow(row);
            }

            // An empty caption falls back to the section title.
            if (caption == "") {
                caption = title;
            }

            return FenviNia.HtmlTemplate.Default.RenderMain(caption, builder.BuildDocument());
        }

        /// <summary>
        /// Sends ReportBody, or does nothing when it is null. "MailNoSSL" selects the SmtpClient
        /// sender, otherwise CDO is used. Failures caught inside a sender come back through
        /// MailError. Exceptions thrown outside their try blocks, such as a non-numeric port, are
        /// reported by the catch here.
        /// </summary>
        internal void SendReportMail()
        {
            if (ReportBody == null) {
                return;
            }

            try {
                if (Norletia.MainForm.IsSettingEnabled("MailNoSSL")) {
                    SendWithSmtpClient(ReportBody);
                }
                else {
                    SendWithCdo(ReportBody);
                }

                if (MailError == "") {
                    FenviNia.AppHelpers.ReportMessage("", false);
                }
                else {
                    FenviNia.AppHelpers.ReportMessage("No se puedo enviar e-mail. " + MailError, false);
                }
            }
            catch (System.Exception error) {
                FenviNia.AppHelpers.ReportMessage("No se puedo enviar e-mail. " + error.Message, true);
            }
        }

        /// <summary>
        /// Sets the query file name for FenviNia.AppHelpers, then builds the report on a new
        /// connection. If no connection can be opened, it returns without a message.
        /// </summary>
        internal void GenerateReport(string queryFile)
        {
            FenviNia.AppHelpers.QueryFileName = queryFile;

            System.Data.Common.DbConnection connection = Norletia.MainForm.OpenConnection();
            if (connection == null) {
                return;
            }

            GenerateReport(connection);
        }

        /// <summary>
        /// Fills ReportBody and closes the connection on every path shown. Mail settings are
        /// checked first, so a report is never built that could not be sent.
        /// </summary>
        internal void GenerateReport(System.Data.Common.DbConnection connection)
        {
            if (!ValidateMailSettings()) {
                connection.Close();
                ReportBody = null;
                return;
            }

            // The thread culture is replaced by a copy with "." as the decimal separator and no
            // group separator. The change stays on the thread after this method returns.
            System.Globalization.CultureInfo culture = (System.Globalization.CultureInfo) System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.NumberFormat.NumberGroupSeparator = "";
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            // If the query file fails to load, the method returns before ReportBody is reset.
            if (!FenviNia.AppHelpers.LoadQueryFile()) {
                connection.Close();
                FenviNia.AppHelpers.ReportMessage("", true);
                return;
            }

            ReportBody = "";
            FenviNia.HtmlTemplate.Default = new FenviNia.HtmlTemplate("Base");
            // With "extCierre", sellers are reported first for today's date (yyyyMMdd) and then
            // for MonthKey, each quoted into "paramSeconds". The date is then set back to today
            // for the per-category billing sections, each selected through "paramCatProd".
            if (Norletia.MainForm.IsSettingEnabled("extCierre")) {
                Norletia.MainForm.WriteConfigPair("paramSeconds", FenviNia.AppHelpers.QuoteSql(System.DateTime.Now.ToString("yyyyMMdd")));
                ReportBody += FenviNia.HtmlTemplate.Default.RenderTitle("VENDEDORES");
                ReportBody += BuildSection(connection, "Vendedores", true, FenviNia.SortOrder.ByDay, "");
                Norletia.MainForm.WriteConfigPair("paramSeconds", FenviNia.AppHelpers.QuoteSql(MonthKey));
                ReportBody += BuildSection(connection, "Vendedores", true, FenviNia.SortOrder.ByDay, "Vendedores por Mes");
                Norletia.MainForm.WriteConfigPair("paramSeconds", FenviNia.AppHelpers.QuoteSql(System.DateTime.Now.ToString("yyyyMMdd")));
                ReportBody += FenviNia.HtmlTemplate.Default.RenderTitle("FACTURACIÓN POR TIPO");
                HasSalesData = false;
                System.Collections.Generic.Dictionary<string, string> categories = LoadCategories(connection);
                
                foreach (string categoryCode in categories.Keys) {
                    Norletia.MainForm.WriteConfigPair("paramCatProd", categoryCode);
                    string section = BuildSection(connection, "Facturacion Por Categoria", true, FenviNia.SortOrder.None, categories[categoryCode]);
                    if (section != "") {
                        ReportBody += section;
                    }
                }

                // HasSalesData was cleared before the category loop, so this message appears only
                // when no category returned rows.
                if (!HasSalesData) {
                    ReportBody += "<b>No hay información de ventas para este día</b></br>";
                }
            }
            else {
                // Otherwise every section is bounded by the last cash-drawer close date.
                Norletia.MainForm.WriteConfigPair("paramSeconds", FenviNia.AppHelpers.QuoteSql(this.GetReportStartDate(connection)));
                if (IsReportEnabled("Ventas")) {
                    ReportBody += FenviNia.HtmlTemplate.Default.RenderTitle("VENTAS");
                    ReportBody += BuildSection(connection, "Ventas Diarias", true, FenviNia.SortOrder.ByDay, "");
                    ReportBody += BuildSection(connection, "Ventas Semanales", true, FenviNia.SortOrder.ByWeek, "");
                    ReportBody += BuildSection(connection, "Ventas Mensuales", true, FenviNia.SortOrder.ByMonth, "");
                    ReportBody += BuildSection(connection, "Ventas Anuales", true, FenviNia.SortOrder.None, "");
                }

                if (IsReportEnabled("Cierre")) {
                    ReportBody += FenviNia.HtmlTemplate.Default.RenderTitle("CIERRE DE DIA");
                    HasSalesData = false;
                    ReportBody += BuildSection(connection, "Facturacion Por Item", true, FenviNia.SortOrder.None, "");
                    ReportBody += BuildSection(connection, "Facturacion Por Tipo", true, FenviNia.SortOrder.None, "");
                    if (!HasSalesData) {
                        ReportBody += "<b>No hay información de ventas para este día</b></br>";
                    }
                }
            }

            // Stock below the minimum is reported in both modes, without totals.
            if (IsReportEnabled("Inventario")) {
                ReportBody += FenviNia.HtmlTemplate.Default.RenderTitle("INVENTARIO");
                ReportBody += BuildSection(connection, "Existencia Menor A Minimo", false, FenviNia.SortOrder.None, "");
            }

            // The connection is closed before AppShell.PrependCancellations runs.
            connection.Close();
            FenviNia.AppHelpers.AppShell.PrependCancellations();
        }

        /// <summary>
        /// Loads the categories that have at least one product, ordered by description. Each is
        /// keyed by its CodInst integer as a string. CodInst must be an int and Descrip a string
        /// for the casts to succeed, and a repeated CodInst makes Dictionary.Add throw.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> LoadCategories(System.Data.Common.DbConnection connection)
        {
            System.Data.DataTable table = FenviNia.AppHelpers.GetDataTable(connection, "SELECT r.CodInst, r.Descrip FROM SAINSTA r WHERE (SELECT COUNT(n.CodInst) FROM SAPROD n WHERE n.CodInst = r.CodInst) != 0 ORDER BY r.Descrip");
            System.Collections.Generic.Dictionary<string, string> categories = new System.Collections.Generic.Dictionary<string, string>();
            foreach (System.Data.DataRow row in table.Rows) {
                categories.Add((int) row["CodInst"] + "", (string) row["Descrip"]);
            }

            return categories;
        }

        /// <summary>
        /// Sends over SmtpClient with SSL and explicit credentials from the mail settings. The port
        /// must be numeric. Only exceptions thrown by Send are caught, and they are stored in
        /// MailError.
        /// </summary>
        private void SendWithSmtpClient(string body)
        {
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();
            client.Host = Norletia.MainForm.ReadConfigValue("MailFromSMTP");
            client.Port = int.Parse(Norletia.MainForm.ReadConfigValue("MailFromPort"));
            client.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
            client.UseDefaultCredentials = false;
            client.Credentials = new System.Net.NetworkCredential(Norletia.MainForm.ReadConfigValue("MailFrom"), Norletia.MainForm.ReadConfigValue("MailFromPassword"));
            System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(Norletia.MainForm.ReadConfigValue("MailFrom"), Norletia.MainForm.ReadConfigValue("MailTo"));
            message.Subject = Norletia.MainForm.ReadConfigValue("MailFromSubject");
            message.IsBodyHtml = true;
            message.Body = body;
            client.EnableSsl = true;
            try {
                client.Send(message);
                MailError = "";
            }
            catch (System.Exception error) {
                MailError = error.Message;
            }
        }

        /// <summary>
        /// Sends through CDO, using the SMTP port with basic authentication and SSL. The thread
        /// culture is switched to the invariant culture and stays that way. Only exceptions thrown
        /// by Send are stored in MailError, and other failures reach SendReportMail.
        /// </summary>
        private void SendWithCdo(string body)
        {
            MailError = "";
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            CDO.Message message = new CDO.MessageClass();
            CDO.IConfiguration configuration = message.Configuration;
            ADODB.Fields fields = configuration.Fields;
            fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"].Value = Norletia.MainForm.ReadConfigValue("MailFromSMTP");
            fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"].Value = Norletia.MainForm.ReadConfigValue("MailFromPort");
            fields["http://schemas.microsoft.com/cdo/configuration/sendusing"].Value = CDO.CdoSendUsing.cdoSendUsingPort;
            fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"].Value = CDO.CdoProtocolsAuthentication.cdoBasic;
            fields["http://schemas.microsoft.com/cdo/configuration/sendusername"].Value = Norletia.MainForm.ReadConfigValue("MailFrom");
            fields["http://schemas.microsoft.com/cdo/configuration/sendpassword"].Value = Norletia.MainForm.ReadConfigValue("MailFromPassword");
            fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"].Value = "true";
            // Update commits the configuration fields to the message before it is sent.
            fields.Update();
            message.HTMLBody = body;
            message.Subject = Norletia.MainForm.ReadConfigValue("MailFromSubject");
            message.From = Norletia.MainForm.ReadConfigValue("MailFrom");
            message.To = Norletia.MainForm.ReadConfigValue("MailTo");
            try {
                message.Send();
            }
            catch (System.Exception error) {
                MailError = error.Message;
            }
        }

        /// <summary>
        /// Builds a table cell whose inline style comes from keywords matched by substring, in a
        /// fixed order: total-row border, width, alignment, bold. For example, "bold;10%" produces
        /// "&lt;td style='width: 10%;font-weight:bold;'&gt;". An empty style outside a total row
        /// yields a plain "&lt;td&gt;".
        /// </summary>
        internal static string BuildCell(string content, string style)
        {
            string cell = "<td";
            if (style != "" || IsTotalRow) {
                cell += " style='";
                if (IsTotalRow) {
                    cell += "border-top: 2px solid black;";
                }

                if (style.IndexOf("10%") >= 0) {
                    cell += "width: 10%;";
                }

                if (style.IndexOf("20%") >= 0) {
                    cell += "width: 20%;";
                }

                if (style.IndexOf("30%") >= 0) {
                    cell += "width: 30%;";
                }

                if (style.IndexOf("right") >= 0) {
                    cell += "text-align: right;";
                }

                if (style.IndexOf("center") >= 0) {
                    cell += "text-align: center;";
                }

                if (style.IndexOf("bold") >= 0) {
                    cell += "font-weight:bold;";
                }

                cell += "'";
            }

            return cell + ">" + content + "</td>";
        }

        /// <summary>
        /// Builds an "Anulaciones" block listing cancelled tables with a total, and cancelled
        /// ordered items, since the last close date for the station in "useEsta". It then puts
        /// ReportHeader and that block in front of ReportBody. The block is included only when
        /// either list has rows, while the breaks are always added. When no connection is
        /// available, ReportBody is left unchanged.
        /// </summary>
        private void PrependCancellations()
        {
            System.Data.Common.DbConnection connection = FenviNia.AppHelpers.GetSqlConnection();
            if (connection != null) {
                string symbol = Norletia.MainForm.ReadConfigValue("currencyMainSymbol");
                string html = "<br/><h2><b>Anulaciones</b></h2><hr/>";
                string closeDate = Cynero.CashDrawerData.GetLastCloseDate(connection);
                string station = Norletia.MainForm.ReadConfigValue("useEsta");
                System.Data.DataTable cancelledTables = Braviro.CancelledFactLog.LoadCancelled(connection, station, closeDate);
                html = html + "<h3>" + "Mesas anuladas: " + cancelledTables.Rows.Count + "</h3><br/>";
                bool hasData = false;
                decimal total = 0;
                if (cancelledTables.Rows.Count > 0) {
                    hasData = true;
                    html = html + "<table style='width: 30%;'><tr>" + BuildCell("Mesa", "bold") + BuildCell("Mesero", "bold") + BuildCell("Valor", "bold;right") + "</tr>";
                    foreach (System.Data.DataRow row in cancelledTables.Rows) {
                        html = html + "<tr>" + BuildCell(row["Mesa"].ToString(), "") + BuildCell(row["NameMesero"].ToString(), "") + BuildCell(symbol + " " + FormatMoney(row["Total"]), "right") + "</tr>";
                        total += (decimal) row["Total"];
                    }

                    // The flag is raised only for the total row, so that row alone gets the top
                    // border.
                    IsTotalRow = true;
                    html = html + "<tr>" + BuildCell("Total", "bold") + BuildCell("", "") + BuildCell(symbol + " " + FormatMoney(total), "right") + "</tr>";
                    IsTotalRow = false;
                    html += "</table><br/><br/>";
                }

                System.Data.DataTable cancelledItems = Braviro.CancelledItemsTable.FetchCancelledItems(connection, station, closeDate);
                html = html + "<h3>" + "Items comandados anulados: " + cancelledItems.Rows.Count + "</h3><br/>";
                if (cancelledItems.Rows.Count > 0) {
                    hasData = true;
                    html = html + "<table style='width: 50%;'><tr>" + BuildCell("Mesa", "bold;10%") + BuildCell("Mesero", "bold;20%") + BuildCell("Producto", "bold") + "</tr>";
                    foreach (System.Data.DataRow row in cancelledItems.Rows) {
                        html = html + "<tr>" + BuildCell(row["Cantidad"].ToString(), "") + BuildCell(row["NameMesero"].ToString(), "") +
                            BuildCell(row["ProdCode"].ToString() + " " + row["ProdDesc"].ToString(), "") + "</tr>";
                    }

                    html += "</table><br/><br/>";
                }

                ReportBody = ReportHeader + (hasData ? html : "") + "<br/><br/><br/>" + ReportBody;
                connection.Close();
            }
        }

        /// <summary>
        /// The report start date is the last cash-drawer close date, as returned by CashDrawerData.
        /// </summary>
        private string GetReportStartDate(System.Data.Common.DbConnection connection)
        {
            return Cynero.CashDrawerData.GetLastCloseDate(connection);
        }
    }
}
