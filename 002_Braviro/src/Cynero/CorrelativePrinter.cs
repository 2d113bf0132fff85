/*
 * Extends ReceiptPrinter so that printed non-fiscal documents are also stored as PrintJob records
 * that can be printed again later. Lines go through WriteLine, which collects them in savedLines.
 * InitializeDocument clears the list, and PrintCopies saves it joined with "<br/>" under
 * BarcodeData, or "VAR_CORREL" when that is empty. ReprintDocument loads a stored job and replays
 * its lines with IsReprint set, so the replayed lines are neither collected nor stored again.
 */
using System.Collections.Generic;
using FenviNia;
using System.Data.Common;
using System.Data.SqlClient;
using Norletia;
using Documents;

namespace Cynero
{
    class CorrelativePrinter : ReceiptPrinter
    {
        List<string> savedLines = new List<string>();
        bool IsReprint;
        
        internal CorrelativePrinter()
            : base()
        {
            this.IsCorrelativePrinter = true;
        }

        internal CorrelativePrinter(ReceiptPrinterBase _proxyPrinter)
            : base(_proxyPrinter)
        {
            // A proxy that is itself marked as a correlative printer is dropped, leaving
            // ProxyPrinter null.
            if (this.ProxyPrinter.IsCorrelativePrinter)
            {
                this.ProxyPrinter = null;
            }
            this.IsCorrelativePrinter = true;
        }

        internal override bool ReprintDocument(ReceiptPrinterBase.PrintMode mode, string number)
        {
            PrintJob job = null;
            DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection == null)
            {
                return false;
            }
            // The padding width is read from SACORRELSIS only while OrderDocument.DefaultKey is 0,
            // then kept in that static field. With ValueInt 8, number "123" becomes "00000123".
            if(OrderDocument.DefaultKey == 0)
            {
                OrderDocument.DefaultKey = (int)AppHelpers.GetFirstRow(connection, "SELECT  s.ValueInt FROM SACORRELSIS s  WITH (NOLOCK) WHERE FieldName = 'LenCorrel'")["ValueInt"];
            }
            number = number.PadLeft(OrderDocument.DefaultKey, '0');
            string key = number;            
            
            switch (mode)
            {
                case PrintMode.CreditNote:
                    job = new PrintJob(key, DocumentType.CreditNote);
                    break;
                case PrintMode.Invoice:
                    job = new PrintJob(key, DocumentType.Invoice);
                    break;
                // Any mode other than CreditNote or Invoice looks up a DayClose job.
                default:
                    job = new PrintJob(key, DocumentType.DayClose);
                    break;
            }

            job = job.LoadRecord(connection);
            // The connection is closed before the null check, so it is closed on both paths.
            connection.Close();

            if (job == null)
            {
                return false;
            }

            string[] lines = AppHelpers.SplitNonEmpty(job.PrintableText.Value, "<br/>");
            // With IsReprint set, WriteLine and InitializeDocument leave savedLines alone, and
            // PrintCopies does not save another copy.
            this.IsReprint = true;
            if (!this.OpenPrinter2())
            {
                return false;
            }
            foreach (string line in lines)
            {
                this.WriteLine(line);
            }
            this.PrintDocument();
            return true;
        }

        internal override void WriteLine(string text)
        {
            if (!this.IsReprint)
            {
                this.savedLines.Add(text);
            }
            base.WriteLine(text);
        }

        internal override void ForwardLine(string text)
        {
            // Routing through WriteLine means lines forwarded this way are collected as well.
            this.WriteLine(text);
        }

        internal override bool InitializeDocument()
        {
            if (!this.IsReprint)
            {
                this.savedLines.Clear();
            }
            return base.InitializeDocument();
        }

        internal override bool PrintCopies()
        {
            bool printed = base.PrintCopies();

            // A job is stored only when printing succeeded outside fiscal and void modes, and the
            // document is not a courtesy, delivery note, deposit, order or reprint.
            if (printed && !Iris.ReportService.IsFiscalMode && !Iris.ReportService.IsVoidMode && !IsCourtesy && !this.IsDeliveryNote && !this.IsDeposit && !this.IsOrder && !this.IsReprint)
            {
                PrintJob job = new PrintJob(BarcodeData != "" ? BarcodeData : "VAR_CORREL", this.Mode == PrintMode.Invoice ? DocumentType.Invoice : this.Mode == PrintMode.CreditNote ? DocumentType.CreditNote : DocumentType.DayClose);
                job.PrintableText.Value = AppHelpers.JoinWith(this.savedLines, "<br/>");
                // Report mode opens its own connection; if it cannot connect, PrintCopies returns false
                // without saving, even though the copies printed.
                if(this.Mode == PrintMode.Report)
                {
                    DbConnection connection = AppHelpers.GetSqlConnection();
                    if (connection == null)
                    {
                        return false;
                    }
                    job.Save(connection);
                    connection.Close();
                }
                else
                {
                    job.Save();
                }
            }
            return printed;
        }
    }
}
