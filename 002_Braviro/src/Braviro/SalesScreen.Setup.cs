/*
 * Sets up the sales screen and routes each sale through it. Startup loads configuration, license
 * state, the database schema, the service objects and the button grid, then shows the form
 * modally. OpenSale keeps calling InitializeOrder until it gets a result other than Retry, then
 * sends the sale to payment or back to the main menu. The promo and COMO panels are built as menus
 * of tiles whose keys carry a "PROMO::" or "COMO::" prefix, which the handlers strip to find a
 * record or an index. Button positions are read from and written to a text file using divider
 * strings, and right-clicks with the edit toggle on move buttons by swapping grid positions,
 * sharing selectedButton, ActivePanel and ExcludedCodes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cynero;
using Documents;
using FenviNia;

namespace Braviro
{
   internal partial class SalesScreen : ClientGridForm
   {
      /// <summary>
      /// Marks the screen busy, refreshes views, then loops on InitializeOrder. A Closed result
      /// returns and leaves the overlay as it is. Cancelled hides the overlay and returns. Retry
      /// hides the overlay, clears the direct-payment flag and tries again. Any other result leaves
      /// the loop and continues below.
      /// </summary>
      private void OpenSale(AliasEntry entry, int column, int row)
      {
         this.IsBusy = true;
         // True only when both coordinates are given, so (-1, 3) gives false. A retry clears it,
         // so a second attempt never jumps straight to payment.
         bool flag = column != -1 && row != -1;
         this.RefreshViews(true, true);
         while (true)
         {
            this.ShowNotice();
            Direction result = this.InitializeOrder(entry, column, row);
            if (result == Direction.Closed)
            {
               return;
            }
            if (result == Direction.Cancelled)
            {
               this.HideOverlay();
               return;
            }
            if (result != Direction.Retry)
            {
               break;
            }
            this.HideOverlay();
            flag = false;
         }
         // Totals are recalculated after a successful initialization, before the next screen is
         // chosen from the sale's state.
         this.RefreshOrderTotals();
         // The sale goes straight to payment when it was opened with coordinates or its CodeType
         // is "B". Item cancelling is disabled and the returned flag is cleared before the payment
         // panel opens.
         if (flag || this.CurrentSale.CodeType == "B")
         {
            this.CanCancelItems = false;
            this.CurrentSale.IsReturned = false;
            this.ShowPaymentPanel();
            this.PaymentStarted = true;
            this.ProceedToPayment();
         }
         else if (this.CurrentSale.Series != this.defaultSource)
         {
            // Reached only when the seller differs from defaultSource. A null SeatNames list or a
            // non-empty one returns to the main menu, and an empty non-null list stays on the
            // current screen.
            if (this.CurrentSale.SeatNames == null)
            {
               this.ReturnToMainMenu();
            }
            else if (this.CurrentSale.SeatNames.Count != 0)
            {
               this.ReturnToMainMenu();
            }
         }
         // Every path that gets past the loop hides the overlay here, including the one that has
         // already started payment.
         this.HideOverlay();
         // A non-zero Format shows the payment panel and the invoice choices, whichever branch ran
         // above.
         if (this.CurrentSale.Format != 0)
         {
            this.ShowPaymentPanel();
            this.ShowInvoiceChoices();
         }
      }

      /// <summary>
      /// BringToFront is needed so the overlay covers sibling controls that sit above it in
      /// z-order; setting Visible alone would leave it underneath them.
      /// </summary>
      private void ShowOverlay()
      {
         this.overlayPanel.Visible = true;
         this.overlayPanel.BringToFront();
      }

      private void HideOverlay()
      {
         this.overlayPanel.Visible = false;
      }

      /// <summary>
      /// Sends a fixed pair of strings through SendToSerialPort, opens the seller category and
      /// raises the discount panel. OpenSale calls it at the start of each initialization attempt.
      /// </summary>
      private void ShowNotice()
      {
         SalesScreen.SendToSerialPort("ESTE MENSAJE", "DEMOICONKULO");
         this.OpenCategoryByCode(this.SellerButton.Code);
         this.DiscountPanel.BringToFront();
      }

      /// <summary>
      /// Returns whatever PermissionChecker.GetAccess gives for the permission. SelectCustomer
      /// treats a null result as a refusal.
      /// </summary>
      private AliasEntry FindUser(string permission)
      {
         return this.PermissionChecker.GetAccess(permission);
      }

      /// <summary>
      /// On a granted permission, copies the State of the matching BraviroUser into DiscountAmount
      /// and returns true. On null it returns false and leaves DiscountAmount unchanged.
      /// </summary>
      private bool SelectCustomer(string permission)
      {
         AliasEntry entry = this.FindUser(permission);
         if (entry == null)
         {
            return false;
         }
         this.DiscountAmount = BraviroUser.FindUser(entry.Key, false).State;
         return true;
      }

      /// <summary>
      /// Puts a back button first, then adds one product tile per valid promo code, keyed "PROMO::"
      /// plus the code. Clicks go to ApplyPromo and PaintPromoPrice fills in the price later. The
      /// menu is registered under the promo panel's code.
      /// </summary>
      private void BuildPromoPanel()
      {
         List<string> list = this.promoService.GetValidItems(null);
         MenuItem menu = new MenuItem();
         this.AddButtonEntryFlagged(menu, "PROMO::PromoBack", "VOLVER", new EventHandler(this.OnRefreshRequested), ButtonKind.Back, true);
         foreach (string text in list)
         {
            // Set inside the loop, so it becomes true only when at least one valid promo exists.
            this.stateFlag = true;
            CreateFromDescriptor(ButtonSpec.Create(menu, "PROMO::" + text, text, new EventHandler(this.ApplyPromo), ButtonKind.Product).SetPaintHandler(new PaintEventHandler(this.PaintPromoPrice)));
         }
         this.AddEntries(this.promoPanel.Code, menu);
      }

      /// <summary>
      /// Creates a fixed set of 20 empty slots keyed "COMO::0" to "COMO::19" between the
      /// back/redeem buttons and the continue button. RefreshComoButtons labels the slots later, so
      /// only the first 20 notes can be shown or removed from this panel.
      /// </summary>
      private void BuildComoPanel()
      {
         MenuItem menu = new MenuItem();
         this.AddButtonEntryFlagged(menu, "COMO::ComoBack", "VOLVER", new EventHandler(this.OnRefreshRequested), ButtonKind.Back, true);
         this.AddButtonEntry(menu, "COMO::RedeemComo", "REDIMIR", new EventHandler(this.HandleLookupClient), ButtonKind.Action);
         for (int i = 0; i < 20; i++)
         {
            CreateFromDescriptor(ButtonSpec.Create(menu, "COMO::" + i, "", new EventHandler(this.RedeemComoEntry), ButtonKind.Product));
         }
         this.AddButtonEntry(menu, "COMO::RedeemContinue", "CONTINUAR", new EventHandler(this.RedeemContinue), ButtonKind.Action);
         this.AddEntries(this.comoPanel.Code, menu);
      }

      /// <summary>
      /// Recomputes the adjustment with redemption on, which marks the customer terms valid and
      /// adds the member discount, then moves on to payment.
      /// </summary>
      private void RedeemContinue(object sender, EventArgs e)
      {
         this.UpdateTotals(true);
         this.ProceedToPayment();
      }

      /// <summary>
      /// PendingAdjustment is the member discount (only when redeem is true) plus the redeemed
      /// benefits, each computed from its own fresh snapshot. For example, redeem false with
      /// benefits of 3 gives 3. With redeem true, CurrentCustomer must be non-null.
      /// </summary>
      internal void UpdateTotals(bool redeem)
      {
         if (redeem)
         {
            this.CurrentSale.CurrentCustomer.CustomerTerms.IsValid = true;
         }
         // Both snapshots are built after IsValid is set, so both calculations see the validated
         // terms.
         this.CurrentSale.PendingAdjustment = (redeem ? BenefitsService.GetMemberDiscount(this.CurrentSale.BuildSnapshot(false)) : 0m) + BenefitsService.RedeemBenefits(this.CurrentSale.BuildSnapshot(false));
      }

      /// <summary>
      /// Parses the tile key's suffix as a note index, so "COMO::2" gives 2. Every line in that
      /// note's group is removed through RemoveItem, then the note itself is removed. Totals are
      /// then recomputed without redemption and the slot buttons are refreshed. Tiles past
      /// Notes.Count are locked, which keeps the index in range.
      /// </summary>
      private void RedeemComoEntry(object sender, EventArgs e)
      {
         ProductTile tile = (ProductTile)sender;
         int index = int.Parse(tile.Unit.Replace("COMO::", ""));
         AliasGroup group = this.CurrentSale.Notes[index];
         foreach (DocumentLine line in group.Entries)
         {
            this.RemoveItem(line);
         }
         // Removing the note shifts every later note down one index. The RefreshComoButtons call
         // below relabels the tiles to match.
         this.CurrentSale.Notes.RemoveAt(index);
         this.UpdateTotals(false);
         this.RefreshComoButtons();
         this.RefreshOrderTotals();
      }

      /// <summary>
      /// Clears Gift before the delete runs, then selects the line's row. IndexOf gives -1 when the
      /// line is not in Lines.
      /// </summary>
      private void RemoveItem(DocumentLine line)
      {
         line.Gift = null;
         this.SelectRow(this.CurrentSale.Lines.IndexOf(line));
      }

      /// <summary>
      /// Sets SelectedRowIndex and clears the grid's visual selection, then calls the delete
      /// handler directly with null sender and args.
      /// </summary>
      private void SelectRow(int index)
      {
         this.SelectedRowIndex = index;
         this.ItemsGrid.ClearSelection();
         this.OnDeleteClick(null, null);
      }

      /// <summary>
      /// Takes the promo code from the tile key. The item record's Value is split on ";CODE;;" into
      /// entries, and the PERCENT record supplies the discount. If the note taken from the tile's
      /// text is not an active discount, a message is shown and nothing is added. Otherwise
      /// ManualDiscount and a new LinkedItems list serve as context while each listed product is
      /// added.
      /// </summary>
      private void ApplyPromo(object sender, EventArgs e)
      {
         ProductTile tile = (ProductTile)sender;
         InfoRecord record = this.promoService.FindValidItem(tile.Unit.Replace("PROMO::", ""));
         InfoRecord record2 = this.promoService.FindOrAdd("PERCENT", tile.Unit.Replace("PROMO::", ""));
         string[] array = AppHelpers.SplitNonEmpty(record.Value, ";CODE;;");
         this.ExtraNote = tile.ExisValue;
         if (!this.promoService.IsDiscountActive(this.ExtraNote))
         {
            AppHelpers.ShowOrDeferMessage("", true);
            return;
         }
         // decimal.Parse throws FormatException when the stored PERCENT value is not numeric.
         // Parsing follows the invariant culture set in InitializeScreen.
         this.ManualDiscount = decimal.Parse(record2.Value);
         this.LinkedItems = new List<DocumentLine>();
         foreach (string text in array)
         {
            // IndexOf returning 0 means the entry starts with "ITEM::". "ITEM::A1" looks up
            // product A1, other entries are ignored, and codes that resolve to null are skipped
            // without a message.
            if (text.IndexOf("ITEM::") == 0)
            {
               InvoiceLine line = this.ClientSource.Company.Items.GetProduct(text.Replace("ITEM::", ""), true);
               if (line != null)
               {
                  this.AddProduct(line);
               }
            }
         }
         // Clearing the promo context after the loop keeps its discount and links off products
         // added later.
         this.ExtraNote = "";
         this.LinkedItems = null;
         this.ManualDiscount = 0m;
      }

      private void ShowPromoPanel(object sender, EventArgs e)
      {
         this.OpenCategoryByCode(this.promoPanel.Code);
      }

      private void ShowComoPanel(object sender, EventArgs e)
      {
         this.RefreshComoButtons();
         this.OpenCategoryByCode(this.comoPanel.Code);
      }

      /// <summary>
      /// For all 20 slots, a slot with a matching note gets "REMOVER " plus the note's AliasItem
      /// and is unlocked, and the rest are locked. With 3 notes, slots 0 to 2 are usable and 3 to
      /// 19 are locked. The panel is then redrawn.
      /// </summary>
      private void RefreshComoButtons()
      {
         for (int i = 0; i < 20; i++)
         {
            ProductTile tile = this.FindButton("COMO::" + i);
            if (i < this.CurrentSale.Notes.Count)
            {
               tile.NameText = "REMOVER " + this.CurrentSale.Notes[i].AliasItem;
               tile.IsLocked = false;
            }
            else
            {
               tile.IsLocked = true;
            }
         }
         this.ShowCategoryWithRefresh(this.comoPanel, "", false, "");
      }

      /// <summary>
      /// Works out the promo's price once per tile. A non-empty PriceText returns at once, and
      /// PriceText is always set at the end, so later paints reuse it. An invalid item shows its
      /// message only on the first paint. Each valid item adds its price minus the rounded percent.
      /// </summary>
      private void PaintPromoPrice(object sender, PaintEventArgs e)
      {
         ProductTile tile = (ProductTile)sender;
         if (tile.PriceText != "")
         {
            return;
         }
         InfoRecord record = this.promoService.FindValidItem(tile.Unit.Replace("PROMO::", ""));
         InfoRecord record2 = this.promoService.FindOrAdd("PERCENT", tile.Unit.Replace("PROMO::", ""));
         string[] array = AppHelpers.SplitNonEmpty(record.Value, ";CODE;;");
         decimal percent = decimal.Parse(record2.Value);
         decimal total = 0m;
         foreach (string text in array)
         {
            if (text.IndexOf("ITEM::") == 0)
            {
               InvoiceLine line = this.ClientSource.Company.Items.GetProduct(text.Replace("ITEM::", ""), true);
               if (line == null)
               {
                  AppHelpers.ShowOrDeferMessage("La promo " + tile.Unit.Replace("PROMO::", "") + " contiene ítems inválidos", true);
               }
               else
               {
                  // Rounds each item's discount to 2 decimals before summing. Math.Round on
                  // decimal rounds midpoints to even, so 2.345 becomes 2.34. Example: price 10.00
                  // at 15 percent adds 10.00 - 1.50 = 8.50.
                  total += line.CurrentPrice - Math.Round(line.CurrentPrice * percent / 100m, 2);
               }
            }
         }
         tile.PriceText = Iris.CurrencyRates.mainSymbol + " " + Iris.ReportService.FormatMoney(total);
         // Fits the label into 9 characters. A longer text first loses its last two characters. If
         // it is still too long, only the second space-separated part is kept. For a 12-character
         // text, the first step leaves 10 characters, so the second step keeps the amount without
         // the currency symbol.
         if (tile.PriceText.Length > 9)
         {
            tile.PriceText = tile.PriceText.Substring(0, tile.PriceText.Length - 2);
         }
         if (tile.PriceText.Length > 9)
         {
            string[] array2 = AppHelpers.SplitNonEmpty(tile.PriceText, " ");
            if (array2.Length > 1)
            {
               tile.PriceText = array2[1];
            }
         }
      }

      /// <summary>
      /// The invariant culture is set first so every later parse uses it. The connection is closed
      /// whether LoadSession succeeds or fails, and on failure the form is never shown. The
      /// optional features depend on settings, and the modal show comes last, blocking until the
      /// form closes.
      /// </summary>
      internal void InitializeScreen()
      {
         AppHelpers.SetInvariantCulture();
         InvoicePrinter.isPrinting = false;
         this.InputBox2.GetValueBox().KeyUp += new KeyEventHandler(this.OnItemKeyDown);
         this.InputBox2.GetValueBox().TextChanged += new EventHandler(this.OnNumericClick);
         this.companyLabel.Text = Norletia.TaxLabelSets.TaxRateNames.GetLabel() + ":";
         Polimnia.LanguageSelector.ApplyLanguage(this.Controls, true);
         if (!this.LoadSession())
         {
            this.Connection.Close();
            return;
         }
         this.Connection.Close();
         if (Norletia.MainForm.IsSettingEnabled("useCWEB"))
         {
            SalesScreen.OpenComandaWeb();
         }
         // The message appears only when the port fails to open while configLoaded is set. With
         // that flag off, a failed open passes silently.
         if (!WeightSelectForm.OpenPort() && WeightSelectForm.configLoaded)
         {
            AppHelpers.ShowOrDeferMessage("", true);
         }
         this.refreshTimer.Enabled = false;
         this.LoadSessionDates();
         if (Norletia.MainForm.IsSettingEnabled("useUrania"))
         {
            SalesScreen.LaunchUrania();
         }
         if (Norletia.MainForm.IsSettingEnabled("useSecondWindow"))
         {
            this.ShowSecondWindow();
         }
         AppHelpers.ShowFormModal(this);
      }

      private void LoadSessionDates()
      {
         this.clickTimes = Norletia.MainForm.ParseScheduleTimes();
      }

      /// <summary>
      /// Uses the second screen when there are two or more, otherwise the first. A chosen screen
      /// narrower than 900 pixels opens CustomerDisplayForm2 on an STA thread, and anything wider
      /// opens CustomerDisplayForm. For example, an 800-pixel-wide screen gets
      /// CustomerDisplayForm2.
      /// </summary>
      private void ShowSecondWindow()
      {
         int num = 0;
         if (Screen.AllScreens.Length >= 2)
         {
            num = 1;
         }
         int width = Screen.AllScreens[num].Bounds.Width;
         if (width < 900)
         {
            CustomerDisplayForm2.OpenOnStaThread(this);
            return;
         }
         CustomerDisplayForm.OpenOnThread(this);
      }

      /// <summary>
      /// Returns false when printer validation fails, when the license result is empty, when
      /// single-user mode has no config user or no cashier shift, or when fast-food mode has a
      /// blank useVend. It returns true only after the screen is built. The service objects are
      /// created before BuildScreen because its menus, such as the promo panel, use them.
      /// </summary>
      private bool LoadSession()
      {
         Evsalio.TableMapForm.TableZones.Clear();
         Iris.CurrencyRates.LoadRates();
         Norletia.MainForm.WriteConfigValue(AppHelpers.PrimaryCode);
         Norletia.MainForm.ReadConfigValue(Norletia.MainForm.PrinterNameKey);
         if (!Norletia.MainForm.ValidateInvoicePrinter())
         {
            return false;
         }
         // For these two countries the amount and count columns show no decimals. N0 renders
         // 1234.4 as 1,234.
         if (Norletia.Country.GetCurrentCountry() == Norletia.Country.Venezuela || Norletia.Country.GetCurrentCountry() == Norletia.Country.DominicanRepublic)
         {
            this.amountColumn.DefaultCellStyle.Format = "N0";
            this.countColumn.DefaultCellStyle.Format = "N0";
         }
         // The special code is generated once as 36 random letters and stored. Each start reads it
         // back and passes it through ValidateLicense. An empty result in ScratchText stops
         // startup further down.
         if (Norletia.MainForm.ReadConfigValue("specialCode") == "")
         {
            Norletia.MainForm.WriteConfigPair("specialCode", AppHelpers.RandomLetters(36));
         }
         AppHelpers.ScratchText = Norletia.MainForm.ReadConfigValue("specialCode");
         AppHelpers.ScratchText = Norletia.MainForm.ValidateLicense(AppHelpers.ScratchText);
         // The configured value must be in yyyy-MM-dd form, or ParseExact throws FormatException.
         // Days counts whole days remaining, truncated, so 10 days and 20 hours gives 10.
         string text = Norletia.MainForm.GetConfigPath();
         DateTime dateTime = DateTime.ParseExact(text, "yyyy-MM-dd", null);
         int days = dateTime.Subtract(DateTime.Now).Days;
         // Each warning appears once, recorded by its config marker. The first test covers every
         // value under 15, so the 5-day branch runs only once the 15-day marker exists. With days
         // = 3, the first start shows the 15-day warning and the next start shows the 5-day one.
         if (days < 15 && Norletia.MainForm.ReadConfigValue("15EXP") != "15EXP")
         {
            AppHelpers.ShowOrDeferMessage("", false);
            Norletia.MainForm.WriteConfigPair("15EXP", "15EXP");
         }
         else if (days < 5 && Norletia.MainForm.ReadConfigValue("5EXP") != "5EXP")
         {
            AppHelpers.ShowOrDeferMessage("", false);
            Norletia.MainForm.WriteConfigPair("5EXP", "5EXP");
         }
         // The schema is brought up to date before any service object is created or reference data
         // is loaded.
         this.EnsureSchema(this.Connection);
         Norletia.MainForm.ActivateLicense(AppHelpers.PrimaryCode);
         this.posTerminal = new CatalogLoader();
         this.PriceResolverInstance = new DiscountObject();
         this.promoService = new PromoObject();
         this.pronstaItems = new PronstaObject();
         this.adicGroups = new AdicGroupObject();
         OrderDocument.SharedPrinter = new PlatoObject();
         this.comboMembers = new ComboMembers();
         this.comboDetails = new ComboDetails();
         Evsalio.ZoneRestStore zoneStore = new Evsalio.ZoneRestStore();
         List<InfoRecord> list = zoneStore.Find("ZONE_REST_OBJECT", "ZONE_REST_X", "");
         // The map is cleared first, so after a reload it holds only the stored zone records, each
         // category mapped to its integer value.
         this.PriceIndexByName.Clear();
         foreach (InfoRecord record in list)
         {
            this.PriceIndexByName.Add(record.Category, record.ValueAsInt());
         }
         if (AppHelpers.ScratchText == "")
         {
            AppHelpers.ShowOrDeferMessage("", true);
            return false;
         }
         BraviroUser.LoadUsers(this.Connection);
         // In single-user mode, the configuring user must hold PermCanConfig and must open or
         // reuse a cashier shift. In fast-food mode, useVend must be non-blank, and it becomes
         // both the terminal and altSource.
         if (Norletia.MainForm.IsSingleUserMode())
         {
            string text2 = this.GetConfigUser();
            if (text2 == "")
            {
               return false;
            }
            if (!this.OpenCashierShift(text2))
            {
               return false;
            }
         }
         else if (Norletia.MainForm.IsFastFoodMode())
         {
            string text3 = Norletia.MainForm.ReadConfigValue("useVend");
            if (text3.Trim() != "")
            {
               this.ClientSource.Terminal = (this.altSource = new AliasEntry(this.ClientSource, text3));
            }
            else
            {
               AppHelpers.ShowOrDeferMessage("", true);
               return false;
            }
         }
         Norletia.MainForm.ReadConfigValue("useEsta");
         // The form is resized first, and then every ItemPanel instance is scaled by the same
         // deltas, which ScaleToScreen computes.
         this.ScaleToScreen();
         foreach (ItemPanel panel in ItemPanel.Instances)
         {
            this.ScaleControl(panel);
         }
         this.InitializeGrid(this.numericBaseCategory, this.toolbarPanel, new EventHandler(this.HandleBack), new MouseEventHandler(this.HandleButtonRightClick));
         this.BuildScreen();
         // Translations is filled by BuildSellerPanel inside BuildScreen, so this lookup must come
         // after it. The Dictionary indexer throws KeyNotFoundException when useVend is not an
         // active seller code.
         string text4 = Norletia.MainForm.ReadConfigValue("useVend");
         this.defaultSource = new AliasEntry(text4, this.ClientSource.Translations[text4]);
         PendingQueryCache.LoadCache();
         this.LoadRestaurantMap();
         // Turns off header-click sorting on every grid column, so rows stay in the order the
         // sale's lines are shown.
         foreach (object obj in this.ItemsGrid.Columns)
         {
            DataGridViewColumn dataGridViewColumn = (DataGridViewColumn)obj;
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
         }
         this.AmountInput.AddTextChangedHandler(new EventHandler(this.RefreshPaymentButton));
         return true;
      }

      /// <summary>
      /// Acts only while the keypad with the exact-payment button is showing. The dollar button
      /// reads "TOTALIZAR" once the payment covers the total, and "OK" before that.
      /// </summary>
      private void RefreshPaymentButton(object sender, EventArgs e)
      {
         if (this.HasPaymentButton())
         {
            this.FindControl("NumericBaseDollar", false).NameText = ((!this.IsPaymentCovered()) ? "OK" : "TOTALIZAR");
         }
      }

      /// <summary>
      /// InsertCardPoints runs on every start. The rest runs only when the stored BraviroCreateProc
      /// marker differs from the value written at the end, so it runs once per marker value. The
      /// ADD of BraviroSeat, BraviroMesa and BraviroItemState as smaller columns must come before
      /// the ALTER COLUMN statements that widen them to varchar(24).
      /// </summary>
      private void EnsureSchema(System.Data.Common.DbConnection connection)
      {
         BenefitsService.InsertCardPoints(connection);
         if (Norletia.MainForm.ReadConfigValue("BraviroCreateProc") != "TCT_1.5.68.b9")
         {
            Norletia.MainForm.EnsureDatabaseSchema(connection);
            LogSchema.EnsureSchema(this.Connection);
            OrderStore.CreateTable(this.Connection);
            CancelledFactLog.CreateTable(this.Connection);
            CashDrawerData.CreateTable(this.Connection);
            CancelledItemsTable.EnsureTable(this.Connection);
            BraviroFileTable.CreateTable(connection);
            ClientBalance.CreateBalanceTable(connection);
            AppHelpers.TryExecute(this.Connection, "CREATE UNIQUE INDEX  [ESSERVINDEX]  ON [dbo].[SAITEMFAC] ([CodItem] ASC, [EsServ] ASC, [NumeroD] ASC, [TipoFac] ASC, [NroLinea] ASC, [NroLineaC] ASC)");
            AppHelpers.TryExecute(this.Connection, "CREATE TABLE dbo.SAPRINTED_CYNERO (NroUnico varchar(10) PRIMARY KEY )");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SACLIE ADD DirDomicilio varchar(480)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SACLIE ADD CarnetDescuento smallint NOT NULL DEFAULT 0;");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAFACT ADD CancelTips decimal(28,4)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAFACT ADD ComoID varchar(120)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAFACT ADD BraviroDocID varchar(16);");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAFACT ADD BraviroUsaCarnet smallint NOT NULL DEFAULT 0;");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroSeat varchar(10)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroComment varchar(60)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroMesa varchar(10)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroItemState varchar(10)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroItemCState varchar(24)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroCPrinter varchar(480);");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroUUID varchar(36);");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD BraviroDocID varchar(16);");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD PriceO decimal(28, 4)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ADD MtoTax decimal(28, 4)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ALTER COLUMN BraviroSeat varchar(24)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ALTER COLUMN BraviroMesa varchar(24)");
            AppHelpers.TryExecute(this.Connection, "ALTER TABLE dbo.SAITEMFAC ALTER COLUMN BraviroItemState varchar(24)");
            Norletia.MainForm.WriteConfigPair("BraviroCreateProc", "TCT_1.5.68.b9");
         }
      }

      /// <summary>
      /// A blank user returns true without touching the drawer. If the station's open shift belongs
      /// to this user and they choose to reuse it, the method returns true. Any other open shift,
      /// or a declined reuse, shows a message and returns false. With no open shift, the user
      /// confirms and enters an opening fund, and then the drawer is opened.
      /// </summary>
      private bool OpenCashierShift(string user)
      {
         string text = Norletia.MainForm.ReadConfigValue("useEsta");
         if (user != "")
         {
            string text2 = CashDrawerData.GetOpenCashier(this.Connection, text);
            bool flag = text2 != "";
            bool flag2 = text2 == user;
            if (!flag || !flag2 || !AppHelpers.ConfirmQuestion("Usted ya tiene un turno abierto bajo este nombre. ¿Desea usarlo?", true))
            {
               if (flag)
               {
                  // The name stays empty when the user is not in VendorNames. If the user is known
                  // but the open shift's owner is not, an inactive-owner error is shown instead.
                  string text3 = "";
                  if (BraviroUser.VendorNames.ContainsKey(user))
                  {
                     if (!BraviroUser.VendorNames.ContainsKey(text2))
                     {
                        AppHelpers.ShowOrDeferMessage("Ocurrio un problema al abrir el último cierre de caja.\n El usuario " + text2 + " " + text3 + " no está activo", true);
                        return false;
                     }
                     text3 = BraviroUser.VendorNames[text2];
                  }
                  AppHelpers.ShowOrDeferMessage("Por favor cierre el turno anterior. \n" + text3, true);
                  return false;
               }
               if (!AppHelpers.ConfirmPrompt("iniciar un nuevo turno"))
               {
                  return false;
               }
               decimal num;
               // Empty input cancels and returns false. Text that does not parse shows a message
               // and asks again, so the loop ends only on a valid decimal or a cancel.
               while (true)
               {
                  string text4 = Eco.InputBoxForm.ShowNumericInput("Fondo de caja", 9, true, "");
                  if (text4 == "")
                  {
                     return false;
                  }
                  if (decimal.TryParse(text4, out num))
                  {
                     break;
                  }
                  AppHelpers.ShowOrDeferMessage("", true);
               }
               CashDrawerData.OpenDrawer(this.Connection, user, text, num);
            }
         }
         return true;
      }

      /// <summary>
      /// Needs PermCanConfig. On success it sets both the terminal and bigSource to the entry and
      /// returns its key. Otherwise it returns an empty string, which LoadSession treats as
      /// failure.
      /// </summary>
      private string GetConfigUser()
      {
         AliasEntry entry = this.PermissionChecker.GetAccess("PermCanConfig");
         if (entry == null)
         {
            return "";
         }
         this.ClientSource.Terminal = (this.bigSource = entry);
         return entry.Key;
      }

      /// <summary>
      /// Keeps only REST_TYPE records whose value equals RestTableName. For each one, the
      /// REST_INDEX integer and REST_SUBMAP value under the same category are added to TableZones,
      /// which LoadSession cleared at its start.
      /// </summary>
      private void LoadRestaurantMap()
      {
         Evsalio.RestStore store = new Evsalio.RestStore();
         List<InfoRecord> list = store.Find("REST_OBJECT", "REST_TYPE", "");
         foreach (InfoRecord record in list)
         {
            if (record.Value == SalesScreen.RestTableName)
            {
               Evsalio.TableMapForm.TableZones.Add(store.FindOrAdd("REST_INDEX", record.Category).ValueAsInt(), store.FindOrAdd("REST_SUBMAP", record.Category).Value);
            }
         }
      }

      /// <summary>
      /// The layout is built for 1024x768, and the deltas are the screen size minus those values. A
      /// 1366x768 screen gives +342 width and 0 height. Stretching panels grow by the deltas, lower
      /// panels move down, and right-edge buttons shift right. Smaller screens give negative deltas
      /// that shrink and move controls the other way.
      /// </summary>
      private void ScaleToScreen()
      {
         this.Width = Screen.PrimaryScreen.Bounds.Width;
         this.Height = Screen.PrimaryScreen.Bounds.Height;
         this.auxIndex1 = this.Width - 1024;
         this.auxIndex2 = this.Height - 768;
         this.CategoryPanel.Width += this.auxIndex1;
         this.CategoryPanel.Height += this.auxIndex2;
         this.topPanel.Height += this.auxIndex2;
         this.ItemsGrid.Height += this.auxIndex2;
         this.totalsPanel.Top += this.auxIndex2;
         this.DiscountPanel.Height += this.auxIndex2;
         this.numericPadPanel.Height += this.auxIndex2;
         this.summaryPanel.Top += this.auxIndex2;
         this.footerPanel.Top += this.auxIndex2;
         // The chained assignment moves statusPicture down by the height delta and gives
         // logoPicture the same Top.
         this.logoPicture.Top = this.statusPicture.Top = this.statusPicture.Top + this.auxIndex2;
         this.minimizeButton.Left += this.auxIndex1;
         this.scrollUpButton.Left += this.auxIndex1;
         this.exitButton.Left += this.auxIndex1;
         this.scrollDownButton.Left += this.auxIndex1;
      }

      private void ScaleControl(ItemPanel panel)
      {
         panel.Width += this.auxIndex1;
         panel.Height += this.auxIndex2;
      }

      /// <summary>
      /// The file has two sections split by DataButtonDivider, and the second is read
      /// unconditionally, so the divider must be present. The first section holds hidden codes
      /// separated by DataHiddenButtonDivider. The second holds entries separated by
      /// DataFixedButtonDivider, each a key and x, y, z split by DataXyzDivider. A missing or empty
      /// file leaves both collections cleared.
      /// </summary>
      private void LoadButtonLayout()
      {
         string text = Path.Combine("Info", "BraviroButton.info");
         SavedPositions.Clear();
         AllButtons.Clear();
         if (File.Exists(text))
         {
            string text2 = File.ReadAllText(text);
            if (text2 == "")
            {
               return;
            }
            string[] separator = new string[]
            {
               this.DataButtonDivider
            };
            string[] array = text2.Split(separator, StringSplitOptions.None);
            string text3 = array[0];
            string text4 = array[1];
            separator[0] = this.DataHiddenButtonDivider;
            this.ExcludedCodes.AddRange(text3.Split(separator, StringSplitOptions.RemoveEmptyEntries));
            separator[0] = this.DataFixedButtonDivider;
            List<string> list = new List<string>();
            list.AddRange(text4.Split(separator, StringSplitOptions.RemoveEmptyEntries));
            foreach (string text5 in list)
            {
               // Hidden codes get no saved position. A coordinate that does not parse stays 0, and
               // only the first entry for a key is kept.
               if (this.ExcludedCodes.IndexOf(text5) < 0)
               {
                  separator[0] = this.DataXyzDivider;
                  string[] array2 = text5.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                  buttonAxis buttonAxis = default(buttonAxis);
                  int.TryParse(array2[1], out buttonAxis.AxisX);
                  int.TryParse(array2[2], out buttonAxis.AxisY);
                  int.TryParse(array2[3], out buttonAxis.AxisZ);
                  if (!SavedPositions.ContainsKey(array2[0]))
                  {
                     SavedPositions.Add(array2[0], buttonAxis);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Writes the format LoadButtonLayout reads back. Each hidden code is followed by the hidden
      /// divider, then comes the section divider, then each position as its key and coordinates.
      /// For example, "PROD::7" at (2,1,0) adds the key, then 2, 1 and 0, each preceded by
      /// DataXyzDivider, and then DataFixedButtonDivider.
      /// </summary>
      private void SaveButtonLayout()
      {
         string text = "";
         foreach (string text2 in this.ExcludedCodes)
         {
            text = text + text2 + this.DataHiddenButtonDivider;
         }
         text += this.DataButtonDivider;
         string text3 = this.DataXyzDivider;
         foreach (KeyValuePair<string, buttonAxis> keyValuePair in SavedPositions)
         {
            string[] contents = new string[]
            {
               text,
               keyValuePair.Key,
               text3,
               keyValuePair.Value.AxisX.ToString(),
               text3,
               keyValuePair.Value.AxisY.ToString(),
               text3,
               keyValuePair.Value.AxisZ.ToString(),
               this.DataFixedButtonDivider
            };
            text = string.Concat(contents);
         }
         File.WriteAllText("Info\\BraviroButton.info", text);
      }

      /// <summary>
      /// Gives a linear slot number ordered by level, then row, then column. With 5 columns and 4
      /// rows, level 1, row 2, column 3 gives 1*20 + 2*5 + 3 = 33.
      /// </summary>
      private int GetButtonIndex(ProductTile tile)
      {
         return tile.Level * (ColumnCount * RowCount) + tile.PosY * ColumnCount + tile.PosX;
      }

      /// <summary>
      /// Registers tile at the target's coordinates. When the target is highlighted, it is pushed
      /// to an adjacent slot, forward or backward depending on whether selectedButton lies after
      /// the target in linear order. The recursion shifts each displaced button along until the
      /// chain meets an empty slot, the moving tile or selectedButton. The last target then takes
      /// tile's position, or selectedButton's when the chain ended there.
      /// </summary>
      private void MoveButton(ProductTile tile, ProductTile target)
      {
         RegisterButtonPosition(tile, target.PosX, target.PosY, target.Level, true);
         if (target.IsHighlighted)
         {
            ProductTile next = this.FindAdjacentButton(target.PosX, target.PosY, target.Level, this.GetButtonIndex(this.selectedButton) > this.GetButtonIndex(target));
            if (next != null && next != tile && next != this.selectedButton)
            {
               this.MoveButton(target, next);
               return;
            }
            if (next == this.selectedButton)
            {
               tile = this.selectedButton;
            }
            RegisterButtonPosition(target, tile.PosX, tile.PosY, tile.Level, true);
         }
      }

      /// <summary>
      /// Forward tries the slot to the right, then the first slot of the next row, then the first
      /// slot of the next level. Backward tries left, then the last column of the previous row,
      /// then the last slot of the previous level. It returns null when none exists.
      /// </summary>
      private ProductTile FindAdjacentButton(int x, int y, int level, bool forward)
      {
         ProductTile tile;
         if (forward)
         {
            tile = this.FindButtonAt(x + 1, y, level);
            if (tile == null)
            {
               tile = this.FindButtonAt(0, y + 1, level);
            }
            if (tile == null)
            {
               tile = this.FindButtonAt(0, 0, level + 1);
            }
         }
         else
         {
            tile = this.FindButtonAt(x - 1, y, level);
            if (tile == null)
            {
               tile = this.FindButtonAt(ColumnCount - 1, y - 1, level);
            }
            if (tile == null)
            {
               tile = this.FindButtonAt(ColumnCount - 1, RowCount - 1, level - 1);
            }
         }
         return tile;
      }

      private ProductTile FindButtonAt(int x, int y, int level)
      {
         foreach (ProductTile tile in VisibleButtons)
         {
            // Only buttons whose PriceValue equals the active panel's code can match, so the
            // search covers the active panel alone.
            if (tile.PriceValue == this.ActivePanel.Code && tile.PosX == x && tile.PosY == y && tile.Level == level)
            {
               return tile;
            }
         }
         return null;
      }

      /// <summary>
      /// Reference tables load first and the saved layout next, so every menu built afterwards can
      /// use SavedPositions. BuildSellerPanel fills the Translations that LoadSession reads once
      /// this returns.
      /// </summary>
      private void BuildScreen()
      {
         this.ClientSource.LoadReferenceTables(this.Connection);
         this.LoadButtonLayout();
         this.BuildPaymentMenus();
         this.BuildPromoPanel();
         this.BuildComoPanel();
         this.InitializeDataSource();
         this.BuildSellerPanel();
         this.BuildServerMenu();
         this.BuildPackButtons();
         this.BuildAdditionsMenu();
         this.BuildComboMenu();
         this.BuildModeMenu();
         this.BuildTaxMenu();
         this.ShowTableMap();
         this.BuildSeatMenu();
         this.BuildCurrencyPanel();
         this.ShowProductSearch();
         this.BuildInvoiceMenu();
         this.BuildCardMenus();
         this.BuildArchiveMenu();
         this.BuildOrderMenu();
         this.BuildPriceButtons();
      }

      private ProductTile FindProductButton(string code)
      {
         return this.FindButton("PROD::" + code);
      }

      private ProductTile FindButton(string key)
      {
         if (ButtonsByKey.ContainsKey(key))
         {
            return ButtonsByKey[key];
         }
         return null;
      }

      private ProductTile FindButtonByText(string text)
      {
         foreach (ProductTile tile in GetRegisteredButtons())
         {
            if (tile.ExisValue == text)
            {
               return tile;
            }
         }
         return null;
      }

      private bool PressButton(string key, bool byText)
      {
         ProductTile tile = this.FindControl(key, byText);
         if (tile == null)
         {
            return false;
         }
         tile.RaiseClick();
         return true;
      }

      /// <summary>
      /// Exactly one of the two sentinel strings is replaced by the key, so a tile matches on Unit
      /// when byText is false and on ExisValue when it is true. An empty active panel is redrawn
      /// first so its tiles exist. Controls with the Text role are skipped, and so are tiles with a
      /// null Unit, even when matching by text.
      /// </summary>
      private ProductTile FindControl(string key, bool byText)
      {
         string text = "####INVALID####";
         string text2 = "####INVALID####";
         if (!byText)
         {
            text = key;
         }
         else
         {
            text2 = key;
         }
         if (this.ActivePanel.Controls.Count == 0)
         {
            this.ShowCategoryWithRefresh(this.ActivePanel, "", false, "");
         }
         foreach (object obj in this.ActivePanel.Controls)
         {
            Control control = (Control)obj;
            if (control.AccessibleRole != AccessibleRole.Text)
            {
               ProductTile tile = (ProductTile)control;
               if (tile.Unit != null && (tile.Unit == text || tile.ExisValue == text2))
               {
                  return tile;
               }
            }
         }
         return null;
      }

      private bool PressButtonByName(string key)
      {
         return this.PressButton(key, false);
      }

      /// <summary>
      /// Does nothing on the numeric keypad category. With QuantityIndex 7 and an open sale, it
      /// removes the StyleFour payment entry, refreshes totals, resets the index to -1 and returns
      /// to payment. Any other case hides the order panel.
      /// </summary>
      private void HandleBack(object sender, EventArgs e)
      {
         if (this.ActivePanel != this.numericBaseCategory)
         {
            if (this.QuantityIndex == 7 && this.CurrentSale != null)
            {
               this.RemovePaymentEntry(ItemStyle.StyleFour, "");
               this.RefreshTotals2();
               this.RefreshOrderTotals();
               this.QuantityIndex = -1;
               this.InputBox2.BringToFront();
               this.ProceedToPayment();
               return;
            }
            this.HideOrderPanel();
         }
      }

      /// <summary>
      /// Unchecking clears the button selection. Checking without PermEditPrice turns the toggle
      /// back off.
      /// </summary>
      private void ValidateEditPrice(object sender, EventArgs e)
      {
         if (!this.editPriceToggle.Checked)
         {
            this.ClearSelection();
            return;
         }
         if (!this.PermissionChecker.HasAccess("PermEditPrice"))
         {
            this.editPriceToggle.Checked = false;
         }
      }

      private void OnMultiSelectChanged(object sender, EventArgs e)
      {
         if (this.multiSelectToggle.Checked && !this.PermissionChecker.HasAccess("PermEditPrice"))
         {
            this.multiSelectToggle.Checked = false;
         }
      }

      /// <summary>
      /// Uses editPriceToggle.Enabled as a step marker. The first right-click selects the tile and
      /// disables the toggle. The second moves the selected tile onto the clicked one if it is a
      /// different tile, redraws the panel, re-enables the toggle and clears the selection, so
      /// clicking the same tile twice just cancels. With multi-select on and edit off, the clicked
      /// tile's key is hidden and the panel is redrawn.
      /// </summary>
      private void HandleButtonRightClick(object sender, MouseEventArgs e)
      {
         if (e.Button == MouseButtons.Right)
         {
            ProductTile tile = (ProductTile)sender;
            if (this.editPriceToggle.Checked && this.editPriceToggle.Enabled)
            {
               this.SelectButton(tile);
               this.editPriceToggle.Enabled = false;
               return;
            }
            if (this.editPriceToggle.Checked && !this.editPriceToggle.Enabled)
            {
               if (this.selectedButton != tile)
               {
                  this.MoveButton(this.selectedButton, tile);
                  this.ShowCategoryWithRefresh(this.ActivePanel, "", false, "");
               }
               this.editPriceToggle.Enabled = true;
               this.ClearSelection();
               return;
            }
            if (this.multiSelectToggle.Checked)
            {
               this.ExcludedCodes.Add(tile.Unit);
               this.ShowCategoryWithRefresh(this.ActivePanel, "", false, "");
               this.itemModeToggle.Checked = false;
            }
         }
      }

      /// <summary>
      /// The previous selection's color is restored first, so only one tile is highlighted. The
      /// tile's own color is saved in ButtonColor so ClearSelection can restore it.
      /// </summary>
      private void SelectButton(ProductTile tile)
      {
         this.ClearSelection();
         this.selectedButton = tile;
         this.ButtonColor = this.selectedButton.BackColor;
         this.selectedButton.BackColor = Color.LightGoldenrodYellow;
      }

      private void ClearSelection()
      {
         if (this.selectedButton != null)
         {
            this.selectedButton.BackColor = this.ButtonColor;
            this.selectedButton = null;
         }
      }

      /// <summary>
      /// The local currency comes first with rate 1 and index -1, followed by one tile per
      /// configured rate. Each tile carries its rate object for SelectCurrency. hasCardOption is
      /// true only when at least one rate exists.
      /// </summary>
      private void BuildCurrencyPanel()
      {
         MenuItem menu = new MenuItem();
         this.hasCardOption = (Iris.CurrencyRates.rates.Count > 0);
         this.AddButtonEntryWithSource(menu, "CURRENCY::LOCAL", Iris.CurrencyRates.mainSymbol, new Iris.CurrencyRate(Iris.CurrencyRates.mainSymbol, "", 1m, -1), new EventHandler(this.SelectCurrency), ButtonKind.Standard);
         foreach (Iris.CurrencyRate rate in Iris.CurrencyRates.rates)
         {
            this.AddButtonEntryWithSource(menu, "CURRENCY::" + rate.Symbol, rate.Code ?? "", rate, new EventHandler(this.SelectCurrency), ButtonKind.Standard);
         }
         this.AddEntries(this.accountCategory.Code, menu);
      }

      /// <summary>
      /// The selected rate index comes from the tile's rate, so choosing local currency stores -1.
      /// </summary>
      internal void SelectCurrency(object sender, EventArgs e)
      {
         ProductTile tile = (ProductTile)sender;
         this.currency = (Iris.CurrencyRate)tile.CurrentItem;
         Iris.CurrencyRates.selectedRate = this.currency.Index;
         this.RefreshTotals();
         this.ShowBillButtons();
      }

      /// <summary>
      /// Queries the active sellers and rebuilds Translations from scratch. Each seller gets a tile
      /// labeled with the name, a blank line and the code. bigSource and altSource reload their
      /// aliases only after the new Translations is complete.
      /// </summary>
      private MenuItem BuildSellerPanel()
      {
         DataTable data = AppHelpers.GetDataTable(this.Connection, "SELECT s.CodVend as Code, s.Descrip as Name FROM SAVEND s WITH (NOLOCK) WHERE Activo = 1");
         this.ClientSource.Translations = new Dictionary<string, string>();
         MenuItem menu = new MenuItem();
         foreach (object obj in data.Rows)
         {
            DataRow dataRow = (DataRow)obj;
            string text = dataRow["Code"].ToString();
            string text2 = dataRow["Name"].ToString();
            this.ClientSource.Translations.Add(text, text2);
            this.AddButtonEntry(menu, "SELLER::" + text, text2 + "\n\n" + text, new EventHandler(this.SelectSeller), ButtonKind.Standard);
         }
         this.AddEntries(this.SellerButton.Code, menu);
         if (this.bigSource != null)
         {
            this.bigSource.LoadAlias();
         }
         if (this.altSource != null)
         {
            this.altSource.LoadAlias();
         }
         return menu;
      }

      /// <summary>
      /// Replaces the sale's Series with a new entry for the seller code taken from the tile key,
      /// then shows client info and returns to the main menu.
      /// </summary>
      private void SelectSeller(object sender, EventArgs e)
      {
         ProductTile tile = (ProductTile)sender;
         string text = tile.Unit.Replace("SELLER::", "");
         this.CurrentSale.Series = new AliasEntry(this.ClientSource, text);
         this.ShowClientInfo();
         this.ReturnToMainMenu();
      }

      /// <summary>
      /// Digits 1 to 9 take column (i-1)%3 and row (i-1)/3+1, so 5 lands at column 1, row 2 and 7
      /// at column 0, row 3. The dot and zero sit at (0,4) and (1,4), and row 0 holds the cancel
      /// and exact-payment buttons.
      /// </summary>
      private void BuildKeypad()
      {
         MenuItem menu = new MenuItem();
         for (int i = 1; i <= 9; i++)
         {
            CreateButtonEntry(menu, "NumericBase" + i, i.ToString(), "", "", null, new EventHandler(this.KeypadDigit), null, ButtonKind.Standard, (i - 1) % 3, (i - 1) / 3 + 1, null);
         }
         CreateButtonEntry(menu, "NumericBaseDot", ".", "", "", null, new EventHandler(this.KeypadDigit), null, ButtonKind.Standard, 0, 4, null);
         CreateButtonEntry(menu, "NumericBase0", "0", "", "", null, new EventHandler(this.KeypadDigit), null, ButtonKind.Standard, 1, 4, null);
         this.AddButtonEntry(menu, "NumericBaseErase", "BORRAR", new EventHandler(this.ClearAmountField), ButtonKind.Back);
         CreateButtonEntry(menu, "NumericBaseCancel", "VOLVER", "", "", null, new EventHandler(this.DispatchByMode), null, ButtonKind.Back, 0, 0, DorriNix.ResourcesBraviro.UI_ButtonBigArrow);
         this.AddButtonEntry(menu, "NumericBaseDollar", "$", new EventHandler(this.ConfirmAmountEntry), ButtonKind.Action);
         this.AddButtonEntry(menu, "NumericBasePercent", "%", new EventHandler(this.ConfirmAmountEntry), ButtonKind.Action);
         CreateButtonEntry(menu, "NumericInsertPayment", "PAGO EXACTO", "", "", null, new EventHandler(this.ConfirmAndApply), null, ButtonKind.Action, 1, 0, null);
         this.AddButtonEntry(menu, "Numeric5Bill", Iris.CurrencyRates.mainSymbol + " 5.00", new EventHandler(this.AddCategoryAmount), ButtonKind.Product);
         this.AddButtonEntry(menu, "Numeric10Bill", Iris.CurrencyRates.mainSymbol + " 10.00", new EventHandler(this.AddCategoryAmount), ButtonKind.Product);
         this.AddButtonEntry(menu, "Numeric20Bill", Iris.CurrencyRates.mainSymbol + " 20.00", new EventHandler(this.AddCategoryAmount), ButtonKind.Product);
         this.AddButtonEntry(menu, "Numeric50Bill", Iris.CurrencyRates.mainSymbol + " 50.00", new EventHandler(this.AddCategoryAmount), ButtonKind.Product);
         this.AddButtonEntry(menu, "Numeric100Bill", Iris.CurrencyRates.mainSymbol + " 100.00", new EventHandler(this.AddCategoryAmount), ButtonKind.Product);
         this.AddEntries(this.numericBaseCategory.Code, menu);
      }

      /// <summary>
      /// After a discount, the field is cleared before the first new digit so entry starts fresh.
      /// Each press then appends the tile's text.
      /// </summary>
      private void KeypadDigit(object sender, EventArgs e)
      {
         ProductTile tile = (ProductTile)sender;
         if (this.DiscountApplied)
         {
            this.AmountInput.ValueText = "";
            this.DiscountApplied = false;
         }
         this.AmountInput.ValueText += tile.ExisValue;
      }

      /// <summary>
      /// FindControl searches only the active panel, so this is true only while a panel holding the
      /// exact-payment button is active.
      /// </summary>
      private bool HasPaymentButton()
      {
         ProductTile tile = this.FindControl("NumericInsertPayment", false);
         return tile != null;
      }
   }
}
