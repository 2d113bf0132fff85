/*
 * Shows open orders as a grid of table tiles on a full-screen modal map and hands the chosen tile
 * back to the caller. A 3-second timer runs RefreshTables, which reloads TableOrder.Orders and
 * creates tiles for new openable orders, putting them first and playing an alarm. It also rebinds
 * existing tiles, drops those no longer openable or opened, and repositions the rest. Each tile's
 * position comes from its index in the tables dictionary, a column count derived from the screen
 * size, the row height and the scroll offset. SelectTable, also reached from the number and Return
 * keys, fills the static selectionResult that Show returns once the form closes, and isClosing
 * keeps refresh passes from overlapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using Cynero;
using Documents;
using FenviNia;
using Polimnia;
using Norletia;
using Braviro;

namespace Evsalio
{
    class RestaurantMapForm : System.Windows.Forms.Form
    {
        #region Variables Estáticas

        /// <summary>
        /// Slots indexed by a tile's columnIndex or tableId; RemoveTable clears the slot and
        /// TrySelectTable resolves tiles through it.
        /// </summary>
        internal static DraggableTable[] tableSlots = new DraggableTable[11000];
        /// <summary>
        /// Shared handle to the hidden hostMusic player, assigned in the constructor, so new orders
        /// can trigger the alarm.
        /// </summary>
        internal static AxWMPLib.AxWindowsMediaPlayer player = null;
        internal static Dictionary<int, String> tableNames = new Dictionary<int, String>();
        internal static String lastOrderState = "";
        internal static bool hasDeliveryOrder = false;
        internal static char stateSeparator = ':';
        internal static bool needsInitialSync = false;
        private static int columnCount = 0;
        internal static int rowHeight = 0;
        internal static int columnWidth = 0;
        internal static int selectedTableNumber = 1;
        internal static RestaurantMapForm instance;
        /// <summary>
        /// Filled by TrySelectTable and returned by Show after the modal form closes.
        /// </summary>
        private static ItemState selectionResult;

        #endregion

        #region Variables Globales

        /// <summary>
        /// Existing keys are kept in insertion order, which is the order the grid lays them out in.
        /// </summary>
        internal Dictionary<String, int> tableIndexByKey = new Dictionary<string, int>();
        internal List<DocumentLine> orderLines = new List<DocumentLine>();
        internal string statusText;
        internal bool isClosing;

        #endregion
        #region Variables Locales

        private ReferenceData invoiceData;
        private int maxTables;
        private WaiterOrderCatalog commandInfo;
        private int maxScrollOffset;
        private int scrollOffset;
        private bool layoutChanged;

        /// <summary>
        /// Extra screen size beyond the 1024x768 design size; it stretches the map in Load and
        /// widens the grid in the constructor, so at 1280x1024 both deltas are 256.
        /// </summary>
        int widthDelta = Screen.PrimaryScreen.Bounds.Width - 1024;
        int heightDelta = Screen.PrimaryScreen.Bounds.Height - 768;
        /// <summary>
        /// Tiles keyed by order key; enumeration order is display order, used by IndexOfTable and
        /// by the keyboard positions.
        /// </summary>
        Dictionary<int, DraggableTable> tables = new Dictionary<int, DraggableTable>();
        /// <summary>
        /// Order Cid values already handled, so each openable order is created or re-billed once
        /// rather than on every tick.
        /// </summary>
        List<string> processedOrderKeys = new List<string>();

        #endregion

        #region Código generado por el Diseñador

        private System.ComponentModel.IContainer components;
        private MapControl mapControl;
        private TranslatedRoundedControl btnMinimize;
        private TranslatedRoundedControl btnExit;
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.Panel panelHeader;
        private AxWMPLib.AxWindowsMediaPlayer hostMusic;
        private ClockLabel clockLabel;
        private TranslatedRoundedControl btnSeeUp;
        private TranslatedRoundedControl btnSeeDown;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 1024x768 layout that Load later stretches. The 3000 ms timer it wires
        /// up is what drives RefreshTables.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            refreshTimer = new System.Windows.Forms.Timer(components);
            panelHeader = new System.Windows.Forms.Panel();
            clockLabel = new ClockLabel();
            hostMusic = new AxWMPLib.AxWindowsMediaPlayer();
            mapControl = new MapControl();
            btnMinimize = new TranslatedRoundedControl();
            btnExit = new TranslatedRoundedControl();
            btnSeeUp = new TranslatedRoundedControl();
            btnSeeDown = new TranslatedRoundedControl();
            panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)hostMusic).BeginInit();
            this.SuspendLayout();
            // 
            // refreshTimer
            // 
            refreshTimer.Interval = 3000;
            refreshTimer.Tick += new System.EventHandler(refreshTimer_Tick);
            // 
            // panelHeader
            // 
            panelHeader.BackColor = System.Drawing.Color.White;
            panelHeader.Controls.Add(clockLabel);
            panelHeader.Controls.Add(hostMusic);
            panelHeader.Location = new System.Drawing.Point(0, 0);
            panelHeader.Name = "panelHeader";
            panelHeader.Size = new System.Drawing.Size(1025, 54);
            panelHeader.TabIndex = 126;
            // 
            // clockLabel
            // 
            clockLabel.BackColor = System.Drawing.Color.White;
            clockLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            clockLabel.Font = new System.Drawing.Font("Homizio", 14f, System.Drawing.FontStyle.Bold);
            clockLabel.ForeColor = System.Drawing.Color.FromArgb(26, 26, 26);
            clockLabel.Location = new System.Drawing.Point(637, 7);
            clockLabel.Name = "braviroRest_Clock1";
            clockLabel.Size = new System.Drawing.Size(231, 33);
            clockLabel.TabIndex = 127;
            clockLabel.Text = "04:05 AM      21/10/2018";
            clockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // hostMusic
            // 
            hostMusic.Enabled = true;
            hostMusic.Location = new System.Drawing.Point(284, 7);
            hostMusic.Name = "hostMusic";
            hostMusic.OcxState = (System.Windows.Forms.AxHost.State)DorriNix.ResourcesBraviro.hostVideoOcxState;
            hostMusic.Size = new System.Drawing.Size(100, 33);
            hostMusic.TabIndex = 125;
            hostMusic.Visible = false;
            // 
            // mapControl
            // 
            mapControl.BackColor = System.Drawing.Color.SlateGray;
            mapControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            mapControl.Location = new System.Drawing.Point(12, 55);
            mapControl.Name = "braviroRest_Main1";
            mapControl.Size = new System.Drawing.Size(960, 690);
            mapControl.TabIndex = 1;
            // 
            // btnMinimize
            // 
            btnMinimize.BackColor = System.Drawing.Color.White;
            btnMinimize.FlatAppearance.BorderSize = 0;
            btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMinimize.ForeColor = System.Drawing.Color.White;
            btnMinimize.Image = DorriNix.ResourcesBraviro.UI_ButtonMin;
            btnMinimize.Location = new System.Drawing.Point(944, 9);
            btnMinimize.Name = "btnMinimize";
            btnMinimize.RectBottom = false;
            btnMinimize.RectLeft = false;
            btnMinimize.RectRight = false;
            btnMinimize.RectTop = false;
            btnMinimize.Size = new System.Drawing.Size(32, 32);
            btnMinimize.TabIndex = 108;
            btnMinimize.UseVisualStyleBackColor = false;
            btnMinimize.Click += new System.EventHandler(btnMinimize_Click);
            // 
            // btnExit
            // 
            btnExit.BackColor = System.Drawing.Color.White;
            btnExit.FlatAppearance.BorderSize = 0;
            btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnExit.ForeColor = System.Drawing.Color.White;
            btnExit.Image = DorriNix.ResourcesBraviro.UI_ButtonExit;
            btnExit.Location = new System.Drawing.Point(982, 9);
            btnExit.Name = "btnExit";
            btnExit.RectBottom = false;
            btnExit.RectLeft = false;
            btnExit.RectRight = false;
            btnExit.RectTop = false;
            btnExit.Size = new System.Drawing.Size(32, 32);
            btnExit.TabIndex = 107;
            btnExit.UseVisualStyleBackColor = false;
            btnExit.Click += new System.EventHandler(btnExit_Click);
            // 
            // btnSeeUp
            // 
            btnSeeUp.BackColor = System.Drawing.Color.White;
            btnSeeUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btnSeeUp.FlatAppearance.BorderSize = 0;
            btnSeeUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSeeUp.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            btnSeeUp.Image = DorriNix.ResourcesBraviro.UI_ButtonArrow;
            btnSeeUp.Location = new System.Drawing.Point(977, 57);
            btnSeeUp.Name = "btnSeeUp";
            btnSeeUp.RectBottom = false;
            btnSeeUp.RectLeft = false;
            btnSeeUp.RectRight = false;
            btnSeeUp.RectTop = false;
            btnSeeUp.Size = new System.Drawing.Size(42, 25);
            btnSeeUp.TabIndex = 128;
            btnSeeUp.UseVisualStyleBackColor = false;
            btnSeeUp.Click += new System.EventHandler(btnSee_Click);
            // 
            // btnSeeDown
            // 
            btnSeeDown.BackColor = System.Drawing.Color.White;
            btnSeeDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            btnSeeDown.FlatAppearance.BorderSize = 0;
            btnSeeDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnSeeDown.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            btnSeeDown.Image = DorriNix.ResourcesBraviro.UI_ButtonArrowDown;
            btnSeeDown.Location = new System.Drawing.Point(977, 719);
            btnSeeDown.Name = "btnSeeDown";
            btnSeeDown.RectBottom = false;
            btnSeeDown.RectLeft = false;
            btnSeeDown.RectRight = false;
            btnSeeDown.RectTop = false;
            btnSeeDown.Size = new System.Drawing.Size(42, 25);
            btnSeeDown.TabIndex = 127;
            btnSeeDown.UseVisualStyleBackColor = false;
            btnSeeDown.Click += new System.EventHandler(btnSee_Click);
            // 
            // ShowMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(1024, 768);
            ControlBox = false;
            this.Controls.Add(btnSeeUp);
            this.Controls.Add(btnSeeDown);
            this.Controls.Add(btnMinimize);
            this.Controls.Add(btnExit);
            this.Controls.Add(panelHeader);
            this.Controls.Add(mapControl);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = DorriNix.ResourcesBraviro.nmsicon;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "ShowMap";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Mapa de Restaurante";
            TopMost = true;
            Load += new System.EventHandler(RestaurantMapForm_Load);
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(RestaurantMapForm_FormClosed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(RestaurantMapForm_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(RestaurantMapForm_KeyDown);
            panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)hostMusic).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructor

        internal RestaurantMapForm(ReferenceData invoice, WaiterOrderCatalog _comanInfo)
        {
            InitializeComponent();

            // Grid geometry uses the stretched map size before Load applies it. At 1024x768 this
            // gives 960/320 = 3 columns, each 320 wide, and rows (690)/2 = 345 high. At 1280x1024
            // it gives 1216/320 = 3 columns of 405, and rows of 473.
            columnCount = (mapControl.Width + widthDelta) / 320;
            columnWidth = (mapControl.Width + widthDelta) / columnCount;
            rowHeight = (mapControl.Height + heightDelta) / 2;
            player = hostMusic;
            commandInfo = _comanInfo;
            invoiceData = invoice;
            LanguageSelector.ApplyLanguage(this.Controls, true);
            instance = this;
            // Clears shared static state left by a previous map, so the first refresh counts as a
            // first load.
            TableOrder.Orders.Clear();
            tables.Clear();
            DraggableTable.openTables.Clear();
            maxTables = 0;
            int.TryParse(Norletia.MainForm.ReadConfigValue("maxMesas"), out maxTables);
            SelectableTile.RequiredGroup = DraggableTable.tableModeKey;
            CenterToScreen();
            // The first refresh runs synchronously before the timer starts; the sync flag makes
            // that pass also call UpdateTableDisplays.
            needsInitialSync = true;
            refreshTimer_Tick(null, null);
            this.refreshTimer.Start();

        }
        
        #endregion

        #region Metodos Locales

        internal static ItemState Show(ReferenceData invoice, WaiterOrderCatalog validator, bool flag)
        {
            // Reset before showing, so a form closed without a selection returns an empty
            // ItemState.
            selectionResult = new ItemState();
            AppHelpers.ShowFormModal(new RestaurantMapForm(invoice, validator));
            return selectionResult;
        }

        /// <summary>
        /// Returns false and leaves the form open when the resolved tile is already "ORD_OPENED".
        /// Otherwise it records the tile's columnIndex, or -2 when no tile was given, plus the
        /// group, and closes the form.
        /// </summary>
        internal bool TrySelectTable(DraggableTable table, AliasEntry entry, ZoneKind group)
        {
            selectionResult = new ItemState();
            selectionResult.document = invoiceData.Terminal;
            if (table != null)
            {
                // A tile with a tableId is swapped for the tile stored in tableSlots at that id
                // before its state is checked.
                if (table.tableId != -1)
                {
                    table = tableSlots[table.tableId];
                }
                if (table.orderState == "ORD_OPENED")
                {
                    return false;
                }
                selectionResult.rowIndex = table.columnIndex;
            }
            else
            {
                selectionResult.rowIndex = -2;
            }
            selectionResult.group = group;
            Close();
            return true;
        }

        /// <summary>
        /// True only for a real key in table mode whose stored name carries the "DLV::" prefix; -1,
        /// non-table mode and unknown keys all yield false.
        /// </summary>
        internal static bool IsDeliveryTable(int tableKey)
        {
            if (tableKey == -1)
            {
                return false;
            }
            if (!Norletia.MainForm.IsTableMode())
            {
                return false;
            }
            if (!tableNames.ContainsKey(tableKey))
            {
                return false;
            }
            return PrefixUtil.GetPrefix(tableNames[tableKey]) == "DLV::";
        }

        internal void SelectTable(DraggableTable table, AliasEntry entry)
        {
            // Blocks timer refreshes while the selection is being processed.
            isClosing = true;
            if (TrySelectTable(table, entry, default(ZoneKind)))
            {
                SelectableTile.SelectedTiles.Clear();
                // After a successful selection the guard is lifted and a full refresh with display
                // sync runs immediately.
                isClosing = false;
                needsInitialSync = true;
                refreshTimer_Tick(null, null);
                this.Refresh();
            }
        }

        private DraggableTable CreateTable(int orderId)
        {
            
            var table = new DraggableTable();
            // Positioned before the tile is added to tables, so IndexOfTable returns tables.Count
            // and the tile takes the next free slot.
            PlaceTable(table);
            table.Bind(orderId, invoiceData);
            table.RefreshBill();
            mapControl.Controls.Add(table);
            return table;
        }

        private void PlaceTable(DraggableTable table)
        {
            int number;
            Point position = GetTablePosition(table, out number);
            table.Left = position.X;
            table.Top = position.Y;
            table.tableNumber = number;


        }


        /// <summary>
        /// Sets hasDeliveryOrder from the "DLV::" prefix of lastOrderState, then clears tile
        /// selection and redraws every tile.
        /// </summary>
        internal void UpdateTableDisplays()
        {
            hasDeliveryOrder = false;
            if (PrefixUtil.GetPrefix(lastOrderState) == "DLV::")
            {
                hasDeliveryOrder = true;
            }
            SelectableTile.SelectedTiles.Clear();
            foreach (DraggableTable table in tables.Values)
            {
                table.UpdateDisplay();
               
            }
        }



        /// <summary>
        /// Detaches the tile from the map, the open list, the tables dictionary and its slot, all
        /// keyed by its columnIndex.
        /// </summary>
        internal void RemoveTable(SelectableTile tile)
        {
            mapControl.Controls.Remove(tile);
            DraggableTable.openTables.Remove((DraggableTable)tile);
            tables.Remove(tile.columnIndex);
            tableSlots[tile.columnIndex] = null;
        }

        /// <summary>
        /// Funcionalidad de la carga del Form
        /// </summary>
        private void RestaurantMapForm_Load(object sender, System.EventArgs e)
        {
            try
            {

                // Media errors are swallowed so a missing alarm file does not stop the map from
                // loading.
                player.URL = AppHelpers.ApplicationDirectory + "\\Images\\TM_Alarma.mp3";
                player.Ctlcontrols.stop();
            }
            catch (System.Exception) { }

            Width = Screen.PrimaryScreen.Bounds.Width;
            this.Height = Screen.PrimaryScreen.Bounds.Height;

            // Shifts right-aligned and bottom-aligned controls by the same deltas the constructor
            // used for the grid.
            mapControl.Width += widthDelta;
            mapControl.Height += heightDelta;
            panelHeader.Width += widthDelta;
            clockLabel.Left += widthDelta;
            btnExit.Left += widthDelta;
            btnMinimize.Left += widthDelta;
            btnSeeUp.Left += widthDelta;
            btnSeeDown.Left += widthDelta;
            btnSeeDown.Top += heightDelta;
    
            CenterToScreen();
        }


        private void btnExit_Click(object sender, System.EventArgs e)
        {
            if (AppHelpers.ConfirmPrompt("¿Desea cerrar esta ventana?"))
            {
                Close();
            }
        }


        private void btnMinimize_Click(object sender, System.EventArgs e)
        {
            AppHelpers.MinimizeAllWindows(this);
        }

        private void refreshTimer_Tick(object sender, System.EventArgs e)
        {
            // Reentrancy guard: a tick during another refresh, or after close, does nothing.
            if (isClosing)
            {
                return;
            }
            isClosing = true;
            RefreshTables();
            isClosing = false;
        }

        /// <summary>
        /// Rebuilds the dictionary with the new pair added first and the old pairs after it, so the
        /// new tile enumerates first. Callers add only absent keys, because a duplicate would make
        /// Add throw.
        /// </summary>
        private void InsertFirst<T, U>(Dictionary<T, U> dictionary, T key, U value)
        {
            Dictionary<T, U> copy = new Dictionary<T, U>();
            foreach (KeyValuePair<T, U> pair in dictionary)
            {
                copy.Add(pair.Key, pair.Value);
            }
            dictionary.Clear();
            dictionary.Add(key, value);
            foreach (KeyValuePair<T, U> pair in copy)
            {
                dictionary.Add(pair.Key, pair.Value);
            }
        }

        private void RefreshTables()
        {
            bool firstLoad = false;
            // An empty order list before reloading marks the first load, when existing orders are
            // appended silently instead of being pushed to the front with the alarm.
            if (TableOrder.Orders.Count == 0)
            {
                firstLoad = true;
            }
            TableOrder.RefreshOrders(invoiceData, false);
            foreach (KeyValuePair<int, TableOrder> order in TableOrder.Orders)
            {
                if (!processedOrderKeys.Contains(order.Value.Cid))
                {
                    // Any unprocessed order forces a full reposition at the end of the pass, even
                    // when no tile is created for it.
                    layoutChanged = true;
                    if (!tables.ContainsKey(order.Key))
                    {
                        if (order.Value.State == "ORD_OPENABLE")
                        {
                            // Only orders appearing after the first load with a nonzero
                            // CreationTime go to the front and sound the alarm.
                            if (!firstLoad && order.Value.CreationTime != 0)
                            {
                                InsertFirst(tables, order.Key, CreateTable(order.Key));
                                player.Ctlcontrols.play();
                            }
                            else
                            {
                                tables.Add(order.Key, CreateTable(order.Key));
                            }
                            processedOrderKeys.Add(order.Value.Cid);
                        }
                    }
                    else
                    {
                        DraggableTable table = tables[order.Key];
                        if (order.Value.State == "ORD_OPENABLE")
                        {
                            table.RefreshBill();
                            processedOrderKeys.Add(order.Value.Cid);
                        }
                    }
                }
            }
            mapControl.Focus();
            this.BringToFront();

            List<DraggableTable> toRemove = new List<DraggableTable>();
            // Each open tile is rebound to read its current state. Tiles that are neither openable
            // nor opened, or that are flagged for refresh, are collected here and removed after
            // the loop, because RemoveTable edits openTables.
            foreach (DraggableTable table in DraggableTable.openTables)
            {
                table.Bind(table.columnIndex, invoiceData);
                if ((table.orderState != "ORD_OPENABLE" && table.orderState != "ORD_OPENED") || table.needsRefresh)
                {
                    toRemove.Add(table);
                }
            }
            if (toRemove.Count > 0)
            {
                foreach (DraggableTable table in toRemove)
                {
                    RemoveTable(table);
                }
            }
            if (toRemove.Count > 0 || layoutChanged)
            {
                // Repositioning every tile reassigns indexes after removals, so the grid closes up
                // its gaps.
                foreach (DraggableTable table in DraggableTable.openTables)
                {
                    PlaceTable(table);
                }
            }
            layoutChanged = false;
            if (needsInitialSync)
            {
                UpdateTableDisplays();
                needsInitialSync = false;
            }
        }

        private void RestaurantMapForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            isClosing = true;
        }

        /// <summary>
        /// Walks tables in enumeration order and returns the target's position. A tile not in the
        /// dictionary gets tables.Count, the next slot.
        /// </summary>
        internal int IndexOfTable(DraggableTable target)
        {
            int index = 0;
            foreach (DraggableTable table in tables.Values)
            {
                if (ReferenceEquals(table, target))
                {
                    return index;
                }
                index++;
            }
            return index;
        }

        internal Point GetTablePosition(DraggableTable table, out int number)
        {
            number = IndexOfTable(table);
            // Index 0 starts a new layout pass, so the scroll limit is recomputed from scratch as
            // each tile is placed.
            if (number == 0)
            {
                maxScrollOffset = 0;
            }
            int top;
            if (number < columnCount)
            {
                top = 0;
            }
            else
            {
                // With 3 columns and rows 345 high, index 4 lands in row 1, giving top 345, column
                // 1 and x 320. The tile is drawn at y = 345 - scrollOffset and reported as number
                // 5.
                top = rowHeight * (number / columnCount);
            }
            int column = number % columnCount;
            // maxScrollOffset ends up as the top of the last row, which caps downward scrolling.
            if (top > maxScrollOffset)
            {
                maxScrollOffset = top;
            }
            Point position = new Point(column * columnWidth, top - scrollOffset);
            number = number + 1;
            return position;
        }

        private void btnSee_Click(object sender, System.EventArgs e)
        {
            if (sender == (object)btnSeeUp)
            {
                // Scrolls one row up, clamped at 0.
                scrollOffset -= rowHeight;
                if (scrollOffset < 0)
                {
                    scrollOffset = 0;
                }
            }
            else
            {
                // Scrolls one row down but steps back when past the last row: with a limit of 690
                // and rows of 345, it goes 0, 345, 690, then stays at 690.
                scrollOffset += rowHeight;
                if (scrollOffset > maxScrollOffset)
                {
                    scrollOffset -= rowHeight;
                }
            }
            layoutChanged = true;
            // Forces a reposition pass straight away instead of waiting for the next tick.
            refreshTimer_Tick(null, null);
        }

        private void RestaurantMapForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void RestaurantMapForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string keyName = e.KeyCode.ToString();
            int number = -1;
            // Key names D1 to D9 parse to their digit, and D0 maps to 10. number stays -1 for
            // other keys unless Return sets it.
            if (keyName.Length == 2 && keyName[0] == 'D' && int.TryParse(keyName[1].ToString(), out number) && number == 0)
            {
                number = 10;
            }
            if (keyName == "Left")
            {
                // Left and Right move the keyboard cursor over the 1-based tile positions, clamped
                // to the tile count.
                selectedTableNumber--;
                if (selectedTableNumber < 1)
                {
                    selectedTableNumber = 1;
                }
            }
            if (keyName == "Right")
            {
                selectedTableNumber++;
                if (selectedTableNumber > tables.Values.Count)
                {
                    selectedTableNumber = tables.Values.Count;
                }
            }
            if (keyName == "Return")
            {
                number = selectedTableNumber;
            }
            if (keyName.ToUpper() == "C" && selectedTableNumber > 0 && selectedTableNumber <= tables.Values.Count)
            {
                List<DraggableTable> tableList = new List<DraggableTable>();
                tableList.AddRange(tables.Values);
                DraggableTable table = tableList[selectedTableNumber - 1];
                // Switches the tile's document row in SAFACT to the other TipoFac code and stamps
                // FechaV. It then forgets the tile's key so a later refresh can pick it up again,
                // removes the tile and relays the grid.
                ChangeDocumentType(table.tableZone, "Ö", "Ä");
                processedOrderKeys.Remove(table.waiterText);
                RemoveTable(table);
                table.StopTimer();
                layoutChanged = true;
                RefreshTables();
            }
            if (keyName.ToUpper() == "D")
            {
                // Picks the newest FechaV among rows of that code, which right after a C press is
                // the row just stamped, and switches it back.
                string documentNumber = GetLatestDocumentNumber("Ä");
                ChangeDocumentType(documentNumber, "Ä", "Ö");
                RefreshTables();
            }
            // Selects the tile at that 1-based position in enumeration order through the static
            // instance, the same path a selection elsewhere takes.
            if (number > 0 && number <= tables.Values.Count)
            {
                List<DraggableTable> tableList = new List<DraggableTable>();
                tableList.AddRange(tables.Values);
                DraggableTable table = tableList[number - 1];
                instance.SelectTable(table, null);
            }
        }

        /// <summary>
        /// Returns the NumeroD of the row with the latest FechaV for the given TipoFac. It returns
        /// an empty string when there is no connection or no row.
        /// </summary>
        private string GetLatestDocumentNumber(string documentType)
        {
            DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection != null)
            {
                DataRow row = AppHelpers.GetFirstRow(connection, "SELECT TOP (1) NumeroD FROM SAFACT WHERE TipoFac = " + AppHelpers.QuoteSql(documentType) + " ORDER BY FechaV DESC");
                connection.Close();
                if (row != null)
                {
                    return (string)row["NumeroD"];
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// Changes TipoFac from oldType to newType for one NumeroD and updates FechaV to the server
        /// time. Rows not of oldType are left untouched.
        /// </summary>
        private void ChangeDocumentType(string documentNumber, string oldType, string newType)
        {
            DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection != null)
            {
                AppHelpers.TryExecute(connection, "UPDATE SAFACT SET TipoFac = " + AppHelpers.QuoteSql(newType) + ", FechaV = GETDATE() WHERE TipoFac = " + AppHelpers.QuoteSql(oldType) + " AND NumeroD = " + AppHelpers.QuoteSql(documentNumber));
                connection.Close();
            }
        }

        #endregion 

    }
}
