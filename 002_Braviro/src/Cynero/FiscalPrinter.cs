/*
 * Prints an order document through a receipt printer driver. For document types other than "C", it
 * then queues a database update holding the printed invoice number and printer serial.
 * PrintInvoice chooses the driver and wraps it in a ReceiptPrinter set up as a deposit, courtesy
 * or delivery note, or else fills in balance figures on it. It then hands the driver to
 * SendToPrinter and closes it after the attempt. PrintPreAccount follows the same send-then-close
 * path. SendToPrinter sets ReportService's static mode flags from the document before every print.
 */
using System;
using System.Windows.Forms;

using Eco;
using DorriNix;

using Iris;

using Norletia;

using Documents;

namespace Cynero
{
	class FiscalPrinter
	{
        internal static bool IsPrinting = false;
		
		internal static bool PrintInvoice(OrderDocument document)
        {
            ReceiptPrinterBase enPrinterDriver = null;
            
            // A non-printable "C" document with useNotaEntregaFiscal off gets a delivery-note
            // ReceiptPrinter over a null driver, so ReportService.OpenPrinter is not called for
            // it.
            if (document.CodeType == "C" && !document.IsPrintable && !MainForm.IsSettingEnabled("useNotaEntregaFiscal"))
            {
                enPrinterDriver = new ReceiptPrinter((ReceiptPrinterBase)null);
                enPrinterDriver.IsDeliveryNote = true;
            }
            
			if (enPrinterDriver == null)
                enPrinterDriver = ReportService.OpenPrinter();

			// If no driver could be opened, the method returns false without printing.
			if (enPrinterDriver != null)
			{
                // The branches are exclusive and are checked in this order: held amount,
                // printable, "C", then everything else.
                if (document.HeldAmount > 0m)
                {
                    enPrinterDriver = new ReceiptPrinter(enPrinterDriver);
                    enPrinterDriver.IsDeposit = true;
                    enPrinterDriver.DepositAmount = document.HeldAmount;
                    enPrinterDriver.PreviousDeposits = document.CurrentCustomer.Balance;

                    // Each document line whose ContextCode is "ST_NEW" adds one to
                    // DepositItemCount.
                    foreach (DocumentLine enArticle in document.Lines)
                        if (enArticle.ContextCode == "ST_NEW")
                            enPrinterDriver.DepositItemCount++;
                }
                else if (document.IsPrintable)
                {
                    enPrinterDriver = new ReceiptPrinter(enPrinterDriver);
                    enPrinterDriver.IsCourtesy = true;
                }
                else if (document.CodeType == "C")
                {
                    
                    // A "C" document reaching this point was either already made a delivery note
                    // above (setting off) or is wrapped here because the setting is on.
                    if (MainForm.IsSettingEnabled("useNotaEntregaFiscal"))
                    {
                        enPrinterDriver = new ReceiptPrinter(enPrinterDriver);
                        enPrinterDriver.IsDeliveryNote = true;
                    }
                }
                else
                {
                    // Example: a balance of 100, OtherPayments of 30 and CreditPayments of 20 give
                    // a NewBalance of 70 and CreditConsumed of 120.
                    enPrinterDriver.NewBalance = document.CurrentCustomer.Balance - document.OtherPayments;
                    enPrinterDriver.CreditConsumed = document.CurrentCustomer.Balance + document.CreditPayments;
                }

                // Credit notes ("B") write the NumeroNCF column; other types write NumeroF.
                string enPrefijoNumFacturaPrefijo = (document.CodeType != "B") ? "" : "NC";

                bool enSuccessCommand = true;
                if (FiscalPrinter.SendToPrinter(enPrinterDriver, document))
                {
                    // The update targets the SAFACT row whose NumeroD is 'VAR_CORREL' for this
                    // document type; single quotes in the invoice number and type are doubled for
                    // SQL.
                    if (document.CodeType != "C")
                        FenviNia.PendingQueryCache.Enqueue("UPDATE SAFACT SET Numero" + enPrefijoNumFacturaPrefijo + "F = '" + 
                            (enPrinterDriver.InvoiceNumber ?? "").Replace("'", "''") + "', NumeroP = " + FenviNia.AppHelpers.QuoteSql(enPrinterDriver.GetSerialNumber()) + "  WHERE (NumeroD = 'VAR_CORREL') AND (TipoFac='" + (document.CodeType ?? "").Replace("'", "''") + "')", true);
                }
                else
                    enSuccessCommand = false;
                // Runs after both a successful and a failed send, though not if SendToPrinter
                // throws.
                enPrinterDriver.ClosePrinter();
                return enSuccessCommand;
			}
			return false;
		}

		internal static void PrintPreAccount(OrderDocument document)
        {
            ReceiptPrinterBase hsPreCuenta = null;
            // A fiscal device is opened only when usePreCuentaFiscal is on and the configured
            // printer is not "No Fiscal". If opening fails, the method returns with nothing
            // printed and no message shown.
            if (MainForm.IsSettingEnabled("usePreCuentaFiscal") && MainForm.ReadConfigValue(MainForm.PrinterNameKey) != "No Fiscal")
            {
                hsPreCuenta = ReportService.OpenPrinter();
                if(hsPreCuenta == null)
                    return;
            }
            // When no fiscal device was opened, the ReceiptPrinter is built over a null driver.
            ReceiptPrinter hvPreCuenta = new ReceiptPrinter(hsPreCuenta);
            if (hvPreCuenta!=null)
            {
                // A failed send only shows a message; the printer is still closed afterwards.
                if (!FiscalPrinter.SendToPrinter(hvPreCuenta, document))
                    FenviNia.AppHelpers.ShowOrDeferMessage("Operación completada. No hay impresora asociada", false);
                hvPreCuenta.ClosePrinter();
            }
		}

		private static bool SendToPrinter(ReceiptPrinterBase printer, OrderDocument document)
        {
            // Both static flags are reset from the document's closed and cancelled state on each
            // call, so the flags from a previous print do not carry over.
            ReportService.IsFiscalMode = document.IsClosed;
            ReportService.IsVoidMode = document.IsCancelled;
            // "B" prints as a credit note and every other type as an invoice; the last argument is
            // true only when PrintSuffix is "FACT".
            return ReportService.PrintInvoice(printer, (document.CodeType != "B") ? ReceiptPrinterBase.PrintMode.Invoice : ReceiptPrinterBase.PrintMode.CreditNote, document.LoadedDocument, document.SourceRow, document.ReferenceRow, document.SourceTable, document.Payloads, document.CurrentCustomer.IsTaxExempt, "01", document.Context.ProductTaxes, document.Context.ServiceTaxes, document.DefaultSeries.Key, printer.OpenDrawerOnPrint, false, document.ServiceRate, true, false, document.PrintSuffix == "FACT");
        }
    }
}
