/*
 * Event handlers and static helpers for the sales screen, all acting on CurrentSale (the open
 * OrderDocument) and on ItemsGrid, whose row index is used directly as an index into
 * CurrentSale.Lines. Most handlers return early when IsBusy is set or when PermissionChecker
 * denies a named permission. Otherwise they change the sale or the grid selection, then refresh
 * totals, title or buttons. Handlers that may swap the customer remember the old one and call
 * HandleClientChanged when it differs, which keeps the document, buttons and title in step. The
 * static helpers for top-up, recharge, egress and balance printing, and SendToSerialPort for the
 * pole display, work with the database, the receipt printer or a serial port directly, reading
 * settings through MainForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; 
using System.Data.SqlClient;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms; 
using System.Xml.Serialization;
using System.Media;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.Common;
  
using FenviNia;
using Documents;
using Braviro;
using Norletia;
using Iris;
using Cynero;
using Eco;
 
using BraviroUtils;

namespace Braviro
{
    internal partial class SalesScreen : ClientGridForm
    {
        internal enum PackMode
        {
            None = 0,
            Units = 1,
            Package = 2
        }

        /// <summary>
        /// Snapshot of the first selected grid row, its document line and its row index, all taken
        /// once at construction; later selection changes do not update it.
        /// </summary>
        private class ItemEditor2
        {
            internal DataGridViewRow Row;
            internal DocumentLine Line;
            internal int RowIndex;


            /// <summary>
            /// Needs at least one selected row, or SelectedRows[0] throws; Row.Index and RowIndex
            /// hold the same value.
            /// </summary>
            internal ItemEditor2(DataGridView grid, OrderDocument document)
            {
                this.Row = grid.SelectedRows[0];
                this.Line = document.Lines[this.Row.Index];
                this.RowIndex = grid.SelectedRows[0].Index;
            }
        }

        /// <summary>
        /// Saves the sale as code type "E" and hands off to CompleteSale. More than one pending
        /// action refuses the save; exactly one links LoadedDocument to that action's StaffCode.
        /// </summary>
        private void HandleSave(object sender, EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            if (!this.PermissionChecker.HasAccess("DoSaveFact"))
            {
                return;
            }
            // The code type is set before the pending-action checks, so a refused save still
            // leaves the sale marked "E".
            this.CurrentSale.CodeType = "E";         
            if (this.CurrentSale.PendingActions.Count > 1)
            {
                AppHelpers.ShowOrDeferMessage("", true); 
                return;
            }
            if (this.CurrentSale.PendingActions.Count == 1)
            {
                this.CurrentSale.LoadedDocument = this.CurrentSale.PendingActions[0].StaffCode; 
            }
            // With no pending actions every line loses IsInventoried; with one pending action only
            // lines whose ContextCode is "ST_NEW" keep their flag.
            foreach (DocumentLine line in this.CurrentSale.Lines)
            {
                if (this.CurrentSale.PendingActions.Count == 0 || line.ContextCode != "ST_NEW")
                {
                    line.IsInventoried = false; 
                }
            }
            // A name is asked for only on a plain save with no pending action and no remarks yet.
            if (this.CurrentSale.PendingActions.Count == 0 && this.CurrentSale.Remarks == "")
            {
                this.CurrentSale.Remarks = InputBoxForm.ShowTextInput("Nombre de la factura"); 
            }
            // The last argument is true only for a save with no pending action.
            this.CompleteSale(false, -1, this.CurrentSale.PendingActions.Count == 0);
        }

        /// <summary>
        /// Unless ConfirmClose is set, asks up to two confirmations; the first, about discarding
        /// the account, is asked only when the grid has rows.
        /// </summary>
        private void HandleClose(object sender, EventArgs e)
        {
            if (!this.ConfirmClose)
            {
                if (this.ItemsGrid.Rows.Count != 0 && !FenviNia.AppHelpers.ConfirmPrompt("¿Desea eliminar la cuenta sin cancelar?"))
                {
                    return;
                }
                if (!FenviNia.AppHelpers.ConfirmPrompt("¿Desea cerrar la ventana de facturación?"))
                {
                    return;
                }
            }
            // Clears order state and signals both customer display forms through their static
            // closeRequested flags before the form closes.
            if (this.CurrentSale != null)
            {
                this.ClearOrderState(true, true);
            }
            CustomerDisplayForm.closeRequested = true;
            CustomerDisplayForm2.closeRequested = true;
            base.Close();
        }

        /// <summary>
        /// Scrolls by one ActivePanel height, and only if HasOverflow reports more content; false
        /// checks upward, true checks downward.
        /// </summary>
        private void HandleScrollUp(object sender, EventArgs e)
        {
            if (this.HasOverflow(false))
            {
                this.ScrollControls(-this.ActivePanel.Height);
            }
        }

        private void HandleScrollDown(object sender, EventArgs e)
        {
            if (this.HasOverflow(true))
            {
                this.ScrollControls(this.ActivePanel.Height);
            }
        }

        /// <summary>
        /// For code type "A" the PermDev permission is needed. A correlative number is read, padded
        /// with PadRightText to the width of OrderDocument.DefaultKey, and the sale is replaced
        /// only if CreateBlankDocument returns a document. Other code types get a fresh document
        /// from DocumentFactory.
        /// </summary>
        private void HandleReturn(object sender, EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            AliasEntry series = this.CurrentSale.Series;
            if (this.CurrentSale.CodeType == "A")
            {
                if (this.PermissionChecker.HasAccess("PermDev"))
                {
                    string number = InputBoxForm.ShowTextInput("Ingrese el Correlativo para esta Devolución");
                    OrderDocument document = OrderDocument.CreateBlankDocument(this.ClientSource, series, Iris.ReportService.PadRightText(number, OrderDocument.DefaultKey));
                    if (document != null)
                    {
                        this.ClearOrderState(false, true);
                        this.CurrentSale = document;
                    }
                }
            }
            else
            {
                this.ClearOrderState(false, true);
                this.CurrentSale = DocumentFactory.CreateDocument(this.ClientSource, series, -1, null);
            }
            // Refresh and overlay hiding run on every path, including a denied permission or a
            // null document.
            this.RefreshOrderTotals();
            this.RefreshOrderTitle(false);
            this.HideOverlay();
        }

        private void HideOverlay(object sender, EventArgs e)
        {
            this.OverlayPanel.Visible = false;
        }

        private void ShowOverlay(object sender, EventArgs e)
        {
            this.OverlayPanel.Visible = true;
            this.OverlayPanel.BringToFront();
        }

        /// <summary>
        /// MultiSelect mirrors the checkbox and the selection is always cleared; ClearedRows is
        /// emptied only when multi-select is turned off.
        /// </summary>
        private void HandleSelectAll(object sender, EventArgs e)
        {
            this.MultiSelect = this.MultiSelectBox.Checked;
            this.ItemsGrid.ClearSelection();
            if (!this.MultiSelect)
            {
                this.ClearedRows.Clear();
            }
        }

        /// <summary>
        /// Opens the discount input for the selected rows. Their indexes are collected in
        /// IndexList, and the loop stops on the first line that has RelatedLines or for which
        /// BlockIfGift returns true. In that case IndexList keeps only the indexes gathered so far.
        /// </summary>
        private void HandleDiscount(object sender, EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            if (this.ItemsGrid.SelectedRows.Count == 0)
            {
                return;
            }
            this.IndexList.Clear();
            foreach (DataGridViewRow item in this.ItemsGrid.SelectedRows)
            {
                this.IndexList.Add(item.Index);
                if (this.CurrentSale.Lines[item.Index].RelatedLines != null)
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                    return;
                }

                if (this.CurrentSale.Lines[item.Index].BlockIfGift())
                {
                    return;
                }
            }
            // The discount panel opens only if SelectCustomer passes for PermDesc; AmountInput is
            // prefilled with the current DiscountAmount and DiscountApplied records that discount
            // mode was entered.
            if (this.SelectCustomer("PermDesc"))
            {
                this.ItemEditor = null;
                this.DiscountPanel.BringToFront();
                this.SetInputMode(1, "Descuento");
                this.AmountInput.ValueText = string.Concat(this.DiscountAmount);
                this.DiscountApplied = true;
            }
        }

        /// <summary>
        /// Timer tick that does two jobs: a one-time focus grab while FocusStage is 1, moving it to
        /// 2 so it never repeats, and updating the status label.
        /// </summary>
        private void HandleStatusTick(object sender, EventArgs e)
        {
            if (FocusStage == 1)
            {
                this.Focus();
                this.BringToFront();
                FocusStage = 2;
                this.InputBox2.Focus();
            }

            // Label priority: printing first, then online with the pending-query count, then
            // loading. "Cargando Clientes" also shows when products are loaded but the active
            // workflow is paused.
            if (InvoicePrinter.isPrinting)
            {
                this.StatusLabel2.Text = "Ocupado...";
                this.StatusLabel2.ForeColor = Color.FromArgb(155, 155, 155);
            }
            else if (this.ClientSource.Company.Items.LoadComplete && !this.ClientSource.ActiveWorkflow.IsPaused)
            {
                // Zero pending queries shows "En línea"; for example, 3 shows "3 pendientes...".
                int pending = PendingQueryCache.CountEnds();
                if (pending == 0)
                {
                    this.StatusLabel2.Text = "En línea";
                    this.StatusLabel2.ForeColor = Color.FromArgb(156, 221, 255);
                }
                else
                {
                    this.StatusLabel2.Text = string.Concat(pending, " pendientes...");
                    this.StatusLabel2.ForeColor = Color.FromArgb(246, 155, 122);
                }
                // OnlineIndicator is enabled only in the online branch and is not disabled
                // anywhere in this handler.
                this.OnlineIndicator.Enabled = true;
            }
            else
            {
                if (!this.ClientSource.Company.Items.LoadComplete)
                {
                    this.StatusLabel2.Text = "Cargando Productos...";
                }
                else
                {
                    this.StatusLabel2.Text = "Cargando Clientes...";
                }
                this.StatusLabel2.ForeColor = Color.FromArgb(255, 255, 56);
            }
            // Pumps the message queue so the label repaints during long work on the UI thread.
            Application.DoEvents();
        }

        private static string RestTableName = "REST_TABLE";

        /// <summary>
        /// Sets the line kind of the selected items from the cell picked in CellGrid. A cell's
        /// position in CellsList plus one is the kind; picking the third cell (index 2) gives kind
        /// 3.
        /// </summary>
        private void HandleSelectionChanged(object sender, EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            if (this.ItemsGrid.SelectedRows.Count == 0)
            {
                return;
            }
            if (this.CellGrid.SelectedCells.Count == 0)
            {
                return;
            }
            if (this.CellsList.Count == 0)
            {
                return;
            }
            int kind = this.CellsList.IndexOf(this.CellGrid.SelectedCells[0]);
            DocumentLine line;
            // A cell outside CellsList restores the selection to the cell of the first selected
            // row's kind; LineKind 1 maps back to CellsList[0].
            if (kind == -1)
            {
                this.CellGrid.ClearSelection();
                DocumentLine selectedLine = this.CurrentSale.Lines[this.ItemsGrid.SelectedRows[0].Index];
                this.CellsList[selectedLine.LineKind - 1].Selected = true;
                return;
            }
            kind++;
            // Extends the selection to every line in a selected line's RelatedLines, so linked
            // lines always get the same kind.
            foreach (DataGridViewRow row in this.ItemsGrid.SelectedRows)
            {
                DocumentLine rowLine = this.CurrentSale.Lines[row.Index];
                if (rowLine.RelatedLines != null)
                {
                    foreach (DocumentLine related in rowLine.RelatedLines)
                    {
                        int index = this.CurrentSale.Lines.IndexOf(related);
                        this.ItemsGrid.Rows[index].Selected = true;
                    }
                }
            }
            // Each selected line and its ChildLines take the new kind, but only top-level lines
            // (no ParentLine) are recoloured from ShadeColors[kind].
            foreach (DataGridViewRow row2 in this.ItemsGrid.SelectedRows)
            {
                line = this.CurrentSale.Lines[row2.Index];
                line.LineKind = kind;
                if (line.ChildLines != null)
                {
                    foreach (DocumentLine child in line.ChildLines)
                    {
                        child.LineKind = line.LineKind;
                    }
                }
                if (line.ParentLine == null)
                {
                    row2.DefaultCellStyle.BackColor = Documents.ColorPalette.ShadeColors[kind];
                }
            }
        }

        /// <summary>
        /// Utilizado para cancelar el cierre de la ventana en caso de que se esten imprimiendo facturas pendientes
        /// </summary>
        private void ConfirmDiscard(object sender, FormClosingEventArgs e)
        {
            if (InvoicePrinter.isPrinting)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// After closing, saves the button layout and marks ClientSource as loaded. It opens the
        /// license file only when the useUrania setting is on, then closes the weight-scale port.
        /// </summary>
        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            this.SaveButtonLayout();
            this.ClientSource.IsLoaded = true;
            if (MainForm.IsSettingEnabled("useUrania"))
            {
                SalesScreen.OpenLicenseFile();
            }
            WeightSelectForm.ClosePort();
        }

        private void HandlePrint(object sender, EventArgs e)
        {
            ProductPriceForm.ShowPriceSummary(this.ClientSource.Company);
        }

        private void PaintPanel(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Requires the OpenGaveta permission; if OpenPrinter returns null nothing happens,
        /// otherwise the drawer is opened and the printer closed.
        /// </summary>
        private void HandleOpenDrawer(object sender, EventArgs e)
        {
            if (!this.PermissionChecker.HasAccess("OpenGaveta"))
            {
                return;
            }
            ReceiptPrinterBase printer = Iris.ReportService.OpenPrinter();
            if (printer != null)
            {
                printer.OpenDrawer();
                printer.ClosePrinter();
            }
        }

        /// <summary>
        /// Redeems a code of up to 12 characters, and only for a customer with CustomerTerms. A
        /// code already used by an AliasGroup in Notes is rejected by blanking the text.
        /// </summary>
        private void HandleLookupClient(object sender, EventArgs e)
        {
            if (this.CurrentSale.CurrentCustomer.CustomerTerms != null)
            {
                string text = InputBoxForm.ShowTextInput("", 12);
                foreach (AliasGroup group in this.CurrentSale.Notes)
                {
                    if (group.AliasItem == text)
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                        text = "";
                    }
                }
                if (text != "")
                {
                    bool flag;
                    // RedeemItemCodes returns null to reject the code; flag reports whether totals
                    // must be recomputed.
                    List<string> codes = BenefitsService.RedeemItemCodes(this.CurrentSale.BuildSnapshot(false), text, out flag);
                    if (codes != null)
                    {
                        // The group is added to Notes even if none of the returned codes resolves
                        // to a product. Each product that does resolve becomes a gift line tied to
                        // this group in both directions.
                        AliasGroup newGroup = new AliasGroup(text);
                        this.CurrentSale.Notes.Add(newGroup);
                        foreach (string key in codes)
                        {
                            InvoiceLine product = this.ClientSource.Company.Items.GetProduct(key, true);
                            if (product != null)
                            {
                                DocumentLine line = this.AddProduct(product);
                                line.Gift = newGroup;
                                newGroup.Entries.Add(line);
                            }
                        }
                        if (flag)
                        {
                            this.UpdateTotals(false);
                        }
                    }
                    else
                    {
                        AppHelpers.ShowOrDeferMessage("", true);
                    }
                }
            }
            else
            {
                AppHelpers.ShowOrDeferMessage("", true);
            }
            this.RefreshComoButtons();
            this.RefreshOrderTotals();
        }

        /// <summary>
        /// If the sale already holds the source's current customer, TryOpenScreen(true) runs;
        /// otherwise the sale takes that customer. Both paths relayout the buttons and refresh
        /// title and totals.
        /// </summary>
        private void HandleClientChanged(object sender, EventArgs e)
        {
            if (this.CurrentSale.CurrentCustomer == this.ClientSource.CurrentCustomer)
            {
                this.TryOpenScreen(true);
            }
            else
            {
                this.CurrentSale.SetCustomer(this.ClientSource.CurrentCustomer, null);
            }
            this.LayoutActionButtons(false);
            this.RefreshOrderTitle(true);
            this.RefreshOrderTotals();
        }

        internal static bool ForceRefresh = false;

        private void PaintFooter(object sender, PaintEventArgs e)
        {
        }

        private void PaintHeader(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// TryOpenScreen may change CurrentCustomer, so the receipt is printed for the customer
        /// current afterwards; a change is then pushed through HandleClientChanged.
        /// </summary>
        private void HandleRemoveClient(object sender, EventArgs e)
        {
            Customer2 customer = this.CurrentSale.CurrentCustomer;
            if (this.TryOpenScreen(false))
            {
                PrintBalanceReceipt(this.CurrentSale.CurrentCustomer);
                if (customer != this.CurrentSale.CurrentCustomer)
                {
                    this.HandleClientChanged(null, null);
                }
            }
        }

        private void HandleBalanceClick(object sender, EventArgs e)
        {
            Customer2 customer = this.CurrentSale.CurrentCustomer;
            if (this.TryOpenScreen(false))
            {
                // Result 2 is the second button; printing happens only when the balance is
                // non-zero.
                int num = Eco.TextInputBox.ShowTextInput("Saldo de: " + this.CurrentSale.CurrentCustomer.Name, Iris.ReportService.FormatMoney(this.CurrentSale.CurrentCustomer.OnAccountPayments), "ACEPTAR", "IMPRIMIR");
                if (num == 2 && this.CurrentSale.CurrentCustomer.OnAccountPayments != 0m)
                {
                    PrintBalance(this.CurrentSale.CurrentCustomer);
                }
                if (customer != this.CurrentSale.CurrentCustomer)
                {
                    this.HandleClientChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Blocked while busy or while an invoice is printing, and only after confirmation; the
        /// message shown depends on SupportsBarcode, then paper is ejected and the printer closed.
        /// </summary>
        private void HandleZReport(object sender, EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            if (InvoicePrinter.isPrinting)
            {
                return;
            }
            if (!AppHelpers.ConfirmPrompt("imprimir el cierre Z"))
            {
                return;
            }
            ReceiptPrinterBase printer = ReportService.OpenPrinter();
            if (printer != null)
            {
                if (printer.SupportsBarcode())
                {
                    AppHelpers.ShowOrDeferMessage("", false);
                }
                else
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                }
                printer.EjectPaper();
                printer.ClosePrinter();
            }
        }

        /// <summary>
        /// Splits one selected line with a whole quantity N greater than 1 into N lines of quantity
        /// 1. For example, quantity 3 gives two new copies at the row index, and the original is
        /// set to 1.
        /// </summary>
        private void HandleSplitItem(object sender, EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            if (this.ItemsGrid.SelectedRows.Count != 1)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            if (!this.SelectCurrentItem())
            {
                return;
            }
            DocumentLine line = this.ItemEditor.Line;
            // Casting drops the fraction, so 2.5 gives 2, fails the equality test and is refused;
            // a quantity beyond the int range throws OverflowException.
            int count = (int)line.Quantity;
            if ((decimal)count != line.Quantity || count == 1)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            for (int i = 1; i < count; i++)
            {
                DocumentLine copy = new DocumentLine(this.CurrentSale, line.ProductCode);
                copy.InsertIndex = this.ItemEditor.RowIndex;
                // Each copy keeps the product, kind, context, parent and inventory flags, takes
                // quantity 1 and is inserted at the original row index.
                copy.Initialize(line.ProductData, line.GroupName, 1m, 0m, 0m, false, line.LineKind, line.ContextCode, ItemStatus.NotRead, line.ParentLine, "", false, false, this.CurrentSale.Series.Key, "", line.IsInventoried, line.IsNonStock, "", null, -2, !line.SellsByUnit, false);
                copy.UnitPrice = line.UnitPrice;
                copy.DisplayText = line.DisplayText;
                // Copies share the same Components reference as the original line.
                copy.Components = line.Components;
                if (line.ParentLine != null)
                {
                    // A child line's copies are also registered with its parent so they move with
                    // it.
                    line.ParentLine.ChildLines.Add(copy);
                }
                copy.TaxProfile = line.TaxProfile;
                // Each line's cost is set from the original's per-unit margin, so the split leaves
                // per-unit values unchanged.
                copy.SetCost(line.GetMarginPerUnit());
            }
            line.Quantity = 1m;
            line.IsPrinted = false;
            line.SetCost(line.GetMarginPerUnit());
            this.RefreshOrderTotals();
        }

        /// <summary>
        /// Stores the access result in PendingVoucher, where null means denied. It keeps asking for
        /// a reason until the trimmed text is empty, which cancels, or at least 6 characters long,
        /// then enters input mode 10 for the amount.
        /// </summary>
        private void HandleEgress(object sender, EventArgs e)
        {
            if ((this.PendingVoucher = this.PermissionChecker.GetAccess("DoEgreso")) == null)
            {
                return;
            }
            this.EgressReason = "";
            while (true)
            {
                this.EgressReason = InputBoxForm.ShowTextInput("", 128).Trim();
                if (this.EgressReason == "")
                {
                    return;
                }
                if (this.EgressReason.Length >= 6)
                {
                    break;
                }
                AppHelpers.ShowOrDeferMessage("", true);
            }
            this.SetInputMode(10, "Egreso");
        }

        /// <summary>
        /// Stores the DoRecargaSaldo access result in PendingVoucher and opens the recharge
        /// category; null access stops here.
        /// </summary>
        private void HandleRecharge(object sender, EventArgs e)
        {
            if ((this.PendingVoucher = this.PermissionChecker.GetAccess("DoRecargaSaldo")) == null)
            {
                return;
            }
            this.OpenCategoryByCode(this.RechargeCodeBox.Code);
        }

        /// <summary>
        /// Sends two lines to the pole display only when usePole is on. With no poleCom port set,
        /// the lines go to the console instead. Otherwise the port is opened for each call at 9600
        /// baud, 8 data bits, no parity, one stop bit.
        /// </summary>
        internal static void SendToSerialPort(string firstLine, string secondLine)
        {
            if (!MainForm.IsSettingEnabled("usePole"))
            {
                return;
            }
            if (MainForm.ReadConfigValue("poleCom") == "")
            {
                Console.WriteLine(firstLine);
                Console.WriteLine(secondLine);
                return;
            }
            SerialPort serialPort = new SerialPort();
            serialPort.PortName = MainForm.ReadConfigValue("poleCom");
            serialPort.BaudRate = 9600;
            serialPort.Parity = Parity.None;
            serialPort.DataBits = 8;
            serialPort.StopBits = StopBits.One;
            serialPort.Open();
            // SerialPort.WriteLine also appends its NewLine string after the explicit CR LF.
            serialPort.WriteLine(firstLine + "\r\n");
            serialPort.WriteLine(secondLine + "\r\n");
            serialPort.Close();
            serialPort.Dispose();
            serialPort = null;
        }

        private void HandleReserved(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Prints a balance slip only if a printer exists and OpenPrinter2 succeeds; otherwise a
        /// message is shown.
        /// </summary>
        private static void PrintBalance(Customer2 customer)
        {
            ReceiptPrinterBase printer = ReportService.OpenPrinter();
            bool flag = false;
            if (printer != null)
            {
                flag = printer.OpenPrinter2();
            }
            if (flag)
            {
                string text = MainForm.ReadConfigValue("currencyMainSymbol");
                printer.ForwardLine("CONSULTA DE SALDO");
                printer.ForwardLine("CLIENTE: " + customer.Name);
                printer.ForwardLine("         " + customer.CustomerCode);
                printer.ForwardLine("FECHA: " + DateTime.Now.ToString("dd/MM/yy hh:mm"));
                printer.ForwardLine(" ");
                printer.ForwardLine("SALDO          : " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(customer.OnAccountPayments), 10));
                printer.PrintDocument();
                printer.ClosePrinter();
                return;
            }
            AppHelpers.ShowOrDeferMessage("", true);
        }

        /// <summary>
        /// Prints one copy (the loop runs once) showing purchase amount, payments and the
        /// remainder. For example, 150 - 40 gives 110 pending. It stops with a message if the
        /// customer has no invoice.
        /// </summary>
        private static void PrintBalanceReceipt(Customer2 customer)
        {
            LineAmount invoice = DocumentFactory.GetCustomerInvoice(customer);
            if (invoice == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            for (int i = 0; i < 1; i++)
            {
                ReceiptPrinterBase printer = ReportService.OpenPrinter();
                bool flag = false;
                if (printer != null)
                {
                    flag = printer.OpenPrinter2();
                }
                if (flag)
                {
                    string text = MainForm.ReadConfigValue("currencyMainSymbol");
                    printer.ForwardLine("COMPROBANTE DE SALDO");
                    printer.ForwardLine("CLIENTE: " + customer.Name);
                    printer.ForwardLine("         " + customer.CustomerCode);
                    printer.ForwardLine("FECHA: " + DateTime.Now.ToString("dd/MM/yy hh:mm"));
                    printer.ForwardLine(" ");
                    printer.ForwardLine("MONTO DE COMPRA: " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(invoice.Amount), 10));
                    printer.ForwardLine("ABONO:           " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(customer.OnAccountPayments), 10));
                    printer.ForwardLine("SALDO PENDIENTE: " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(invoice.Amount - customer.OnAccountPayments), 10));
                    printer.ForwardLine(" ");
                    printer.ForwardLine("#PEDIDO: " + invoice.Name);
                    printer.PrintDocument();
                    printer.ClosePrinter();
                }
                else
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                }
            }
        }

        /// <summary>
        /// Adds a recharge to a customer's balance. Amounts below miniCarnet return false; every
        /// other path returns true, even when CreateRechargeSale fails and nothing prints.
        /// </summary>
        internal static bool TopUpBalance(ReferenceData data, decimal amount, string note)
        {
            if (amount < MainForm.ReadDecimalSetting("miniCarnet"))
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return false;
            }
            decimal d = 0m;
            decimal d2 = MainForm.ReadDecimalSetting("abonoCarnet");
            decimal d3 = MainForm.ReadDecimalSetting("cadaCarnet");
            // The bonus applies only when both settings are non-zero. With abonoCarnet 10 and
            // cadaCarnet 100, a 250 recharge gives round(250*10/100, 2) = 25, and 275 is credited.
            if (d3 != 0m && d2 != 0m)
            {
                d = Math.Round(amount * d2 / d3, 2);
            }
            Customer2 customer = CreateRechargeSale(data, note, amount + d);
            if (customer == null)
            {
                return true;
            }
            // Prints two copies of the recharge slip; each copy opens and closes the printer
            // separately.
            for (int i = 0; i < 2; i++)
            {
                ReceiptPrinterBase printer = ReportService.OpenPrinter();
                bool flag = false;
                if (printer != null)
                {
                    flag = printer.OpenPrinter2();
                }
                if (flag)
                {
                    string text = MainForm.ReadConfigValue("currencyMainSymbol");
                    printer.ForwardLine("RECARGA DE SALDO");
                    printer.ForwardLine("CLIENTE: " + customer.Name);
                    printer.ForwardLine("         " + customer.CustomerCode);
                    printer.ForwardLine("FECHA: " + DateTime.Now.ToString("dd/MM/yy hh:mm"));
                    printer.ForwardLine(" ");
                    printer.ForwardLine("MONTO ABONO:    " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(customer.OnAccountPayments), 10));
                    printer.ForwardLine("CARGA:          " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(amount), 10));
                    if (d != 0m)
                    {
                        printer.ForwardLine("BONO X RECARGA: " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(d), 10));
                    }
                    // The new amount is the customer's OnAccountPayments plus the recharge plus
                    // the bonus.
                    printer.ForwardLine("NUEVO MONTO:    " + text + " " + ReportService.PadLeftText(ReportService.FormatMoney(customer.OnAccountPayments + amount + d), 10));
                    printer.ForwardLine(" ");
                    printer.ForwardLine("AUTORIZADO POR: ");
                    printer.ForwardLine("  _____________________");
                    printer.PrintDocument();
                    printer.ClosePrinter();
                }
                else
                {
                    AppHelpers.ShowOrDeferMessage("", true);
                }
            }
            return true;
        }

        /// <summary>
        /// Picks a member, reloads customers from the database and looks the customer up by
        /// member.Phone. It then runs the advance entry and the paid update. Returns null on
        /// cancel, on a missing connection or if either statement fails.
        /// </summary>
        internal static Customer2 CreateRechargeSale(ReferenceData data, string note, decimal amount)
        {
            MemberState member = SelectClientForm.ShowSelector(false, false, false);
            if (member == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return null;
            }
            DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection == null)
            {
                return null;
            }
            data.ActiveWorkflow.LoadCustomers(connection, true, MainForm.GetPriceLevel());
            Customer2 customer = data.ActiveWorkflow.Customers[member.Phone];
            customer.LoadFromDatabase();
            string cmdText = ReceivableWriter.BuildAdvanceEntry(customer, data.Terminal, note, amount, false).Sql;
            string cmdText2 = ReceivableWriter.BuildPaidUpdate(customer, amount);
            // The && means the paid update runs only after the advance entry succeeds; the
            // connection is closed on both outcomes.
            if (AppHelpers.TryExecute(connection, cmdText) && AppHelpers.TryExecute(connection, cmdText2))
            {
                connection.Close();
                return customer;
            }
            connection.Close();
            return null;
        }

        /// <summary>
        /// Records a cash egress for the station in useEsta before any printing. Once stored, it
        /// returns true even when no printer is available.
        /// </summary>
        internal static bool SaveEgress(AliasEntry entry, string reason, decimal amount)
        {
            string text = MainForm.ReadConfigValue("useEsta");
            DbConnection dbConnection = AppHelpers.GetSqlConnection();
            if (dbConnection == null)
            {
                return false;
            }
            ExpenseTable.InsertExpense(dbConnection, text, entry.Key, reason, amount);
            dbConnection.Close();
            // A "Fiscal" closing config uses the ReportService printer; any other value builds a
            // local ReceiptPrinter.
            bool flag = Norletia.MainForm.ReadConfigValue("configCierre") == "Fiscal";
            Cynero.ReceiptPrinterBase printer;
            if (flag)
            {
                printer = Iris.ReportService.OpenPrinter();
            }
            else
            {
                printer = new Cynero.ReceiptPrinter();
            }
            if (printer == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return true;
            }
            MainForm.ReadConfigValue("currencyMainSymbol");
            if (printer.OpenPrinter2())
            {
                printer.ForwardLine("VALE DE EGRESO");
                printer.ForwardLine(" ");
                printer.ForwardLine("EMITIDO POR:    " + entry.Alias);
                printer.ForwardLine("ESTACION:       " + text);
                printer.ForwardLine("ASUNTO:         " + reason);
                printer.ForwardLine("FECHA:          " + DateTime.Now.ToString("dd/MM/yy hh:mm"));
                printer.ForwardLine(" ");
                printer.ForwardLine("MONTO EGRESADO: " + ReportService.PadLeftText(ReportService.FormatMoney(amount), 10));
                printer.ForwardLine(" ");
                printer.ForwardLine("RECIBIDO POR ___________________________");
                printer.PrintDocument();
            }
            // The drawer opens whether or not OpenPrinter2 succeeded.
            printer.OpenDrawer();
            printer.ClosePrinter();
            return true;
        }

        /// <summary>
        /// Tiles with Description "ORD_OPENED" are ignored. The mode index comes from the
        /// "CMODE::i" unit set in BuildModeMenu, and for "A" documents it picks PrintSuffix from
        /// DocumentCodes.
        /// </summary>
        private void HandleModeSelected(object sender, EventArgs e)
        {
            ProductTile tile = (ProductTile)sender;
            if (tile.Description == "ORD_OPENED")
            {
                return;
            }
            int num = int.Parse(tile.Unit.Replace("CMODE::", ""));
            if (this.CurrentSale.CodeType == "A")
            {
                this.CurrentSale.PrintSuffix = SqlQueries.DocumentCodes[SqlQueries.SelectedIndex][num];
            }
            // A non-zero mode on the default client (useClie) first calls TryOpenScreen(false)
            // when the selected index is 0 or the balance due is above 700m; payment follows on
            // every path.
            if (num != 0 && this.CurrentSale.CurrentCustomer.CustomerCode == MainForm.ReadConfigValue("useClie") && (SqlQueries.SelectedIndex == 0 || this.CurrentSale.BalanceDue > 700m))
            {
                this.TryOpenScreen(false);
                this.ProceedToPayment();
            }
            else
            {
                this.ProceedToPayment();
            }
        }

        /// <summary>
        /// The Dominican Republic and Peru fix SelectedIndex at 0 and 1; other countries keep the
        /// current value, and -1 builds no menu. Each ClientTypes entry gets a button whose unit
        /// carries its index.
        /// </summary>
        private void BuildModeMenu()
        {
            if (Norletia.Country.GetCurrentCountry() == Norletia.Country.DominicanRepublic)
            {
                SqlQueries.SelectedIndex = 0;
            }
            if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Peru)
            {
                SqlQueries.SelectedIndex = 1;
            }
            if (SqlQueries.SelectedIndex == -1)
            {
                return;
            }
            MenuItem menu = new MenuItem();
            for (int i = 0; i < SqlQueries.ClientTypes[SqlQueries.SelectedIndex].Count; i++)
            {
                this.AddButtonEntry(menu, "CMODE::" + i, SqlQueries.ClientTypes[SqlQueries.SelectedIndex][i], new EventHandler(this.HandleModeSelected), ButtonKind.Standard);
            }
            this.AddEntries(this.ModeComboBox.Code, menu);
        }

        private void BuildTaxMenu()
        {
            MenuItem menu = new MenuItem();
            this.AddButtonEntry(menu, "TAXMODE::Mixed", "MIXED", new EventHandler(this.HandleTaxModeSelected), ButtonKind.Accent);
            this.AddButtonEntry(menu, "TAXMODE::Electronic", "ELECTRONICO", new EventHandler(this.HandleTaxModeSelected), ButtonKind.Accent);
            this.AddEntries(this.TaxComboBox.Code, menu);
        }

        /// <summary>
        /// Electronic mode is refused when TaxableBase exceeds 100000000. On both paths PricingMode
        /// is set before ProceedToPayment, and the tip flag and totals follow it.
        /// </summary>
        private void HandleTaxModeSelected(object sender, EventArgs e)
        {
            ProductTile tile = (ProductTile)sender;
            if (tile.Description == "ORD_OPENED")
            {
                return;
            }
            string text = tile.Unit.Replace("TAXMODE::", "");
            if (text == "Electronic")
            {
                if (this.CurrentSale.TaxableBase > 100000000m)
                {
                    AppHelpers.ShowOrDeferMessage("La cantidad no gravable es mayor de " + 100000000m + " bolivares. No se puede utilizar este tipo de pago", true);
                    return;
                }
                this.CurrentSale.PricingMode = PriceMode.Electronic;
                this.ProceedToPayment();
                this.CurrentSale.NeedsTipRecalc = true;
                this.RefreshOrderTotals();
                return;
            }
            this.CurrentSale.PricingMode = PriceMode.Mixed;
            this.ProceedToPayment();
            this.CurrentSale.NeedsTipRecalc = true;
            this.RefreshOrderTotals();
        }

        /// <summary>
        /// The COMO points entry depends only on BenefitsService credentials; the balance and
        /// recharge-card entries need a non-empty ClientCode.
        /// </summary>
        private void BuildPaymentMenu(MenuItem menu)
        {
            if (BenefitsService.HasCredentials())
            {
                this.AddButtonEntry(menu, "PaymentComo", "PUNTOS COMO", new EventHandler(this.OnPaymentButtonClick), ButtonKind.Accent);
            }
            if (this.ClientCode == "")
            {
                return;
            }
            this.AddButtonEntry(menu, "PaymentSaldo", "", new EventHandler(this.OnPaymentButtonClick), ButtonKind.Standard);
            this.AddButtonEntry(menu, "PaymentRechargeCard", "", new EventHandler(this.HandleRechargeCard), ButtonKind.Standard);
        }

        /// <summary>
        /// Recharging is refused for the default client code from useClie; otherwise input mode 5
        /// starts.
        /// </summary>
        private void HandleRechargeCard(object sender, EventArgs e)
        {
            if (MainForm.ReadConfigValue("useClie") == this.CurrentSale.CurrentCustomer.CustomerCode)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            this.SetInputMode(5, "Recarga");
        }

        internal static Color BlueColor = Color.FromArgb(182, 182, 248);

        internal static Color ActiveOrderColor = Color.FromArgb(182, 248, 182);

        internal static Color DefaultOrderColor = Color.FromArgb(248, 182, 182);

        /// <summary>
        /// Set to 1 to ask HandleStatusTick for one focus grab, after which it becomes 2.
        /// </summary>
        internal static int FocusStage = 0;

        /// <summary>
        /// Pairs a message with a numeric code.
        /// </summary>
        private class ErrorInfo
        {
            internal ErrorInfo(string _strPtr, int _codError)
            {
                this.Message = _strPtr;
                this.Code = _codError;
            }

            internal string Message;

            internal int Code;
        }
    }
}
