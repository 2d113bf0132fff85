/*
 * Builds the touch-screen button menus of the sales screen and handles their clicks. It covers
 * archive and order slots, seats, product folders, option groups, servers, invoices, cards and
 * recharges, and keeps the order view and action buttons in step with the sale. Each builder fills
 * a MenuItem with entries whose codes follow a "PREFIX::value" pattern and registers it under a
 * panel code with AddEntries; each click handler casts the sender to ProductTile and recovers the
 * value from its Unit, NameText or CurrentItem. State is shared through CurrentSale, ClientSource
 * and Connection. Most paths end in RefreshOrderTotals, which rebuilds the order rows (applying
 * quantity promotions) before recalculating, and in LayoutActionButtons, which decides which
 * action buttons show. Line options run from ShowLineOptions, which builds an ItemCursor of the
 * groups still open, through ShowSelectionGroup and CONTINUAR clicks until the cursor is
 * exhausted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Documents;
using Norletia;
using FenviNia;
using Polimnia;
using Iris;
using Evsalio;
using System.ServiceProcess;
using AxWMPLib;
using HWND = System.IntPtr;

namespace Braviro
{
    internal partial class SalesScreen : ClientGridForm
    {
        #region Folders

        /// <summary>
        /// Builds 24 numbered archive slots, "ARCHIVE::1" to "ARCHIVE::24", plus a VOLVER entry,
        /// under ArchiveButtons.Code. Each slot carries its own LookupRequest as source item,
        /// created with an empty SearchPhone; OnArchiveSelected reads that object back from
        /// CurrentItem, so whatever SearchPhone holds at click time decides which stored document
        /// the slot loads.
        /// </summary>
        private void BuildArchiveMenu()
        {
            MenuItem oHoldButtonDefinition = new MenuItem();

            for (int i = 1; i <= 24; i++)
            {
                LookupRequest oOfferItemUserControl = new LookupRequest();
                oOfferItemUserControl.SearchPhone = "";
                AddButtonEntryWithSource(oHoldButtonDefinition, "ARCHIVE::" + i, "" + i, oOfferItemUserControl, OnArchiveSelected, ButtonKind.Yellow);
            }

            AddButtonEntryFlagged(oHoldButtonDefinition, "ARCHIVE::ArchiveBack", "VOLVER", OnRefreshRequested, ButtonKind.ReturnButton, true);
            AddEntries(ArchiveButtons.Code, oHoldButtonDefinition);
        }
        /// <summary>
        /// Same pattern as BuildArchiveMenu with 128 slots, "PEDIDO::1" to "PEDIDO::128", each
        /// holding a ReferenceRequest whose ReferenceCode OnOrderSelected passes to AddOrderByCode.
        /// </summary>
        private void BuildOrderMenu()
        {
            MenuItem oHoldButtonDefinition = new MenuItem();
            for (int i = 1; i <= 128; i++)
            {
                ReferenceRequest oOfferItemUserControl = new ReferenceRequest();
                oOfferItemUserControl.ReferenceCode = "";
                AddButtonEntryWithSource(oHoldButtonDefinition, "PEDIDO::" + i, "" + i, oOfferItemUserControl, OnOrderSelected, ButtonKind.Yellow);
            }
            AddButtonEntryFlagged(oHoldButtonDefinition, "PEDIDO::PedidoBack", "VOLVER", OnRefreshRequested, ButtonKind.ReturnButton, true);
            AddEntries(OrdersButton.Code, oHoldButtonDefinition);
        }
        /// <summary>
        /// Loads the document numbered by the slot's SearchPhone and, only if loading returns a
        /// document, replaces the current sale with it. CreateDocument is called while CurrentSale
        /// still exists because it reads CurrentSale.Series; ClearOrderState then sets CurrentSale
        /// to null, so the assignment below must come before RefreshOrderTotals or anything else
        /// reads the sale.
        /// </summary>
        private void OnArchiveSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            LookupRequest oOfferItemUserControl = (LookupRequest)nuButton.CurrentItem;
            OrderDocument oHoldModel = OrderDocument.CreateDocument(null, ClientSource, CurrentSale.Series, oOfferItemUserControl.SearchPhone, "G");
            if (oHoldModel != null)
            {
                ClearOrderState(false, true);
                // The archive row is deleted only when the connection opens, and the connection is
                // closed right after. If opening fails, TryOpenConnection reports the error, the
                // row stays, and the loaded sale is still installed.
                if (this.TryOpenConnection("")) { BraviroFileTable.DeleteByNumber(Connection, oOfferItemUserControl.SearchPhone); Connection.Close(); }
                CurrentSale = oHoldModel;
                // The slot's SearchRuc is kept on the restored sale as its remarks.
                CurrentSale.Remarks = oOfferItemUserControl.SearchRuc;
                RefreshOrderTotals();
                ReturnToMainMenu();
                HideOverlay();
            }
        }
        /// <summary>
        /// Forwards the ReferenceCode of the clicked slot; the label number itself is not used.
        /// </summary>
        private void OnOrderSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            ReferenceRequest oOfferItemUserControl = (ReferenceRequest)nuButton.CurrentItem;
            string numeroPedido = oOfferItemUserControl.ReferenceCode;
            AddOrderByCode(numeroPedido);
        }
        /// <summary>
        /// Adds an order to the current sale unless HasAction reports that number as already there,
        /// in which case a message is shown and nothing changes. The doPedidoSaint setting picks
        /// the loader: with it, PendingReset is raised and CreateDocument merges into CurrentSale
        /// using the code as text. Without it, LoadOrder needs a number, and int.Parse throws
        /// FormatException for a code that is not an integer.
        /// </summary>
        private void AddOrderByCode(string numeroPedido)
        {
            if (CurrentSale.HasAction(numeroPedido))
            {
                AppHelpers.ShowOrDeferMessage("Pedido ya agregado", true);
                return;
            }
            if (MainForm.IsSettingEnabled("doPedidoSaint"))
            {
                CurrentSale.PendingReset = true;
                OrderDocument.CreateDocument(CurrentSale, ClientSource, CurrentSale.Series, numeroPedido);
            }
            else
            {
                DocumentFactory.LoadOrder(CurrentSale, ClientSource, CurrentSale.Series, int.Parse(numeroPedido), -1, null);
            }
            // The title is refreshed with setButton true, so RefreshOrderTotals also runs and the
            // new lines appear before the menu closes.
            RefreshOrderTitle(true);
            ReturnToMainMenu();
        }

        /// <summary>
        /// Offers seat counts 1 to 52 as plain item buttons under PreviousPanel.Code;
        /// OnSeatSelected parses the number from the button text.
        /// </summary>
        private void BuildSeatMenu()
        {
            MenuItem oHoldButtonDefinition = new MenuItem();
            for (int n = 1; n <= 52; n++)
            {
                AddButtonEntry(oHoldButtonDefinition, "SEAT::" + n, "" + n, OnSeatSelected, ButtonKind.Item);
            }
            AddEntries(PreviousPanel.Code, oHoldButtonDefinition);
        }
        /// <summary>
        /// Seeds the sale's seat list only when it is still empty: the first seat is "SSO" and each
        /// further seat "SSE", so choosing 3 gives [SSO, SSE, SSE]. When seats already exist, the
        /// choice is ignored and the menu simply closes.
        /// </summary>
        private void OnSeatSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            int numSeats = int.Parse(nuButton.NameText);
            if (CurrentSale.SeatNames.Count == 0)
            {
                CurrentSale.SeatNames.Add("SSO");
                for (int i = 2; i <= numSeats; i++)
                {
                    CurrentSale.SeatNames.Add("SSE");
                }
                RenderSeatGrid();
            }
            ReturnToMainMenu();
        }
        /// <summary>
        /// Redraws the seat grid from scratch, rebuilding CellsList in seat order. The layout
        /// follows the seat count: up to 4 seats gives 4 columns by 1 row, 5 to 8 gives 4 by 2, 9
        /// to 12 gives 4 by 3, and more than 12 gives 13 by 4, which has room for 52 cells.
        /// </summary>
        private void RenderSeatGrid()
        {
            // On the first render, a cell from row 0 is captured as editingCell. It stays as the
            // template that every column below is built from on this and later renders, and the
            // default style is set once here.
            if (editingCell == null)
            {
                CellGrid.Rows.Add(1);
                editingCell = CellGrid.Rows[0].Cells[0];
                CellGrid.DefaultCellStyle.ForeColor = Color.Black;
                CellGrid.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            CellGrid.Rows.Clear();
            CellGrid.Columns.Clear();
            CellsList.Clear();
            int nColumns = 4;
            int nRows = 1;
            if (CurrentSale.SeatNames.Count > 12)
            {
                nColumns = 13;
                nRows = 4;
            }
            else if (CurrentSale.SeatNames.Count > 8)
            {
                nColumns = 4;
                nRows = 3;
            }
            else if (CurrentSale.SeatNames.Count > 4)
            {
                nColumns = 4;
                nRows = 2;
            }
            // Integer division sizes the font as 40, 20, 13 or 10 points for 1 to 4 rows. Row
            // height and column width split the grid's current size evenly.
            CellGrid.DefaultCellStyle.Font = new Font(CellGrid.DefaultCellStyle.Font.FontFamily, 40 / nRows);
            CellGrid.RowTemplate.Height = CellGrid.Height / nRows;
            for (int col = 1; col <= nColumns; col++)
            {
                DataGridViewColumn seatColumn = new DataGridViewColumn(editingCell);
                seatColumn.Width = CellGrid.Width / nColumns;
                CellGrid.Columns.Add(seatColumn);
            }
            CellGrid.Rows.Add(nRows);
            // Seats are placed in seat-number order, so CellsList[k] is always the cell of seat
            // k+1.
            for (int seatNumber = 1; seatNumber <= CurrentSale.SeatNames.Count; seatNumber++)
            {
                FillSeatCell(seatNumber, nRows);
            }
        }
        /// <summary>
        /// Appends one "SSE" seat, re-renders, and selects the new seat's cell. It returns false
        /// without changes when one more seat would reach ShadeColors.Length, because FillSeatCell
        /// colours seat n with ShadeColors[n] and index 0 is never used. With 10 colours, seats can
        /// grow to 9; at 9 the check 10 &gt;= 10 refuses.
        /// </summary>
        private bool AddSeatToGrid()
        {
            if (CurrentSale.SeatNames.Count + 1 >= ColorPalette.ShadeColors.Length)
            {
                return false;
            }
            CurrentSale.SeatNames.Add("SSE");
            RenderSeatGrid();
            // The last entry of CellsList is the newest seat because FillSeatCell appends in seat
            // order.
            CellsList[CurrentSale.SeatNames.Count - 1].Selected = true;
            return true;
        }
        /// <summary>
        /// Places seats down each column and then across: row = (n-1) % nRows and col = (n-1) /
        /// nRows. With 2 rows, seat 5 goes to row 0, column 2. The cell shows the seat number on
        /// that seat's shade colour.
        /// </summary>
        private void FillSeatCell(int seatNro, int nRows)
        {
            int row = (seatNro - 1) % nRows;
            int col = (seatNro - 1) / nRows;
            DataGridViewCell cell = CellGrid.Rows[row].Cells[col];
            cell.Value = seatNro;
            cell.Style.BackColor = ColorPalette.ShadeColors[seatNro];
            CellsList.Add(cell);
        }
        /// <summary>
        /// Creates one "ADD::name" panel per valid side-group name, titled with the group's
        /// CONTORNO value, a colon and the name, and holding only a CONTINUAR button wired to
        /// OnContinueClicked. The item buttons are not added here; PopulateMenuGroup fills them the
        /// first time the panel is shown.
        /// </summary>
        private void BuildAdditionsMenu()
        {
            System.Collections.Generic.List<string> contornos = adicGroups.GetValidItems(null);
            ItemPanel oMenuPanel;
            MenuItem oHoldButtonDefinition;
            foreach (string n in contornos)
            {
                oMenuPanel = CreatePanel("ADD::" + n, adicGroups.FindOrAdd("CONTORNO", n).Value + ": " + n, true);
                oHoldButtonDefinition = new MenuItem();
                CreateButtonEntry(oHoldButtonDefinition, "AdditionsContinue::" + n, "CONTINUAR", "", "", null, OnContinueClicked, null, ButtonKind.Yellow, 0, 0, null);
                AddEntries(oMenuPanel.Code, oHoldButtonDefinition);
            }
        }
        /// <summary>
        /// Same as BuildAdditionsMenu for combos: panels are coded "COMBO::name", titled with the
        /// second part of the name, and filled lazily by PopulateMenuGroup.
        /// </summary>
        private void BuildComboMenu()
        {
            System.Collections.Generic.List<string> combos = comboDetails.GetValidItems(null);
            ItemPanel oMenuPanel;
            MenuItem oHoldButtonDefinition;
            foreach (string n in combos)
            {
                oMenuPanel = CreatePanel("COMBO::" + n, ItemSelectionBase.SecondPart(n), true);
                oHoldButtonDefinition = new MenuItem();
                CreateButtonEntry(oHoldButtonDefinition, "ComboContinue::" + n, "CONTINUAR", "", "", null, OnContinueClicked, null, ButtonKind.Yellow, 0, 0, null);
                AddEntries(oMenuPanel.Code, oHoldButtonDefinition);
            }
        }
        /// <summary>
        /// Fills a side or combo panel with product buttons once. A null Children list means not
        /// yet filled; after the first call the list exists, even when empty, so the work is never
        /// repeated. Combo panels take their item codes from comboDetails. Other panels take the
        /// Category of every ADICITEMOBJ record whose VALUE equals the group name.
        /// </summary>
        private void PopulateMenuGroup(ItemPanel oMenuPanel)
        {
            if (oMenuPanel.Children == null)
            {
                oMenuPanel.Children = new List<ProductTile>();
                string name = oMenuPanel.Code.Replace("COMBO::", "").Replace("ADD::", "");
                List<string> list = null;
                if (oMenuPanel.Code.IndexOf("COMBO::") == 0)
                {
                    list = comboDetails.GetItemCodes(name);
                }
                else
                {
                    list = new List<string>();
                    List<InfoRecord> values = adicGroups.Find("ADICITEMOBJ", "VALUE", "", name);
                    foreach (InfoRecord nuCfgTypeCache in values)
                    {
                        list.Add(nuCfgTypeCache.Category);
                    }
                }
                foreach (string itemNroList in list)
                {
                    // Codes may carry an "ITEM::" prefix, which is removed before lookup.
                    string itemNro = itemNroList.Replace("ITEM::", "");
                    // The product's folder is loaded first because product buttons exist only
                    // after BuildFolderMenu has run for their folder. Without this step,
                    // FindProductButton would return null for items in folders never opened, and
                    // those items would silently be left out of the panel.
                    InvoiceLine oReplace = ClientSource.Company.Items.GetProduct(itemNro, true);
                    if (oReplace != null)
                    {
                        ApplyFolderItem(oReplace);
                    }
                    ProductTile itemButton = FindProductButton(itemNro);
                    if (itemButton != null)
                    {
                        oMenuPanel.Children.Add(itemButton);
                    }
                }
            }
        }
        /// <summary>
        /// Makes sure the item's folder panel, and with it the item's button, has been built.
        /// </summary>
        private void ApplyFolderItem(InvoiceLine folderItem)
        {
            LoadFolderItems(folderItem.FolderId);
        }
        /// <summary>
        /// Creates the item source for the company from the connection, the useUbic setting and the
        /// current price level, then builds the root folder panel. Every folder and option method
        /// reads ClientSource.Company.Items, so this must run before them.
        /// </summary>
        private void InitializeDataSource()
        {
            ClientSource.Company = new DocumentProcessor(ClientSource, Connection, false, MainForm.ReadConfigValue("useUbic"), MainForm.GetPriceLevel());
            BuildFolderMenu(0);
        }
        /// <summary>
        /// Builds the panel "FOLDER::id" for a folder, where id 0 stands for the root node. The
        /// root gets only a PROMO entry, and only when stateFlag is set. Other folders get a MENU
        /// entry back to the products panel and, unless their parent is the root, a VOLVER entry.
        /// These come first, then one button per product and one per subfolder.
        /// </summary>
        private void BuildFolderMenu(int folderId)
        {
            CategoryNode folder = folderId == 0 ? ClientSource.Company.Items.RootNode : ClientSource.Company.Items.GetCategory(Connection, folderId);
            MenuItem oFolderButtonDefinition = new MenuItem();
            string panelCode = "FOLDER::" + folder.Id;
            string title = folder.Alias;
            if (folder.Parent == null)
            {
                if (stateFlag)
                {
                    AddButtonEntry(oFolderButtonDefinition, "OpenPromo::" + folder.Id, "PROMO", ShowPromoPanel, ButtonKind.Item);
                }
            }
            else
            {
                string parentCode = "FOLDER::" + folder.Parent.Id;
                AddButtonEntry(oFolderButtonDefinition, "OpenMenu::" + folder.Id, "MENU", OnRefreshRequested, ButtonKind.Folder);
                if (folder.Parent.Id != 0)
                {
                    // The return code "FOLDER::parent::child" makes OnFolderSelected, which takes
                    // the second "::" segment, navigate to the parent. For example, "FOLDER::5::7"
                    // opens folder 5.
                    AddButtonEntryFlagged(oFolderButtonDefinition, parentCode + "::" + folder.Id, "VOLVER", OnFolderSelected, ButtonKind.ReturnButton, true);
                }
            }
            // When Prioritize reports the folder as queued, the call blocks until its items are
            // loaded, so the buttons below are not built from a partial item list.
            if (ClientSource.Company.Items.Prioritize("" + folder.Id))
            {
                ClientSource.Company.Items.WaitUntilLoaded("" + folder.Id);
            }
            foreach (InvoiceLine folderItem in folder.Items)
            {
                CreateProductButton(folderItem, folder.Id, oFolderButtonDefinition);
            }
            foreach (CategoryNode subFolder in folder.Children)
            {
                AddButtonEntry(oFolderButtonDefinition, "FOLDER::" + subFolder.Id, subFolder.Alias, OnFolderSelected, ButtonKind.Folder);
            }
            // Entries are registered under the panel code before the panel with that same code is
            // created.
            AddEntries(panelCode, oFolderButtonDefinition);
            CreatePanel(panelCode, title, true);
        }
        private void OnFolderSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            // Subfolder codes "FOLDER::7" and return codes "FOLDER::5::7" both yield their second
            // segment, here "7" and "5". Items are loaded before the panel opens so its buttons
            // exist.
            string folderId = AppHelpers.SplitNonEmpty(nuButton.Unit, "::")[1];
            LoadFolderItems(int.Parse(folderId));
            OpenCategoryByCode("FOLDER::" + folderId);
        }
        /// <summary>
        /// The first call for a folder builds its panel and returns. Later calls skip the build and
        /// only fetch each of the folder's products again through GetProduct.
        /// </summary>
        private void LoadFolderItems(int folderId)
        {
            if (FindPanelByCode("FOLDER::" + folderId) == null)
            {
                BuildFolderMenu(folderId);
                return;
            }
            CategoryNode folder = folderId == 0 ? ClientSource.Company.Items.RootNode : ClientSource.Company.Items.GetCategory(Connection, folderId);
            foreach (InvoiceLine folderItem in folder.Items)
            {
                ClientSource.Company.Items.GetProduct(folderItem.ProductCode, true);
            }
        }
        /// <summary>
        /// Used by VOLVER and MENU entries to leave any submenu for the products panel.
        /// </summary>
        private void OnRefreshRequested(object sender, EventArgs e)
        {
            ReturnToMainMenu();
        }
        /// <summary>
        /// Queries the active rows of the SAMECA table and adds one button per row, labelled with
        /// the name, a blank line and the code, under SerialButton.Code. The same definition is
        /// also returned to the caller.
        /// </summary>
        private MenuItem BuildServerMenu()
        {
            DataTable tiendas = AppHelpers.GetDataTable(Connection, "SELECT s.CodMeca as Code, s.Descrip as Name FROM SAMECA s WITH (NOLOCK) WHERE Activo = 1");
            MenuItem oHoldButtonDefinition = new MenuItem();
            foreach (DataRow tiendaRow in tiendas.Rows)
            {
                string code = tiendaRow["Code"].ToString();
                string name = tiendaRow["Name"].ToString();
                AddButtonEntry(oHoldButtonDefinition, "SERVER::" + code, name + "\n\n" + code, OnServerSelected, ButtonKind.Item);
            }
            AddEntries(SerialButton.Code, oHoldButtonDefinition);
            return oHoldButtonDefinition;
        }

        /// <summary>
        /// The chosen code becomes SerialNumber only for the AddItemAndReport call on
        /// PendingProduct and is cleared straight after, so later additions do not inherit it. When
        /// the call leaves promptOptions false, the product's folder is reopened; otherwise the
        /// screen stays where the add left it.
        /// </summary>
        private void OnServerSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            SerialNumber = nuButton.Unit.Replace("SERVER::", "");
            bool promptOptions = false;
            this.AddItemAndReport(PendingProduct, ref promptOptions);
            SerialNumber = "";
            if (!promptOptions)
            {
                OpenCategoryByCode("FOLDER::" + PendingProduct.FolderId);
            }
        }

        /// <summary>
        /// Collects the option groups that can still take choices for a line into an ItemCursor
        /// anchored at the product's folder, then starts showing them. An empty groupCode checks
        /// all four groups in order: cooking term, side, additional, combo. A non-combo groupCode
        /// checks only that group. A "COMBO::" code keeps all four but offers just that combo in
        /// the combo group. A non-empty startGroup skips every group before the one whose key
        /// matches it.
        /// </summary>
        private void ShowLineOptions(DocumentLine orderLine, bool resetChildren, string groupCode, string startGroup)
        {
            bool started = startGroup == "";
            InvoiceLine product = ClientSource.Company.Items.GetProduct(orderLine.ProductCode, true);
            // An unknown product gives folder 0, so the cursor ends on the root folder panel.
            int folderId = product == null ? 0 : product.FolderId;
            ItemCursor cursor = new ItemCursor("FOLDER::" + folderId, orderLine);
            List<string> groups = new List<string>();
            groups.Add("Término de Cocción");
            groups.Add("Contorno");
            groups.Add("Adicional");
            groups.Add("Combo");
            bool isCombo = groupCode.IndexOf("COMBO::") == 0;
            if (!isCombo && groupCode != "")
            {
                groups = new List<string>();
                groups.Add(groupCode);
            }
            foreach (string group in groups)
            {
                List<List<string>> optionSets = new List<List<string>>();
                ItemSelectionBase source;
                if (group == "Combo")
                {
                    source = comboMembers;
                    if (isCombo)
                    {
                        List<string> comboOption = new List<string>();
                        comboOption.Add(groupCode);
                        optionSets.Add(comboOption);
                    }
                    else
                    {
                        // Each combo of the product becomes its own option set, so each combo is
                        // limited, required and shown separately.
                        List<string> combos = comboMembers.ListComboKeys(orderLine.ProductCode, group);
                        foreach (string combo in combos)
                        {
                            List<string> comboOption = new List<string>();
                            comboOption.Add(combo);
                            optionSets.Add(comboOption);
                        }
                    }
                }
                else
                {
                    source = adicGroups;
                    List<string> options = adicGroups.GetAddItemKeys(orderLine.ProductCode, group);
                    optionSets.Add(options);
                }
                foreach (List<string> options in optionSets)
                {
                    if (options.Count == 0)
                    {
                        continue;
                    }
                    // The limit is 999999 for Adicional, 1 for cooking term, and otherwise the
                    // MAXITEMS value of the first option with its prefix removed. A missing or
                    // non-numeric MAXITEMS leaves 0, and the group is skipped.
                    int maxItems = 0;
                    if (group == "Adicional")
                    {
                        maxItems = 999999;
                    }
                    else if (group == "Término de Cocción")
                    {
                        maxItems = 1;
                    }
                    else
                    {
                        int.TryParse(source.GetValue("MAXITEMS", options[0].Replace("ADD::", "").Replace("COMBO::", "")), out maxItems);
                    }
                    bool required;
                    if ("Combo" == group)
                    {
                        // A combo is optional only when its CONTORNO value is "X". Processing any
                        // combo also raises RemovePending, which makes TryAddPending reopen the
                        // options flow instead of the product folder.
                        required = source.FindOrAdd("CONTORNO", options[0].Replace("COMBO::", "")).Value != "X";
                        RemovePending = true;
                    }
                    else
                    {
                        required = group != "Adicional";
                    }
                    // Combos are tracked under their own key, such as the option text beginning
                    // with "COMBO::", and every other group under its group name; the same key
                    // counts existing choices and is matched against startGroup.
                    string groupKey = group == "Combo" ? options[0] : group;
                    // Choices already on the line use up the limit. With MAXITEMS 2 and one choice
                    // made, one is left and the group is shown with a maximum of 1; at zero left
                    // the group is dropped.
                    maxItems -= orderLine.CountByGroup(groupKey);
                    if (maxItems >= 1)
                    {
                        if (startGroup == groupKey)
                        {
                            started = true;
                        }
                        if (started)
                        {
                            cursor.hits.Add(new SearchHit(options, groupKey, maxItems, required, required));
                        }
                    }
                }
            }
            // ChildLines is reset only after every count above was taken, so the remaining limits
            // reflect the line's choices before the reset.
            if (resetChildren)
            {
                orderLine.ChildLines = new List<DocumentLine>();
            }
            if (cursor.hits.Count != 0)
            {
                ShowSelectionGroup(cursor);
            }
        }
        /// <summary>
        /// Advances the cursor. For the next group, it fills that group's first panel on first use,
        /// clears its selection, gives it the group's panel codes and opens it with the cursor as
        /// owner. When no group remains, it returns to the cursor's own panel, the product's
        /// folder.
        /// </summary>
        private void ShowSelectionGroup(ItemCursor cursor)
        {
            if (cursor.MoveNext())
            {
                string panelCode = cursor.Current().firstPanelCode;
                ItemPanel oMenuPanel = FindPanelByCode(panelCode);
                PopulateMenuGroup(oMenuPanel);
                oMenuPanel.IsSelected = false;
                oMenuPanel.Keys = cursor.Current().panelCodes;
                OpenCategory(panelCode, cursor);
                return;
            }
            OpenCategoryByCode(cursor.panelCode);
        }
        /// <summary>
        /// The open option panel was given its cursor as Owner by OpenCategory, so CONTINUAR moves
        /// that same cursor to the next group.
        /// </summary>
        private void OnContinueClicked(object sender, EventArgs e)
        {
            ShowSelectionGroup(ActivePanel.Owner);
        }
        /// <summary>
        /// A COMO sale needs customer terms already on the sale; otherwise only a message is shown
        /// and input mode 9 is not entered.
        /// </summary>
        private void StartComoSale()
        {
            if (CurrentSale.CurrentCustomer.CustomerTerms == null)
            {
                AppHelpers.ShowOrDeferMessage("Seleccione un cliente COMO primero", true);
                return;
            }
            SetInputMode(9, "Como");
        }
        /// <summary>
        /// Lists a VOLVER entry and then invoice buttons "FACT::1" to "FACT::52" under
        /// InvoiceButtons.Code.
        /// </summary>
        private void BuildInvoiceMenu()
        {
            MenuItem oInvoiceButtonDefinition = new MenuItem();
            AddButtonEntryFlagged(oInvoiceButtonDefinition, "FACT::RETURN", "VOLVER", OnCancelPaymentClick, ButtonKind.ReturnButton, true);
            for (int n = 1; n <= 52; n++)
            {
                AddButtonEntry(oInvoiceButtonDefinition, "FACT::" + n, "" + n, OnInvoiceSelected, ButtonKind.Yellow);
            }
            AddEntries(InvoiceButtons.Code, oInvoiceButtonDefinition);
        }
        private void OnInvoiceSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            // "FACT::7" yields invoice number 7.
            ReopenInvoice(int.Parse(nuButton.Unit.Replace("FACT::", "")));
        }
        /// <summary>
        /// Format is read before CompleteSale and written back afterwards, so whatever sale is
        /// current after the call carries the format the sale had when the button was pressed.
        /// </summary>
        private void ReopenInvoice(int invoiceNumber)
        {
            ZoneKind format = CurrentSale.Format;
            CompleteSale(false, invoiceNumber, false);
            CurrentSale.Format = format;
        }

        /// <summary>
        /// Builds the recharge menu first, then two card menus from the SATARJ table: card payment
        /// buttons labelled with the name, a blank line and "F" plus a running number, and abono
        /// buttons labelled with the name only. Each menu starts with its own VOLVER entry.
        /// CardCodes receives every card code in query order.
        /// </summary>
        private void BuildCardMenus()
        {
            BuildRechargeMenu();
            DataTable tarjetas = AppHelpers.GetDataTable(Connection, "SELECT s.CodTarj as Code, s.Descrip as Name FROM SATARJ s  WITH (NOLOCK)");
            MenuItem oHoldButtonDefinition = new MenuItem();
            MenuItem oCancelButtonDefinition = new MenuItem();
            AddButtonEntryFlagged(oHoldButtonDefinition, "TarjetaCancel", "VOLVER", OnCardCancel, ButtonKind.ReturnButton, true);
            AddButtonEntryFlagged(oCancelButtonDefinition, "AbonoTarjetaCancel", "VOLVER", OnCardCancel, ButtonKind.ReturnButton, true);
            int nCard = 1;
            // ClientCode is overwritten here with the configured card code, which the loop below
            // compares against.
            ClientCode = MainForm.ReadConfigValue("braviroCardName");
            foreach (DataRow tarjetaRow in tarjetas.Rows)
            {
                string code = tarjetaRow["Code"].ToString();
                string name = tarjetaRow["Name"].ToString();
                // The card named by braviroCardName gets no button in either menu but is still
                // listed in CardCodes. F numbers count only the cards shown, so they run without
                // gaps.
                if (code != ClientCode)
                {
                    AddButtonEntry(oHoldButtonDefinition, "CARD::" + code, name + "\n\nF" + nCard, OnCardSelected, ButtonKind.ItemCancel);
                    AddButtonEntry(oCancelButtonDefinition, AbonoPrefix + code, name, OnAbonoOptionClick, ButtonKind.ItemCancel);
                    nCard++;
                }
                CardCodes.Add(code);
            }
            AddEntries(cardButtons.Code, oHoldButtonDefinition);
            AddEntries(AbonoCardMenu.Code, oCancelButtonDefinition);
        }
        /// <summary>
        /// Both card menus' VOLVER entries go back through the post-payment navigation rather than
        /// the products panel.
        /// </summary>
        private void OnCardCancel(object sender, EventArgs e)
        {
            NavigateAfterPayment();
        }
        /// <summary>
        /// Keeps the card code in LastNote and enters card payment input mode. The amount typed so
        /// far is read before SetInputMode and put back after it, so it survives the mode switch.
        /// </summary>
        private void OnCardSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            LastNote = nuButton.Unit.Replace("CARD::", "");
            string tbMonto = AmountInput.ValueText;
            SetInputMode(2, "Pago Tarjeta");
            AmountInput.ValueText = tbMonto;
        }
        /// <summary>
        /// Stores the recharge kind, "E" or "T" from the button code, in pendingCode and enters
        /// input mode 11.
        /// </summary>
        private void OnRechargeSelected(object sender, EventArgs e)
        {
            ProductTile nuButton = (ProductTile)sender;
            pendingCode = nuButton.Unit.Replace("RECARGA::", "");
            SetInputMode(11, "Recarga");
        }
        /// <summary>
        /// Offers a VOLVER entry that returns to the products panel, and two recharge kinds whose
        /// codes end in E (cash) and T (card), under RechargeCodeBox.Code.
        /// </summary>
        internal void BuildRechargeMenu()
        {
            MenuItem oHoldButtonDefinition = new MenuItem();
            AddButtonEntryFlagged(oHoldButtonDefinition, "Cancel", "VOLVER", OnRefreshRequested, ButtonKind.ReturnButton, true);
            AddButtonEntry(oHoldButtonDefinition, "RECARGA::E", "Efectivo", OnRechargeSelected, ButtonKind.ItemCancel);
            AddButtonEntry(oHoldButtonDefinition, "RECARGA::T", "Tarjeta", OnRechargeSelected, ButtonKind.ItemCancel);
            AddEntries(RechargeCodeBox.Code, oHoldButtonDefinition);
        }
        /// <summary>
        /// Locks the screen for payment, and for a table sale (TableId other than -1) also
        /// disallows cancelling items. It sets IsReturned so the next RebuildOrderLines skips its
        /// full view reset, then refreshes the secondary totals.
        /// </summary>
        private void ShowPaymentPanel()
        {
            IsLocked = true;
            if (CurrentSale.TableId != -1)
            {
                CanCancelItems = false;

            }
            numericPadPanel.BringToFront();
            OnlineIndicator.BringToFront();
            logoPicture.BringToFront();
            statusPicture.BringToFront();
            LayoutActionButtons(true);
            CurrentSale.IsReturned = true;
            RefreshTotals2();
        }
        /// <summary>
        /// Reverses ShowPaymentPanel and resets payment state. Customer terms are marked invalid so
        /// the next ProceedToPayment asks for them again. PricingMode is cleared and NeedsTipRecalc
        /// set before RefreshOrderTotals, so the totals are rebuilt without the payment-time
        /// pricing.
        /// </summary>
        private void HidePaymentPanel()
        {
            IsLocked = false;
            CanCancelItems = true;
            CurrentSale.PrintSuffix = "";
            DiscountPanel.BringToFront();
            logoPicture.BringToFront();
            statusPicture.BringToFront();
            OnlineIndicator.BringToFront();
            LayoutActionButtons(false);
            if (null != CurrentSale.CurrentCustomer.CustomerTerms) { CurrentSale.CurrentCustomer.CustomerTerms.IsValid = false; }
            ResetPaymentState();
            CurrentSale.PricingMode = PriceMode.Nothing;
            CurrentSale.NeedsTipRecalc = true;
            RefreshOrderTotals();
            RefreshTotals2();
        }
        private void RepeatPendingItem()
        {
            if (CurrentSale.TipLine == null)
                return;

            // The tip line is taken out of the sale and cleared; PreselectLineFromSession adds it again.
            RemoveItem(CurrentSale.TipLine);
            CurrentSale.TipLine = null;
        }
        /// <summary>
        /// Fast-food mode never shows the table option. Otherwise it shows only when the user found
        /// by the sale's series key has the MesaFact option.
        /// </summary>
        private bool CanShowTableOption()
        {
            if (MainForm.IsFastFoodMode())
                return false;
            BraviroUser oItemLine = BraviroUser.FindUser(CurrentSale.Series.Key, false);
            if (oItemLine != null && MainForm.ContainsOption(oItemLine.Config, "MesaFact"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets visibility and labels of the action buttons from the sale's state;
        /// asAPresupuestoMode hides most of them for quote display. The credit note button appears
        /// only for sales with no table (TableId -1) and reads "NOTA DE CRÉDITO" when CodeType is
        /// "A". The order button needs a non-ticket sale or doPedidoSaint, and never shows in
        /// seated mode.
        /// </summary>
        private void LayoutActionButtons(bool asAPresupuestoMode)
        {
            if (CurrentSale == null)
                return;
            FrontPanel.Visible = OnlineIndicator.Visible = true;
            creditNoteButton.Visible = CurrentSale.TableId == -1;
            creditNoteButton.Text = CurrentSale.CodeType == "A" ? "NOTA DE CRÉDITO" : MainForm.GetInvoiceLabel();
            saveInvoiceButton.Enabled = CurrentSale.CodeType == "A";
            ReturnPanel.Visible = CurrentSale.IsSeatedMode() && CanShowTableOption();
            PaymentPanel.Visible = true;
            PaymentPanel.Text = CurrentSale.IsTicketKind() ? "COMANDAR\nF1" : "COBRAR\nF1";
            orderButton.Visible = (!CurrentSale.IsTicketKind() || MainForm.IsSettingEnabled("doPedidoSaint")) && !CurrentSale.IsSeatedMode();

            if (CurrentSale.IsSeatedMode())
            {
                // In seated mode, the seat controls show except in zones whose prefix is "DLV::".
                assignSeatsButton.Visible = DetailPanel.Visible = seatsBackLabel.Visible = CellGrid.Visible = (PrefixUtil.GetPrefix(TableMapForm.CurrentZone) != "DLV::");
            }
            else if (!MainForm.IsFastFoodMode())
            {
                optionsButton.Visible = saveInvoiceButton.Visible = true;

            }
            editOrderButton.Visible = CurrentSale.CanEditOrder();
            backToOrdersButton.Text = MainForm.IsStandardMode() ? "LIMPIAR" : "VOLVER";
            saveInvoiceButton.Text = CurrentSale.PendingActions.Count == 0 ? "PONER FAC. EN ESPERA" : "ACTUALIZAR PEDIDO";
            // The client button needs benefit-service credentials, and then shows in standard mode
            // or while the screen is locked for payment.
            assignClientButton.Visible = (MainForm.IsStandardMode() || IsLocked) && BenefitsService.HasCredentials();
            itemOptionsButton.Visible = CurrentSale.CanEditOrder();
            tableButton.Visible = CanShowTableOption();

            // When a tip item is configured, the discount box and status label are hidden.
            if (MainForm.GetTipItemName() != "")
                DiscountedBox.Visible = StatusLabel.Visible = false;

            // Quote mode hides every action button. backToOrdersButton is set again just below from the
            // same flag.
            if (asAPresupuestoMode)
            {
                orderButton.Visible = ReturnPanel.Visible = PaymentPanel.Visible = optionsButton.Visible = creditNoteButton.Visible = saveInvoiceButton.Visible = optionsButton.Visible = false;
                backToOrdersButton.Visible = false;
                itemOptionsButton.Visible = false;
                tableButton.Visible = false;
            }
            // This line decides backToOrdersButton's visibility in both modes.
            backToOrdersButton.Visible = !asAPresupuestoMode;
            getOrderButton.BringToFront();
            openArchiveButton.BringToFront();
            // The order and archive buttons show only outside quote mode and while IsOrderEmpty
            // holds: no lines, an editable order and the default customer.
            getOrderButton.Visible = openArchiveButton.Visible = !asAPresupuestoMode && this.IsOrderEmpty();

            // The Rect flags are computed from other buttons' visibility, so they must stay after
            // every visibility change above; moving them earlier would use stale states.
            optionsButton.RectRight = assignClientButton.Visible || editOrderButton.Visible;
            optionsButton.RectTop = saveInvoiceButton.Visible;
            saveInvoiceButton.RectBottom = optionsButton.Visible;
            saveInvoiceButton.RectRight = creditNoteButton.Visible;
            creditNoteButton.RectBottom = assignClientButton.Visible || editOrderButton.Visible;
            assignClientButton.RectTop = creditNoteButton.Visible;
            assignClientButton.RectLeft = optionsButton.Visible;
            clientInfoButton.RectTop = creditNoteButton.Visible;
            clientInfoButton.RectLeft = optionsButton.Visible;
            openArchiveButton.RectBottom = backToOrdersButton.RectBottom = tableButton.Visible;
            itemOptionsButton.RectBottom = editOrderButton.Visible;
            tableButton.RectTop = backToOrdersButton.Visible || openArchiveButton.Visible;
            getOrderButton.RectBottom = PaymentPanel.RectBottom = ReturnPanel.Visible || orderButton.Visible;
            orderButton.RectTop = PaymentPanel.Visible || getOrderButton.Visible;
            editOrderButton.RectTop = itemOptionsButton.Visible;

            // The label offers removal whenever the sale's customer is not the default
            // ClientSource customer.
            assignClientButton.Text = CurrentSale.CurrentCustomer == ClientSource.CurrentCustomer ? "ASIGNAR CLIENTE" : "REMOVER CLIENTE";
            summaryPanel.Refresh();
        }
        /// <summary>
        /// Clears quantity, currency, multi-select and grouped-item state, lays the buttons out for
        /// normal mode, resets the line counter to 0, and redraws the title and totals. Called once
        /// per sale from RebuildOrderLines while IsReturned is still false.
        /// </summary>
        private void ResetOrderView()
        {
            QuantityIndex = -1;
            currency = null;
            MultiSelectBox.Checked = false;
            GroupedItems.Clear();
            CanCancelItems = true;
            ShowClientInfo();
            LayoutActionButtons(false);
            OverlayPanel.SendToBack();
            DisableSaldoButtons();
            InputBox2.GetValueBox().Select();
            linesBox.Text = "0";
            if (HiddenButton != null)
            {
                HiddenButton.Visible = true;
            }
            RefreshOrderTitle(false);
            RefreshTotals();
        }
        private void ShowClientInfo()
        {
            if (CurrentSale.Series != null)
            {
                sellerLabel.Text = CurrentSale.Series.Alias;
                // The discount amount comes from the State of the user tied to the sale's series.
                DiscountAmount = BraviroUser.FindUser(CurrentSale.Series.Key, false).State;
            }
        }

        /// <summary>
        /// Rebuilds the order rows first, which also applies promotions, so Recalculate totals the
        /// promotional prices. Loyalty figures show only when the customer has terms with a Points
        /// value. Both figures are stored in hundredths, so Points "1250" shows as 12.50, and
        /// decimal.Parse throws on text that is not a number.
        /// </summary>
        private void RefreshOrderTotals()
        {
            RebuildOrderLines();
            CurrentSale.Recalculate();
            RefreshTotals();
            comoCreditsLabel.Visible = comoCreditsBox.Visible = comoPointsBox.Visible = comoPointsLabel.Visible = CurrentSale.CurrentCustomer.CustomerTerms != null && CurrentSale.CurrentCustomer.CustomerTerms.Membership.Points != null;
            if (CurrentSale.CurrentCustomer.CustomerTerms != null && CurrentSale.CurrentCustomer.CustomerTerms.Membership.Points != null)
            {
                comoPointsBox.Text = ReportService.FormatMoney(decimal.Parse(CurrentSale.CurrentCustomer.CustomerTerms.Membership.Points) / 100);
                comoCreditsBox.Text = ReportService.FormatMoney(decimal.Parse(CurrentSale.CurrentCustomer.CustomerTerms.Membership.WeightedPoints) / 100);
                comoCreditsBox.BringToFront();
                comoCreditsLabel.BringToFront();
            }
            linesBox.Text = CurrentSale.Lines.Count.ToString();
            piecesBox.Text = CurrentSale.Lines.SumLineAmounts().ToString();
            // The payment label is "PAGAR" for CodeType "B", "COBRAR" for non-ticket sales and
            // "COMANDAR" for tickets.
            PaymentPanel.Text = CurrentSale.CodeType == "B" ? "PAGAR" : !CurrentSale.IsTicketKind() ? "COBRAR\nF1" : "COMANDAR\nF1";
            getOrderButton.BringToFront();
            openArchiveButton.BringToFront();
            // The parenthesised assignments set both buttons' visibility to IsOrderEmpty and reuse
            // that value for the Rect flags of their neighbours.
            orderButton.RectTop = (getOrderButton.Visible = IsOrderEmpty()) || PaymentPanel.Visible;
            tableButton.RectTop = (openArchiveButton.Visible = IsOrderEmpty()) || backToOrdersButton.Visible;
            if (orderButton.Visible) { orderButton.Refresh(); }
            if (tableButton.Visible) { tableButton.Refresh(); }
        }
        private bool IsOrderEmpty()
        {
            return CurrentSale.Lines.Count == 0 && CurrentSale.CanEditOrder() && CurrentSale.CurrentCustomer == ClientSource.CurrentCustomer;
        }
        /// <summary>
        /// Preselects the session line, and for a sale not yet marked IsReturned performs the
        /// one-time view reset and full redraw. Promotions are then applied before rows are
        /// written, so each row shows promotional prices.
        /// </summary>
        private void RebuildOrderLines()
        {
            PreselectLineFromSession();
            if (!CurrentSale.IsReturned)
            {
                ResetOrderView();
                CurrentSale.IsReturned = true;
                RefreshViews(true, true);
            }
            ApplyPromotions();
            int i = 0;
            // Index i follows the sale's line order and must match grid row order. Locked lines
            // select their row and trigger the quantity handler. Unselected lines are added at
            // their InsertIndex, selected unprinted lines are written at position i, and selected
            // printed lines are left as they are. ApplyPromotions clears IsPrinted on every line
            // it prices, so those lines always reach an AddRow call.
            foreach (DocumentLine oPM in CurrentSale.Lines)
            {
                if (oPM.IsLocked)
                {
                    ItemsGrid.Rows[i].Selected = true;
                    QuantityPending = true;
                    OnQuantityChange(null, null);
                }
                if (!oPM.IsSelected)
                {
                    OrderGridRows.AddRow(ItemsGrid, oPM.InsertIndex, oPM, true);
                }
                else
                    if (!oPM.IsPrinted)
                {
                    OrderGridRows.AddRow(ItemsGrid, i, oPM, false);
                }
                i++;
            }
            if (MainForm.IsStandardMode())
            {
                emptyOrderPicture.Visible = emptyOrderLabel.Visible = CurrentSale.Lines.Count == 0;
            }
        }
        //------PROMO-----
        private void ApplyPromotions()
        {
            Dictionary<string, List<DocumentLine>> promoScales = new Dictionary<string, List<DocumentLine>>();
            foreach (DocumentLine oPM in CurrentSale.Lines)
            {
                if (oPM.IsClosed)
                {
                    oPM.UnitPrice = oPM.OriginalPrice;
                    oPM.IsClosed = false;
                    oPM.Comment = "";
                    oPM.IsPrinted = false;
                }
                List<PriceItem> promoScale = pronstaItems.FindPronstaItems(oPM.ProductCode, 0);
                if (promoScale != null)
                {
                    if (!promoScales.ContainsKey(promoScale[0].Description))
                    {
                        promoScales.Add(promoScale[0].Description, new List<DocumentLine>());
                    }
                    promoScales[promoScale[0].Description].Add(oPM);
                }
            }

            // Second pass: each group's quantities are summed and truncated (4.5 becomes 4), and
            // FindPronstaItems returns the rules to apply for that total. Each rule then consumes
            // quantity from the group's lines in list order.
            foreach (KeyValuePair<string, List<DocumentLine>> promoEntry in promoScales)
            {
                decimal totalScale = 0;
                foreach (DocumentLine oPM in promoEntry.Value)
                {
                    totalScale += oPM.Quantity;
                }
                List<PriceItem> promoScale = pronstaItems.FindPronstaItems(promoEntry.Value[0].ProductCode, (int)Math.Truncate(totalScale));
                if (promoScale != null)
                {
                    decimal carriedOver = 0;
                    foreach (PriceItem promoRule in promoScale)
                    {
                        decimal scaleLeft = promoRule.Quantity;
                        // Unit promo price: a rule of 3 for 10.00 gives 3.3333 per unit.
                        decimal promoRuleUnitPrince = promoRule.Price / promoRule.Quantity;
                        while (scaleLeft > 0 && promoEntry.Value.Count != 0)
                        {
                            DocumentLine oCurrentPM = promoEntry.Value[0];
                            if (carriedOver == 0 && scaleLeft != oCurrentPM.Quantity)
                            {
                                //Get the better fit item in order to leave less items taken out of promo
                                for (int i = 1; i < promoEntry.Value.Count; i++)
                                {
                                    if (promoEntry.Value[i].Quantity == scaleLeft)
                                    {
                                        DocumentLine better = promoEntry.Value[i];
                                        promoEntry.Value.Remove(better);
                                        promoEntry.Value.Insert(0, better);
                                        break;
                                    }
                                }
                            }
                            oCurrentPM = promoEntry.Value[0];
                            // carriedOver holds the part of the first line that did not fit the
                            // previous rule, so that part is priced by the current rule.
                            decimal currentAmount = carriedOver == 0 ? oCurrentPM.Quantity : carriedOver;
                            decimal remanentAmount = 0;
                            // Example with a rule of 3 for 10.00 and lines A and B, each 2 units
                            // at 5.00. A fits whole: 3.3333 × 2 / 2 gives a unit price of 3.33,
                            // and scaleLeft drops to 1. B exceeds the rest by 1: 3.3333 × 1 / 2 +
                            // 1 × 5.00 / 2 gives 4.17, and 1 unit is carried over.
                            scaleLeft -= currentAmount;
                            if (scaleLeft < 0)
                            {
                                remanentAmount = -scaleLeft;
                                currentAmount -= remanentAmount;
                            }
                            // A carried-over line already includes the full-price share of its
                            // leftover from the previous rule, so that share is taken off before
                            // the new rule's share is added. A fresh line starts from 0.
                            if (carriedOver != 0)
                            {
                                oCurrentPM.UnitPrice -= carriedOver * oCurrentPM.OriginalPrice / oCurrentPM.Quantity;
                            }
                            else
                            {
                                oCurrentPM.UnitPrice = 0;
                            }
                            oCurrentPM.UnitPrice += promoRuleUnitPrince * currentAmount / oCurrentPM.Quantity;
                            oCurrentPM.UnitPrice += remanentAmount * oCurrentPM.OriginalPrice / oCurrentPM.Quantity;
                            oCurrentPM.UnitPrice = Math.Round(oCurrentPM.UnitPrice, 2);
                            oCurrentPM.IsPrinted = false;
                            oCurrentPM.IsClosed = true;
                            // A line that spans several rules collects one "(PROMO q X p)" note
                            // per rule.
                            oCurrentPM.Comment += "(PROMO " + promoRule.Quantity + " X " + promoRule.Price + ")";
                            // A line with units left over stays at the front for the next rule; a
                            // fully used line is removed from the group.
                            if (remanentAmount > 0)
                            {
                                carriedOver = remanentAmount;
                            }
                            else
                            {
                                promoEntry.Value.RemoveAt(0);
                                carriedOver = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the grid rows only when both flags are set, then passes the sale and flags to
        /// whichever of the receipt and summary views exist. The buttons are laid out in normal
        /// mode whatever flags were passed.
        /// </summary>
        private void RefreshViews(bool asAPresupuestoMode, bool clearHeaders)
        {
            if (asAPresupuestoMode)
            {
                if (clearHeaders)
                {
                    ItemsGrid.Rows.Clear();
                }
            }
            if (receiptView != null)
                receiptView.ShowBill(CurrentSale, asAPresupuestoMode, clearHeaders, IsLocked);
            if (summaryView != null)
                summaryView.SetSaleData(CurrentSale, asAPresupuestoMode, clearHeaders, IsLocked);
            LayoutActionButtons(false);
        }
        /// <summary>
        /// The title is "NOTA DE CRÉDITO" for CodeType "B". Otherwise it is "MESA" with the number
        /// in seated mode, or the special table name when TableId is 10000 or more; "PEDIDO" plus
        /// the id in fast-food mode; and "FACTURA" otherwise. The customer name is appended, giving
        /// "MESA 12: name", and the result is centred to 35 characters.
        /// </summary>
        private void RefreshOrderTitle(bool setButton)
        {
            if (CurrentSale.CodeType != "B")
            {
                if (CurrentSale.IsSeatedMode())
                {
                    buyerLabel.Text = "MESA " + (CurrentSale.TableId >= 10000 ? CurrentSale.SpecialTableName : "" + (CurrentSale.TableId));
                }
                else
                    if (MainForm.IsFastFoodMode())
                {
                    buyerLabel.Text = "PEDIDO" + CurrentSale.TableId;
                }
                else
                {
                    buyerLabel.Text = "FACTURA";
                }
            }
            else
            {
                buyerLabel.Text = "NOTA DE CRÉDITO";
            }

            if (CurrentSale.CurrentCustomer == null)
                AppHelpers.ShowOrDeferMessage("myClient es NULL", true);

            buyerLabel.Text += ": " + CurrentSale.CurrentCustomer.Name;
            buyerLabel.Text = ReportService.CenterText(buyerLabel.Text, 35);
            if (setButton)
                RefreshOrderTotals();
            LayoutActionButtons(false);
        }

        /// <summary>
        /// Sends the order panel back, hides the overlay and clears any grid selection and
        /// multi-select.
        /// </summary>
        private void HideOrderPanel()
        {
            FrontPanel.SendToBack();
            OverlayPanel.Visible = false;
            ItemsGrid.ClearSelection();
            MultiSelectBox.Checked = false;
        }
        /// <summary>
        /// Shows the up arrow when any tile sits above the active panel's top and the down arrow
        /// when any tile starts below its bottom. Nothing changes when no panel is active.
        /// </summary>
        private void UpdateScrollButtons()
        {
            if (ActivePanel == null)
                return;

            bool hasItemsAbove = HasOverflow(true);
            bool hasItemsDown = HasOverflow(false);
            scrollUpButton.Visible = hasItemsAbove;
            scrollDownButton.Visible = hasItemsDown;
        }
        /// <summary>
        /// Only each control's top edge is compared: a control counts as below only once its top is
        /// past the panel's height, and as above once its top is negative.
        /// </summary>
        private bool HasOverflow(bool above)
        {
            foreach (Control ctrl in ActivePanel.Controls)
            {
                if (above)
                {
                    Point ctrlLocation = ctrl.Location;
                    if (ctrlLocation.Y < 0)
                    {
                        return true;
                    }
                }
                if (!above)
                {
                    if (ctrl.Location.Y > ActivePanel.Height)
                    {
                        return true;
                    }
                }

            }
            return false;
        }
        /// <summary>
        /// Moves every tile of the active panel by yMovement with redraw suspended. Each unlocked
        /// tile's visibility is made to match whether it now lies inside the panel, while locked
        /// tiles keep theirs. Every control is cast to ProductTile, which throws
        /// InvalidCastException for any other control type.
        /// </summary>
        private void ScrollControls(int yMovement)
        {
            AppHelpers.SetRedraw(ActivePanel, false);
            foreach (Control ctrl in ActivePanel.Controls)
            {
                ctrl.Location = new Point(ctrl.Location.X, ctrl.Location.Y + yMovement);
                if (!((ProductTile)ctrl).IsLocked)
                {
                    if (IsInsidePanel(ActivePanel, ctrl) != ctrl.Visible)
                        ctrl.Visible = IsInsidePanel(ActivePanel, ctrl);
                }
            }
            UpdateScrollButtons();
            AppHelpers.SetRedraw(ActivePanel, true);
        }

        /// <summary>
        /// Chooses the next payment step in order. For CodeType "A" sales in the Dominican
        /// Republic, or in Peru with saintFmtFactBoleta, the mode selector comes first until a
        /// print suffix is chosen. Next, once payment has started, the tax selector is shown unless
        /// the tax category is Exempt or Maximum. Finally the payment menu opens, or its change
        /// variant for sales on hold.
        /// </summary>
        private void NavigateAfterPayment()
        {
            if (CurrentSale.CodeType == "A" &&
                (Country.GetCurrentCountry() == Country.DominicanRepublic || (Country.GetCurrentCountry() == Country.Peru && MainForm.IsSettingEnabled("saintFmtFactBoleta"))))
            {
                if (CurrentSale.PrintSuffix == "")
                {
                    OpenCategoryByCode(ModeComboBox.Code);
                    return;
                }
            }
            if (PaymentStarted)
            {
                // After payment starts, a tax category other than Exempt or Maximum is chosen first.
                // PaymentStarted is cleared only when no choice is needed.
                if (CurrentSale.GetTaxCategory() != OrderDocument.TaxCategory.Exempt && CurrentSale.GetTaxCategory() != OrderDocument.TaxCategory.Maximum)
                {
                    OpenCategoryByCode(TaxComboBox.Code);
                    return;
                }
                else
                {
                    PaymentStarted = false;
                }
            }
            OpenCategoryByCode(CurrentSale.Format == ZoneKind.PedidoEspera ? ChangePaymentMenu.Code : PaymentMenu.Code);
        }

        /// <summary>
        /// With benefit-service credentials on a non-credit-note sale, missing customer terms get
        /// an empty placeholder. Terms not yet validated open the COMO panel and defer the payment
        /// navigation. The quote button is locked in table mode or when the sale has pending
        /// actions. The payment panel is shown in every case.
        /// </summary>
        private void ProceedToPayment()
        {
            bool showDeliveryAddress = false;
            if (BenefitsService.HasCredentials() && CurrentSale.CodeType != "B")
            {
                if (null == CurrentSale.CurrentCustomer.CustomerTerms)
                    CurrentSale.CurrentCustomer.CustomerTerms = new MemberInfo(new DorriNix.Membership(), "", "");

                if (null != CurrentSale.CurrentCustomer.CustomerTerms && !CurrentSale.CurrentCustomer.CustomerTerms.IsValid)
                {
                    OpenCategoryByCode(comoPanel.Code);
                    RefreshComoButtons();
                    showDeliveryAddress = true;
                }
            }
            if (MainForm.IsTableMode() || CurrentSale.PendingActions.Count != 0)
                FindButton("PaymentPresupuesto").IsLocked = true;
            else
                FindButton("PaymentPresupuesto").IsLocked = false;

            if (!showDeliveryAddress)
            {
                // NavigateAfterPayment still sees the old PaymentStarted value, so it can choose
                // the tax step before the flag is cleared here.
                NavigateAfterPayment();
                PaymentStarted = false;
                CurrentSale.IsNew = false;
            }
            ShowPaymentPanel();
            RefreshOrderTotals();

            // For carnet billing, the whole amount to pay is entered as one internal payment line
            // and totalised at once.
            if (CurrentSale.UsesCarnetBilling())
            {
                AddPaymentLine(ItemStyle.StyleTwo, "BRAVIRO_INTERN", CurrentSale.AmountToPay);
                CurrentSale.UsesCarnet = true;
                OnTotalizeClick(null, null);
            }
        }

        /// <summary>
        /// Returns false when no current item can be selected. With RemovePending set, options are
        /// reopened for the parent line, or for the line itself when it has no parent, across all
        /// groups; otherwise the screen returns to the line's product folder.
        /// </summary>
        private bool TryAddPending()
        {
            if (!SelectCurrentItem())
                return false;

            DocumentLine nuPM = ItemEditor.Line;
            if (RemovePending)
                ShowLineOptions(nuPM.ParentLine != null ? nuPM.ParentLine : nuPM, false, "", "");
            else
                SelectMenuItem(nuPM.ProductData);
            return true;
        }
        /// <summary>
        /// Makes sure the folder panel exists before leaving payment mode and opening it.
        /// </summary>
        private void SelectMenuItem(InvoiceLine nuFolder)
        {
            LoadFolderItems(nuFolder.FolderId);
            HidePaymentPanel();
            OpenCategoryByCode("FOLDER::" + nuFolder.FolderId);
        }
        /// <summary>
        /// Opens Connection and returns true; the caller must close it. Any exception is caught and
        /// reported with the given path, and false is returned.
        /// </summary>
        private bool TryOpenConnection(string pathConnection)
        {
            try
            {
                Connection.Open();
                return true;
            }
            catch
            {
                AppHelpers.ReportConnectionError(Connection, pathConnection);
                return false;
            }
        }
        /// <summary>
        /// A table can be closed only when its id is a delivery table.
        /// </summary>
        private bool CanCloseTable()
        {
            return TableMapForm.IsDeliveryTable(CurrentSale.TableId);
        }
        /// <summary>
        /// Sums the five payment kinds and derives the amount still due and the overpayment, each
        /// floored at 0. The return value is the change as a number of 0 or less. To pay 100 with
        /// 120 paid gives Prepayment 0, Overpayment 20 and a return of -20; with 80 paid it gives
        /// Prepayment 20, Overpayment 0 and a return of 0.
        /// </summary>
        private decimal ComputeAmountDue()
        {
            CurrentSale.PaymentsTotal = CurrentSale.CardPayments + CurrentSale.CashPayments + CurrentSale.VoucherPayments + CurrentSale.CreditPayments + CurrentSale.OtherPayments;
            CurrentSale.Prepayment = CurrentSale.AmountToPay - CurrentSale.PaymentsTotal;
            CurrentSale.Overpayment = -CurrentSale.Prepayment;

            if (CurrentSale.Overpayment < 0)
                CurrentSale.Overpayment = 0;

            decimal liEfectivoVuelto = CurrentSale.Prepayment;

            if (liEfectivoVuelto > 0)
                liEfectivoVuelto = 0;

            if (CurrentSale.Prepayment < 0)
                CurrentSale.Prepayment = 0;

            return liEfectivoVuelto;
        }
        private static void OpenComandaWeb()
        {
            // Runs startup.bat from the comandaweb\bin folder under the executable's directory.
            AppHelpers.StartProcess(AppHelpers.GetExecutableDirectory() + "\\comandaweb\\bin\\", "startup.bat", "", false);

        }

        private static void LaunchUrania()
        {
            // Starts the executable by file name without a working folder.
            AppHelpers.StartProcess("", "SyteLin.Urania.exe", "", false);
        }

        private static void OpenLicenseFile()
        {
            // Deletes the named file in the application base directory if it exists; nothing is
            // opened.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "LicenseURANIA";
            AppHelpers.DeleteFileIfExists(filePath);
        }


        /// <summary>
        /// Removes every payment whose tax code and style both match. Each removal leaves the
        /// foreach and the scan starts over, so the collection is never changed while it is being
        /// enumerated; the loop ends after a full pass finds no match.
        /// </summary>
        private void RemovePaymentEntry(ItemStyle ptdType, string tfolCode)
        {
            bool removed = true;
            while (removed)
            {
                removed = false;
                foreach (ItemTax itemPaymentImage in CurrentSale.Payments)
                {
                    if (itemPaymentImage.TaxCode == tfolCode && itemPaymentImage.Style == ptdType)
                    {
                        CurrentSale.Payments.Remove(itemPaymentImage);
                        removed = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ends the current order. dxOnly also releases locks. nuUriaTamanos selects
        /// ResetSerialTracking instead of ClearSerialQueue. When both are false, the stock labels
        /// of product buttons are refreshed from the company's item lines before those lines are
        /// cleared. In every case the grid is emptied and CurrentSale becomes null, so callers must
        /// assign a new sale before anything reads it.
        /// </summary>
        private void ClearOrderState(bool dxOnly, bool nuUriaTamanos)
        {
            ShowOverlay();
            if (dxOnly)
            {
                ReleaseLocks();
            }
            if (nuUriaTamanos)
            {
                CurrentSale.ResetSerialTracking();
            }
            else
            {
                CurrentSale.ClearSerialQueue();
            }
            if (!dxOnly && !nuUriaTamanos)
            {
                foreach (InvoiceLine saFile in ClientSource.Company.ItemLines)
                {
                    ProductTile itemButton = FindProductButton(saFile.ProductCode);
                    // Only buttons already showing a stock label are updated, and items whose note
                    // is "Serv" are skipped.
                    if (itemButton != null && itemButton.ExisText != "" && saFile.Note != "Serv")
                    {
                        // The cast drops the fraction toward zero: a total of 7.8 shows as
                        // "EXIST.: 7".
                        itemButton.ExisText = "EXIST.: " + (int)(saFile.TotalQuantity);
                    }
                }
                ClientSource.Company.ItemLines.Clear();
            }
            ItemsGrid.Rows.Clear();
            CurrentSale = null;
        }
        /// <summary>
        /// Clears the busy flag, leaves payment mode (which also refreshes totals), and opens the
        /// products panel.
        /// </summary>
        private void ReturnToMainMenu()
        {
            IsBusy = false;
            HidePaymentPanel();
            OpenCategoryByCode(productsPanel.Code);
        }

        #endregion
    }
}
