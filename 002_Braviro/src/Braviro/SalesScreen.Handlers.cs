/*
 * Handles the sales screen's product, price, keyboard, order-list and line-removal events for the
 * sale in CurrentSale. AddProduct builds a line, but it may stop early and return null after
 * opening a button panel (pack mode, serial) and saving the product in PendingPackProduct or
 * PendingProduct. A later button handler such as OnPackSelected sets the missing state and adds
 * the product again. Scanned codes arrive through OnSearchEnter, which can decode a weight or
 * price embedded in the barcode into PendingPrice before AddProduct reads and clears it. Grid rows
 * and CurrentSale.Lines share one order, so handlers index one with the other's row index and must
 * change both together.
 */
using Iris;
using FenviNia;
using Polimnia;
using Norletia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Braviro
{
    internal partial class SalesScreen : ClientGridForm
    {
        // Methods
        internal Documents.DocumentLine AddProduct(Documents.InvoiceLine k)
        {
            Documents.DocumentLine q;
            string n = k.ProductCode;
            // The line is built before any checks, so every early return below simply drops it;
            // the quantity held in @as starts at 1 unless a branch below replaces it.
            q = new Documents.DocumentLine(this.CurrentSale, k.ProductCode);
            decimal @as = 1;
            // For IsChanged products the quantity comes from a units dialog seeded with
            // CurrentPrice; a zero result means the user gave nothing, so no line is added.
            if (k.IsChanged)
            {
                @as = UnitsSelectionForm.SelectUnits(k.CurrentPrice);
                if (@as == 0)
                {
                    return null;
                }
            }
            else if (k.IsDiscounted)
            {
                // Weighed products take their quantity from the scale; a failed read (zero) only
                // warns and falls back to 1 instead of aborting the add.
                @as = WeightSelectForm.ReadWeight();
                if (@as == 0)
                {
                    AppHelpers.ShowOrDeferMessage("Error al obtener valor de pesa", true);
                    @as = 1;
                }
            }
            if (k.UsesConversion)
            {
                // First pass for a conversion product: show the pack chooser, label its two
                // buttons, park the product in PendingPackProduct and stop. OnPackSelected then
                // sets PackModeValue and re-enters here, so the second pass reaches the next line
                // and sells by unit only in Units mode.
                if (this.PackModeValue == SalesScreen.PackMode.None)
                {
                    this.OpenCategoryByCode(this.PackButtons.Code);
                    this.FindControl("PACK::1", false).UnitsText = k.DisplayName;
                    this.FindControl("PACK::2", false).UnitsText = k.Remarks;
                    this.PendingPackProduct = k;
                    return null;
                }
                q.SellsByUnit = (this.PackModeValue == SalesScreen.PackMode.Units);
            }
            bool flag;
            // Stock below 1 blocks the add only when the product has lot records, or when
            // configExis is 2 and Note is "Prod"; otherwise the line is added anyway. The out flag
            // adds the unassigned-depot note to the message.
            if (k.ComputeAvailable(this.CurrentSale, q.SellsByUnit, out flag, -1) < 1)
            {
                int num = MainForm.GetIntSetting("configExis");
                if (((k.LotRecords != null) || ((num == 2) && (k.Note == "Prod"))))
                {
                    AppHelpers.ShowOrDeferMessage("Existencias insuficientes" + (flag ? ". Depósito no asignado" : ""), true);
                    return null;
                }
            }
            if (k.IsPriced)
            {
                // An empty SerialNumber means none has been entered yet: open the serial panel,
                // remember the product in PendingProduct and return; the later pass copies
                // SerialNumber into ExtraText.
                if (this.SerialNumber == "")
                {
                    this.OpenCategoryByCode(this.SerialButton.Code);
                    this.PendingProduct = k;
                    return null;
                }
                q.ExtraText = this.SerialNumber;
            }
            if (k.IsSelected)
            {
                // The serial editor fills q.Notes and receives the available stock truncated to
                // int; the number of serials entered becomes the quantity, and an empty list
                // cancels the add.
                SerialEditorForm.ShowEditor(q, n, q.Notes, this.CurrentSale.CodeType != "B", (int)k.ComputeAvailable(this.CurrentSale, q.SellsByUnit, out flag, -1));
                if (q.Notes.Count == 0)
                {
                    AppHelpers.ShowOrDeferMessage("Producto no pudo ser agregado: Lista de seriales está vacía", true);
                    return null;
                }
                @as = (long)q.Notes.Count;
            }
            // @do is the discount percent and @if an explicit unit price; zero in either leaves
            // the line's own defaults to Initialize. Promotions and PendingPrice apply only when
            // no linked group is being built.
            decimal @do = 0;
            decimal @if = 0;
            if (this.LinkedItems == null)
            {
                DiscountInfo @in = this.PriceResolverInstance.FindDiscount(n, @as);
                if (@in != null)
                {
                    // A non-zero promo price is used as a fixed price; a zero price marks the line
                    // hidden and turns the promotion into a discount.
                    if (@in.Price != 0)
                    {
                        @if = @in.Price;
                    }
                    else
                    {
                        q.IsHidden = true;
                        if (@in.PromoId > 1)
                        {
                            // Trace for PromoId 3, Quantity 2 and a scanned quantity of 2: the
                            // quantity becomes 3*2/2 = 3 and the discount becomes 100 -
                            // round(200/3, 2) = 33.33.
                            @as = (@in.PromoId * @as) / @in.Quantity;
                            @do = 100 - Math.Round(((decimal)(@in.Quantity * 100) / @in.PromoId), 2);
                        }
                        else
                        {
                            @do = @in.Percent;
                        }
                    }
                }
                // PendingPrice, set by the barcode decoding in OnSearchEnter, replaces the
                // quantity (even a promo-scaled one) and is cleared so that it applies to this one
                // add only.
                if (this.PendingPrice != 0)
                {
                    @as = this.PendingPrice;
                    this.PendingPrice = 0;
                }
            }
            bool @is = false;
            // A manual discount overrides any promotion discount; @is tells Initialize that the
            // discount was typed by hand.
            if (this.ManualDiscount != 0)
            {
                @do = this.ManualDiscount;
                @is = true;
            }
            Documents.DocumentLine on = null;
            bool @or = false;
            bool st = false;
            string @add = "";
            SearchHit @and = null;
            // When the active panel belongs to a guided selection, the new line becomes a child of
            // the owner's line and takes the current hit's suppress-price, suppress-quantity and
            // description settings.
            if (this.ActivePanel.Owner != null)
            {
                on = this.ActivePanel.Owner.item;
                @and = this.ActivePanel.Owner.Current();
                @or = @and.suppressPrice;
                st = @and.suppressQuantity;
                @add = @and.description;
            }
            // The status "ST_NEW" marks the line as not yet saved; UpdateActionButtons and
            // OnDeleteClick check that status. The last flags pass whether the sale is outside
            // table mode or is not a ticket, whether Package mode was chosen, and whether the
            // discount was manual.
            q.Initialize(k, MainForm.ReadConfigValue("useUbic"), @as, @do, @if, true, 1, "ST_NEW", Documents.ItemStatus.NotRead, on, "", @or, st, this.CurrentSale.Series.Key, @add, !MainForm.IsTableMode() || !this.CurrentSale.IsTicketKind(), false, Evsalio.TableMapForm.CurrentZone, this.PriceIndexByName, -1, this.PackModeValue == SalesScreen.PackMode.Package, @is);
            // The description and the rounded amount go out on the serial port as soon as the line
            // is priced, before any grouping or follow-up panel.
            SalesScreen.SendToSerialPort(q.Description, ReportService.FormatMoney(q.GetRoundedAmount(false)));
            if (this.LinkedItems != null)
            {
                // Every member of a linked group gets ExtraNote on a new line and shares the same
                // RelatedLines list, which OnDeleteClick uses to remove the whole group together.
                q.Description = q.Description + "\n" + this.ExtraNote;
                this.LinkedItems.Add(q);
                q.RelatedLines = this.LinkedItems;
            }
            // Totals are refreshed before any of the returns below, so every successful add
            // updates them.
            this.RefreshOrderTotals();
            if (this.LinkedItems != null)
            {
                return q;
            }
            // With free price or free quantity enabled, the follow-up options panel is skipped and
            // the caller gets the line straight away.
            if (MainForm.IsSettingEnabled("useFreePrice") || MainForm.IsSettingEnabled("useFreeCant"))
            {
                return q;
            }
            if (@and != null)
            {
                // itemsHit counts the picks still expected from the guided selection; with 2 left,
                // the second add brings it to 0 and moves on by itself. A count already at 0 is
                // left alone. Plain adds open the line options instead.
                if (@and.itemsHit > 0)
                {
                    @and.itemsHit--;
                    if (@and.itemsHit == 0)
                    {
                        this.OnContinueClicked(null, null);
                    }
                }
            }
            else
            {
                this.ShowLineOptions(q, true, "", "");
            }
            return q;
        }

        private void CreateProductButton(Documents.InvoiceLine k, int n, MenuItem q)
        {
            // Products with a 22 amount among their prices get no button, only a message naming
            // the product code and alias.
            if (k.Prices.ContainsAmount(22M))
            {
                AppHelpers.ShowOrDeferMessage("El producto " + k.ProductCode + " " + k.ProductAlias + " no puedo ser cargado. El programa no soporta impuesto de 22 %", true);
            }
            else
            {
                string str = "PROD::" + k.ProductCode;
                // The button key is "PROD::" plus the product code, which UpdateExistenceText
                // strips back off. The product is attached as validator, and DrawPriceText paints
                // the price on the tile.
                ButtonGridBase.CreateFromDescriptor(ButtonSpec.Create(q, str, k.ProductAlias, new System.EventHandler(this.SelectExistingOrder), ButtonKind.Item).SetValidator(k).SetPaintHandler(new System.Windows.Forms.PaintEventHandler(this.DrawPriceText)).SetHint(k.GetDisplayName()));
                // FolderNames lets OnDeleteClick reopen the product's folder after its line is
                // removed; on a duplicate code the first folder stays and the clash is only
                // logged.
                if (!this.FolderNames.ContainsKey(k.ProductCode))
                {
                    this.FolderNames.Add(k.ProductCode, "FOLDER::" + k.FolderId);
                }
                else
                {
                    AppHelpers.LogToTimeline("Error al adicionar panelNames: " + k.ProductCode + "; " + this.FolderNames[k.ProductCode] + "; " + k.FolderId);
                }
            }
        }

        private void DrawPriceText(object k, PaintEventArgs n)
        {
            ProductTile q = (ProductTile)k;
            // Existence text is refreshed on every paint, but the price text is rebuilt only when
            // the tile's Tag differs from the active panel's caption, so a repaint within the same
            // panel reuses the cached text.
            this.UpdateExistenceText(q, true);
            if (q.Tag != this.ActivePanel.Caption)
            {
                q.Tag = this.ActivePanel.Caption;
                Documents.InvoiceLine @as = (Documents.InvoiceLine)q.CurrentItem;
                SearchHit by = null;
                bool cf = false;
                if (this.ActivePanel.Owner != null)
                {
                    by = this.ActivePanel.Owner.Current();
                    if (by != null)
                    {
                        cf = by.suppressPrice;
                    }
                }
                decimal num = 0;
                @as.AllocateLot(this.CurrentSale, -1, ref num, false, false);
                decimal num2 = @as.CurrentPrice;
                // A non-empty current zone that maps to a price index selects that level from
                // PriceLevels instead of CurrentPrice.
                if ((Evsalio.TableMapForm.CurrentZone != "") && this.PriceIndexByName.ContainsKey(Evsalio.TableMapForm.CurrentZone))
                {
                    num2 = @as.PriceLevels[this.PriceIndexByName[Evsalio.TableMapForm.CurrentZone]];
                }
                // Example: with showFullPrice, a price of 100 and Prices.Total() of 16 gives 100 +
                // 100*16/100 = 116. A hit that suppresses price shows 0.
                decimal @do = cf ? 0M : (num2 + (MainForm.IsSettingEnabled("showFullPrice") ? ((num2 * @as.Prices.Total()) / 100M) : 0M));
                q.PriceText = CurrencyRates.mainSymbol + " " + ReportService.FormatMoney(@do);
                // Text longer than 9 characters first loses its last two characters, e.g. 10
                // characters become 8.
                if (q.PriceText.Length > 9)
                {
                    q.PriceText = q.PriceText.Substring(0, q.PriceText.Length - 2);
                }
                // If the text is still too long, only its second space-separated piece is kept,
                // which drops the leading mainSymbol when that symbol has no spaces; a single
                // piece is left unchanged.
                if (q.PriceText.Length > 9)
                {
                    string[] @in = AppHelpers.SplitNonEmpty(q.PriceText, " ");
                    if (@in.Length > 1)
                    {
                        q.PriceText = @in[1];
                    }
                }
            }
        }

        private void UpdateExistenceText(ProductTile k, bool n)
        {
            // Stock text appears only when configExis is non-zero. It is computed once per tile
            // unless useExistencesUpdater forces a recomputation on every paint.
            if (MainForm.GetIntSettingWithDefault("configExis", 0) != 0)
            {
                if ((k.ExisText == "") || MainForm.IsSettingEnabled("useExistencesUpdater"))
                {
                    decimal num = this.ClientSource.Company.ComputePrice(this.CurrentSale, k.Unit.Replace("PROD::", ""), n);
                    // -999999 is the no-value result, which leaves the old text. Other results are
                    // cast to int, so 12.7 shows as 12.
                    if (num != new decimal(-999999))
                    {
                        k.ExisText = "EXIST.: " + ((int)num);
                    }
                }
            }
        }

        private void BuildPackButtons()
        {
            MenuItem q = new MenuItem();
            // The digit after "PACK::" is cast straight to PackMode in OnPackSelected, so these
            // two keys must match that enum's numeric values.
            this.AddButtonEntry(q, "PACK::1", "Unidades", new System.EventHandler(this.OnPackSelected), ButtonKind.Option);
            this.AddButtonEntry(q, "PACK::2", "Empaque", new System.EventHandler(this.OnPackSelected), ButtonKind.Option);
            this.AddEntries(this.PackButtons.Code, q);
        }

        private void OnPackSelected(object k, System.EventArgs n)
        {
            ProductTile cActivePanel = (ProductTile)k;
            // The order matters: the mode must be set before AddItemByCode re-runs the add for the
            // parked product, and it is put back to None afterwards so the next conversion product
            // asks again.
            this.PackModeValue = (SalesScreen.PackMode)int.Parse(cActivePanel.Unit.Replace("PACK::", ""));
            this.AddItemByCode(this.PendingPackProduct);
            this.PackModeValue = SalesScreen.PackMode.None;
            this.SelectMenuItem(this.PendingPackProduct);
        }

        private void BuildPriceButtons()
        {
            MenuItem q = new MenuItem();
            // ChangePrice1 to ChangePrice3 start with blank captions; OnEditPriceClick writes each
            // tier's price into them before the panel opens.
            for (int num = 1; num <= 3; num++)
            {
                this.AddButtonEntry(q, "ChangePrice" + num, "", new System.EventHandler(this.OnChangePriceClick), ButtonKind.Item);
            }
            this.AddButtonEntry(q, "NewPrice", "Editar Precio", new System.EventHandler(this.OnNewPriceClick), ButtonKind.Option);
            this.AddEntries(this.ChangePriceButtons.Code, q);
            MenuItem q1 = new MenuItem();
            // The ChangeExtPrice buttons serve multi-row selections, where no single line's tiers
            // can be shown, so they carry fixed captions.
            for (int i = 1; i <= 3; i++)
            {
                this.AddButtonEntry(q1, "ChangeExtPrice" + i, "Precio " + i, new System.EventHandler(this.OnChangeExtPriceClick), ButtonKind.Item);
            }
            this.AddEntries(this.ExtPriceButtons.Code, q1);
        }

        private void OnChangePriceClick(object k, System.EventArgs n)
        {
            ProductTile cActivePanel = (ProductTile)k;
            // "ChangePrice" is 11 characters long, so character 11 is the tier digit;
            // "ChangePrice2" gives index 2, and only single digits fit.
            int index = int.Parse(cActivePanel.Unit.Substring(11, 1));
            Documents.DocumentLine cFilaPedido = this.ItemEditor.Line;
            // The chosen tier is rounded to the company's decimal places, and the cost is zeroed
            // before the grid row is rewritten and totals recomputed.
            cFilaPedido.UnitPrice = Math.Round(cFilaPedido.PriceTiers[index], Documents.ReferenceData.DecimalPlaces);
            cFilaPedido.SetCost(0M);
            OrderGridRows.AddRow(this.ItemsGrid, this.ItemEditor.RowIndex, cFilaPedido, false);
            this.RefreshOrderTotals();
            this.TryAddPending();
        }

        private void OnChangeExtPriceClick(object k, System.EventArgs n)
        {
            ProductTile cActivePanel = (ProductTile)k;
            // Each selected row's index is used directly as an index into CurrentSale.Lines, which
            // relies on the grid and the line list sharing one order.
            foreach (DataGridViewRow row in this.ItemsGrid.SelectedRows)
            {
                Documents.DocumentLine cFilaPedido = this.CurrentSale.Lines[row.Index];
                // "ChangeExtPrice" is 14 characters long, so character 14 is the tier digit.
                int index = int.Parse(cActivePanel.Unit.Substring(14, 1));
                cFilaPedido.UnitPrice = Math.Round(cFilaPedido.PriceTiers[index], Documents.ReferenceData.DecimalPlaces);
                cFilaPedido.SetCost(0M);
                OrderGridRows.AddRow(this.ItemsGrid, row.Index, cFilaPedido, false);
            }
            this.RefreshOrderTotals();
            this.TryAddPending();
        }

        private void OnNewPriceClick(object k, System.EventArgs n)
        {
            // From the tax panel, editing needs PermEditPriceTax. From elsewhere, useFreePrice
            // skips the check; otherwise PermEditPrice is required. EditingTax records which case
            // opened input mode 4.
            if ((((k == this.TaxPanel) && this.SelectCustomer("PermEditPriceTax")) || ((k != this.TaxPanel) && (MainForm.IsSettingEnabled("useFreePrice") || this.SelectCustomer("PermEditPrice")))))
            {
                this.EditingTax = k == this.TaxPanel;
                this.SetInputMode(4, "Nuevo Precio");
            }
        }

        /// <summary>
        /// Indexed by line kind minus one when a row of a CodeType "E" sale is selected.
        /// </summary>
        private List<DataGridViewCell> CellsList = new List<DataGridViewCell>();
        /// <summary>
        /// Empty until a serial is entered; AddProduct reads it for products that require one.
        /// </summary>
        private string SerialNumber = "";
        internal string AbonoPrefix = "ABONOCARD::";
        private string LastNote = "";
        /// <summary>
        /// Position in this list decides the function key: entry 0 answers F1, entry 1 F2, and so
        /// on.
        /// </summary>
        private List<string> CardCodes = new List<string>();
        private List<int> IndexList = new List<int>();
        /// <summary>
        /// Maps a zone name to the index in a product's PriceLevels used for that zone.
        /// </summary>
        private Dictionary<string, int> PriceIndexByName = new Dictionary<string, int>();
        /// <summary>
        /// -1 means no row; OnDeleteClick uses this index when called without a sender.
        /// </summary>
        private int SelectedRowIndex = -1;
        /// <summary>
        /// Appended to the description of each line added to a linked group.
        /// </summary>
        private string ExtraNote = "";
        private List<List<Documents.DocumentLine>> GroupedItems = new List<List<Documents.DocumentLine>>();
        private Dictionary<DateTime, string> DateNames = new Dictionary<DateTime, string>();
        private string DataButtonDivider = "***DATABUTTONDIV***";
        private string DataHiddenButtonDivider = "***DATAHIDDENBUTTONDIV***";
        private string DataFixedButtonDivider = "***DATAFIXEDBUTTONDIV***";
        private string DataXyzDivider = "***DATAXYZDIV***";
        private Dictionary<string, string> FolderNames = new Dictionary<string, string>();
        private string PendingFilter = "";
        /// <summary>
        /// Rows toggled on in multi-select mode, re-selected after every click so the selection
        /// builds up.
        /// </summary>
        private List<DataGridViewRow> ClearedRows = new List<DataGridViewRow>();

        /// <summary>
        /// The parameterless form opens its own connection and hands it to the constructor below.
        /// </summary>
        public SalesScreen() : this(AppHelpers.OpenDatabaseConnection("")) {
        }

        // Goes on with the connection that the data layer's licence machinery opened (null when it refused).
        internal SalesScreen(DbConnection connection) {
            this.Connection = connection;
            if (this.Connection != null)
            {
                this.ClientSource = new Documents.ReferenceData(true);
                this.PermissionChecker = new PermissionChecker(this.ClientSource);
                // These button and panel registries are reached through their types, so they are
                // cleared before InitializeComponent creates this screen's controls.
                ButtonGridBase.VisibleButtons.Clear();
                ButtonGridBase.ButtonsByKey.Clear();
                ItemPanel.Instances.Clear();
                this.InitializeComponent();
                this.StatusLabel.Text = this.FooterLabel.Text = MainForm.GetTipLabel();
                this.InitializeScreen();
            }
            else
            {
                // Without a connection the form closes itself instead of building its screen.
                base.Close();
            }
        }

        private void OnShown(object k, System.EventArgs n)
        {
            this.InputBox2.FocusValue();
            this.RefreshTimer.Start();
            TranslatedLabel beautifulBlock = this.TitleLabel;
            TranslatedLabel beautifulBlock2 = this.SubtitleLabel;
            // The main currency name is appended to the subtitle, and the same text is copied to
            // the title.
            beautifulBlock.Text = beautifulBlock2.Text = beautifulBlock2.Text + " " + CurrencyRates.mainCurrency;
            // The amount and converted-total controls show only when at least one exchange rate
            // description exists.
            this.AmountBox.Visible = this.ConvertedTotalAltBox.Visible = this.AmountLabel.Visible = this.AmountValueLabel.Visible = CurrencyRates.rateDescriptions.Count  > 0;
            // Opens an empty sale with no series alias, table or seat.
            this.OpenSale((Documents.AliasEntry)null, -1, -1);
        }

        private void OnKeyDown(object k, KeyEventArgs n)
        {
            // F5 starts payment but does not return, so the card and payment-button checks below
            // still run for F5.
            if (n.KeyCode.ToString() == "F5")
            {
                this.OnPayClick(null, null);
            }
            int num = 1;
            // The card loop pairs F1, F2 and so on with CardCodes in order; the first card button
            // press that succeeds ends the handler.
            foreach (string text in this.CardCodes)
            {
                if ((n.KeyCode.ToString() == ("F" + num)) && this.PressButtonByName("CARD::" + this.CardCodes[num - 1]))
                {
                    return;
                }
                num++;
            }
            if (n.KeyCode.ToString() == "F1")
            {
                // F1 first tries the first price-tier button, and it pays at once only when the
                // screen is unlocked and the payment panel is showing.
                this.PressButtonByName("ChangePrice1");
                if (!this.IsLocked && this.PaymentPanel.Visible)
                {
                    this.OnPayClick(null, null);
                    return;
                }
            }
            if (n.KeyCode.ToString() == "F2")
            {
                this.PressButtonByName("ChangePrice2");
            }
            if (n.KeyCode.ToString() == "F3")
            {
                this.PressButtonByName("ChangePrice3");
            }
            // Each function key goes on to press several named buttons in turn: price tiers,
            // multi-row price tiers, then payment styles.
            if (n.KeyCode.ToString() == "F1")
            {
                this.PressButtonByName("ChangeExtPrice1");
            }
            if (n.KeyCode.ToString() == "F2")
            {
                this.PressButtonByName("ChangeExtPrice2");
            }
            if (n.KeyCode.ToString() == "F3")
            {
                this.PressButtonByName("ChangeExtPrice3");
            }
            if (n.KeyCode.ToString() == "F1")
            {
                this.PressButtonByName("Payment" + Documents.ItemStyle.StyleOne.Index);
            }
            if (n.KeyCode.ToString() == "F2")
            {
                this.PressButtonByName("Payment" + Documents.ItemStyle.StyleTwo.Index);
            }
            if (n.KeyCode.ToString() == "F3")
            {
                this.PressButtonByName("Payment" + Documents.ItemStyle.StyleThree.Index);
            }
            if (n.KeyCode.ToString() == "F4")
            {
                this.PressButtonByName("Payment" + Documents.ItemStyle.StyleFour.Index);
            }
            if (n.KeyCode.ToString() == "F5")
            {
                this.PressButtonByName("Payment" + Documents.ItemStyle.StyleFive.Index);
            }
            if (n.KeyCode.ToString() == "F6")
            {
                this.PressButtonByName("PaymentPedido");
            }
            if (n.KeyCode.ToString() == "F7")
            {
                this.PressButtonByName("PaymentPresupuesto");
            }
            if (n.KeyCode.ToString() == "F10")
            {
                this.PressButtonByName("PaymentReset");
            }
            if (n.KeyCode == Keys.Escape)
            {
                this.PressButton("VOLVER", true);
                // Escape and Delete are marked handled so the focused control does not also act on
                // them.
                n.Handled = n.SuppressKeyPress = true;
            }
            if (n.KeyCode == Keys.Delete)
            {
                this.PressButtonByName("NumericBaseErase");
                n.Handled = n.SuppressKeyPress = true;
            }
        }

        private void OnKeyPress(object k, KeyPressEventArgs n)
        {
            // Typing while another control has focus moves focus to the search box and resends the
            // character, so the first keystroke is not lost.
            if (!this.InputBox2.HasValueFocus())
            {
                this.InputBox2.FocusValue();
                SendKeys.Send(n.KeyChar.ToString());
            }
        }

        private void OnSearchEnter(object k, System.EventArgs n)
        {
            // Enter acts on whichever list mode is visible: orders, tables (the upper-cased text
            // with "PEDIDO " removed) or sellers. Only then does it fall through to amount entry
            // or product lookup.
            if (this.OrdersButton.Visible)
            {
                this.AddOrderByCode(this.InputBox2.ValueText);
            }
            else if (this.TableButton.Visible)
            {
                this.PressButtonByName("MESA::" + this.InputBox2.ValueText.ToUpper().Replace("PEDIDO ", ""));
            }
            else if (this.SellerButton.Visible)
            {
                this.PressButtonByName("SELLER::" + this.InputBox2.ValueText);
            }
            else if (!this.IsBusy)
            {
                if (this.NumericMode)
                {
                    this.ConfirmAmountEntry(null, null);
                }
                else
                {
                    // An empty search box first tries the print-payment button.
                    if ((this.InputBox2.ValueText == "") && this.PressButtonByName("PaymentPrint"))
                    {
                        return;
                    }
                    // Cleared so that a value decoded from an earlier barcode cannot reach this
                    // product.
                    this.PendingPrice = 0;
                    Documents.InvoiceLine eSelectedProd = this.ClientSource.Company.Items.GetProduct(this.InputBox2.ValueText, true);
                    if (eSelectedProd == null)
                    {
                        // Barcode layout from settings: 1-based start and length of the product
                        // code, then of the amount, plus its decimal count. The "0" prefix makes a
                        // missing setting parse as 0.
                        int num = int.Parse("0" + MainForm.ReadConfigValue("valBalanProdInit")) - 1;
                        int num2 = int.Parse("0" + MainForm.ReadConfigValue("valBalanProdLen"));
                        int num3 = 0;
                        int num4 = 0;
                        int num5 = 0;
                        // With alwaysOne the amount fields stay zero, so a matched code gets a
                        // pending quantity of 1.
                        if (!MainForm.IsSettingEnabled("alwaysOne"))
                        {
                            num5 = int.Parse("0" + MainForm.ReadConfigValue("valBalanMedInit")) - 1;
                            num4 = int.Parse("0" + MainForm.ReadConfigValue("valBalanMedLen"));
                            num3 = int.Parse("0" + MainForm.ReadConfigValue("valBalanMedDec"));
                        }
                        if (num < 0)
                        {
                            num = 0;
                        }
                        if (num5 < 0)
                        {
                            num5 = 0;
                        }
                        // Example: code start 3, length 5; amount start 8, length 5, 3 decimals.
                        // Input "2012345012345" gives code "12345" and amount "01234", so
                        // 1234/10^3 = 1.234. Shorter input skips decoding.
                        if ((this.InputBox2.ValueText.Length >= (num + num2)) && (this.InputBox2.ValueText.Length >= (num5 + num4)))
                        {
                            string index = this.InputBox2.ValueText.Substring(num, num2).TrimEnd(new char[0]);
                            if (this.ClientSource.Company.Items.AlternateCodes.ContainsKey(index))
                            {
                                index = this.ClientSource.Company.Items.AlternateCodes[index];
                            }
                            eSelectedProd = this.ClientSource.Company.Items.GetProduct(index, true);
                            if (eSelectedProd != null)
                            {
                                if (num4 == 0)
                                {
                                    this.PendingPrice = 1M;
                                }
                                else if (decimal.TryParse(this.InputBox2.ValueText.Substring(num5, num4).TrimEnd(new char[0]), out this.PendingPrice))
                                {
                                    this.PendingPrice = this.PendingPrice / ((decimal)Math.Pow(10.0, num3));
                                }
                            }
                            else
                            {
                                eSelectedProd = null;
                            }
                        }
                    }
                    // Follows alternate-code links from the typed text, replacing the box's text
                    // with each mapped code until a product is found or no mapping exists.
                    while ((eSelectedProd == null) && this.ClientSource.Company.Items.AlternateCodes.ContainsKey(this.InputBox2.ValueText))
                    {
                        this.InputBox2.ValueText = this.ClientSource.Company.Items.AlternateCodes[this.InputBox2.ValueText];
                        eSelectedProd = this.ClientSource.Company.Items.GetProduct(this.InputBox2.ValueText, true);
                    }
                    if (eSelectedProd != null)
                    {
                        this.AddProduct(eSelectedProd);
                        this.InputBox2.ValueText = "";
                        return;
                    }
                    // Text search strips accents and every character but letters, digits, space
                    // and hyphen, and needs at least 3 characters left.
                    Regex regex = new Regex("[^a-zA-Z0-9 -]");
                    string str = regex.Replace(AppHelpers.RemoveAccents(this.InputBox2.ValueText), string.Empty);
                    string str3 = this.InputBox2.ValueText;
                    if (str.Length >= 3)
                    {
                        str = str.Replace(" ", "");
                        // The folders of every matching id are loaded before the product panel is
                        // filtered by the search text without spaces.
                        List<int> list = this.ClientSource.Company.Items.FindInstitutionIds(null, str);
                        foreach (int num8 in list)
                        {
                            this.LoadFolderItems(num8);
                        }
                        string code = this.ActivePanel.Code;
                        this.OpenCategoryWithLabel(this.ProductButton.Code, "PROD::", str.Replace(" ", ""));
                        // A panel holding only one control counts as no match. The previous
                        // category is restored, a not-found message is shown, and the box is
                        // cleared; otherwise the original text stays for refining.
                        if (this.ActivePanel.Controls.Count == 1)
                        {
                            this.OpenCategoryByCode(code);
                            AppHelpers.ShowOrDeferMessage("El código " + str3 + " no fue encontrado", true);
                            str3 = "";
                        }
                    }
                    this.InputBox2.ValueText = str3;
                }
            }
        }

        private void OnNumericClick(object k, System.EventArgs n)
        {
            if (this.InputBox2.ValueText != "")
            {
                if (this.NumericMode)
                {
                    string str = this.InputBox2.ValueText;
                    // In numeric mode the typed text names a keypad button, "NumericBase" plus the
                    // text, with "." mapped to "Dot"; the box is cleared afterwards.
                    if (str == ".")
                    {
                        str = "Dot";
                    }
                    this.PressButtonByName("NumericBase" + str);
                    this.InputBox2.ValueText = "";
                }
            }
        }

        private void OnItemKeyDown(object k, KeyEventArgs n)
        {
            if (this.NumericMode)
            {
                if (n.KeyCode == Keys.Delete)
                {
                    this.AmountInput.ValueText = "";
                }
                if (n.KeyCode == Keys.Back)
                {
                    // Backspace on an empty amount does nothing, which avoids removing from an
                    // empty string.
                    if (this.AmountInput.ValueText == "")
                    {
                        return;
                    }
                    this.AmountInput.ValueText = this.AmountInput.ValueText.Remove(this.AmountInput.ValueText.Length - 1);
                }
            }
        }

        private void RefreshOrders(object k, System.EventArgs n)
        {
            // Nothing happens while busy, or when the active panel is still the previous panel.
            if (!this.IsBusy && (this.ActivePanel != this.PreviousPanel))
            {
                DataTable table;
                if (this.TryOpenConnection("actualizar pedidos"))
                {
                    if (MainForm.IsSettingEnabled("doPedidoSaint"))
                    {
                        table = OrderQueries.LoadDocumentList(this.Connection, AppHelpers.ScratchText, MainForm.IsSettingEnabled("doPedidoSaint"));
                    } else
                    {
                        table = OrderQueries.LoadDocumentList(this.Connection, AppHelpers.ScratchText, false);
                    }

                    // All 128 order slots are locked first. Each row then fills the next slot, and
                    // rows beyond 128 are dropped.
                    for (int num = 1; num <= 128; num++)
                    {
                        ProductTile fGrupoPedido = this.FindButton("PEDIDO::" + num);
                        fGrupoPedido.IsLocked = true;
                    }
                    int index = 0;
                    foreach (DataRow row in table.Rows)
                    {
                        bool flag = false;
                        index++;
                        if (index > 0x80)
                        {
                            break;
                        }
                        ProductTile gf = this.FindButton("PEDIDO::" + index);
                        ReferenceRequest cmb = (ReferenceRequest)gf.CurrentItem;
                        cmb.ReferenceCode = (row["Numero"].ToString());
                        // Shows the catalogued customer's name, the current customer's name when
                        // the code is unknown, or nothing when the code is empty.
                        string btn = AppHelpers.IsNullOrEmpty(row["CodClie"]) ? "" : (this.ClientCatalog.Customers.ContainsKey(row["CodClie"].ToString()) ? this.ClientCatalog.Customers[row["CodClie"].ToString()].Name : this.ClientSource.CurrentCustomer.Name);
                        gf.NameText = cmb.ReferenceCode + "\n" + btn;
                        // When called from the search box, orders whose customer name lacks the
                        // typed text stay locked. An exact order-number match opens that order at
                        // once and leaves.
                        if (k == this.InputBox2)
                        {
                            if ((btn.ToUpper().IndexOf(this.InputBox2.ValueText.ToUpper()) == -1))
                            {
                                flag = true;
                            }
                            if ((cmb.ReferenceCode ?? "") == this.InputBox2.ValueText)
                            {
                                this.OnOrderSelected(gf, null);
                                return;
                            }
                        }
                        // Orders already in the sale stay locked. Depending on the setting, they
                        // are matched by number string through HasAction or by integer through
                        // HasLineFor.
                        if (MainForm.IsSettingEnabled("doPedidoSaint"))
                        {
                            if (this.CurrentSale.HasAction(row["Numero"].ToString()))
                            {
                                flag = true;
                            }
                        }
                        else if (this.CurrentSale.HasLineFor(int.Parse(row["Numero"].ToString())))
                        {
                            flag = true;
                        }
                        if (!flag)
                        {
                            gf.IsLocked = false;
                        }
                    }
                    this.Connection.Close();
                    // index counts the rows read, so 0 means the list was empty.
                    if (index == 0)
                    {
                        AppHelpers.ShowOrDeferMessage("No hay pedidos disponibles", false);
                    }
                    else
                    {
                        this.OpenCategoryByCode(this.OrdersButton.Code);
                    }
                }
            }
        }

        private void OnRowSelectionChanged(object k, System.EventArgs n)
        {
            if (!this.IsBusy)
            {
                if (this.CanCancelItems)
                {
                    // With benefit credentials and a non-partial ComoId, the first selection asks
                    // to confirm a partial return. Switching ComoId to the partial value stops
                    // later selections from asking again.
                    if (BenefitsService.HasCredentials() && ((this.CurrentSale.ComoId != "") && (this.CurrentSale.ComoId != "COMOCANCEL_PARTIAL")))
                    {
                        if (!AppHelpers.ConfirmPrompt("realizar una devolución parcial"))
                        {
                            return;
                        }
                        this.CurrentSale.ComoId = "COMOCANCEL_PARTIAL";
                    }
                    // In multi-select each click toggles one row in ClearedRows. Every remembered
                    // row still in the grid (Index not -1) is then selected again, building a
                    // selection one click at a time.
                    if (((this.ItemsGrid.SelectedRows.Count == 1) && this.MultiSelect))
                    {
                        DataGridViewRow dataGridViewRow = this.ItemsGrid.SelectedRows[0];
                        if (this.ClearedRows.IndexOf(dataGridViewRow) >= 0)
                        {
                            this.ClearedRows.Remove(dataGridViewRow);
                            dataGridViewRow.Selected = false;
                        }
                        else
                        {
                            this.ClearedRows.Add(dataGridViewRow);
                        }

                        foreach (DataGridViewRow row in this.ClearedRows)
                        {
                            if (row.Index != -1)
                            {
                                row.Selected = true;
                            }
                        }
                    }
                    if (this.ItemsGrid.SelectedRows.Count == 1)
                    {
                        DataGridViewRow row2 = this.ItemsGrid.SelectedRows[0];
                        Documents.DocumentLine eFilaPedido = this.CurrentSale.Lines[row2.Index];
                        // UpdateActionButtons sees CellGrid.Enabled before the child-line check
                        // below, so Edit and Delete follow only the "ST_PAD" status, while the
                        // cell grid also turns off for child lines.
                        this.CellGrid.Enabled = eFilaPedido.ContextCode != "ST_PAD";
                        this.UpdateActionButtons(eFilaPedido);
                        this.CellGrid.Enabled = this.CellGrid.Enabled && (eFilaPedido.ParentLine == null);
                        if (this.CurrentSale.CodeType != "E")
                        {
                            this.DetailPanel.Visible = false;
                        }
                        else
                        {
                            this.CellGrid.ClearSelection();
                            this.CellGrid.Select();
                            if (this.CellsList.Count != 0)
                            {
                                // LineKind is 1-based, so kind 1 selects CellsList[0].
                                this.CellsList[eFilaPedido.LineKind - 1].Selected = true;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateActionButtons(Documents.DocumentLine k)
        {
            this.EditButton.Enabled = this.DeleteButton.Enabled = this.CellGrid.Enabled;
            // Unsaved "ST_NEW" lines show Cancel, and other lines show the action panel instead;
            // Confirm, when present, follows Cancel.
            this.ActionPanel.Visible = !(this.CancelButton.Visible = (k.ContextCode == "ST_NEW"));
            if (this.ConfirmButton != null)
            {
                this.ConfirmButton.Visible = this.CancelButton.Visible;
                if (this.OverlayPanel.Visible)
                {
                    this.OverlayPanel.BringToFront();
                }
                else
                {
                    this.FrontPanel.BringToFront();
                }
            }
        }

        private void OpenMainMenu(object k, System.EventArgs n)
        {
            AppHelpers.MinimizeAllWindows(this);
        }

        private void OnPayClick(object handler, System.EventArgs e)
        {
            if (this.IsBusy)
            {
                return;
            }
            // Ignored while busy or while an invoice is printing.
            if (Documents.InvoicePrinter.isPrinting)
            {
                return;
            }
            // CodeType "E" sales are completed directly without the payment panel, after being
            // made editable and the pending item repeated.
            if (this.CurrentSale.CodeType == "E")
            {
                this.CurrentSale.IsEditable = true;
                this.RepeatPendingItem();
                this.CompleteSale(false, -1, false);
            }
            else
            {
                if (!this.ConfirmPayment(true))
                {
                    return;
                }
                this.ShowPaymentPanel();
                this.PaymentStarted = true;
                this.ProceedToPayment();
                this.RefreshOrderTotals();
            }
        }

        private bool ConfirmPayment(bool k)
        {
            // Payment state is reset before each check. flag decides whether the StyleFive payment
            // button, and with useCarnet the carnet button, stay unlocked.
            this.ResetPaymentState();
            bool flag = true;
            if (this.CurrentSale.CodeType  == "B")
            {
                flag = false;
            }
            else if (this.CurrentSale.CurrentCustomer.Balance > 0)
            {
                if (k)
                {

                    // The only false result: an empty sale cannot be paid.
                    if (this.CurrentSale.Lines.Count == 0)
                    {
                        AppHelpers.ShowOrDeferMessage("El pedido está vacío. Por favor ingrese items para pagar", true);
                        return false;
                    }

                    if (AppHelpers.ConfirmQuestion("¿Desea cancelar esta operación con el abono de " + ReportService.FormatMoney(this.CurrentSale.CurrentCustomer.Balance) + "?", true))
                    {
                        this.AddPaymentLine(Documents.ItemStyle.StyleFive, "", this.CurrentSale.CurrentCustomer.Balance);
                        this.SaveSaleReference();
                        flag = false;
                    }
                }
            }
            this.FindButton(SalesScreen.PaymentKeyFor(Documents.ItemStyle.StyleFive)).IsLocked = !flag;
            if (MainForm.IsSettingEnabled("useCarnet"))
            {
                this.FindButton("ClienteActionCarnet").IsLocked = !flag;
            }
            return true;
        }

        private void OnRemoveItem(object k, System.EventArgs n)
        {
            // A null sender bypasses the printing check. Standard mode also requires
            // PermRemItemExe.
            if (k == null || !Documents.InvoicePrinter.isPrinting)
            {
                if (MainForm.IsStandardMode() && !this.PermissionChecker.HasAccess("PermRemItemExe"))
                {
                    return;
                }
                int k2 = -1;
                // Only a table-format sale with a seat passes its table id on; other sales pass
                // -1.
                bool flag = (this.CurrentSale.SeatIndex != -1) && (this.CurrentSale.Format == Evsalio.ZoneKind.Tables);
                if (flag)
                {
                    k2 = this.CurrentSale.TableId;
                }
                this.RemoveItemAt(k2);
            }
        }

        private void RemoveItemAt(int k)
        {
            // The series is read before ClearOrderState, and a new sale is then opened with that
            // series and the given table id.
            Documents.AliasEntry dgi = this.CurrentSale.Series;
            this.ClearOrderState(true, true);
            this.OpenSale(dgi, k, -1);
        }

        private void OnActionClick(object k, System.EventArgs n)
        {
            this.HideOrderPanel();
        }

        private bool SelectCurrentItem()
        {
            if (this.ItemsGrid.SelectedRows.Count == 0)
            {
                return false;
            }
            this.ItemEditor = new SalesScreen.ItemEditor2(this.ItemsGrid, this.CurrentSale);
            // Gift lines cannot be edited, so selecting one reports failure.
            if (this.ItemEditor.Line.BlockIfGift())
            {
                return false;
            }
            return true;
        }

        private void OnQuantityChange(object k, System.EventArgs n)
        {
            if (!this.IsBusy)
            {
                if (this.ItemsGrid.SelectedRows.Count != 0)
                {
                    if (this.ItemsGrid.SelectedRows.Count != 1)
                    {
                        AppHelpers.ShowOrDeferMessage("Solo se puede cambiar de la cantidad de un item a la vez", false);
                    }
                    else if (this.SelectCurrentItem())
                    {
                        Documents.DocumentLine eFilaPedido = this.ItemEditor.Line;
                        // A line without serials and with no quantity step pending gets numeric
                        // input mode 0. Otherwise the serial editor decides the quantity.
                        if ((eFilaPedido.Notes.Count == 0) && !this.QuantityPending)
                        {
                            if (this.DiscountPanel != null)
                            {
                                this.DiscountPanel.BringToFront();
                            }
                            this.SetInputMode(0, "Cantidad");
                        }
                        else
                        {
                            this.QuantityPending = false;
                            // The editor's limit is availability at the line's break index plus
                            // the line's current quantity.
                            SerialEditorForm.ShowEditor(eFilaPedido, eFilaPedido.ProductCode, eFilaPedido.Notes, this.CurrentSale.CodeType != "B", (int)(eFilaPedido.ProductData.ComputeAvailable(this.CurrentSale, eFilaPedido.SellsByUnit, out var flag3, eFilaPedido.BreakIndex) + eFilaPedido.Quantity));
                            if (eFilaPedido.Notes.Count == 0)
                            {
                                this.SelectRow(this.ItemEditor.RowIndex);
                            }
                            else
                            {
                                // A non-empty serial list sets the quantity through the normal
                                // amount-entry path, with the serial count as the typed amount.
                                this.QuantityIndex = 0;
                                this.AmountInput.ValueText = eFilaPedido.Notes.Count + "";
                                this.ConfirmAmountEntry(null, null);
                            }
                        }
                    }
                }
            }
        }

        private void OnEditPriceClick(object k, System.EventArgs n)
        {
            if (!this.IsBusy)
            {
                if (this.ItemsGrid.SelectedRows.Count != 0)
                {
                    // More than one selected row opens the multi-row tier panel; one row shows
                    // that line's own three tiers.
                    bool flag = this.ItemsGrid.SelectedRows.Count > 1;
                    if (this.SelectCustomer("PermEditPrice"))
                    {
                        this.HidePaymentPanel();
                        if (!flag)
                        {
                            this.SelectCurrentItem();
                            Documents.DocumentLine eFilaPedido = this.ItemEditor.Line;
                            if (!eFilaPedido.BlockIfGift())
                            {
                                for (int i = 1; i <= 3; i++)
                                {
                                    ProductTile gf = this.FindButton("ChangePrice" + i);
                                    // Each caption shows the tier number, the formatted tier price
                                    // and its F-key hint, matching the F1 to F3 handling in
                                    // OnKeyDown.
                                    gf.NameText = "Precio " + i + "\n" + ReportService.FormatMoney(eFilaPedido.PriceTiers[i]) + "\n\nF" + i;
                                }
                                this.OpenCategoryByCode(this.ChangePriceButtons.Code);
                            }
                        }
                        else
                        {
                            this.OpenCategoryByCode(this.ExtPriceButtons.Code);
                        }
                    }
                }
            }
        }

        private void OnCheckoutClick(object k, System.EventArgs n)
        {
            if (!this.IsBusy && (this.CurrentSale.Lines.Count != 0))
            {
                this.RefreshOrderTotals();
                this.ShowInvoiceChoices();
            }
        }

        private void ShowInvoiceChoices()
        {
            int num = 0;
            int num2 = 0;
            // The counts are indexed by state from 1 to 52, so the array needs at least 53
            // entries; states with no lines have their invoice button locked.
            int[] numArray = this.CurrentSale.CountLinesByState();
            for (int i = 1; i <= 0x34; i++)
            {
                ProductTile fFactura = this.FindButton("FACT::" + i);
                fFactura.IsLocked = numArray[i] == 0;
                if (numArray[i] != 0)
                {
                    num++;
                    num2 = i;
                }
            }
            // With exactly one non-empty state, e.g. only index 3, that invoice is reopened
            // directly and marked posted instead of showing the choice panel.
            if (num == 1)
            {
                this.ReopenInvoice(num2);
                this.CurrentSale.IsPosted = true;
            }
            else
            {
                this.OpenCategoryByCode(this.InvoiceButtons.Code);
            }
        }

        private void OnDeleteClick(object k, System.EventArgs n)
        {
            if (!this.IsBusy)
            {
                // Deleting from a sale with a non-partial ComoId switches it to a partial return
                // and tells the user.
                if (BenefitsService.HasCredentials() && ((this.CurrentSale.ComoId != "") && (this.CurrentSale.ComoId != "COMOCANCEL_PARTIAL")))
                {
                    this.CurrentSale.ComoId = "COMOCANCEL_PARTIAL";
                    AppHelpers.ShowOrDeferMessage("Se realizará una devolución parcial", true);
                }
                string str = "";
                this.RemovePending = false;
                if ((this.ItemsGrid.SelectedRows.Count != 0) || (k == null))
                {
                    // A call without a sender deletes the row at SelectedRowIndex and stops if
                    // that index is -1 or past the end.
                    if (this.SelectedRowIndex == -1 || this.SelectedRowIndex >= this.CurrentSale.Lines.Count)
                    {
                        if (k == null)
                        {
                            return;
                        }
                    }

                    List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();
                    if (k == null)
                    {
                        selectedRows.Add(this.ItemsGrid.Rows[this.SelectedRowIndex]);
                    }
                    else
                    {
                        foreach (DataGridViewRow dataGridViewRow in this.ItemsGrid.SelectedRows)
                        {
                            selectedRows.Add(dataGridViewRow);
                        }
                    }

                    // Loops over a snapshot, because rows of lines in the same linked group are
                    // appended to selectedRows while it is walked.
                    foreach (DataGridViewRow dataGridViewRow in selectedRows.ToArray())
                    {
                        Documents.DocumentLine eFilaPedido = this.CurrentSale.Lines[dataGridViewRow.Index];
                        if (eFilaPedido.RelatedLines != null)
                        {
                            foreach (Documents.DocumentLine @if in eFilaPedido.RelatedLines)
                            {
                                int num = this.CurrentSale.Lines.IndexOf(@if);
                                if (selectedRows.IndexOf(ItemsGrid.Rows[num]) < 0)
                                {
                                    selectedRows.Add(ItemsGrid.Rows[num]);
                                }
                            }
                        }
                    }

                    foreach (DataGridViewRow row2 in selectedRows)
                    {
                        if (row2.Index != -1)
                        {
                            Documents.DocumentLine eItemToRemove = this.CurrentSale.Lines[row2.Index];
                            if (!eItemToRemove.BlockIfGift())
                            {
                                // Permission is checked only when the line status differs from the
                                // previous line's, and only for user clicks. A denied check ends
                                // the handler, leaving lines already removed in this loop removed.
                                if (str != eItemToRemove.ContextCode)
                                {
                                    if (k != null)
                                    {
                                        if (MainForm.IsStandardMode())
                                        {
                                            if (!this.PermissionChecker.HasAccess("PermRemItemExe"))
                                            {
                                                return;
                                            }
                                        }
                                        else if ((eItemToRemove.ContextCode != "ST_NEW") && !this.PermissionChecker.HasAccess("PermRemItem"))
                                        {
                                            return;
                                        }
                                    }
                                }
                                str = eItemToRemove.ContextCode;
                                // Serials are released and the line is removed from Lines by the
                                // row's index before the grid row itself goes, keeping both lists
                                // aligned.
                                this.ClientSource.Company.Serials.Release(eItemToRemove, "", this.CurrentSale.CodeType == "B");
                                this.CurrentSale.Lines.RemoveAt(row2.Index);
                                // Saved top-level lines go to ArchivedLines; unsaved "ST_NEW"
                                // lines and child lines are simply dropped.
                                if ((eItemToRemove.ContextCode != "ST_NEW") && (eItemToRemove.ParentLine == null))
                                {
                                    this.CurrentSale.ArchivedLines.Add(eItemToRemove);
                                }
                                this.ItemsGrid.ClearSelection();
                                this.MultiSelectBox.Checked = false;
                                int index = row2.Index;
                                // The row above the deleted one is selected, so the selection does
                                // not vanish.
                                if (index > 0)
                                {
                                    ItemsGrid.Rows[index - 1].Selected = true;
                                }
                                this.ItemsGrid.Rows.Remove(row2);
                                if (eItemToRemove.ChildLines != null)
                                {
                                    bool pending = true;
                                    // Children are removed one at a time, restarting the
                                    // enumeration after each removal so RemoveItem can change
                                    // ChildLines during the loop.
                                    while (pending)
                                    {
                                        pending = false;
                                        foreach (Documents.DocumentLine @if in eItemToRemove.ChildLines)
                                        {
                                            this.RemoveItem(@if);
                                            pending = true;
                                            break;
                                        }
                                    }
                                }
                                // A child line is detached from its parent, whose options reopen.
                                // A top-level line reopens its product's folder through
                                // FolderNames.
                                if (eItemToRemove.ParentLine != null)
                                {
                                    eItemToRemove.ParentLine.ChildLines.Remove(eItemToRemove);
                                    this.ShowLineOptions(eItemToRemove.ParentLine, false, "", "");
                                }
                                else if (this.FolderNames.ContainsKey(eItemToRemove.ProductCode))
                                {
                                    string btn = this.FolderNames[eItemToRemove.ProductCode];
                                    this.OpenCategoryByCode(btn);
                                }
                                // Payment panel and totals are handled only for user clicks; views
                                // are refreshed in both cases.
                                if (k != null)
                                {
                                    this.HidePaymentPanel();
                                    this.RefreshOrderTotals();
                                }
                                this.RefreshViews(true, false);
                            }
                        }
                    }
                }
            }
        }

        private void OnClearClick(object k, System.EventArgs n)
        {
            this.AddSeatToGrid();
        }

        private void LoadArchivedInvoices(object k, System.EventArgs n)
        {
            if (!this.IsBusy && this.TryOpenConnection("actualizar pedidos"))
            {
                DataTable table = BraviroFileTable.SelectByOwner(this.Connection, AppHelpers.ScratchText);
                // 24 archive slots are locked first. More saved invoices than slots trigger a
                // warning, and the rest are left out.
                for (int num = 1; num <= 0x18; num++)
                {
                    ProductTile fGrupoPedido = this.FindButton("ARCHIVE::" + num);
                    fGrupoPedido.IsLocked = true;
                }
                int index = 0;
                foreach (DataRow row in table.Rows)
                {
                    index++;
                    if (index > 0x18)
                    {
                        AppHelpers.ShowOrDeferMessage("Ha guardado demasiadas facturas sin utilizar. No se mostrarán todas", true);
                        break;
                    }
                    ProductTile fGrupoPedido2 = this.FindButton("ARCHIVE::" + index);
                    LookupRequest gfCampoPedido = (LookupRequest)fGrupoPedido2.CurrentItem;
                    // The slot's request keeps NumeroD in SearchPhone and Name in SearchRuc. The
                    // caption uses Name, or NumeroD when Name is empty.
                    gfCampoPedido.SearchPhone = row["NumeroD"].ToString();
                    gfCampoPedido.SearchRuc = row["Name"].ToString();
                    fGrupoPedido2.IsLocked = false;
                    if (AppHelpers.IsNullOrEmpty(row["Name"]))
                    {
                        fGrupoPedido2.NameText = row["NumeroD"].ToString();
                    }
                    else
                    {
                        fGrupoPedido2.NameText = row["Name"].ToString();
                    }
                }
                this.Connection.Close();
                if (index == 0)
                {
                    AppHelpers.ShowOrDeferMessage("No hay facturas en espera", false);
                }
                else
                {
                    this.OpenCategoryByCode(this.ArchiveButtons.Code);
                }
            }
        }

        private void OnEditComandaClick(object k, System.EventArgs n)
        {
            if (!this.IsBusy && (this.ItemsGrid.SelectedRows.Count != 0))
            {
                // Only a single selected row can have its components edited.
                if (this.ItemsGrid.SelectedRows.Count != 1)
                {
                    AppHelpers.ShowOrDeferMessage("Solo se puede editar la comanda de un item a la vez", false);
                }
                else
                {
                    DataGridViewRow dataGridViewRow = this.ItemsGrid.SelectedRows[0];
                    Documents.DocumentLine eFilaPedido = this.CurrentSale.Lines[dataGridViewRow.Index];
                    // Components are edited in place through ref, and the row's description is
                    // rebuilt from them afterwards.
                    CommentEditForm.ShowComments(ref eFilaPedido.Components);
                    OrderGridRows.FillDescription(dataGridViewRow, eFilaPedido);
                }
            }
        }
    }
}
