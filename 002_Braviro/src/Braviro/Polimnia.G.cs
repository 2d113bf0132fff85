using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.IO;
using System.Data.Common;
using System.Xml.Serialization;
using Iris;
using System.Text.RegularExpressions;
using Documents;
using System.Windows.Forms.VisualStyles;
using PolimniaRounded;
using DorriNix;
using System.ServiceProcess;
using System.Linq;
using Eco;
using Cynero;

namespace Braviro {
	internal class ButtonGridBase : Form {
		private ItemPanel templatePanel = null;
		private static Polimnia.TranslatedRoundedControl templateButton = null;
		private int levelCount = 0;
		private EventHandler defaultClickHandler;
		private MouseEventHandler defaultMouseUpHandler;
		protected int ColumnCount;
		protected int RowCount;
		protected List<string> ExcludedCodes = new List<string>();
		protected Point[,,] SlotLocations = new Point[25, 25, 25];

		protected void PlaceInFreeSlot(ProductTile[,,] grid, ProductTile tile) {
			bool searching = !tile.IsHighlighted;
			for(int level = 0; level < 25; level++) {
				for(int row = 0; row < RowCount; row++) {
					for(int column = 0; column < ColumnCount; column++) {
						if(grid[column, row, level] == null) {
							if(searching) {
								PlaceAt(grid, tile, column, row, level);
								return;
							}
						}
						if(!searching && column == tile.SelectedIndex && row == tile.Quantity && level == tile.Rank) {
							searching = true;
						}
					}
				}
			}
			PlaceAt(grid, tile, 0, 0, 0);
		}

		protected static List<ProductTile> AllButtons = new List<ProductTile>();
		protected static Dictionary<string, buttonAxis> SavedPositions = new Dictionary<string, buttonAxis>();
		protected static List<ProductTile> VisibleButtons = new List<ProductTile>();
		protected static Dictionary<string, ProductTile> ButtonsByKey = new Dictionary<string, ProductTile>();

		protected bool IsExcluded(string code) {
			return (ExcludedCodes.IndexOf(code) != -1);
		}

		protected ItemPanel FindPanelByCode(string code) {
			foreach(ItemPanel panel in ItemPanel.Instances) {
				if(panel.Code == code) {
					return panel;
				}
			}
			return null;
		}

		protected void AddMatchingButtons(ProductTile[,,] grid, string prefix, ItemPanel panel, ProductTile tile, bool includeExcluded, string filter) {
			bool inLinkedPanel = false;
			if(panel.Keys == null) {
				panel.Keys = new List<string>();
				panel.Keys.Add(panel.Code);
			}
			ItemPanel linkedPanel;
			foreach(string key in panel.Keys) {
				linkedPanel = FindPanelByCode(key);
				if(linkedPanel.Children != null && linkedPanel.Children.IndexOf(tile) >= 0) {
					inLinkedPanel = true;
				}
			}
			if(!(tile.IsLocked)
			    &&
			    (inLinkedPanel || panel.Code == tile.PriceValue || (prefix == "" ? false : tile.Unit.IndexOf(prefix) == 0))) {
				string[] words = FenviNia.AppHelpers.SplitNonEmpty(FenviNia.AppHelpers.RemoveAccents(filter.Replace(" ", "")), ";;");
				string searchText = FenviNia.AppHelpers.RemoveAccents((tile.ExisValue + tile.ImagePath).Replace(" ", ""));
				bool prefixOnly = prefix != "" && filter == "";
				bool matches = words.Length == 0 && !prefixOnly;
				foreach(string word in words) {
					if(searchText.IndexOf(word) >= 0) {
						matches = true;
					}
				}
				if(!matches) {
					if(prefixOnly) {
						matches = panel.Code == tile.PriceValue && tile.Unit.IndexOf(prefix) == 0;
					} else {
						matches = panel.Code == tile.PriceValue && prefix != "";
					}
				}
				bool excluded = IsExcluded(tile.Unit);
				if(includeExcluded) {
					ExcludedCodes.Remove(tile.Unit);
					excluded = false;
				}
				if(matches && !excluded) {
					tile.ExisText = "";
					tile.PriceText = "";
					tile.Tag = "";
					if(tile.IsHighlighted) {
						PlaceAtSavedPosition(grid, tile);
					} else {
						PlaceInFreeSlot(grid, tile);
					}
					if(panel.Controls.Count < 720) {
						panel.Controls.Add(tile);
					}
				}
			}
		}

		protected static ProductTile[] GetRegisteredButtons() {
			return VisibleButtons.ToArray();
		}

		protected void RebuildPanel(ItemPanel panel, string prefix, bool includeExcluded, string filter) {
			ProductTile[,,] grid = new ProductTile[25, 25, 25];

			panel.Controls.Clear();
			levelCount = 0;
			foreach(ProductTile tile in AllButtons) {
				if(tile.IsHighlighted) {
					AddMatchingButtons(grid, prefix, panel, tile, includeExcluded, filter);
				}
			}
			ProductTile[] registered = GetRegisteredButtons();
			foreach(ProductTile tile in registered) {
				if(!tile.IsHighlighted) {
					AddMatchingButtons(grid, prefix, panel, tile, includeExcluded, filter);
				}
			}

			bool gapFound = false;
			int nextColumn = 0;
			int nextRow = 0;
			int nextLevel = 0;
			for(int level = 0; level < levelCount; level++) {
				for(int row = 0; row < RowCount; row++) {
					for(int column = 0; column < ColumnCount; column++) {
						if(grid[column, row, level] == null) {
							gapFound = true;
						} else {
							if(gapFound) {
								ProductTile moved;
								moved = grid[column, row, level];
								moved.SelectedIndex = nextColumn;
								moved.Quantity = nextRow;
								moved.Rank = nextLevel;
								PlaceAtSavedPosition(grid, moved);
								grid[column, row, level] = null;
							}
							nextColumn += 1;
							if(nextColumn >= ColumnCount) {
								nextColumn = 0;
								nextRow += 1;
								if(nextRow >= RowCount) {
									nextRow = 0;
									nextLevel += 1;
								}
							}
						}
					}
				}
			}
			ShowVisibleControls(panel);
		}

		protected bool IsInsidePanel(ItemPanel panel, Control control) {
			Point location = control.Location;
			return (location.Y >= 0 && control.Location.Y < panel.Height);
		}
		protected void ShowVisibleControls(ItemPanel panel) {
			if(panel == null) {
				return;
			}
			FenviNia.AppHelpers.SetRedraw(panel, false);
			foreach(Control control in panel.Controls) {
				if(IsInsidePanel(panel, control) && !control.Visible) {
					control.Visible = true;
				}
			}
			FenviNia.AppHelpers.SetRedraw(panel, true);
		}


		internal void InitializeGrid(ItemPanel panel, Polimnia.TranslatedRoundedControl template, EventHandler clickHandler, MouseEventHandler mouseUpHandler) {
			templatePanel = panel;
			if(template != null) {
				templateButton = template;
			}
			if(clickHandler != null) {
				defaultClickHandler = clickHandler;
			}
			if(mouseUpHandler != null) {
				defaultMouseUpHandler = mouseUpHandler;
			}
			int top = templateButton.Top;
			int column = 0;
			int row = 0;
			int cellWidth = templateButton.Width + templateButton.Top * 2;
			int cellHeight = templateButton.Height + templateButton.Top * 2;

			row = 0;
			while(top + cellHeight < panel.Height) {
				column = 0;
				int left = templateButton.Left;
				while(left + cellWidth < panel.Width) {
					for(int level = 0; level < 25; level++) {
						SlotLocations[column, row, level] = new Point(left, top + level * panel.Height);
					}
					left += cellWidth;
					column += 1;
				}
				if(row == 0) {
					ColumnCount = column;
				}
				top += cellHeight;
				row++;
			}
			RowCount = row;
		}

		protected static void RegisterButtonPosition(ProductTile tile, int column, int row, int level, bool remember) {
			if(!(tile.IsHighlighted)) {
				AllButtons.Add(tile);
				tile.IsHighlighted = true;
			}
			buttonAxis position;

			position = new buttonAxis();
			position.AxisX = tile.SelectedIndex = column;
			position.AxisY = tile.Quantity = row;
			position.AxisZ = tile.Rank = level;
			if(remember) {
				if(!SavedPositions.ContainsKey(tile.Unit)) {
					SavedPositions.Add(tile.Unit, position);
				} else {
					SavedPositions[tile.Unit] = position;
				}
			}
		}

		private void PlaceAt(ProductTile[,,] grid, ProductTile tile, int column = 0, int row = 0, int level = 0) {
			grid[column, row, level] = tile;
			tile.PosX = column;
			tile.PosY = row;
			tile.Level = level;
			if(level + 1 > levelCount) {
				levelCount = level + 1;
			}
			tile.Location = SlotLocations[column, row, level];
		}

		private void PlaceAtSavedPosition(ProductTile[,,] grid, ProductTile tile) {
			if(tile.SelectedIndex >= ColumnCount) {
				tile.SelectedIndex = ColumnCount - 1;
			}
			if(tile.Quantity >= RowCount) {
				tile.Quantity = RowCount - 1;
			}
			if(grid[tile.SelectedIndex, tile.Quantity, tile.Rank] == null) {
				PlaceAt(grid, tile, tile.SelectedIndex, tile.Quantity, tile.Rank);
			} else {
				PlaceInFreeSlot(grid, tile);
			}
		}

		internal static MenuItem CreateButtonEntry(MenuItem parent, string key, string label, string tooltip, string hint, FenviNia.ServiceHandle command, EventHandler click, PaintEventHandler paint, ButtonKind kind, int index, int level,
		                      Image icon) {
			return CreateButtonEntryDetailed(parent, key, label, tooltip, hint, true, command, click, paint, kind, index, level, icon);
		}

		internal static MenuItem CreateButtonEntryDetailed(MenuItem parent, string key, string label, string tooltip, string hint, bool expanded, FenviNia.ServiceHandle command, EventHandler click, PaintEventHandler paint, ButtonKind kind,
		                      int index, int level, Image icon) {
			MenuItem entry;

			entry = parent.AddChild(key, label);
			if(index != -1) {
				entry.IsEnabled = true;
				entry.Index = index;
				entry.Level = level;
			}
			entry.IsExpanded = expanded;
			entry.Tooltip = tooltip;
			entry.Hint = hint;
			entry.Click = click;
			entry.Paint = paint;
			entry.Color = ColorPalette.BrandColors[(int)kind];
			entry.Command = command;
			entry.Icon = icon;
			return entry;
		}

		internal static MenuItem CreateFromDescriptor(ButtonSpec spec) {
			return CreateButtonEntry(spec.Group, spec.Title, spec.Description, spec.Caption, spec.Hint, spec.Validator, spec.ClickHandler, spec.PaintHandler, spec.Kind, -1, -1, spec.Icon);
		}

		internal MenuItem AddButtonEntry(MenuItem parent, string key, string label, EventHandler click, ButtonKind kind) {
			return CreateFromDescriptor(ButtonSpec.Create(parent, key, label, click, kind));
		}

		internal MenuItem AddButtonEntryWithSource(MenuItem parent, string key, string label, FenviNia.ServiceHandle source, EventHandler click, ButtonKind kind) {
			return CreateFromDescriptor(ButtonSpec.Create(parent, key, label, click, kind).SetValidator(source));
		}

		internal MenuItem AddButtonEntryFlagged(MenuItem parent, string key, string label, EventHandler click, ButtonKind kind, bool flagged) {
			return CreateFromDescriptor(ButtonSpec.Create(parent, key, label, click, kind).SetBigArrowIcon());
		}

		private static ProductTile CreateTile(string panelCode, string key, string label, string imagePath, string units, FenviNia.ServiceHandle command, EventHandler click, PaintEventHandler paint, Color
		                     color, Image image, bool register, EventHandler extraClick, MouseEventHandler mouseUp) {
			ProductTile tile;
			tile = new ProductTile();
			if(color == Color.Black) {
				color = templateButton.BackColor;
			}
			tile.SetTileColor(color);
			tile.ImagePath = imagePath;
			if(units != "" && units != null) {
				tile.UnitsText = units;
			}
			tile.PriceValue = panelCode;
			tile.IsLocked = false;
			AttachTileHandlers(tile, click, paint, extraClick, mouseUp);
			string name = label;

			tile.CurrentItem = command;
			tile.ExisValue = tile.NameText = name;
			tile.Unit = key;
			if(image != null) {
				tile.ShowCenterImage(image);
			}
			VisibleButtons.Add(tile);
			if(register) {
				ButtonsByKey.Add(key, tile);
			}
			return tile;
		}

		private static void AttachTileHandlers(ProductTile tile, EventHandler click, PaintEventHandler paint, EventHandler extraClick, MouseEventHandler mouseUp) {
			tile.Font = templateButton.Font;
			tile.Visible = false;
			tile.ForeColor = templateButton.ForeColor;
			if(tile.BackColor == Color.Green) {
				tile.ForeColor = Color.White;
				tile.Font = new Font("Homizio", 18F, FontStyle.Bold);
			}
			tile.BackgroundImageLayout = templateButton.BackgroundImageLayout;
			tile.Size = new Size(templateButton.Width, templateButton.Height);
			tile.Click += click;
			if(paint != null) {
				tile.Paint += paint;
			}
			tile.Click += extraClick;
			tile.MouseUp += mouseUp;
		}

		internal void AddEntries(string panelCode, MenuItem parent) {
			AddEntriesFiltered(panelCode, parent, false, defaultClickHandler, defaultMouseUpHandler);
		}

		internal void AddEntriesFiltered(string panelCode, MenuItem parent, bool skipExisting, EventHandler clickHandler, MouseEventHandler mouseUpHandler) {
			foreach(MenuItem entry in parent.Children) {
				if(!(skipExisting) || !(ButtonsByKey.ContainsKey(entry.Key))) {
					ProductTile tile = CreateTile(panelCode, entry.Key, entry.Label, entry.Tooltip, entry.Hint, entry.Command, entry.Click, entry.Paint, entry.Color, entry.Icon, entry.IsExpanded, clickHandler, mouseUpHandler);
					int level = 0;
					bool remember = false;
					if(!entry.IsEnabled && SavedPositions.ContainsKey(entry.Key)) {
						buttonAxis saved = SavedPositions[entry.Key];
						entry.Index = saved.AxisX;
						entry.Level = saved.AxisY;
						entry.IsEnabled = true;
						level = saved.AxisZ;
						remember = true;
					}
					if(entry.IsEnabled) {
						RegisterButtonPosition(tile, entry.Index, entry.Level, level, remember);
					}
					if(entry.Children.Count > 0) {
						CreatePanel(entry.Key, entry.Label, true);
						AddEntriesFiltered(entry.Key, entry, skipExisting, clickHandler, mouseUpHandler);
					}
				}
			}
		}

		protected ItemPanel CreatePanel(string code, string description, bool showCode) {
			ItemPanel panel;

			panel = new ItemPanel();
			panel.Description = description;
			panel.Code = code;
			panel.ShowCode = showCode;
			ApplyPanelTemplate(panel);
			return panel;
		}

		private void ApplyPanelTemplate(ItemPanel panel) {
			panel.AccessibleRole = AccessibleRole.Pane;
			panel.BackColor = templatePanel.BackColor;
			panel.BorderStyle = templatePanel.BorderStyle;
			panel.Location = templatePanel.Location;
			panel.Size = templatePanel.Size;
			panel.Visible = false;
		}
	}
}
