/*
 * Runs the cash-drawer side of the main form: the selected-currency list, the denomination price
 * list saved to configStore, fiscal printer actions, the configured currency values, and the
 * cash-closing report. LoadClosingReport resets shared fields, then fills denominationGrid,
 * totalsGrid and summaryGrid through AddReportRowWithValue. That helper writes into whichever grid
 * activeGrid points to, paints with the current rowColor and queries through the shared
 * connection, so those three must be set before rows are added. Later edits to counts or amounts
 * flow into RecalculateTotals. It sums totalsGrid above drawerTotalRow and compares the result
 * with systemBalance from the last report load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Common;
using KControls;
using Eco;
using Iris;
using Cynero;

namespace Norletia
{
    partial class MainForm : Form
    {
        #region Unorganized

        private void ShowCurrencyDetails(object sender, EventArgs e)
        {
            // Index 0 of the selector is never shown. Every other index reads currencyEntries at
            // the same position, so the two must stay aligned one to one.
            if (currencySelector.SelectedIndex == 0) { return; }
            currencyNameBox.Text = "" + currencyEntries[currencySelector.SelectedIndex].Percent;
            currencyValueBox.Text = "" + currencyEntries[currencySelector.SelectedIndex].Quantity;
            currencyCodeBox.Text = "" + currencyEntries[currencySelector.SelectedIndex].PromoId;
        }
        private void UncheckSelectedCurrency(object sender, EventArgs e)
        {
            // activeKeys holds the key for the activeList item at the same index. Nodes.Find with
            // true searches every tree level by node name, and only the first match is unchecked.
            if (activeList.SelectedIndex == -1) { return; }
            TreeNode[] nArray = currencyTree.Nodes.Find(activeKeys[activeList.SelectedIndex], true);
            nArray[0].Checked = false;
        }
        private void AddCurrencyToList(string RJCode)
        {
            if (activeList == null) return;
            // The display text and the key are appended together so that activeList.Items and
            // activeKeys keep identical indices. RemoveCurrencyFromList and
            // UncheckSelectedCurrency rely on this.
            activeList.Items.Add(currencyNodes[RJCode].Text);
            activeKeys.Add(RJCode);

            // Totals are refreshed only when the list being edited is mainCurrencyList.
            if (activeList == mainCurrencyList) UpdateTotals();
        }
        private void RemoveCurrencyFromList(string RJCode)
        {
            if (activeList == null) return;
            // The key's position in activeKeys is also the position of its text in activeList. A
            // key that isn't present is ignored.
            int nInt = activeKeys.IndexOf(RJCode);
            if (nInt == -1) return;
            activeKeys.RemoveAt(nInt);
            activeList.Items.RemoveAt(nInt);
            if (activeList == mainCurrencyList) UpdateTotals();
        }
        private void MoveCurrencyItem(object sender, EventArgs e)
        {
            if (currencyList.SelectedItem == null) { return; }
            // moveUp is true when the sender is moveDownButton, and in that case the item goes to
            // the next higher index. Any other sender moves it one index lower. The last item
            // can't go higher and item 0 can't go lower.
            bool moveUp = sender == moveDownButton;
            if (moveUp)
            {
                if (currencyList.SelectedIndex == currencyList.Items.Count - 1) { return; }
            }
            else
            {
                if (currencyList.SelectedIndex == 0) { return; }
            }

            // The two swapped positions are always orgIndex and orgIndex + 1. With item 2
            // selected, moveDownButton gives org 2 and dst 3, and any other sender gives org 1 and
            // dst 2.
            int orgIndex = moveUp ? currencyList.SelectedIndex : currencyList.SelectedIndex - 1;
            int dstIndex = moveUp ? currencyList.SelectedIndex + 1 : currencyList.SelectedIndex;
            string dstItem = (string)currencyList.Items[dstIndex];
            string orgItem = (string)currencyList.Items[orgIndex];

            // The two matching VALID_ITEMS entries in configStore are swapped first, so the stored
            // order follows the list. FindOrAdd creates an entry if one is missing.
            configStore.ReplaceAt(configStore.FindOrAdd("VALID_ITEMS", dstItem), configStore.FindOrAdd("VALID_ITEMS", orgItem));
            currencyEdited = false;

            // Removing the item at dstIndex and reinserting it at orgIndex swaps the pair. The
            // item that was at orgIndex ends up at orgIndex + 1.
            currencyList.Items.Remove(dstItem);
            currencyList.Items.Insert(orgIndex, dstItem);

            // The selection follows the moved item: dstIndex for moveDownButton, otherwise
            // orgIndex. In both cases the item passed to SecondPart is the one that was originally
            // selected.
            currencyList.SelectedIndex = moveUp ? dstIndex : orgIndex;
            OnClassSelected(null, null);
            currencyOrderList.SelectedIndex = currencyOrderList.Items.IndexOf(ItemSelectionBase.SecondPart(moveUp ? orgItem : dstItem));
        }

        private void SaveDenominations()
        {
            // Nothing is written while HasNoSelection is true, because posConfigKey picks the
            // config entry to overwrite.
            if (HasNoSelection()) return;
            // The list box text is the source of truth: every visible entry is parsed back, turned
            // into its key form and joined with ";" into a single config value.
            List<PriceItem> pbfl = ReadDenominationEntries();

            List<string> pbv = new List<string>();
            foreach (PriceItem pb in pbfl)
                pbv.Add(pb.ToKey());
            string valueString = FenviNia.AppHelpers.JoinWith(pbv, ";");
            configStore.FindOrAdd("PRONSTACONFIG", posConfigKey).Value = valueString;
        }
        private void SaveDenominationEntry(object sender, EventArgs e)
        {
            int nInt;
            // Failed parses leave 0, so non-numeric text is rejected together with a zero quantity
            // or a zero amount.
            int.TryParse(quantityBox.Text, out nInt);
            decimal nDec;
            decimal.TryParse(amountBox.Text, out nDec);
            if (quantityBox.Text == "" || amountBox.Text == "" || nInt == 0 || nDec == new decimal(0))
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("Valores Incompletos", true);
                return;
            }

            // nextIndex is captured before any removal so that an update can put the entry back in
            // the same place.
            int nextIndex = denominationList.SelectedIndex;
            string removedItemToRestore = "";
            if (sender == updateEntryButton)
            {
                // For an update, the old entry is taken out first so the duplicate check below
                // doesn't match the entry being edited. With no selection, the update is treated
                // as an add.
                if (denominationList.SelectedIndex != -1)
                {
                    removedItemToRestore = denominationList.Items[denominationList.SelectedIndex].ToString();
                    denominationList.Items.RemoveAt(denominationList.SelectedIndex);
                }
                else
                    sender = addEntryButton;
            }
            PriceItem p = new PriceItem(nInt, nDec);

            // The duplicate test runs against the entries still in the list. If it fails during an
            // update, the removed text is put back at its old index and nothing is saved.
            if (p.ExistsIn(ReadDenominationEntries()))
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("Cantidad ya existe", true);
                if (sender == updateEntryButton)
                    denominationList.Items.Insert(nextIndex, removedItemToRestore);
                return;
            }

            if (sender == addEntryButton)
            {
                // A new entry goes right after the current selection and then becomes the selected
                // item. With item 1 selected it lands at 2. With no selection (-1) it lands at 0
                // and the selection becomes 0.
                denominationList.Items.Insert(denominationList.SelectedIndex + 1, p.ToDisplayString());
                denominationList.SelectedIndex++;
            }
            if (sender == updateEntryButton)
            {
                denominationList.Items.Insert(nextIndex, p.ToDisplayString());
                denominationList.SelectedIndex = nextIndex;
            }

            // The whole list is rewritten to configStore after every successful add or update.
            SaveDenominations();
        }
        private List<PriceItem> ReadDenominationEntries()
        {
            List<PriceItem> list = new List<PriceItem>();
            foreach (string str in denominationList.Items)
                list.Add(PriceItem.ParseDisplay(str));
            return list;
        }
        internal static List<PriceItem> ParseDenominationList(string text)
        {
            // Reads text in the ";"-separated layout that SaveDenominations writes, and parses
            // each part as a key rather than as display text. SplitNonEmpty is given an
            // empty-entry-free split, so empty text yields an empty list.
            List<PriceItem> list = new List<PriceItem>();
            string[] parts = FenviNia.AppHelpers.SplitNonEmpty(text, ";");
            foreach (string part in parts)
                list.Add(PriceItem.ParseKey(part));
            return list;
        }
        private void RemoveDenomination(object sender, EventArgs e)
        {
            if (denominationList.SelectedIndex != -1)
            {
                // Removal is persisted immediately by rewriting the whole list.
                denominationList.Items.RemoveAt(denominationList.SelectedIndex);
                SaveDenominations();
            }
        }
        private void LoadDenominationIntoFields(object sender, EventArgs e)
        {
            if (denominationList.SelectedIndex != -1)
            {
                // Fills the edit fields from the selected entry so that updateEntryButton can
                // change it. The price is shown through FormatMoney.
                PriceItem p = PriceItem.ParseDisplay(denominationList.Items[denominationList.SelectedIndex].ToString());
                quantityBox.Text = p.Quantity + "";
                amountBox.Text = Iris.ReportService.FormatMoney(p.Price);
            }
        }
        internal static bool IsSupportedPrinter(string printerName)
        {
            // Returns false only for these three exact names. Any other name, including an empty
            // one, counts as supported.
            return printerName != "Bematech" && printerName != "No Fiscal" && printerName != "TEST";
        }
        private void OpenFiscalSession(object sender, EventArgs e)
        {
            // Each printer handler opens the device through ReportService.OpenPrinter and does
            // nothing when that returns null. Otherwise it calls ClosePrinter after its own calls.
            Cynero.ReceiptPrinterBase ecr = Iris.ReportService.OpenPrinter();
            if (ecr != null)
            {
                // The returned value of IsBuffered is discarded. The handler only makes this call
                // on the open device.
                ecr.IsBuffered();
                ecr.ClosePrinter();
            }
        }
        private void CloseFiscalSession(object sender, EventArgs e)
        {
            Cynero.ReceiptPrinterBase ecr = Iris.ReportService.OpenPrinter();
            if (ecr != null)
            {
                ecr.OpenDrawer();
                ecr.ClosePrinter();
            }
        }
        private void PrintXClosure(object sender, EventArgs e)
        {
            // The user must confirm first. The message shown depends only on the boolean returned
            // by SupportsCut, and paper is ejected either way.
            if (!FenviNia.AppHelpers.ConfirmPrompt("imprimir el cierre X")) { return; }
            Cynero.ReceiptPrinterBase ecr = Iris.ReportService.OpenPrinter();
            if (ecr != null)
            {
                if (ecr.SupportsCut())
                    FenviNia.AppHelpers.ShowOrDeferMessage("Reporte ha sido Impreso", false);
                else
                    FenviNia.AppHelpers.ShowOrDeferMessage("Error al imprimir reporte", true);
                ecr.EjectPaper();
                ecr.ClosePrinter();
            }
        }
        private void PrintZClosure(object sender, EventArgs e)
        {
            // Same flow as the X closure, except that the success message depends on
            // SupportsBarcode.
            if (!FenviNia.AppHelpers.ConfirmPrompt("imprimir el cierre Z")) { return; }
            Cynero.ReceiptPrinterBase ecr = Iris.ReportService.OpenPrinter();
            if (ecr != null)
            {
                if (ecr.SupportsBarcode())
                    FenviNia.AppHelpers.ShowOrDeferMessage("Reporte ha sido Impreso", false);
                else
                    FenviNia.AppHelpers.ShowOrDeferMessage("Error al imprimir reporte", true);
                ecr.EjectPaper();
                ecr.ClosePrinter();
            }
        }

        private void ReprintReceipt(object sender, EventArgs e)
        {
            Cynero.ReceiptPrinterBase ecr = Iris.ReportService.OpenPrinter();
            if (ecr != null)
            {
                // paymentTypeCombo index 0 maps to Invoice, 1 to Report and 3 to CreditNote. Any
                // other index, including 2 or no selection, keeps the CreditNote default.
                Cynero.ReceiptPrinterBase.PrintMode ticket = Cynero.ReceiptPrinterBase.PrintMode.CreditNote;
                string filterText = "";
                if (paymentTypeCombo.SelectedIndex == 0)
                    ticket = Cynero.ReceiptPrinterBase.PrintMode.Invoice;
                if (paymentTypeCombo.SelectedIndex == 1)
                    ticket = Cynero.ReceiptPrinterBase.PrintMode.Report;
                if (paymentTypeCombo.SelectedIndex == 3)
                    ticket = Cynero.ReceiptPrinterBase.PrintMode.CreditNote;
                bool result = false;

                // A blank document number skips the reprint entirely, so result stays false and
                // the error message is shown. The paper is still ejected.
                if (reprintNumberBox.Text != "")
                {
                    filterText = reprintNumberBox.Text;
                    bool reprintResult = ecr.ReprintDocument(ticket, filterText);
                    if (copyCheckBox != null)
                    {
                        // A copy is printed only when the first reprint succeeded and the copy box
                        // is checked. Paper is ejected between the two prints, and the second
                        // attempt's result replaces the first.
                        if (reprintResult && copyCheckBox.Checked)
                        {
                            ecr.EjectPaper();
                            reprintResult = ecr.ReprintDocument(ticket, filterText);
                        }
                    }
                    ecr.EjectPaper();
                    if (reprintResult) { result = true; }
                }

                if (result)
                    FenviNia.AppHelpers.ShowOrDeferMessage("Reimpresión ha sido completada", false);
                else
                    FenviNia.AppHelpers.ShowOrDeferMessage("Error al reimprimir", true);

                ecr.EjectPaper();
                ecr.ClosePrinter();
            }
        }
        private void HandlePreCloseRequest(object sender, EventArgs e)
        {
            // Runs RunCashClose(false) only when the PermPreCierre permission check passes.
            if (!permissionChecker.HasAccess("PermPreCierre", true)) { return; }
            this.RunCashClose(false);
        }
        private void SaveCurrencySettings(object sender, EventArgs e)
        {
            DbConnection db = FenviNia.AppHelpers.GetSqlConnection();
            if (db == null) { return; }
            bool anyValid = false;
            // restoreDefaultsButton, also passed by LoadCurrencyValues, takes the country defaults
            // without prompting. Any other sender opens an input box prefilled with the current
            // currencyValues.
            string newValues = sender == restoreDefaultsButton
                ? GetDefaultCurrencyValues()
                : Eco.InputBoxForm.ShowTextInput("Entre los valores de moneda (separados por punto y coma ;)", 600, currencyValues);
            // Unchanged text does nothing except close the connection.
            if (currencyValues != newValues)
            {
                string[] parts = FenviNia.AppHelpers.SplitNonEmpty(newValues, ";");
                decimal valNum = new decimal(0);
                if (parts.Length != 0)
                {
                    foreach (string part in parts)
                    {
                        // Parts that don't parse as decimals are skipped. Each numeric part
                        // becomes a column name through ToCurrencyKey. If IndexOf on
                        // CashDrawerData.ColumnNames finds no match, a decimal(28, 4) NOT NULL
                        // column with default 0 is added to the closing table through TryExecute.
                        if (decimal.TryParse(part, out valNum))
                        {
                            anyValid = true;
                            string columnName = ToCurrencyKey(part);
                            if (Cynero.CashDrawerData.ColumnNames.IndexOf(columnName) < 0)
                                FenviNia.AppHelpers.TryExecute(db, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD " + columnName + " decimal(28, 4) NOT NULL DEFAULT 0;");
                        }
                    }
                }
                // The text is stored only when at least one part was numeric. Afterwards the
                // overlay is sent back so the closing report must be reloaded to show the new
                // rows.
                if (anyValid)
                {
                    AppStorage.StoreFile(db, "BraviroCurrencyValues", newValues);
                    buttonManualCobro_Click(null, null);
                    FenviNia.AppHelpers.ShowOrDeferMessage("Cambios completados", false);
                }
            }
            // The connection opened here is closed on every path after it was obtained.
            db.Close();
        }
        private string ToCurrencyKey(string value)
        {
            // A dot marks a coin value. It is scaled by 100 and truncated to int. For example,
            // "0.25" gives 25 and NumCent25, "1.00" gives NumCent100, and "1" gives NumBillete1,
            // so "1.00" and "1" map to different columns. Text that doesn't parse gives 0.
            bool isCents = false;
            if (value.IndexOf(".") >= 0)
                isCents = true;
            decimal valNum = new decimal(0);
            decimal.TryParse(value, out valNum);
            if (isCents)
                valNum *= new decimal(100);
            int wholeValue = (int)valNum;
            return "Num" + (isCents ? "Cent" : "Billete") + wholeValue;
        }
        private string LoadCurrencyValues(DbConnection db)
        {
            string values = AppStorage.FetchFileText(db, "BraviroCurrencyValues");
            // When nothing is stored, the caller's connection is closed and the country defaults
            // are saved through SaveCurrencySettings on its own connection. The empty return tells
            // LoadClosingReport to retry once.
            if (values == "")
            {
                db.Close();
                SaveCurrencySettings(restoreDefaultsButton, null);
                return "";
            }
            return values;
        }
        private string GetDefaultCurrencyValues()
        {
            // Values with a decimal point become coin columns and whole numbers become bill
            // columns, following ToCurrencyKey. That is why some lists hold both "1.00" and "1",
            // or both "1000.00" and "1000", as separate entries. Countries not listed get the
            // final list.
            if (Country.GetCurrentCountry() == Country.Peru) 
                return "0.05;0.10;0.20;0.50;1.00;2.00;5.00;10;20;50;100;200";
            if (Country.GetCurrentCountry() == Country.Aruba) 
                return "0.05;0.10;0.25;0.50;1;5;10;25;50;100;500";
            if (Country.GetCurrentCountry() == Country.CostaRica) 
                return "5.00;10.00;25.00;100.00;500.00;1000;2000;5000;10000;20000;50000";
            if (Country.GetCurrentCountry() == Country.Nicaragua) 
                return "0.01;0.05;0.10;0.25;0.50;1;5;10;20;50;100;200;500;1000";            
            if (Country.GetCurrentCountry() == Country.Colombia)
                return "50.00;100.00;200.00;500.00;1000.00;1000;2000;5000;10000;20000;50000;100000";
            if (Country.GetCurrentCountry() == Country.Guatemala)
                return "0.01;0.05;0.10;0.25;0.50;1.00;1;5;10;20;50;100;200";
            if (Country.GetCurrentCountry() == Country.Venezuela) 
                return "0.50;1.00;2;5;10;20;50;100;200;500";
            return "0.01;0.05;0.10;0.25;0.50;1.00;1;5;10;20;50;100";
        }
        private void LoadClosingReport()
        {
            // Runs only when the PermCierre permission check passes.
            if (!permissionChecker.HasAccess("PermCierre", true)) { return; }
            bool retried = false;
            // The loop runs at most twice. A second pass happens only when the first found no
            // stored currency values and LoadCurrencyValues has just seeded the defaults.
            while (true)
            {
                // All shared report state is reset at the top of each pass so that a retry starts
                // from empty grids and zero totals.
                cachedValues.Clear();
                tipsRow = null;
                fundRow = null;
                drawerTotalRow = null;
                salesTotalRow = null;
                differenceRow = null;
                cashAdvance = new decimal(0);
                chequeAdvance = new decimal(0);
                cardAdvance = new decimal(0);
                cashFund = new decimal(0);

                denominationGrid.Rows.Clear();
                totalsGrid.Rows.Clear();
                summaryGrid.Rows.Clear();
                if (IsSettingEnabled("hideCierre")) 
                    totalsGrid.Height = 110;

                FenviNia.AppHelpers.SetInvariantCulture();
                denominationGrid.ColumnHeadersDefaultCellStyle.Font = new Font(denominationGrid.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                totalsGrid.ColumnHeadersDefaultCellStyle.Font = new Font(totalsGrid.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
                // An empty currencyMainSymbol setting falls back to "$", and the symbol prefixes
                // both total column headers.
                currencySymbol = ReadConfigValue("currencyMainSymbol").Trim(); if (currencySymbol == "") currencySymbol = "$";
                currencyColumn.HeaderText = amountColumn.HeaderText = currencySymbol + " Total";

                connection = FenviNia.AppHelpers.GetSqlConnection();
                if (connection == null) { return; }
                // An empty result means no shift is open. The report stops there, after closing
                // the connection.
                if (Cynero.CashDrawerData.GetOpenCashier(connection, ReadConfigValue("useEsta")) == "")
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("No se ha abierto un turno", false);
                    connection.Close(); return;
                }
                Cynero.CashDrawerData.CreateTable(connection);

                // Rows added from here on go into denominationGrid, because AddReportRowWithValue
                // always writes to activeGrid.
                activeGrid = denominationGrid;
                currencyValues = LoadCurrencyValues(connection);

                EnsureDatabaseSchema(connection);

                if (currencyValues == "") { if (retried) break; retried = true; continue; }

                string[] cArr = FenviNia.AppHelpers.SplitNonEmpty(currencyValues, ";");

                decimal valNum = new decimal(0);
                amounts.Clear();
                // Only values that parse get a row and an entry in amounts. amounts[i] is
                // therefore the face value of denominationGrid row i, which
                // EditDenominationQuantity multiplies by the count entered.
                foreach (string str in cArr)
                    if (decimal.TryParse(str, out valNum))
                    {
                        AddReportRow(Iris.ReportService.FormatMoney(valNum), ToCurrencyKey(str), false, false);
                        amounts.Add(valNum);
                    }

                activeGrid = totalsGrid;
                string dateReady = Cynero.CashDrawerData.GetLastCloseDate(connection);
                string useEsta = ReadConfigValue("useEsta");
                rowColor = Color.LightYellow;
                // TOT. EFECTIVO is the first totalsGrid row, which EditDenominationQuantity later
                // fills as Rows[0]. Its LightYellow colour has a nonzero green component, so
                // EditTotalAmount refuses direct edits to it.
                AddReportRow("TOT. EFECTIVO", "TotEfectivo", false, true);
                if (Country.GetCurrentCountry() == Country.Venezuela)
                {
                    // These rows are added with isColored false, so they keep the default back
                    // colour, whose green component is 0. That makes them the rows EditTotalAmount
                    // lets the user type into.
                    AddReportRow("TOT. CREDITO", "TotCredito", false, false);
                    AddReportRow("TOT. DEBITO", "TotDebito", false, false);
                    AddReportRow("TOT. CHEQUE", "TotCheque", false, false);
                }
                else
                {
                    AddReportRow("TOT. CLAVE", "TotClave", false, false);
                    AddReportRow("TOT. VISA/MASTR", "TotVisaMstr", false, false);
                }

                decimal valDec = new decimal(0);
                // The chained assignment zeroes every sales and advance accumulator before the
                // queries below fill them through ref parameters.
                cashSales = creditSales = usedAdvance = cashAdvance = cardAdvance = chequeAdvance = totalAdvance = new decimal(0);
                expenseVoucherRow = AddReportRowWithValue("VALE DE EGRESO", "TotValEgreso", false, true, ref valDec, ExpenseTable.BuildTotalSql(useEsta, dateReady));
                // drawerTotalRow marks where RecalculateTotals stops summing. Only rows above it,
                // including VALE DE EGRESO, count towards the drawer total.
                drawerTotalRow = AddReportRow("TOTAL DE GAVETA", "TotGaveta", true, true);

                AddSpacerRow();

                cashSalesRow = AddReportRowWithValue("VENTAS CONTADO", "TotTurnoContado", false, true, ref cashSales, FenviNia.SqlQueries.TotalByFieldRange(useEsta, "Contado", dateReady));
                creditSalesRow = AddReportRowWithValue("VENTAS CRÉDITO", "TotTurnoCredito", false, true, ref creditSales, FenviNia.SqlQueries.TotalByFieldRange(useEsta, "Credito", dateReady));

                decimal totalTurnoTotal = new decimal(0);
                salesTotalRow = AddReportRowWithValue("TOTAL VENTAS", "TotTurno", true, true, ref totalTurnoTotal, FenviNia.SqlQueries.MtoTotalSum(useEsta, dateReady));

                AddSpacerRow();

                usedAdvanceRow = AddReportRowWithValue("ABONO APLIC.", "TotUsedAbono", true, true, ref usedAdvance, FenviNia.SqlQueries.TotalByFieldRange(useEsta, "CancelA", dateReady));

                rowColor = Color.FromArgb(225, 255, 245);
                cashPaymentRow = AddReportRowWithValue("ABONO EFEC.", "TotAbonoE", false, true, ref cashAdvance, FenviNia.SqlQueries.CancelledTotalRange(useEsta, "E", dateReady));
                cardPaymentRow = AddReportRowWithValue("ABONO TARJ.", "TotAbonoT", false, true, ref cardAdvance, FenviNia.SqlQueries.CancelledTotalRange(useEsta, "T", dateReady));
                chequePaymentRow = AddReportRowWithValue("ABONO CHEQ.", "TotAbonoC", false, true, ref chequeAdvance, FenviNia.SqlQueries.CancelledTotalRange(useEsta, "C", dateReady));
                totalPaymentRow = AddReportRowWithValue("ABONO TOT.", "TotAbonoTotal", true, true, ref totalAdvance, FenviNia.SqlQueries.CreditTotal(useEsta, dateReady));

                AddSpacerRow();

                tips = new decimal(0);
                systemBalance = new decimal(0);
                rowColor = Color.LightYellow;

                // Example: cash sales 1000, advances applied 200 and advances received 300 give an
                // income of 1000 - 200 + 300 = 1100.
                decimal valTran = cashSales - usedAdvance + totalAdvance;
                incomeRow = AddReportRowWithValue("TOTAL INGRESO", "TotIngreso", false, true, ref valTran, "");

                tipsRow = AddReportRowWithValue(GetTipLabel().ToUpper(), "TotPropinas", false, true, ref tips, FenviNia.SqlQueries.CancelTipsTotal(useEsta, dateReady));
                cashFund = Cynero.CashDrawerData.GetOpeningFund(connection);
                fundRow = AddReportRowWithValue("FONDO DE CAJA", "TotFondo", false, true, ref cashFund, "");

                // Continuing the example, tips 50 and an opening fund of 100 give a system closing
                // of 1250. RecalculateTotals later subtracts this from the drawer total.
                systemBalance = tips + valTran + cashFund;
                systemClosingRow = AddReportRowWithValue("CIERRE SISTEMA", "TotTurnoAbono", true, true, ref systemBalance, "");

                rowColor = Color.LightSalmon;
                // The value cell of DIFERENCIA stays blank until RecalculateTotals has both a
                // drawer total and a sales total.
                differenceRow = AddReportRow("DIFERENCIA", "DifGavetaTurno", false, true);
                rowColor = Color.LightYellow;

                // Each count box gets column 0 of the first row of its query. The type "A" count
                // is read as an int, and the other boxes get the raw value's text: cancelled
                // count, courtesy count and expense count, in that order.
                int salesInt = (int)FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.SqlQueries.CountByTypeRange("A", useEsta, dateReady))[0];
                invoiceCountBox.Text = salesInt.ToString();
                ticketCountBox.Text = FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.SqlQueries.CountByTypeRange("B", useEsta, dateReady))[0].ToString();
                sumTotalBox.Text = FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.SqlQueries.CancelledCount(useEsta, dateReady))[0].ToString();
                cardTotalBox.Text = FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.SqlQueries.CourtesyCount(useEsta, dateReady))[0].ToString();
                chequeTotalBox.Text = FenviNia.AppHelpers.GetFirstRow(connection, ExpenseTable.BuildCountSql(useEsta, dateReady))[0].ToString();

                // The remaining rows go into summaryGrid and use today's date instead of the last
                // close date.
                activeGrid = summaryGrid;

                decimal netSales = new decimal(0);
                decimal grossSales = new decimal(0);
                string today = DateTime.Now.ToString("yyyyMMdd");
                AddReportRowWithValue("Venta Neta", "", true, true, ref netSales, FenviNia.SqlQueries.TodayNetTotal(useEsta));
                AddReportRowWithValue("Venta Bruta", "", true, true, ref grossSales, FenviNia.SqlQueries.TodayTotal(useEsta));
                // The comparison row queries net sales from the date seven days ago, labelled with
                // today's weekday name.
                AddReportRowWithQuery("Venta Neta " + DateTime.Now.ToString("dddd") + " Anterior", "", true, true, FenviNia.SqlQueries.NetTotalSince(useEsta, FenviNia.AppHelpers.QuoteSql(DateTime.Now.AddDays(-7).ToString("yyyyMMdd"))));
                AddSpacerRow();

                AddReportRowWithQuery("Transacciones", "", true, true, FenviNia.SqlQueries.CountRange(useEsta, today));
                int tran = (int)FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.SqlQueries.CountByTypeRange("A", useEsta, today))[0];
                // The average per invoice is 0 when there were no type "A" documents today, which
                // avoids a division by zero.
                decimal avg = tran == 0 ? new decimal(0) : grossSales / tran;
                AddReportRowWithValue("Promedio X Factura", "", true, true, ref avg, "");
                AddSpacerRow();

                DateTime currentDay = DateTime.Now;
                // Going back Day + 2 days always lands in the previous month. For example, from
                // March 15 this gives February 26.
                DateTime prevMonth = currentDay.AddDays(-(currentDay.Day + 2));
                DateTime monthDate = DateTime.MinValue;
                int day = DateTime.Now.Day;
                // The loop tries today's day number in the previous month and decrements it until
                // the date is valid. On March 31 in a non-leap year, February 31 and 29 fail and
                // February 28 succeeds.
                while (monthDate == DateTime.MinValue)
                {
                    try
                    {
                        monthDate = new DateTime(prevMonth.Year, prevMonth.Month, day);
                    }
                    catch (Exception)
                    {
                        day--;
                    }
                }
                // The day after is the window start. From March 15 that is February 16, and from
                // March 31 it is March 1.
                monthDate = monthDate.AddDays(1);

                string ucv = monthDate.ToString("yyyyMMdd");
                Iris.ReportService.MonthKey = ucv;
                decimal avgSales2 = (decimal)FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.SqlQueries.MtoTotalSum(useEsta, ucv))[0];
                decimal dayTotal = this.CountWorkDays(monthDate, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
                // Sales since the window start are divided by the work days from that start
                // through today. The projection then multiplies this by the work days in the whole
                // current month, for example 500 per day × 26 days = 13000.
                decimal avgDaySales = avgSales2 / dayTotal;
                DateTime monthDatestart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                DateTime dateend = monthDatestart.AddMonths(1).AddDays(-1);
                decimal total = this.CountWorkDays(monthDatestart, dateend);
                decimal avgmonth = avgDaySales * total;

                AddReportRowWithValue("Promedio Venta Diaria", "", true, true, ref avgDaySales, "");
                AddReportRowWithValue("Proyección Mes", "", true, true, ref avgmonth, "");
                AddReportRowWithQuery("Anulado Bruto Mes", "", true, true, FenviNia.SqlQueries.CancelledFactsTotal(useEsta, ucv));
                AddSpacerRow();

                AddReportRowWithValue("Total Propinas", "", true, true, ref tips, "");

                // The connection is closed only after the last query, because every query in the
                // rows above reads through it. The overlay is then raised to show the finished
                // report.
                connection.Close();
                overlayPanel.BringToFront();
                break;
            }
        }

        private decimal CountWorkDays(DateTime monthDate, DateTime value)
        {
            DateTime start = monthDate;
            int totals = 0;

            while (true)
            {
                // When configWorkDays equals 1, every day counts. Otherwise Mondays are skipped.
                // For example, Monday 1 through Sunday 7 counts 7 or 6 days. The setting is read
                // again on every iteration.
                if (GetIntSetting("configWorkDays") == 1)
                {
                    totals++;
                }
                else
                {
                    if (start.DayOfWeek != DayOfWeek.Monday)
                    {
                        totals++;
                    }
                }

                // Both ends are inclusive. The loop ends only on exact equality, so the start must
                // not be later than the end and both must share the same time of day. Both callers
                // pass midnight dates.
                if (start == value)
                {
                    break;
                }
                start = start.AddDays(1);
            }
            return totals;
        }
        private void AddSpacerRow()
        {
            // A blank separator row. The text colour matches the Azure background so any content
            // is hidden, and the nonzero green component keeps it out of EditTotalAmount.
            DataGridViewRow row = AddReportRow("", "", false, false);
            row.DefaultCellStyle.BackColor = Color.Azure;
            row.Cells[0].Style.ForeColor = Color.Azure;
            row.Cells[1].Style.ForeColor = Color.Azure;
        }
        DataGridViewRow AddReportRow(string title, string id, bool isBold, bool isColored)
        {
            // -1 is the sentinel for "no value". AddReportRowWithValue leaves the value cell empty
            // for it and then resets the variable to 0.
            decimal dec = new decimal(-1);
            return AddReportRowWithValue(title, id, isBold, isColored, ref dec, "");
        }
        DataGridViewRow AddReportRowWithQuery(string title, string id, bool isBold, bool isColored, string toggleBase)
        {
            // Starting from 0 rather than -1 makes the query result always show, and the value
            // itself is discarded.
            decimal dec = new decimal(0);
            return AddReportRowWithValue(title, id, isBold, isColored, ref dec, toggleBase);
        }
        DataGridViewRow AddReportRowWithValue(string title, string id, bool isBold, bool isColored, ref decimal decCholo, string basedef)
        {
            // The row goes into whichever grid activeGrid points to, and rowColor is read at call
            // time. Callers switch both between groups of rows.
            activeGrid.Rows.Add();
            DataGridViewRow row 
                = activeGrid.Rows[activeGrid.Rows.Count - 1];

            row.Cells[0].Value = title;

            if (isBold)
                row.DefaultCellStyle.Font = new Font(activeGrid.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold | FontStyle.Underline);

            if (isColored)
                row.DefaultCellStyle.BackColor = rowColor;

            // Rows with a non-empty id are recorded in rowKeys together with that id. Spacer rows
            // and summary rows pass "" and aren't recorded.
            if (id != "")
                rowKeys.Add(row, id);

            // The Transacciones row is special-cased: its query result is read as an int and shown
            // as a plain number. All other query results are read as decimal and shown through
            // FormatMoney.
            bool ts = title == "Transacciones";
            if (basedef != "")
                    decCholo = ts ? 
                    (decimal)(int)FenviNia.AppHelpers.GetFirstRow(connection, basedef)[0] : (decimal)FenviNia.AppHelpers.GetFirstRow(connection, basedef)[0];

            // A value that is still -1 (the AddReportRow sentinel) leaves the cell blank and is
            // reset to 0 for the caller. Any other value, including 0, is displayed.
            if (decCholo != new decimal(-1))
                row.Cells[1].Value = ts ? 
                    "" + decCholo : Iris.ReportService.FormatMoney(decCholo);
            else
                decCholo = new decimal(0);

            return row;
        }
        private void buttonManualCobro_Click(object sender, EventArgs e)
        {
            // Hides the report overlay that LoadClosingReport brought to the front.
            // SaveCurrencySettings also calls it after storing new values.
            overlayPanel.SendToBack();
        }
        private void EditDenominationQuantity(object sender, EventArgs e)
        {
            if (denominationGrid.SelectedRows.Count == 0) { return; }
            DataGridViewRow row = denominationGrid.SelectedRows[0];
            String str1 = "";
            int valInt;
            // str1 starts empty so the first prompt always appears. The error message only shows
            // on repeat prompts after non-integer input.
            while (!int.TryParse(str1, out valInt))
            {
                if (str1 != "")
                    FenviNia.AppHelpers.ShowOrDeferMessage("Introduzca un valor numérico entero", true);
                str1 = Eco.InputBoxForm.ShowTextInput("Introduzca la cantidad de unidades de este tipo");
                // An empty answer ends the prompt. If the row already had an amount and the user
                // confirms, both the count and the amount are cleared. Otherwise the row stays as
                // it was.
                if (str1 == "") 
                {
                    if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != "")
                        if (FenviNia.AppHelpers.ConfirmPrompt("Vaciar celda?"))
                        {
                            row.Cells[1].Value = "";
                            row.Cells[2].Value = "";
                        }
                    break;
                }
            }
            if (str1 != "")
            {
                row.Cells[1].Value = valInt;
                // The amount is the count times the face value at the same row index in amounts.
                // For example, 3 × 0.25 gives 0.75.
                row.Cells[2].Value = Iris.ReportService.FormatMoney(((decimal)valInt) * amounts[row.Index]);
            }

            totalsGrid.Rows[0].Cells[1].Value = "";
            decimal totalRows = new decimal(0);
            // Every filled amount cell in denominationGrid is parsed back with decimal.Parse and
            // summed. The sum goes into TOT. EFECTIVO, which stays blank when the sum is zero.
            foreach (DataGridViewRow rowT in denominationGrid.Rows)
            {
                if (rowT.Cells[2].Value != null)
                {
                    string str = rowT.Cells[2].Value.ToString();
                    if (str != "")
                    {
                        decimal row1Val = new decimal(0);
                        row1Val = decimal.Parse(str);
                        totalRows = totalRows + row1Val;
                    }
                }
            }
            if (totalRows != new decimal(0))
                totalsGrid.Rows[0].Cells[1].Value = Iris.ReportService.FormatMoney(totalRows);
            RecalculateTotals();
        }
        private void EditTotalAmount(object sender, EventArgs e)
        {
            if (totalsGrid.SelectedRows.Count == 0) { return; }
            DataGridViewRow row = totalsGrid.SelectedRows[0];
            // Rows whose back colour has a zero green component can be edited. These are the
            // uncoloured card and cheque rows, since LightYellow, Azure and LightSalmon all have
            // nonzero green.
            if (row.DefaultCellStyle.BackColor.G != 0) { return; }
            String str1 = "";
            decimal valInt;
            while (!decimal.TryParse(str1, out valInt))
            {
                if (str1 != "")
                    FenviNia.AppHelpers.ShowOrDeferMessage("Introduzca un valor numérico con 2 decimales", true);
                str1 = Eco.InputBoxForm.ShowTextInput("Introduzca el " + row.Cells[0].Value.ToString());
                if (str1 == "")
                {
                    if (row.Cells[1].Value != null && row.Cells[1].Value.ToString() != "")
                        if (FenviNia.AppHelpers.ConfirmPrompt("Vaciar celda?"))
                            row.Cells[1].Value = "";
                    break;
                }
            }
            if (str1 != "")
                row.Cells[1].Value = Iris.ReportService.FormatMoney(Math.Abs(valInt));

            RecalculateTotals();
        }
        private void RecalculateTotals()
        {
            decimal total = new decimal(0);
            foreach (DataGridViewRow rowT in totalsGrid.Rows)
            {
                // Summing stops at drawerTotalRow, so only the rows above it count: cash, the card
                // or cheque rows, and VALE DE EGRESO.
                if (rowT == drawerTotalRow) { break; }
                if (rowT.Cells[1].Value != null)
                {
                    string str = rowT.Cells[1].Value.ToString();
                    if (str != "")
                    {
                        decimal row1Val = new decimal(0);
                        row1Val = decimal.Parse(str);
                        total = total + row1Val;
                    }
                }
            }

            // A zero sum leaves the drawer total cell with whatever it already held.
            if (total != new decimal(0))
                drawerTotalRow.Cells[1].Value = Iris.ReportService.FormatMoney(total);

            if (drawerTotalRow.Cells[1].Value != null
                && salesTotalRow.Cells[1].Value != null
                && drawerTotalRow.Cells[1].Value.ToString() != ""
                && salesTotalRow.Cells[1].Value.ToString() != null)
            {
                // The difference uses the freshly summed total against systemBalance from the last
                // report load. A drawer total of 1300 against 1250 shows "+50", and 1200 shows a
                // negative value with no plus sign.
                decimal difference = total - systemBalance;
                string plusSign = difference > new decimal(0) ? "+" : "";
                differenceRow.Cells[1].Value = plusSign + Iris.ReportService.FormatMoney(difference);
            }
        }
        #endregion
    }
}
