/*
 * Turns the lines of an order into kitchen tickets and related documents. DispatchOrder visits
 * each new line, or every line when cancelling, and asks the catalog which printers receive it.
 * For each printer it appends text and marker commands to that PrinterEntry's Commands: a header
 * the first time, then the quantity, description, indented details and components. Depending on
 * settings it also builds per-printer OrderDocuments printed as reports, builds a separate
 * document for the "sendPegasus" setting, and records cancelled items in the database.
 * PrintPrinters later adds a footer to each non-empty command list and prints it through
 * PrintDocument, with PrintDocument_PrintPage spreading the list over pages through the shared
 * fields currentPrinter and currentLine. PrintPrinters reads the list loaded in the constructor
 * and passed to GetPrinterTargets, so it runs after DispatchOrder on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Printing;
using Norletia;
using Braviro;
using Documents;
using FenviNia;
using Evsalio;

namespace Cynero
{
    class OrderTicketPrinter
    {
        /// <summary>
        /// Marks a command to be indented under the previous item's description when printed;
        /// DispatchOrder and PrintDocument_PrintPage write the literal text instead of this
        /// constant.
        /// </summary>
        internal const string TabMarker = "//**TAB**//";
        internal const int TabColumns = 3;

        private Documents.OrderDocument document = null;
        private List<PrinterEntry> printers;
        private WaiterOrderCatalog catalog;
        private PrinterEntry currentPrinter;
        /// <summary>
        /// Index of the next command to draw. It survives between PrintPage calls so each page
        /// carries on where the last stopped, and it is reset before each Print.
        /// </summary>
        private int currentLine = 0;

        /// <summary>
        /// Reassigns the static fonts shared by every instance, using the current font-size
        /// setting.
        /// </summary>
        public OrderTicketPrinter(Documents.OrderDocument _thisDoc, WaiterOrderCatalog _comanInfo)
        {
            document = _thisDoc;
            printers = PrinterEntry.GetPrinterList();
            catalog = _comanInfo;

            NormalFont = new Font("Verdana", Norletia.MainForm.GetNoFiscalComandasFontSize());
            BoldFont = new Font("Verdana", Norletia.MainForm.GetNoFiscalComandasFontSize(), FontStyle.Bold);
        }

        internal void DispatchOrder(Documents.ItemLineList lines, bool cancelled)
        {
            // A connection is opened only for cancellations, to record each cancelled item, and it
            // is closed after the loop.
            DbConnection connection = cancelled ? AppHelpers.GetSqlConnection() : null;
            // The same 36-character value is written into DisplayText of every line processed in
            // this call, tying them to one dispatch.
            string batchId = AppHelpers.RandomChars(36, 'A', 'Z');
            Documents.OrderDocument pegasusDocument = null;
            // Per-printer documents exist only in the "saintFmtComanda" mode and never for
            // cancellations; keys are the printer names from the targets.
            Dictionary<string, Documents.OrderDocument> documentsByPrinter = (Norletia.MainForm.IsSettingEnabled("saintFmtComanda") && !cancelled) ? new Dictionary<string, Documents.OrderDocument>() : null;

            if (!cancelled && Norletia.MainForm.IsSettingEnabled("sendPegasus"))
            {
                pegasusDocument = Braviro.DocumentFactory.CreateDocument(document.Context, document.Series, document.TableId, null);
            }

            foreach (Documents.DocumentLine line in lines)
            {
                List<string> printerNames = new List<string>();
                // On a normal dispatch only lines with context code "ST_NEW" are handled; on
                // cancellation every line passed in is.
                if (line.ContextCode == "ST_NEW" || cancelled)
                {
                    line.DisplayText = batchId;
                    if (!cancelled && pegasusDocument != null)
                    {
                        pegasusDocument.Lines.Add(line);
                    }
                    // A product can go to several printers; each name is collected and later
                    // joined into the line's Hint.
                    List<TextPrinterValid> targets = catalog.GetPrinterTargets(printers, line.ProductCode);
                    foreach (TextPrinterValid target in targets)
                    {
                        printerNames.Add(target.Text);
                        if (documentsByPrinter != null)
                        {
                            if (!documentsByPrinter.ContainsKey(target.Text))
                            {
                                // Each printer's document is created the first time that printer
                                // appears, and the customer is copied again with each line.
                                documentsByPrinter.Add(target.Text, Braviro.DocumentFactory.CreateDocument(document.Context, document.Series, document.TableId, null));
                            }
                            Documents.OrderDocument printerDocument = documentsByPrinter[target.Text];
                            printerDocument.CurrentCustomer = document.CurrentCustomer;
                            printerDocument.Lines.Add(line);
                        }
                        PrinterEntry printer = target.cmd;
                        if (printer != null)
                        {
                            // The header is written only while a printer's command list is empty;
                            // the number placeholder is replaced by document.LoadedDocument when
                            // the page is drawn.
                            if (printer.Commands.Count == 0)
                            {
                                printer.Commands.Add("PEDIDO # **INSERTVALIDNUMBER**");
                                printer.Commands.Add("CLIENTE: " + document.CurrentCustomer.Name);
                                printer.Commands.Add("FECHA: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
                                printer.Commands.Add(Norletia.MainForm.ReadConfigValue("tipoVend") + ": " + document.Series.Alias);
                                printer.Commands.Add("ESTACIÓN: " + Norletia.MainForm.ReadConfigValue("useEsta"));
                                // Delivery tables get a DOMICILIO line; other tables except -1 get
                                // zone and table name, where ids of 10000 or more print
                                // SpecialTableName instead of the number.
                                if (TableMapForm.IsDeliveryTable(document.TableId))
                                {
                                    printer.Commands.Add("DOMICILIO");
                                }
                                else if (document.TableId != -1)
                                {
                                    if (document.IsSeatedMode())
                                    {
                                        printer.Commands.Add("ZONA: " + TableMapForm.TableZones[document.TableId]);
                                    }
                                    if (document.IsSeatedMode())
                                    {
                                        printer.Commands.Add(Norletia.MainForm.ReadConfigValue("nameMesas") + " " + ((document.TableId >= 10000) ? document.SpecialTableName.ToString() : document.TableId + ""));
                                    }
                                    // The guest count is left off cancellation tickets.
                                    if (!cancelled && document.SeatNames != null)
                                    {
                                        printer.Commands.Add("# COMENSALES: " + document.SeatNames.Count);
                                    }
                                }
                                printer.Commands.Add("");
                                printer.Commands.Add("CANT.    DESCRIPCIÓN");
                            }

                            string prefix = "    ";
                            // Top-level lines print bold and child lines normal; the marker
                            // commands switch the font in PrintDocument_PrintPage and are not
                            // drawn.
                            if (line.ParentLine == null)
                            {
                                printer.Commands.Add("PRINTBOLD");
                            }
                            else
                            {
                                printer.Commands.Add("PRINTNORMAL");
                            }
                            // Lines without a fixed price start with the quantity truncated to an
                            // integer, e.g. 2.5 gives "2 x "; others start with four spaces.
                            if (!line.IsPriceFixed)
                            {
                                prefix = ((int)line.Quantity).ToString() + " x ";
                            }
                            string[] descriptionLines = AppHelpers.SplitNonEmpty(line.Description, "\n");
                            string firstLine = (descriptionLines.Length == 0) ? "" : descriptionLines[0];
                            printer.Commands.Add(prefix + firstLine);
                            // Later description lines are padded to the prefix length so they
                            // align under the first.
                            for (int i = 1; i < descriptionLines.Length; i++)
                            {
                                printer.Commands.Add(new string(' ', prefix.Length) + descriptionLines[i]);
                            }
                            for (int i = 2; i <= 3; i++)
                            {
                                if (line.DetailLines[i] != "")
                                {
                                    printer.Commands.Add("//**TAB**//" + line.DetailLines[i]);
                                }
                            }
                            // Up to the first three components are printed, skipping null and
                            // empty ones.
                            for (int i = 0; i < 3; i++)
                            {
                                if (line.Components.Length > i && (line.Components[i] != "" && line.Components[i] != null))
                                {
                                    printer.Commands.Add("//**TAB**//" + line.Components[i]);
                                }
                            }
                            if (cancelled)
                            {
                                printer.Commands.Add("( ITEM ANULADO )");
                                printer.Commands.Add("");
                            }
                        }
                    }
                    // Each cancelled line gets its own row, using the connection opened at the
                    // start.
                    if (cancelled && connection != null)
                    {
                        Braviro.CancelledItemsTable.InsertCancelledItem(connection, line.ProductCode, document.TableId, line.Quantity, document.Series.Key, Norletia.MainForm.ReadConfigValue("useEsta"), document.Series.Alias, line.Description);
                    }
                    // Comma-joined names of the printers the line went to; empty when the catalog
                    // returned no targets.
                    line.Hint = AppHelpers.JoinWith(printerNames, ",");
                }
            }
            if (connection != null)
            {
                connection.Close();
            }
            // A document is saved and printed only if it got lines and a correlative; an empty
            // correlative skips it. The copy loop runs from 0 to the setting inclusive, so
            // "saintFmtComandaCopias" = 1 prints the report twice, to screen when
            // "saintFmtPreview" is on and to the printer otherwise.
            if (documentsByPrinter != null && Norletia.MainForm.IsSettingEnabled("saintFmtComanda"))
            {
                foreach (KeyValuePair<string, Documents.OrderDocument> pair in documentsByPrinter)
                {
                    if (pair.Value.Lines.Count > 0)
                    {
                        pair.Value.CodeType = "Ü";
                        pair.Value.LoadedDocument = PendingQueryCache.LoadCorrelative(pair.Value.GetPrinterName());
                        if (pair.Value.LoadedDocument != "")
                        {
                            Documents.InvoiceRecorder recorder = new Documents.InvoiceRecorder(pair.Value);
                            recorder.SaveAndPrint(false, "", "");
                            for (int copy = 0; copy <= Norletia.MainForm.ReadIntSettingOrZero("saintFmtComandaCopias"); copy++)
                            {
                                Documents.InvoicePrinter.ImprimirRPT(Norletia.MainForm.ReadConfigValue("ConnectionString"), "2", "Comanda", pair.Key, "1", "Tipofac,NumeroD", "'Ü','" + pair.Value.LoadedDocument + "'", "=", (Norletia.MainForm.IsSettingEnabled("saintFmtPreview")) ? "Screen" : "Printer");
                            }
                        }
                    }
                }
            }
            // Only non-cancelled lines are added here. The save passes "table;guest count", or
            // "0;0" when the order has no seat names, together with the current Unix time.
            if (pegasusDocument != null && pegasusDocument.Lines.Count > 0)
            {
                pegasusDocument.CodeType = "Ö";
                pegasusDocument.CurrentCustomer = document.CurrentCustomer;
                pegasusDocument.LoadedDocument = PendingQueryCache.LoadCorrelative(pegasusDocument.GetPrinterName());
                if (pegasusDocument.LoadedDocument != "")
                {
                    Documents.InvoiceRecorder pegasusRecorder = new Documents.InvoiceRecorder(pegasusDocument);
                    if (document.SeatNames != null)
                    {
                        pegasusRecorder.SaveAndPrint(true, document.TableId + ";" + document.SeatNames.Count, "" + AppHelpers.GetUnixTimeNow());
                    }
                    else
                    {
                        pegasusRecorder.SaveAndPrint(true, "0;0", "" + AppHelpers.GetUnixTimeNow());
                    }
                }
            }
        }

        /// <summary>
        /// One command per chunk of the configured ticket width.
        /// </summary>
        private void AppendWrapped(PrinterEntry printer, string text)
        {
            List<string> chunks = AppHelpers.SplitIntoChunks(text, Norletia.MainForm.GetNoFiscalComandaWidth());
            
            foreach (string chunk in chunks)
            {
                printer.Commands.Add(chunk);
            }
        }

        /// <summary>
        /// In the "saintFmtComanda" mode DispatchOrder already produced the tickets as reports, so
        /// the command lists are not printed here.
        /// </summary>
        internal void PrintPrinters()
        {
            if (Norletia.MainForm.IsSettingEnabled("saintFmtComanda"))
            {
                return;
            }
            foreach (PrinterEntry printer in printers)
            {
                if (printer.Commands.Count == 0)
                {
                    continue;
                }
                // The footer is appended to the command list itself, so printing again on the same
                // instance would repeat it.
                AppendWrapped(printer, " ");
                AppendWrapped(printer, "___________________");
                if (TableMapForm.IsDeliveryTable(document.TableId))
                {
                    AppendWrapped(printer, " ");
                    AppendWrapped(printer, "CLIENTE: " + document.CurrentCustomer.Name);
                    AppendWrapped(printer, "TELEFONO: " + document.CurrentCustomer.Phone);
                    // The customer's address is split on "»"; only the first piece gets the
                    // DIRECCION label.
                    string[] addressLines = AppHelpers.SplitNonEmpty(document.CurrentCustomer.FullAddress, "»");
                    if (addressLines.Length >= 1)
                    {
                        addressLines[0] = "DIRECCION: " + addressLines[0];
                        foreach (string addressLine in addressLines)
                        {
                            AppendWrapped(printer, addressLine);
                        }
                    }
                }
                // Prints copies + extra + 1 times: with 1 catalog copy and the extra delivery copy
                // enabled for a delivery table, i runs 0..2, giving 3 prints.
                int copies = catalog.GetCopies(printer.PrinterName);
                int extraCopies = (Norletia.MainForm.IsSettingEnabled("useExtraCopyDomic") && TableMapForm.IsDeliveryTable(document.TableId)) ? 1 : 0;
                for (int i = 0; i <= copies + extraCopies; i++)
                {
                    PrintDocument printDocument = new PrintDocument();
                    // StandardPrintController prints without showing a progress dialog.
                    printDocument.PrintController = new StandardPrintController();
                    printDocument.PrinterSettings.PrinterName = printer.PrinterName;
                    PrintPageEventHandler pageHandler = new PrintPageEventHandler(PrintDocument_PrintPage);
                    printDocument.PrintPage += pageHandler;
                    try
                    {
                        // The shared fields are set before Print so the page handler starts this
                        // copy at the first command of this printer.
                        currentPrinter = printer;
                        currentLine = 0;
                        printDocument.Print();
                    }
                    catch
                    {
                        // A failed copy shows a message and the loop goes on with the next copy
                        // and printer.
                        AppHelpers.ShowOrDeferMessage("Error al imprimir una comanda", true);
                    }
                }
            }
        }

        /// <summary>
        /// Draws commands from currentLine while the row budget lasts; the budget is the margin
        /// height divided by the normal font height. A plain line sets the indent to the position
        /// of " x " plus 4, so "2 x Pizza" gives 5 spaces and a line without " x " gives 3; tab
        /// lines use the last plain line's indent. Drawing starts at the page origin (0,0), not at
        /// the margins.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            float y = 0f;
            int printedRows = 0;
            float left = 0f;
            float top = 0f;
            printedRows = 0;
            string indent = "";
            Font font = NormalFont;
            int linesPerPage = (int)((float)e.MarginBounds.Height / NormalFont.GetHeight(e.Graphics));
            int lineCount = 0;
            while (lineCount < linesPerPage && currentLine < currentPrinter.Commands.Count)
            {
                string command = currentPrinter.Commands[currentLine];
                if (command == "PRINTBOLD")
                {
                    font = BoldFont;
                }
                else if (command == "PRINTNORMAL")
                {
                    font = NormalFont;
                }
                else
                {
                    string rest = "";
                    string text = command.Replace("**INSERTVALIDNUMBER**", document.LoadedDocument);
                    if (text.IndexOf("//**TAB**//") == -1)
                    {
                        int indentWidth = text.IndexOf(" x ");
                        indentWidth += 4;
                        indent = new string(' ', indentWidth);
                    }
                    else
                    {
                        text = text.Replace("//**TAB**//", indent);
                    }
                    // Text longer than the configured width is cut there and the rest continues on
                    // a new row prefixed by the indent; each extra row also counts toward the page
                    // budget.
                    do
                    {
                        // The row position uses the current font's height, so bold rows are spaced
                        // by the bold height.
                        y = top + (float)printedRows * font.GetHeight(e.Graphics);
                        if (text.Length > Norletia.MainForm.GetNoFiscalComandaWidth())
                        {
                            rest = text.Substring(Norletia.MainForm.GetNoFiscalComandaWidth());
                            text = text.Substring(0, Norletia.MainForm.GetNoFiscalComandaWidth());
                        }
                        else
                        {
                            rest = "";
                        }
                        e.Graphics.DrawString(text, font, Brushes.Black, left, y, new StringFormat());
                        printedRows++;
                        if (!(rest != ""))
                        {
                            break;
                        }
                        text = indent + rest;
                        lineCount++;
                    }
                    while (true);
                    lineCount++;
                }
                currentLine++;
            }
            // Requests another page while commands remain; the next call resumes at currentLine.
            if (currentLine != currentPrinter.Commands.Count)
            {
                e.HasMorePages = true;
                return;
            }
            e.HasMorePages = false;
        }

        /// <summary>
        /// Initial values; the constructor replaces both on each new instance.
        /// </summary>
        internal static Font NormalFont = new Font("Verdana", Norletia.MainForm.GetNoFiscalComandasFontSize());
        internal static Font BoldFont = new Font("Verdana", Norletia.MainForm.GetNoFiscalComandasFontSize(), FontStyle.Bold);
    }
}
