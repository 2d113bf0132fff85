/*
 * Lays out product tiles on a grid of columns, rows and pages inside item panels. Initialize
 * measures the reference panel against a template control to fill cellPositions, columnCount and
 * rowCount, which stay zero until it runs. AddButtonsRecursive turns a MenuItem tree into tiles,
 * creating a group panel for each branch and restoring saved positions. LoadGroup then places
 * tiles that have a position first and the rest into free cells, filters them by prefix and search
 * text, and moves later tiles forward over gaps. Tiles, pools and saved positions are static, so
 * every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Documents;
using FenviNia;
using Polimnia;
using PolimniaRounded;
using Norletia;
using Braviro;

namespace Braviro
{
    class TableMapForm : Form
    {
        /// <summary>
        /// Size of each dimension of the grids and of cellPositions, so columns, rows and pages
        /// each range from 0 to 24.
        /// </summary>
        protected const int max = 25;

        /// <summary>
        /// Every tile and every cell layout copies this static control's size, font, colors and
        /// Top/Left margins; it is set by Initialize when a frame is passed.
        /// </summary>
        private static TranslatedRoundedControl template = null;
        private ItemPanel referencePanel;
        /// <summary>
        /// One more than the highest page a tile has been placed on since the last LoadGroup; the
        /// compaction pass walks only these pages.
        /// </summary>
        private int usedPages = 0;
        protected int columnCount, rowCount;
        /// <summary>
        /// Tile keys (Unit) to leave out of layout; ArrangeButton removes a key when clearFilter is
        /// set.
        /// </summary>
        protected List<string> filterCodes = new List<string>();
        /// <summary>
        /// Tiles that have a grid position (IsHighlighted), added once each by SaveAxis; LoadGroup
        /// places these before the rest.
        /// </summary>
        protected static List<ProductTile> allButtons = new List<ProductTile>();
        /// <summary>
        /// Last remembered axis per tile key, reused by AddButtonsRecursive for menu nodes that
        /// have no explicit position.
        /// </summary>
        protected static Dictionary<string, buttonAxis> savedPositions = new Dictionary<string, buttonAxis>();
        /// <summary>
        /// Screen location for each column, row and page; page p is shifted down by p panel
        /// heights.
        /// </summary>
        protected Point[, ,] cellPositions = new Point[max, max, max];
        /// <summary>
        /// Every tile created by CreateButton, in creation order.
        /// </summary>
        protected static List<ProductTile> buttonPool = new List<ProductTile>();
        /// <summary>
        /// Holds tiles created with register set, by key; Add throws on a duplicate key.
        /// </summary>
        protected static Dictionary<string, ProductTile> buttonsByKey = new Dictionary<string, ProductTile>();

        private EventHandler defaultClickHandler;
        private MouseEventHandler defaultMouseUpHandler;

        /// <summary>
        /// A tile that is not highlighted takes the first empty cell, scanning pages, then rows,
        /// then columns. A highlighted tile, whose saved cell is taken, only starts taking empty
        /// cells once the scan has passed its own cell (SelectedIndex, Quantity, Rank). With 4
        /// columns and saved cell (2,0,0) occupied, it gets (3,0,0) if that is empty. If no cell
        /// qualifies, the tile is put at 0,0,0 even when that cell is occupied.
        /// </summary>
        protected void FindFreeCell(ProductTile[, ,] grid, ProductTile button)
        {
            bool replace = !button.IsHighlighted;
            for (int page = 0; page < max; page++)
            {
                for (int row = 0; row < rowCount; row++)
                {
                    for (int column = 0; column < columnCount; column++)
                    {
                        if (grid[column, row, page] == null)
                        {
                            if (replace)
                            {
                                PlaceButton(grid, button, column, row, page);
                                return;
                            }
                        }
                        if (!replace)
                        {
                            if (column == button.SelectedIndex && row == button.Quantity && page == button.Rank)
                            {
                                replace = true;
                            }
                        }
                    }
                }
            }
            PlaceButton(grid, button, 0, 0, 0);
        }

        protected bool IsFiltered(string code)
        {
            return !(filterCodes.IndexOf(code) == -1);
        }

        /// <summary>
        /// Linear search through ItemPanel.Instances for the first panel with the code, or null.
        /// </summary>
        protected ItemPanel FindGroupByCode(string code)
        {
            foreach (var item in ItemPanel.Instances)
            {
                if (item.Code == code)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Decides whether one tile belongs to the panel and, if it does, places it in the grid and
        /// adds it to the panel's controls.
        /// </summary>
        protected void ArrangeButton(ProductTile[, ,] grid, string prefix, ItemPanel panel, ProductTile button, bool clearFilter, string search)
        {
            bool inGroup = false;
            // A panel without Keys gets a list holding only its own code, so membership falls back
            // to that panel's own children.
            if (panel.Keys == null)
            {
                panel.Keys = new List<string>();
                panel.Keys.Add(panel.Code);
            }
            foreach (var tag in panel.Keys)
            {
                // Each key must name an existing panel; a null group here throws.
                ItemPanel group = FindGroupByCode(tag);
                if (group.Children != null && group.Children.IndexOf(button) >= 0)
                {
                    inGroup = true;
                }
            }
            // Locked tiles are skipped. A tile qualifies when it is a child of any keyed group,
            // when its PriceValue equals this panel's code, or when its Unit starts with a
            // non-empty prefix.
            if (!button.IsLocked && (inGroup || panel.Code == button.PriceValue || (prefix == "" ? false : button.Unit.IndexOf(prefix) == 0)))
            {
                // Spaces are removed from the search, which is split on ";;" into terms. Each term
                // is matched against the tile's ExisValue plus ImagePath, which also have spaces
                // removed and both pass through RemoveAccents.
                string[] words = AppHelpers.SplitNonEmpty(AppHelpers.RemoveAccents(search.Replace(" ", "")), ";;");
                var text = AppHelpers.RemoveAccents((button.ExisValue + button.ImagePath).Replace(" ", ""));
                var prefixOnly = prefix != "" && search == "";
                // With no terms, and outside prefix-only mode, every qualifying tile is added.
                var add = words.Length == 0 && !prefixOnly;
                foreach (var word in words)
                {
                    if (text.IndexOf(word) >= 0)
                    {
                        add = true;
                    }
                }

                // When no term matched: prefix-only mode keeps this panel's tiles whose Unit
                // starts with the prefix; otherwise this panel's tiles are kept whenever any
                // prefix is set.
                if (!add)
                {
                    if (prefixOnly)
                    {
                        add = panel.Code == button.PriceValue && button.Unit.IndexOf(prefix) == 0;
                    }
                    else
                    {
                        add = panel.Code == button.PriceValue && prefix != "";
                    }
                }
                bool filtered = IsFiltered(button.Unit);
                // clearFilter removes the key from filterCodes and ignores the filter for this
                // call.
                if (clearFilter)
                {
                    filterCodes.Remove(button.Unit);
                    filtered = false;
                }

                if (add && !filtered)
                {
                    button.ExisText = "";
                    button.PriceText = "";
                    button.Tag = "";
                    if (button.IsHighlighted)
                    {
                        PlaceAtSavedPosition(grid, button);
                    }
                    else
                    {
                        FindFreeCell(grid, button);
                    }
                    // A panel holds at most 720 tile controls; any further tile still takes a grid
                    // cell but is not added to the panel.
                    if (panel.Controls.Count < 720)
                    {
                        panel.Controls.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a snapshot of the pool, so the caller iterates over a copy.
        /// </summary>
        protected static ProductTile[] TakeAllButtons()
        {
            return buttonPool.ToArray();
        }

        /// <summary>
        /// Rebuilds the panel from a fresh grid. Highlighted tiles go first so they claim their
        /// saved cells before the other tiles fill in around them.
        /// </summary>
        protected void LoadGroup(ItemPanel panel, string prefix, bool clearFilter, string search)
        {
            ProductTile[, ,] grid = new ProductTile[max, max, max];
            panel.Controls.Clear();
            usedPages = 0;
            foreach (var button in allButtons)
            {
                if (button.IsHighlighted)
                {
                    ArrangeButton(grid, prefix, panel, button, clearFilter, search);
                }
            }
            ProductTile[] pool = TakeAllButtons();
            foreach (var button in pool)
            {
                if (!button.IsHighlighted)
                {
                    ArrangeButton(grid, prefix, panel, button, clearFilter, search);
                }
            }

            // Compaction walks the cells in page, row, column order. After the first empty cell is
            // seen, each occupied cell is moved to the next slot of a dense sequence, and its
            // SelectedIndex, Quantity and Rank are rewritten. With 3 columns, tiles at (0,0) and
            // (2,0) and an empty (1,0), the second tile moves to (1,0).
            bool gapFound = false;
            int targetColumn = 0;
            int targetRow = 0;
            int targetPage = 0;
            for (int page = 0; page < usedPages; page++)
            {
                for (int row = 0; row < rowCount; row++)
                {
                    for (int column = 0; column < columnCount; column++)
                    {
                        if (grid[column, row, page] == null)
                        {
                            gapFound = true;
                        }
                        else
                        {
                            if (gapFound)
                            {
                                ProductTile moved = grid[column, row, page];
                                moved.SelectedIndex = targetColumn;
                                moved.Quantity = targetRow;
                                moved.Rank = targetPage;
                                PlaceAtSavedPosition(grid, moved);
                                grid[column, row, page] = null;
                            }
                            targetColumn++;
                            if (targetColumn >= columnCount)
                            {
                                targetColumn = 0;
                                targetRow++;
                                if (targetRow >= rowCount)
                                {
                                    targetRow = 0;
                                    targetPage++;
                                }
                            }
                        }
                    }
                }
            }
            ArrangeVisible(panel);
        }

        /// <summary>
        /// Only the vertical position counts. Cells on page p start p panel heights down, so tiles
        /// left at their cells on page 1 or later are out of view.
        /// </summary>
        protected bool IsInView(ItemPanel panel, Control control)
        {
            var location = control.Location;
            if (location.Y < 0 || control.Location.Y >= panel.Height)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Redraw is suspended while visibility changes. Tiles are only made visible here and are
        /// never hidden.
        /// </summary>
        protected void ArrangeVisible(ItemPanel panel)
        {
            if (panel == null)
            {
                return;
            }
            AppHelpers.SetRedraw(panel, false);
            foreach (Control control in panel.Controls)
            {
                if (IsInView(panel, control) && !control.Visible)
                {
                    control.Visible = true;
                }
            }

            AppHelpers.SetRedraw(panel, true);
        }

        /// <summary>
        /// frame and the two handlers replace the stored ones only when they are not null, so a
        /// later call can pass null to keep them. template must have been set by this call or an
        /// earlier one.
        /// </summary>
        internal void Initialize(ItemPanel panel, TranslatedRoundedControl frame, EventHandler clickHandler, MouseEventHandler mouseUpHandler)
        {
            referencePanel = panel;
            if (frame != null)
            {
                template = frame;
            }

            if (clickHandler != null)
            {
                defaultClickHandler = clickHandler;
            }

            if (mouseUpHandler != null)
            {
                defaultMouseUpHandler = mouseUpHandler;
            }

            int top = template.Top;
            // Each cell is the template size plus twice template.Top, so Top serves as the margin
            // on both axes; a 100×60 template at Top 5 gives 110×70 cells.
            int column = 0, row = 0, cellWidth = template.Width + template.Top * 2, cellHeight = template.Height + template.Top * 2;

            // Rows and columns are added while a whole cell fits strictly inside the panel, and
            // columnCount comes from the first row. Each position is repeated for all pages,
            // shifted down by panel.Height per page.
            for (row = 0; top + cellHeight < panel.Height; row++)
            {
                column = 0;
                int left = template.Left;
                while (left + cellWidth < panel.Width)
                {
                    for (int page = 0; page < max; page++)
                    {
                        cellPositions[column, row, page] = new Point(left, top + page * panel.Height);
                    }
                    left += cellWidth;
                    column++;
                }

                if (row == 0)
                {
                    columnCount = column;
                }

                top += cellHeight;
            }

            rowCount = row;
        }

        /// <summary>
        /// Marks the tile highlighted, adding it to allButtons the first time only, and writes x, y
        /// and z into SelectedIndex, Quantity and Rank. With remember set, the axis is also stored,
        /// or overwritten, in savedPositions under the tile's Unit.
        /// </summary>
        protected static void SaveAxis(ProductTile button, int x, int y, int z, bool remember)
        {
            if (!button.IsHighlighted)
            {
                allButtons.Add(button);
                button.IsHighlighted = true;
            }
            buttonAxis axis = new buttonAxis();
            axis.AxisX = button.SelectedIndex = x;
            axis.AxisY = button.Quantity = y;
            axis.AxisZ = button.Rank = z;
            if (remember)
            {
                if (!savedPositions.ContainsKey(button.Unit))
                {
                    savedPositions.Add(button.Unit, axis);
                }
                else
                {
                    savedPositions[button.Unit] = axis;
                }
            }
        }

        private void Deactivate(ProductTile button)
        {
            button.IsHighlighted = false;
        }

        /// <summary>
        /// Occupies the cell, records it in PosX, PosY and Level, raises usedPages and moves the
        /// tile to the precomputed location. Callers must pass a cell below columnCount, rowCount
        /// and max.
        /// </summary>
        private void PlaceButton(ProductTile[, ,] grid, ProductTile button, int column, int row, int page)
        {
            grid[column, row, page] = button;
            button.PosX = column;
            button.PosY = row;
            button.Level = page;
            if (page + 1 > usedPages)
            {
                usedPages = page + 1;
            }
            button.Location = cellPositions[column, row, page];
        }

        /// <summary>
        /// Clamps the saved column and row to the current grid, so column 7 with 5 columns becomes
        /// 4. Rank is used as stored and must be below max. An occupied cell sends the tile to
        /// FindFreeCell.
        /// </summary>
        private void PlaceAtSavedPosition(ProductTile[, ,] grid, ProductTile button)
        {
            if (button.SelectedIndex >= columnCount)
            {
                button.SelectedIndex = columnCount - 1;
            }
            if (button.Quantity >= rowCount)
            {
                button.Quantity = rowCount - 1;
            }
            if (grid[button.SelectedIndex, button.Quantity, button.Rank] == null)
            {
                PlaceButton(grid, button, button.SelectedIndex, button.Quantity, button.Rank);
            }
            else
            {
                FindFreeCell(grid, button);
            }
        }

        /// <summary>
        /// Same as CreateSpecFull with visible set to true.
        /// </summary>
        internal static MenuItem CreateSpec(MenuItem parent, string key, string title, string tooltip, string description, ServiceHandle action, EventHandler click, PaintEventHandler paint, ButtonKind slot, int row, int column, Image icon)
        {
            return CreateSpecFull(parent, key, title, tooltip, description, true, action, click, paint, slot, row, column, icon);
        }

        /// <summary>
        /// Adds a child node under parent. A row of -1 leaves the node without a position;
        /// otherwise row and column go into Index and Level, and IsEnabled is set so that
        /// AddButtonsRecursive uses them as the tile's axis. visible goes into IsExpanded, which
        /// decides whether the tile is registered by key.
        /// </summary>
        internal static MenuItem CreateSpecFull(MenuItem parent, string key, string title, string tooltip, string description, bool visible, ServiceHandle action, EventHandler click, PaintEventHandler paint, ButtonKind slot, int row, int column, Image icon)
        {
            MenuItem node = parent.AddChild(key, title);
            if (row != -1)
            {
                node.IsEnabled = true;
                node.Index = row;
                node.Level = column;
            }
            node.IsExpanded = visible;
            node.Tooltip = tooltip;
            node.Hint = description;
            node.Click = click;
            node.Paint = paint;
            node.Color = ColorPalette.BrandColors[(int)slot];
            node.Command = action;
            node.Icon = icon;
            return node;
        }

        /// <summary>
        /// Passes no position (-1, -1), and maps builder fields in this order: Title as key,
        /// Description as title, Caption as tooltip, Hint as description.
        /// </summary>
        internal static MenuItem CreateSpecFromBuilder(ButtonSpec builder)
        {
            return CreateSpec(builder.Group, builder.Title, builder.Description, builder.Caption, builder.Hint, builder.Validator, builder.ClickHandler, builder.PaintHandler, builder.Kind, -1, -1, builder.Icon);
        }

        internal MenuItem AddSpec(MenuItem parent, string key, string title, EventHandler click, ButtonKind slot)
        {
            return CreateSpecFromBuilder(ButtonSpec.Create(parent, key, title, click, slot));
        }

        internal MenuItem AddSpecWithAction(MenuItem parent, string key, string title, ServiceHandle action, EventHandler click, ButtonKind slot)
        {
            return CreateSpecFromBuilder(ButtonSpec.Create(parent, key, title, click, slot).SetValidator(action));
        }

        internal MenuItem AddSpecChecked(MenuItem parent, string key, string title, EventHandler click, ButtonKind slot, bool isChecked)
        {
            // Adds a node whose spec is built with SetBigArrowIcon, placed without a position as
            // in AddSpec.
            return CreateSpecFromBuilder(ButtonSpec.Create(parent, key, title, click, slot).SetBigArrowIcon());
        }

        /// <summary>
        /// Color.Black means the template's background color is used. The tile starts hidden
        /// through ApplyTemplate and always joins buttonPool; it enters buttonsByKey only when
        /// register is set.
        /// </summary>
        private static ProductTile CreateButton(string group, string key, string title, string note, string units, ServiceHandle action, EventHandler click, PaintEventHandler paint, Color color, Image icon, bool register, EventHandler extraClick, MouseEventHandler mouseUp)
        {
            ProductTile button = new ProductTile();

            if (color == Color.Black)
            {
                color = template.BackColor;
            }

            button.SetTileColor(color);

            button.ImagePath = note;

            if (units != "" && units != null)
            {
                button.UnitsText = units;
            }

            button.PriceValue = group;
            button.IsLocked = false;

            ApplyTemplate(button, click, paint, extraClick, mouseUp);

            string name = title;
            button.CurrentItem = action;

            button.ExisValue = button.NameText = name;

            button.Unit = key;

            if (icon != null)
            {
                button.ShowCenterImage(icon);
            }

            buttonPool.Add(button);
            if (register)
            {
                buttonsByKey.Add(key, button);
            }
            return button;
        }

        /// <summary>
        /// Copies the template's font, fore color, image layout and size. A tile with a green
        /// BackColor gets white, bold, 18-point text instead. click and extraClick are both
        /// attached, so both run on one click.
        /// </summary>
        private static void ApplyTemplate(ProductTile button, EventHandler click, PaintEventHandler paint, EventHandler extraClick, MouseEventHandler mouseUp)
        {
            button.Font = template.Font;
            button.Visible = false;
            button.ForeColor = template.ForeColor;
            if (button.BackColor == Color.Green)
            {
                button.ForeColor = Color.White;
                button.Font = new Font("Homizio", 18, FontStyle.Bold);
            }
            button.BackgroundImageLayout = template.BackgroundImageLayout;
            button.Size = new Size(template.Width, template.Height);
            button.Click += click;
            if (paint != null)
            {
                button.Paint += paint;
            }

            button.Click += extraClick;
            button.MouseUp += mouseUp;
        }

        /// <summary>
        /// Builds tiles for the node's subtree without skipping existing keys and uses the handlers
        /// stored by Initialize. Repeating it for registered keys throws in buttonsByKey.Add.
        /// </summary>
        internal void AddButtons(string group, MenuItem node)
        {
            AddButtonsRecursive(group, node, false, defaultClickHandler, defaultMouseUpHandler);
        }

        /// <summary>
        /// skipExisting skips only keys already in buttonsByKey; unregistered buttons are created
        /// again. child.IsExpanded decides registration.
        /// </summary>
        internal void AddButtonsRecursive(string group, MenuItem node, bool skipExisting, EventHandler clickHandler, MouseEventHandler mouseUpHandler)
        {
            // A node's position comes from the node itself when IsEnabled is set, and otherwise
            // from savedPositions by key. Only the saved case is remembered again, and only it can
            // give a page other than 0.
            foreach (MenuItem child in node.Children)
            {
                if (skipExisting && buttonsByKey.ContainsKey(child.Key))
                {
                    continue;
                }
                ProductTile button = CreateButton(group, child.Key, child.Label, child.Tooltip, child.Hint, child.Command, child.Click, child.Paint, child.Color, child.Icon, child.IsExpanded, clickHandler, mouseUpHandler);
                int page = 0;
                bool remember = false;
                if (!child.IsEnabled && savedPositions.ContainsKey(child.Key))
                {
                    buttonAxis axis = savedPositions[child.Key];
                    child.Index = axis.AxisX;
                    child.Level = axis.AxisY;
                    child.IsEnabled = true;
                    page = axis.AxisZ;
                    remember = true;
                }

                if (child.IsEnabled)
                {
                    SaveAxis(button, child.Index, child.Level, page, remember);
                }

                // A node with children gets its own group panel keyed by its Key, and its children
                // are added under that group.
                if (child.Children.Count > 0)
                {
                    CreateGroup(child.Key, child.Label, true);
                    AddButtonsRecursive(child.Key, child, skipExisting, clickHandler, mouseUpHandler);
                }
            }
        }

        /// <summary>
        /// The new panel copies colors, border, location and size from referencePanel and starts
        /// hidden, so Initialize must have set referencePanel.
        /// </summary>
        protected ItemPanel CreateGroup(string code, string description, bool showCode)
        {
            ItemPanel panel = new ItemPanel();
            panel.Description = description;
            panel.Code = code;
            panel.ShowCode = showCode;
            ApplyPanelLayout(panel);
            return panel;
        }

        private void ApplyPanelLayout(ItemPanel panel)
        {
            panel.AccessibleRole = AccessibleRole.Pane;
            panel.BackColor = referencePanel.BackColor;
            panel.BorderStyle = referencePanel.BorderStyle;
            panel.Location = referencePanel.Location;
            panel.Size = referencePanel.Size;
            panel.Visible = false;
        }
    }
}
