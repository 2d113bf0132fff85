/*
 * Editor logic for a form that attaches product-tree selections and per-entry settings to named
 * entries of one kind at a time: discounts, printers, options, taxes, units, plates, combos or
 * promos. ApplyModeLayout picks the panel and ItemSelectionBase type for a kind, resets the shared
 * box references and lists, loads the product tree through EnsureProductsLoaded, and fills the
 * entry lists from configStore. Selecting an entry runs OnSaveEntry, which reads that entry's
 * records into the controls. The change handlers write back through FindOrAdd under posConfigKey,
 * which HasNoSelection refreshes from the current selection. Tree checks move node names between
 * an entry's valid and invalid strings, OnSaveClick persists everything, and the static
 * ValidateLicense and OpenConnection gate database access on a matching activation code.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Documents;
using Eco;
using Iris;

using Braviro;

using DorriNix.Welmevex;
using FenviNia;
	
namespace Norletia
{
	internal partial class MainForm : System.Windows.Forms.Form
	{
		// Check if braviro is installed
		internal static string ValidateLicense(string key)
		{
			// Returns the key unchanged only when a stored code from GetConfigFileName equals
			// AppHelpers.SecondaryCode, or when nothing is stored and a freshly fetched code
			// equals it. Every other path returns "", and OpenConnection treats any result other
			// than the key it passed as failure.
			string data = GetConfigFileName();
			
			string db = FenviNia.AppHelpers.SecondaryCode;
			// An empty SecondaryCode fails at once, so an empty stored or fetched value can never
			// count as a match.
			if (db == "") return "";
			if (data != "")
			{
				if (data != db) return "";
			}
			else
			{
				// With UI suppressed the remote fetch, which can report messages, is skipped and
				// the check fails.
				if (FenviNia.AppHelpers.SuppressUi) return "";
				
				// FetchActivationCode returns "" on any error, and "" cannot equal db because db
				// is known to be non-empty here.
				data = FetchActivationCode(FenviNia.AppHelpers.PrimaryCode, FenviNia.AppHelpers.SecondaryCode);
				
				if (data != db) return "";

				// Activar braviro ya que se comprobó que está instalado y corresponde debidamente
				SetConfigFlag(data);
				// Reached only after a match: the fetched code goes to SetConfigFlag and the
				// primary code to ActivateLicense before the key is returned.
				ActivateLicense(FenviNia.AppHelpers.PrimaryCode);
			}
				
			return key;
		}
		/// <summary>
		/// Builds a connection string with GetLicenseKey, asks Welmevex.ExtractSFID for a reply
		/// using the current time and a fixed argument, and turns that reply into a code. A
		/// non-empty TranslateError result is reported and gives "". Any exception, including a
		/// reply that int.Parse rejects, is reported as a connection error and also gives "".
		/// </summary>
		internal static string FetchActivationCode(string key, string dbId)
		{
			DorriNix.Welmevex.Welmevex welmevex = new DorriNix.Welmevex.Welmevex();

			string connectionString = GetLicenseKey(key, dbId);
			string txt = "";
			
			try
			{
				txt = welmevex.ExtractSFID(connectionString, DateTime.Now, 4417);
				
				string msgError = TranslateError(txt);
				
				if (msgError != "")
				{
					FenviNia.AppHelpers.ReportMessage(msgError + ". Contacte el administrador", true);
					return "";
				}
				
				// Integer division truncates: a reply of "1000" gives 1000 / 317 = 3, returned as
				// "3".
				int pConnID = int.Parse(txt) / 317;
				return pConnID + "";
			}
			catch
			{
				FenviNia.AppHelpers.ReportMessage("Error al tratar de conectar al servicio", true);
				return "";
			}
		}
		// Get the DB return null if Braviro is not there
		internal static DbConnection OpenConnection()
		{
			// A null connection is returned as is without running the check; a non-null one is
			// returned only if ValidateLicense gives back "BRAVIRO".
			DbConnection db = FenviNia.AppHelpers.OpenDatabaseConnection("");
			
			if (db != null && ValidateLicense("BRAVIRO") != "BRAVIRO")
			{
				FenviNia.AppHelpers.ReportMessage("Producto no instalado en esta base de datos", true);
				return null;
			}
			
			return db;
		}
		/// <summary>
		/// Unchecks only the top level of the given collection; child nodes keep their state. Both
		/// flags end at fixed values (events live, editing on), whatever they were before the call.
		/// </summary>
		internal void UncheckAllNodes(TreeNodeCollection nodes)
		{
			suppressCheckEvents = true;
			// With suppressCheckEvents set, OnNodeChecked ignores the AfterCheck events these
			// assignments raise, so configStore is not changed.
			currencyEdited = false;
			
			foreach (TreeNode nd in nodes)
			{
				nd.Checked = false;
			}
			
			suppressCheckEvents = false;
			currencyEdited = true;
		}
		/// <summary>
		/// currentUser holds the entry chosen as copy source by OnCopyButtonClick; an empty string
		/// means no copy is pending. The button caption is reset to match.
		/// </summary>
		public void ClearCopyBuffer()
		{
			currentUser = "";
			copyButton.Text = "Copiar A...";
		}
		/// <summary>
		/// Switches the form to one PanelKind. The order matters: layout, then clearing of lists
		/// and box references, then kind-specific wiring through SetEditorPanel, then loading data
		/// with the itemType that SetEditorPanel stored, then selecting the first class and entry.
		/// </summary>
		public void ApplyModeLayout(PanelKind listType)
		{
			// Every editor panel is hidden; the SetEditorPanel call for the matching kind below
			// shows one again.
			specialPanel.Visible = pronstaPanel.Visible = platePanel.Visible = additionsPanel.Visible = printersPanel.Visible = discountsPanel.Visible = promoPanel.Visible = comboDetailsPanel.Visible = comboMembersPanel.Visible = false;
			
			ClearCopyBuffer();
			
			addClassButton.Visible = false;
			
			// Combo products mode shows the class list beside the class-member list. The flat
			// currencyList is hidden and moved off screen, but it still holds the full keys, and
			// OnClassItemSelected selects entries through it.
			if(listType == PanelKind.tbComboRog)
			{
				classList.Visible = true;
				classList.BringToFront();
				
				currencyOrderList.Visible = true;	// Mostrar también la lista de items de clase seleccionada
				currencyOrderList.BringToFront();
				
				currencyList.Left = -6000;
				currencyList.Visible = false;
				
				classList.Enabled = true;
				currencyOrderList.Enabled = true;
				currencyList.Enabled = false;
				
				addClassButton.Visible = true;
				classList.Width = currencyOrderList.Width;
			}
			else if (listType == PanelKind.tbComboLok)
			{
				// Combo locations mode shows only the class list at the width of the flat list;
				// all three lists stay enabled.
				classList.Visible = true;
				classList.BringToFront();
				
				currencyOrderList.Visible = false;
				
				currencyList.Left = -6000;
				currencyList.Visible = false;
				
				classList.Width = currencyList.Width;
				
				classList.Enabled = true;
				currencyOrderList.Enabled = true;
				currencyList.Enabled = true;
			}
			else	// Cuando no es necesario clases o categorías
			{
				// Kinds without classes show the flat list in the class list's place.
				classList.Visible = false;
				currencyOrderList.Visible = false;
				
				currencyList.Left = classList.Left;
				currencyList.Visible = true;
				currencyList.BringToFront();
				
				classList.Enabled = false;
				currencyOrderList.Enabled = false;
				currencyList.Enabled = true;
			}
			
			// Both picker panels go behind; only tbOption and tbComboLok bring them forward again
			// below.
			itemPickerPanel.SendToBack();
			optionPickerPanel.SendToBack();
			
			currencyList.Items.Clear();
			currencyOrderList.Items.Clear();
			classList.Items.Clear();
			
			additionItemsList.Items.Clear();
			currencySelector.Items.Clear();
			availablePrintersList.Items.Clear();
			currencyTree.selectedNodes.Clear();
			
			// Cleared again at the end of UncheckAllNodes below, which also sets currencyEdited
			// back to true.
			suppressCheckEvents = true;
			currencyEdited = false;
			
			// Sets a title with the XXX placeholder that SetEditorPanel fills in; under other
			// language indexes the title has no placeholder and Replace leaves it unchanged.
			if (Polimnia.LanguageSelector.LanguageIndex == 1)
			{
				Text = "Assign XXX to Products";
				sideDishTypeComboAlt.Visible = true;
			}
			
			Polimnia.LanguageSelector.ApplyLanguage(Controls, true);
			
			// Set before the data-loading block, which branches on currentKind.
			currentKind = listType;
			
			UncheckAllNodes(currencyTree.Nodes);
			
			addNewButton.Text = "Agregar Nuevo";
			
			// Only the discounts kind refills these presets. For every other kind currencySelector
			// stays empty, and SyncPresetSelection returns at once.
			currencyEntries.Clear();	// Internal list of discounts
			activeList = null;
			
			// The shared box fields are reset so that a kind leaves no references behind for the
			// next one. AddEntry and OnSaveEntry read them only for the kinds that set them, and
			// they test currencyValueBox, currencyCodeBox and maxItemsBox for null first.
			currencyNameBox = null;
			daysBox = null;
			currencyValueBox = null;
			currencyCodeBox = null;
			
			maxItemsBox = null;	// Internal txtMaxItems reference
			
			hourStartBox = null;
			hourEndBox = null;
			
			weekDaysList = null;
			
			// Zero is the discounts kind.
			if (listType == 0)	// Discounts tab
			{
				SetEditorPanel(typeof(Braviro.DiscountObject), discountsPanel, MenuCaptions.DiscountsText());
				
				// Preset rows that SyncPresetSelection compares with the percent, promo and
				// quantity boxes; the first row is the default selection.
				currencyEntries.Add(new Braviro.DiscountInfo("Ninguna", 0, 1, 0));
				currencyEntries.Add(new Braviro.DiscountInfo("Medio Precio", 50, 1, 0));
				currencyEntries.Add(new Braviro.DiscountInfo("2 x 1", 0, 1, 2));
				currencyEntries.Add(new Braviro.DiscountInfo("25 % Descuento", 25, 1, 0));
				currencyEntries.Add(new Braviro.DiscountInfo("35 % Descuento", 35, 1, 0));
				
				// The shared fields point at the discount panel's controls, so OnPercentChanged,
				// AddEntry and OnSaveEntry work on whichever panel is active.
				currencyNameBox = discountPercentBox;
				daysBox = discountDaysBox;
				currencyValueBox = discountQuantityBox;
				currencyCodeBox = discountPromoBox;

				hourStartBox = discountHourStartBox;
				hourEndBox = discountHourEndBox;
				
				weekDaysList = discountWeekDaysList;
			}
			
			if (listType == PanelKind.tbPrinters)	// Printers tab
			{
				SetEditorPanel(typeof(Braviro.CatalogLoader), printersPanel, MenuCaptions.OrdersText());
				
				currencyEdited = false;

				addNewButton.Text = "Agregar Impresora";
				// Font size and width are shown from the current settings; OnSaveClick writes both
				// back through WriteConfigPair.
				fontSizeBox.Text = GetNoFiscalComandasFontSize() + "";
				
				currencyEdited = false;
				comandaWidthBox.Text = GetNoFiscalComandaWidth() + "";
			}
		
			if (listType == PanelKind.tbOption)	// Group
			{
				SetEditorPanel(typeof(Braviro.SpecialObject), specialPanel, MenuCaptions.SpecialText());
				
				itemPickerPanel.BringToFront();
				optionPickerPanel.BringToFront();
			}
			
			if (listType == PanelKind.tbTaxes)	// Tax
			{
				SetEditorPanel(typeof(Braviro.PronstaObject), pronstaPanel, MenuCaptions.PromoInstancesText());
			}
			
			if (listType == PanelKind.tbUnits)	// Units
			{
				SetEditorPanel(typeof(Braviro.AdicGroupObject), additionsPanel, MenuCaptions.AdditionsText());
				
				maxItemsBox = additionsMaxItemsBox;
				
				currencyEdited = false;
				// Index 0 is selected so that AddEntry can read SelectedItem for the CONTORNO
				// record.
				sideDishTypeCombo.SelectedIndex = 0;
			}
			
			if (listType == PanelKind.tbGrid)	// Dishes plate
			{
				SetEditorPanel(typeof(Braviro.PlatoObject), platePanel, MenuCaptions.DishesText());
				
				activeList = plateItemsList; // Filterd list here
			}
			
			if (listType == PanelKind.tbComboLok)	// Locations and products
			{
				SetEditorPanel(typeof(Braviro.ComboMembers), comboMembersPanel, MenuCaptions.CombosText());
				
				activeList = comboMembersItemsList;
				
				itemPickerPanel.BringToFront();
			}
			
			if (listType == PanelKind.tbComboRog)	// Combo products and group products
			{
				SetEditorPanel(typeof(Braviro.ComboDetails), comboDetailsPanel, MenuCaptions.ComboDetailsText());

				activeList = comboDetailsItemsList;
				maxItemsBox = comboMaxItemsBox; // MaxItems control
			}
			
			if (listType == PanelKind.tbPronsta)	// Pronsta
			{
				SetEditorPanel(typeof(Braviro.PromoObject), promoPanel, MenuCaptions.PromoText());
				
				// Promo mode has no quantity or promo box, so AddEntry stores "0" for CANTIDAD and
				// PROMOCION.
				activeList = mainCurrencyList; // Filterd list here
				
				currencyNameBox = promoPercentBox;
				daysBox = promoDaysBox;
				
				currencyValueBox = null;
				currencyCodeBox = null;

				hourStartBox = promoHourStartBox;
				hourEndBox = promoHourEndBox;

				weekDaysList = promoWeekDaysList;
			}
			
			// Setup DB data
			if (EnsureProductsLoaded())
			{
       			// itemType is the last type stored by SetEditorPanel. CreateInstance needs a
       			// public parameterless constructor, and the cast needs a type derived from
       			// ItemSelectionBase.
       			configStore = (ItemSelectionBase)System.Activator.CreateInstance(itemType);
				// Fills the entry list and the class list from the new store, with the tree node
				// names in pendingNames passed along.
				configStore.ExportCodes(currencyList.Items, classList.Items, pendingNames);
				
				if (currentKind == PanelKind.tbPrinters)	// Find printer id in database
				{
					// The entry list and the available-printer list go to AddMissingPrinters;
					// OnAddItemClick later takes new printer entries from the available list.
					Cynero.PrinterEntry.AddMissingPrinters(currencyList.Items, availablePrintersList.Items);
				}
				
				// On the first use of options, a default entry is created. AddEntry with an empty
				// second argument uses the first as the key.
				if (currentKind == PanelKind.tbOption && configStore.Find("", "Desc-Empleado").Count == 0)	// Check if this is the first time
				{
					AddEntry("Desc-Empleado", "");
				}
			}

			// Keeps the selection changes below from showing the no-selection message in
			// HasNoSelection and from making OnWeekdayItemChecked write week days.
			currencyEdited = false;
			
			foreach (DiscountInfo dItem in currencyEntries)
			{
				currencySelector.Items.Add(dItem.Code);
			}
			
			if (classList.Items.Count >= 1) classList.SelectedIndex = 0;
			if (currencyList.Items.Count >= 1) currencyList.SelectedIndex = 0;
			
			currencyEdited = true;
			
			ShowPanel(discountSelector, null);
		}
		/// <summary>
		/// Called first in OnSaveClick. It passes RemoveOthers the ADICITEMOBJ class for units and
		/// an empty list for every other kind, and works on configStore.
		/// </summary>
		private void ApplyItemFilter(ItemSelectionBase table)
		{
			if (currentKind == PanelKind.tbUnits)
			{
				configStore.RemoveOthers(new string[] { "ADICITEMOBJ" });
				return;
			}
			
			configStore.RemoveOthers(new string[0]);
		}
		/// <summary>
		/// Fills the title placeholder and the caption with the kind's text and stores the
		/// ItemSelectionBase type that ApplyModeLayout instantiates. Then it shows the kind's
		/// panel.
		/// </summary>
		private void SetEditorPanel(System.Type type, Panel panel, string key)	// Change groups by kind
		{
			Text = Text.Replace("XXX", key);
			
			captionLabel.Text = key + ":";
			
			itemType = type;
			
			panel.Visible = true;
		}
		// Copy
		private void OnCopyButtonClick(object sender, EventArgs e)
		{
			if (currencyList.SelectedItem == null) return;
			
			if (currentUser == "")
			{
				copyButton.Text = "No Pegar";
				
				currentUser = currencyList.SelectedItem.ToString();
				return;
			}
			
			ClearCopyBuffer();
		}
		/// <summary>
		/// isRunning works as a load-once flag. Only the first call opens a connection and builds
		/// the tree; later calls return true and keep the tree from that first load across mode
		/// changes.
		/// </summary>
		private bool EnsureProductsLoaded()
		{
			if (!isRunning) return true;
			
			isRunning = false;
			
			DbConnection connection = GetConnection();
			
			if (connection != null)
			{
				LoadTree(connection);
				
				connection.Close();
				
				return true;
			}
			
			AppHelpers.ShowOrDeferMessage("No se pudieron cargar los productos", true);
			discountSelector.SendToBack();
			return false;
		}
		/// <summary>
		/// Mirrors the catalog recursively, depth first. A folder with Id 7 becomes node
		/// "INSTA::7", and an item with code A12 becomes "ITEM::A12", the name that every
		/// valid/invalid string and price lookup uses. Every name goes into pendingNames in tree
		/// order, and item names also get a price in priceByKey and a node in currencyNodes.
		/// </summary>
		private void AddTreeNodes(CategoryNode rootFolder, TreeNodeCollection root)
		{
			string nodeName, nodeText;
			
			foreach (CategoryNode folder in rootFolder.Children)
			{
				nodeName = "INSTA::" + folder.Id;	// Identify id
				nodeText = folder.Alias;	// The description
			
				pendingNames.Add(nodeName);
				AddTreeNodes(folder, root.Add(nodeName, nodeText).Nodes);
			}
			
			string itemName, itemText;
			
			foreach (InvoiceLine item in rootFolder.Items)
			{
				itemName = "ITEM::" + item.ProductCode;
				itemText = item.ProductAlias;
				
				pendingNames.Add(itemName);
				
				priceByKey.Add(itemName, item.CurrentPrice);
				currencyNodes.Add(itemName, root.Add(itemName, itemText));
			}
		}
		/// <summary>
		/// The four structures are cleared together and rebuilt from one catalog, because
		/// OnSaveEntry scans pendingNames and UpdateTotals looks up priceByKey by the same node
		/// names.
		/// </summary>
		internal void LoadTree(DbConnection connection)
		{
			currencyTree.Nodes.Clear();
			pendingNames.Clear();
			
			currencyNodes.Clear();
			priceByKey.Clear();
			
			productCatalog = new ProductCatalog(connection, null, true, ReadConfigValue("useUbic"), GetPriceLevel(), true);
			
			AddTreeNodes(productCatalog.RootNode, currencyTree.Nodes);
		}
		/// <summary>
		/// Also called at the end of OnSaveClick, so saving removes the tree from the form's
		/// controls.
		/// </summary>
		private void OnCloseTreeClick(object sender, EventArgs e)
		{
			Controls.Remove(currencyTree);

			discountSelector.SendToBack();
		}
		private void OnTreeAfterCheck(object sender, TreeViewEventArgs e)
		{
			OnNodeChecked(e.Node);
		}
		/// <summary>
		/// Programmatic changes are ignored through suppressCheckEvents. With no selected entry, a
		/// user check is undone, and the AfterCheck raised by undoing it returns without another
		/// change. Otherwise the node and all its descendants are applied to the selected entry,
		/// with events suppressed so the descendants' check changes do not come back through here.
		/// </summary>
		private void OnNodeChecked(TreeNode node)
		{
			if (suppressCheckEvents) return;
			
			if (HasNoSelection())
			{
				if (node.Checked == true) node.Checked = false;
				
				return;
			}
			
			suppressCheckEvents = true;
			
			SetNodeChecked(GetSelectedItem(), node, node.Checked, true, true);
			
			suppressCheckEvents = false;
		}
		#region UpdateNodeChecks
		/// <summary>
		/// Walks the whole tree and calls IsNodeInClass for every node against every entry in
		/// currencyList. The results are not kept, so the effect on configStore comes from
		/// ResolveItem. The cost is nodes × entries lookups, and nodes that are not listed directly
		/// cost two lookups each.
		/// </summary>
		internal void UpdateNodeChecks(TreeNodeCollection root)
		{
			foreach (TreeNode node in root)
			{
				foreach (string combo in currencyList.Items)
				{
					IsNodeInClass(configStore, node, combo);
				}
				
				if (node.Nodes.Count > 0)
				{
					UpdateNodeChecks(node.Nodes);
				}
			}
		}
		/// <summary>
		/// Each entry has a valid and an invalid record whose Value is a chain of "name;CODE;;"
		/// tokens. Checking "ITEM::A12" appends "ITEM::A12;CODE;;" to the valid string and removes
		/// it from the invalid one; unchecking does the opposite. Children recurse with digest
		/// false, so PropagateToCopies runs once per top-level call.
		/// </summary>
		private void SetNodeChecked(string printer, TreeNode node, bool isChecked, bool update, bool digest)
		{
			InfoRecord ud = configStore.FindValidItem(printer);
			InfoRecord dd = configStore.FindInvalidItem(printer);
			
			if (isChecked)
			{
				ud.Value += node.Name + ";CODE;;";
				dd.Value = dd.Value.Replace(node.Name + ";CODE;;", "");
				
				// Only item nodes, not folders, change the active item list.
				if (node.Name.IndexOf("ITEM::") == 0) AddCurrencyToList(node.Name);
			}
			else
			{
				ud.Value = ud.Value.Replace(node.Name + ";CODE;;", "");
				dd.Value += node.Name + ";CODE;;";
				
				if (node.Name.IndexOf("ITEM::") == 0) RemoveCurrencyFromList(node.Name);
			}
			
			if (update) node.Checked = isChecked;
			
			foreach (TreeNode child in node.Nodes)
			{
				SetNodeChecked(printer, child, isChecked, update, false);
			}
			
			if (digest) PropagateToCopies(printer);
		}
		#endregion
		#region PropagateToCopies
		/// <summary>
		/// Acts only in combo locations mode, where keys are class + "**,**" + member. For
		/// "A**,**x" with members x and y listed, the strings of "A**,**x" are copied to "A**,**y",
		/// so every member of a class keeps the same selection.
		/// </summary>
		private void PropagateToCopies(string printer)
		{
			if (currentKind == PanelKind.tbComboLok)
			{
				string group = ItemSelectionBase.FirstPart(printer);
				string item;
				
				foreach (string combo in currencyOrderList.Items)
				{
					item = group + "**,**" + combo;
					
					if (item == printer) continue;
					
					CopySettings(printer, item);
				}
			}
		}
		#endregion
		/// <summary>
		/// Before a node collapses, its direct children get their check marks back from configStore
		/// for the selected entry.
		/// </summary>
		private void OnTreeBeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			if (currencyList.SelectedIndex < 0) return;
			
			RefreshCheckStates(configStore, e.Node.Nodes, GetSelectedItem());
		}
		#region RefreshCheckStates
		/// <summary>
		/// Sets check marks for one level only. Events are suppressed so that these changes do not
		/// write back into configStore through OnNodeChecked.
		/// </summary>
		private void RefreshCheckStates(ItemSelectionBase table, TreeNodeCollection root, string combo)
		{
			suppressCheckEvents = true;
			
			foreach (TreeNode node in root)
			{
				node.Checked = IsNodeInClass(table, node, combo);	// set checked nodes
			}
			
			suppressCheckEvents = false;
		}
		/// <summary>
		/// A node's own valid or invalid listing decides first. If ResolveItem reports NOTEXIST,
		/// the ancestor names are collected nearest first and passed along, so a checked folder can
		/// decide for its contents. An item under folder F2 inside F1 gets the list [F2, F1].
		/// </summary>
		private bool IsNodeInClass(ItemSelectionBase table, TreeNode node, string combo)
		{
			List<string> nodes = new List<string>();
			TreeNode parent = node.Parent;
			
			ResolveResult isChecked = table.ResolveItem(combo, node.Name, null);
			
			if (isChecked != ResolveResult.NOTEXIST)
			{
				return (isChecked == ResolveResult.EXIST_VALID);
			}

			// When it is partially checked
			while (parent != null)
			{
				nodes.Add(parent.Name);
				parent = parent.Parent;
			}
			
			return (table.ResolveItem(combo, node.Name, nodes) == ResolveResult.EXIST_VALID);
		}
		#endregion
		/// <summary>
		/// Order: filter the store, store the printer text settings, push the tree state into the
		/// store, save plate links, then save. In printer mode, web-order printers are moved out
		/// before configStore.Save: their records go into a SharedComanObject, they are removed
		/// from the parser, and their names become ConfigTable "Printer" rows indexed 0 to n-1.
		/// </summary>
		private void OnSaveClick(object sender, EventArgs e)
		{
			ApplyItemFilter(configStore);
			
			if (currentKind == PanelKind.tbPrinters)	// Save local text
			{
				WriteConfigPair(NoFiscalComandasFontSizeKey, fontSizeBox.Text);
				WriteConfigPair(NoFiscalComandasSeparatorKey, comandaWidthBox.Text);
			}
			
			if (currentKind != PanelKind.tbPrinters)
			{
				UpdateNodeChecks(currencyTree.Nodes);	// Copy data from UI to controller
			}
			
			if (currentKind == PanelKind.tbGrid)
			{
				((PlatoObject)configStore).SaveItemLinks();
			}
			
			if (currentKind != PanelKind.tbPrinters)
			{
				((BraviroObject)configStore).Handler.SaveDownloadInfo();
			}
			else
			{
				Cynero.WaiterOrderCatalog parser = (Cynero.WaiterOrderCatalog)configStore;
				
				SharedComanObject comanObject = new SharedComanObject();
				List<string> printers = new List<string>();
				
				comanObject.Clear();	// Clear the stack
				
				// Loads every printer code so that GetValidItems can list them.
				parser.LoadCodes(); // Give me all combos

				foreach (string printer in parser.GetValidItems(null))
				{
					if (parser.IsWebOrder(printer))
					{
						printers.Add(printer);
						comanObject.AddRange(parser.Find("", printer));
						
						parser.RemoveByGroup(printer);
					}
				}

				configStore.Save();
				comanObject.Handler.SaveDownloadInfo();
				
				// Existing "Printer" rows are deleted and rewritten only when at least one
				// web-order printer was found; with none, the rows are left as they were.
				if (printers.Count > 0)
				{
					DbConnection cnn = AppHelpers.GetSqlConnection();
					if (cnn != null)
					{
						ConfigTable.DeleteByType(cnn, "Printer");
						
						for (int i = 0; i < printers.Count; i++)
						{
							ConfigTable.SaveConfig(cnn, "Printer", i, printers[i]);
						}
						
						cnn.Close();
					}
				}
			}
		
			OnCloseTreeClick(null, null);
		}
		#region ValidateFields
		/// <summary>
		/// Returns true when there is an error. Only the ADICGROUPOBJ and DESCOBJ class names are
		/// checked; every other class passes. DESCOBJ needs the value and every discount box to be
		/// non-empty.
		/// </summary>
		private bool ValidateFields(string val)	//true there's error
		{
			bool hasError = false;
			
			if (configStore.ClassName == "ADICGROUPOBJ")
			{
				hasError = (val == "");
			}
			
			if (configStore.ClassName == "DESCOBJ")
			{
				hasError = (val == "" || daysBox.Text == "" || currencyValueBox.Text == "" || currencyCodeBox.Text == "" || currencyCodeBox.Text == "" || hourStartBox.Text == "" || hourEndBox.Text == "");
			}
			
			if (hasError)
			{
				AppHelpers.ShowOrDeferMessage("No pueden haber campos vacios", true);
				
				return true;
			}
			
			return false;
		}
		#endregion
		/// <summary>
		/// Trims the typed name and turns spaces into underscores ("Barra 2" becomes "Barra_2").
		/// The name is added to the available-printer list and selected, and OnAddItemClick takes
		/// it from there in printer mode.
		/// </summary>
		private void OnAddGroupClick(object sender, EventArgs e)
		{
			string newItem = Eco.InputBoxForm.ShowTextInput("Introduzca el nombre del nuevo grupo").Trim();
			
			if (newItem == "") return;
			
			newItem = newItem.Replace(" ", "_");
			
			availablePrintersList.Items.Add(newItem);
			
			availablePrintersList.SelectedIndex = availablePrintersList.Items.Count - 1;
			
			OnAddItemClick(null, null);
			
			webOrdersCheckBox.Visible = true;	// The setting web customer output button
		}
		/// <summary>
		/// Names shorter than 3 characters after trimming are ignored without a message. The
		/// duplicate test is an exact, case-sensitive string match. The class exists only in the
		/// list until an entry is created under it.
		/// </summary>
		private void OnAddClassClick(object sender, EventArgs e)
		{
			string newItem = Eco.InputBoxForm.ShowTextInput("Introduzca el nombre del nueva clase").Trim();
			
			if (newItem.Length < 3) return;
			
			if (!classList.Items.Contains(newItem))
			{
				classList.Items.Add(newItem);
				classList.SelectedIndex = classList.Items.Count - 1;
			}
			else AppHelpers.ShowOrDeferMessage("Clase ya existe", true);	// A message here says item already exists
		}
		/// <summary>
		/// Rebuilds the member list for the selected class by taking entries whose first part
		/// equals the class and removing the "class**,**" prefix, so "Lunch**,**Soup" shows as
		/// "Soup". OnDeleteClick and OnSaveEntry call it with null arguments to resynchronise.
		/// </summary>
		private void OnClassSelected(object sender, EventArgs e)
		{
			if (classList.SelectedItem == null) return;
			
			string sel = classList.SelectedItem.ToString();
			
			// If copy things
			if (ItemSelectionBase.FirstPart(currentUser) == sel)
			{
				currentUser = "";
			}
			
			currencyOrderList.Items.Clear();
			foreach (string item in currencyList.Items)
			{
				if (ItemSelectionBase.FirstPart(item) == sel)
					currencyOrderList.Items.Add(item.Replace(sel + "**,**", ""));
			}
			
			if (currencyOrderList.Items.Count >= 1) currencyOrderList.SelectedIndex = 0; else currencyList.SelectedIndex = -1;	// Avoid the AfterSelect event with index -1
			
			ClearCopyBuffer();
		}
		/// <summary>
		/// Rebuilds the full key from the class and the member and selects it in the hidden flat
		/// list. A missing key gives IndexOf -1 and clears the selection. An empty class name
		/// produces a key without a separator.
		/// </summary>
		private void OnClassItemSelected(object sender, EventArgs e)
		{
			if (classList.SelectedItem == null) return;
			if (currencyOrderList.SelectedItem == null) return;
			
			string group = classList.SelectedItem.ToString();
			if (group != "") group += "**,**";
			
			string val = group + currencyOrderList.SelectedItem.ToString();
			
			currencyList.SelectedIndex = currencyList.Items.IndexOf(val);
		}
		/// <summary>
		/// parent holds the bare name and posConfigKey the full key. In printer mode the name comes
		/// from the available list and is removed from it. In other modes the name is typed,
		/// prefixed with the selected class, and rejected when empty, when ValidateFields reports
		/// an error, or when records with that key already exist.
		/// </summary>
		private void OnAddItemClick(object sender, EventArgs e)
		{
			string parent = "";
			
			if (currentKind == PanelKind.tbComboRog)
			{	// If there's no class
				if (classList.SelectedIndex == -1)
				{
					AppHelpers.ShowOrDeferMessage("No hay clase seleccionada", true);
					return;
				}
			}
			
			if (currentKind == PanelKind.tbPrinters)
			{
				int idx = availablePrintersList.SelectedIndex;
				
				if (idx < 0)
				{
					AppHelpers.ShowOrDeferMessage("No hay impresora seleccionada", true);
					return;
				}
				
				parent = posConfigKey = availablePrintersList.SelectedItem.ToString();
				
				availablePrintersList.Items.RemoveAt(availablePrintersList.SelectedIndex);
			}
			else
			{
				parent = posConfigKey = Eco.InputBoxForm.ShowTextInput("Introduzca el nombre del nuevo grupo");
				
				if (posConfigKey != "")
				{
					string selectedClass = GetSelectedClass();
					if (selectedClass != "") posConfigKey = GetSelectedClass() + "**,**" + posConfigKey;
				}
				
				if (posConfigKey == "") return;
				
				if (ValidateFields(posConfigKey)) return;
				
				if (configStore.Find("", posConfigKey).Count != 0)
				{
					AppHelpers.ShowOrDeferMessage("Nombre ya existe", true);
					return;
				}
			}
			
			AddEntry(parent, posConfigKey);
		}
		/// <summary>
		/// An empty newItem makes parent the key. The key goes into the flat list and the bare name
		/// into the member list, and SaveSelection registers it. Then default records are created
		/// for the kind from the current box values, and finally the new entry is selected.
		/// </summary>
		private void AddEntry(string parent, string newItem)
		{
			posConfigKey = newItem == "" ? parent : newItem;
			
			if (activeList != null) activeList.Items.Clear();	// Remove plates on this group
			
			currencyList.Items.Add(posConfigKey);
			currencyOrderList.Items.Add(parent);
			
			configStore.SaveSelection(posConfigKey);

			if (currentKind == PanelKind.tbGrid)
			{
				configStore.Add("PLATOCODE", posConfigKey, ((PlatoObject)configStore).TakeNextCode());
			}
		
			if (currentKind == PanelKind.tbOption)
			{
				configStore.Add("SPECIALCODE", posConfigKey, "");
			}

			if (currentKind == PanelKind.tbTaxes)
			{
				configStore.Add("PRONSTACODE", posConfigKey, "");
			}

			if (currentKind == 0 || currentKind == PanelKind.tbPronsta)
			{
				configStore.Add("PERCENT", posConfigKey, currencyNameBox.Text);
				configStore.Add("PRICE", posConfigKey, priceBox.Text);
				configStore.Add("DAYS", posConfigKey, daysBox.Text);
				configStore.Add("CANTIDAD", posConfigKey, currencyValueBox == null ? "0" : currencyValueBox.Text);
				configStore.Add("PROMOCION", posConfigKey, currencyCodeBox == null ? "0" : currencyCodeBox.Text);
				configStore.Add("HOUR_START", posConfigKey, NormalizeTime(hourStartBox.Text));
				configStore.Add("HOUR_END", posConfigKey, NormalizeTime(hourEndBox.Text));
				
				string weekDays = "";
				
				// Checked indices are joined with trailing separators: indices 0 and 3 give
				// "0;3;".
				foreach (int i in weekDaysList.CheckedIndices)
				{
					weekDays += i + ";";
				}
				
				configStore.Add("WEEKDAYS", posConfigKey, weekDays);
			}
			
			if (currentKind == PanelKind.tbUnits)
			{
				configStore.Add("CONTORNO", posConfigKey, sideDishTypeCombo.SelectedItem.ToString());
			}
			
			if (currentKind == PanelKind.tbComboRog)
			{
				configStore.Add("CONTORNO", posConfigKey, sideDishCheckBox.Checked ? "X" : "");
			}

			if (maxItemsBox != null)
			{
				configStore.Add("MAXITEMS", posConfigKey, maxItemsBox.Text);
			}
			
			if (currentKind == PanelKind.tbPrinters)
			{
				configStore.Add("COPIASCOMANDAS", posConfigKey, copiesBox.Text);
				configStore.Add("WEBCOMANDAS", posConfigKey, webOrdersCheckBox.Checked ? "X" : "");
			}

			currencyList.SelectedIndex = currencyList.Items.Count - 1;
			
			// SecondPart strips the class prefix, so the bare member is selected.
			currencyOrderList.SelectedIndex = currencyOrderList.Items.IndexOf(ItemSelectionBase.SecondPart(posConfigKey));	// Remove FIRST prexix
		}
		/// <summary>
		/// HasNoSelection first sets posConfigKey to the selected entry. All records of the store's
		/// class under that key are removed; in units mode its addition items go too, and in
		/// printer mode the name goes back to the available list. currencyEdited is turned off
		/// while the list shrinks, so an empty list shows no message.
		/// </summary>
		private void OnDeleteClick(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.RemoveMatching(configStore.ClassName, "", posConfigKey);

			if (currentKind == PanelKind.tbUnits)
			{
				configStore.RemoveMatching("ADICITEMOBJ", "", "", posConfigKey);
			}
			
			if (currentKind == PanelKind.tbPrinters)
			{
				availablePrintersList.Items.Add(GetSelectedItem());
			}

			currencyEdited = false;
			additionItemsList.Items.Clear();
			currencyList.Items.Remove(posConfigKey);
			
			currencyList.SelectedIndex = currencyList.Items.Count - 1;
			
			currencyEdited = true;
			
			OnClassSelected(null, null);	// Remove remainings
		}
		/// <summary>
		/// The guard that every handler calls first. With a selection, it enables the tree and sets
		/// posConfigKey to the selected entry, so writes go to the right key. Without one, it
		/// disables the tree, shows a message only while currencyEdited is true, and unchecks the
		/// top-level nodes.
		/// </summary>
		private bool HasNoSelection()
		{
			if (currencyList.SelectedIndex < 0)
			{
				currencyTree.Enabled = false;
				if (currencyEdited) AppHelpers.ShowOrDeferMessage("No hay selección", true);
				
				UncheckAllNodes(currencyTree.Nodes);
				
				return true;
			}
			
			currencyTree.Enabled = true;
			posConfigKey = GetSelectedItem();
			
			return false;
		}
		#region calendar
		private void OnShowCalendarClick(object sender, EventArgs e)
		{
			calendar.Visible = true;
			calendar.BringToFront();
		}
		private void OnHideCalendarClick(object sender, EventArgs e)
		{
			calendar.Visible = false;
		}
		private void OnDateSelected(object sender, DateRangeEventArgs e)
		{
			calendar.Visible = false;
			
			// In a custom .NET date format the "/" stands for the culture's date separator, so the
			// text matches the "2999/12/31" default only where that separator is "/".
			daysBox.Text = calendar.SelectionStart.ToString("yyyy/MM/dd");
		}
		#endregion
		/// <summary>
		/// Adds the multi-selected item nodes to the entry's additions. A folder node ends the
		/// whole method at once: nodes after it are not added and the multi-selection is kept.
		/// </summary>
		private void OnAddSelectedNodes(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			foreach (TreeNode node in currencyTree.selectedNodes)
			{
				if (node.Name.IndexOf("ITEM::") != 0) return; // Only items throught here
				
				// selectedNames runs in step with additionItemsList by index, and names already
				// present are skipped.
				if (selectedNames.IndexOf(node.Name) < 0)
				{
					selectedNames.Add(node.Name);

					additionItemsList.Items.Add(node.Text);
					configStore.Add("ADICITEMOBJ", "VALUE", node.Name, posConfigKey, node.Text);
				}
			}
			
			currencyTree.selectedNodes.Clear();
		}
		/// <summary>
		/// The list box index doubles as the index into selectedNames; this works because both are
		/// always filled and emptied together.
		/// </summary>
		private void OnRemoveItemClick(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			int index = additionItemsList.SelectedIndex;
			if (index < 0) return;
			
			additionItemsList.Items.RemoveAt(index);
			configStore.RemoveMatching("ADICITEMOBJ", "VALUE", selectedNames[index], posConfigKey);
			
			selectedNames.RemoveAt(index);
		}
		private void OnMaxItemsChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("MAXITEMS", posConfigKey).Value = maxItemsBox.Text;
		}
		/// <summary>
		/// Find(...)[0] expects the COPIASCOMANDAS record that AddEntry or GetOrDefaultValue
		/// creates; with no record, indexing the empty result throws.
		/// </summary>
		private void OnCopiesChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.Find("COPIASCOMANDAS", posConfigKey)[0].Value = copiesBox.Text;
		}
		/// <summary>
		/// The mirror and the visibility of the maximum box (shown only for "Contorno") are updated
		/// before the selection guard, so they follow the combo even when no entry is selected.
		/// </summary>
		private void OnSideDishChanged(object sender, EventArgs e)
		{
			sideDishTypeComboAlt.SelectedIndex = sideDishTypeCombo.SelectedIndex;
			
			additionsMaxItemsBox.Visible = (sideDishTypeCombo.SelectedItem.ToString() == "Contorno");
			
			if (HasNoSelection()) return;
			
			configStore.Find("CONTORNO", posConfigKey)[0].Value = sideDishTypeCombo.SelectedItem.ToString();
		}
		private void OnSideDishCheckedChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("CONTORNO", posConfigKey).Value = sideDishCheckBox.Checked ? "X" : "";
		}
		private void OnWebOrderChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("WEBCOMANDAS", posConfigKey).Value = webOrdersCheckBox.Checked ? "X" : "";
		}
		#region GetOrDefaultValue
		/// <summary>
		/// Creates the record if it is missing, and stores the default when the value is empty, so
		/// merely showing an entry writes defaults into the store. An empty MAXITEMS becomes "25".
		/// </summary>
		private string GetOrDefaultValue(string type, string default_value)	// If empty returns default value
		{
			InfoRecord node = configStore.FindOrAdd(type, posConfigKey);
			
			if (node.Value == "") node.Value = default_value;
			
			return node.Value;
		}
		#endregion
		#region CopySettings
		/// <summary>
		/// Replaces the target's valid and invalid strings with the source's; nothing is merged.
		/// </summary>
		private void CopySettings(string keyFrom, string keyTo)
		{
			InfoRecord udFrom = configStore.FindValidItem(keyFrom);
			InfoRecord udTo = configStore.FindValidItem(keyTo);
			udTo.Value = udFrom.Value;

			InfoRecord ddFrom = configStore.FindInvalidItem(keyFrom);
			InfoRecord ddTo = configStore.FindInvalidItem(keyTo);
			ddTo.Value = ddFrom.Value;
		}
		#endregion
		#region OnSaveEntry
		/// <summary>
		/// Runs when an entry is selected and loads it into the controls. It first completes a
		/// pending copy: with source "A**,**Soup" and a selected entry in class B, the target
		/// becomes "B**,**Soup". A new target, or any target outside the two combo kinds, is
		/// cleared and then takes the source's records through Relabel. An existing combo target
		/// only gets the valid and invalid strings copied.
		/// </summary>
		private void OnSaveEntry(object sender, EventArgs e)
		{
			if (currentUser != "")
			{
				string oIdx = currentUser;
				
				ClearCopyBuffer();
				
				string nIdx = (string)currencyList.SelectedItem;	// Clases
				
				string oldClass = ItemSelectionBase.FirstPart(oIdx);
				string newClass = nIdx == null ? (string)classList.SelectedItem : ItemSelectionBase.FirstPart(nIdx);
				
				if (oldClass != newClass)
				{	// If different class, blindly assing the new class name
					nIdx = newClass + "**,**" + ItemSelectionBase.SecondPart(oIdx);	// Product/combo id
				}
				
				bool isNew = (configStore.Find("", nIdx).Count == 0);
				
				if (isNew || (currentKind != PanelKind.tbComboRog  && currentKind != PanelKind.tbComboLok))
				{
					if (!isNew) // Remove the already existing item
					{
						configStore.RemoveByGroup(nIdx);
						configStore.RemoveMatching("", "", "", nIdx);
					}
					
					configStore.Relabel(oIdx, nIdx);

					if (isNew)
					{
						currencyList.Items.Insert(0, posConfigKey = nIdx);
						OnClassSelected(null, null);	// Remove remainings
					}
				}
				else
				{
					CopySettings(oIdx, nIdx);

					currencyOrderList.SelectedIndex = currencyOrderList.Items.IndexOf(ItemSelectionBase.SecondPart(nIdx));	// Remove FIRST prefix	
				}

				PropagateToCopies(nIdx);	// Guardar el nuevo padre
			}
			
			// Normal loading starts here; HasNoSelection sets posConfigKey to the selected entry.
			if (HasNoSelection()) return;
			
			if (currentKind == PanelKind.tbPrinters)
			{
				copiesBox.Text = GetOrDefaultValue("COPIASCOMANDAS", "0");
				webOrdersCheckBox.Checked = (configStore.GetValue("WEBCOMANDAS", posConfigKey) == "X");
			}

			// The active list is rebuilt from every tree item the entry allows, and the code is
			// passed without its "ITEM::" prefix. activeKeys is cleared alongside it, because
			// UpdateTotals sums prices over it.
			if (activeList != null)
			{
				activeList.Items.Clear();
				activeKeys.Clear();
				
				foreach (string item in pendingNames)
				{
					if (item.IndexOf("INSTA::") != 0)
					{
						if (configStore.IsItemAllowed(posConfigKey, item.Replace("ITEM::", ""))) AddCurrencyToList(item);
					}
				}
			}
			
			if (currentKind == PanelKind.tbUnits)	// Additions
			{
				AppHelpers.SelectComboItem(sideDishTypeCombo, configStore.FindOrAdd("CONTORNO", posConfigKey).Value);
				
				List<InfoRecord> items = configStore.Find("ADICITEMOBJ", "VALUE", "", posConfigKey);
				
				selectedNames.Clear();
				additionItemsList.Items.Clear();
				
				// Only addition items whose node still exists in the loaded tree are shown, which
				// keeps selectedNames and the list box aligned.
				foreach(InfoRecord item in items)
				{
					if (pendingNames.IndexOf(item.Category) >= 0)
					{
						selectedNames.Add(item.Category);
						additionItemsList.Items.Add(item.Value);
					}
				}
			}
			
			if (currentKind == PanelKind.tbTaxes)	// Pronsta
			{
				string pronsta = configStore.FindOrAdd("PRONSTACONFIG", posConfigKey).Value;
				List<PriceItem> ptas = ParseDenominationList(pronsta);
				
				denominationList.Items.Clear();
				
				foreach(PriceItem pta in ptas)
				{
					denominationList.Items.Add(pta.ToDisplayString());
				}
			}
			
			if (currentKind == PanelKind.tbComboRog)
			{
				sideDishCheckBox.Checked = configStore.FindOrAdd("CONTORNO", posConfigKey).Value == "X";
			}

			if (maxItemsBox != null)
			{
				// The default of 25 is written back straight away through OnMaxItemsChanged.
				maxItemsBox.Text = GetOrDefaultValue("MAXITEMS", "25");
				
				OnMaxItemsChanged(null, null);
			}
			
			if (currentKind == 0 || currentKind == PanelKind.tbPronsta)
			{
				currencyNameBox.Text = configStore.FindOrAdd("PERCENT", posConfigKey).Value;
				priceBox.Text = configStore.FindOrAdd("PRICE", posConfigKey).Value;
				
				// Defaults: the date 2999/12/31, quantity 1, promo 0, and hours 0000 to 2359.
				daysBox.Text = GetOrDefaultValue("DAYS", "2999/12/31");
				
				if (currencyValueBox != null) currencyValueBox.Text = GetOrDefaultValue("CANTIDAD", "1");
				if (currencyCodeBox != null) currencyCodeBox.Text = GetOrDefaultValue("PROMOCION", "0");

				hourStartBox.Text = GetOrDefaultValue("HOUR_START", "0000");
				hourEndBox.Text = GetOrDefaultValue("HOUR_END", "2359");
				
				InfoRecord wM = configStore.FindOrAdd("WEEKDAYS", posConfigKey);
				string w = wM.Value;
				string[] days = AppHelpers.SplitNonEmpty(w, ";");
				
				foreach (int i in weekDaysList.CheckedIndices)
				{
					weekDaysList.SetItemChecked(i, false);
				}
				
				foreach (string i in days)
				{
					// Every stored token goes through int.Parse and is used as an item index, so a
					// non-numeric token or an index out of range throws.
					weekDaysList.SetItemChecked(int.Parse(i), true);
				}

				if (currentKind == PanelKind.tbPronsta)
				{
					UpdateTotals();	// Calculate discount
					
					OnDiscountChanged(null, null);
				}
				
				SyncPresetSelection();	// Figure out disc item in combo is there
			}
			
			// CollapseAll raises BeforeCollapse for each expanded node, whose handler refreshes
			// that node's children; the top level is then refreshed directly.
			currencyTree.CollapseAll();
			RefreshCheckStates(configStore, currencyTree.Nodes, GetSelectedItem());
		}
		#endregion

		private string GetSelectedClass()
		{
			if (classList.SelectedIndex < 0) return "";
				
			return classList.SelectedItem.ToString();
		}
		/// <summary>
		/// Throws when nothing is selected, so callers need a selection first.
		/// </summary>
		private string GetSelectedItem()
		{
			return currencyList.SelectedItem.ToString();
		}
		#region UpdateTotals
		/// <summary>
		/// Sums the full and discounted prices over activeKeys. With prices 10.00 and 5.50 at 20
		/// percent, the discounts round to 2.00 and 1.10, giving 15.50 and 12.40. Math.Round rounds
		/// a midpoint to even, so 0.125 becomes 0.12. A negative percent is capped at the full
		/// price, a total of zero or less becomes 0.01, and a non-numeric percent makes
		/// decimal.Parse throw.
		/// </summary>
		private void UpdateTotals()
		{
			decimal priceCanJ = new decimal();
			decimal priceCan = new decimal();
			
			foreach (string combo in activeKeys)
			{
				priceCanJ += priceByKey[combo];
				priceCan += priceByKey[combo] - System.Math.Round((priceByKey[combo] * decimal.Parse(currencyNameBox.Text) / 100), 2);
			}
			
			if (priceCan > priceCanJ) priceCan = priceCanJ;	// Negative descunt...right, right
			
			if (priceCan <= 0) priceCan = 0.01m;
			
			fullPriceBox.Text = ReportService.FormatMoney(priceCanJ);
			
			// isDirty is false while the discounted text is set, so OnDiscountChanged ignores this
			// change.
			isDirty = false;
			discountedPriceBox.Text = ReportService.FormatMoney(priceCan);
			isDirty = true;
		}
		/// <summary>
		/// Works the percent back from a typed discounted price. It acts only on text longer than 3
		/// characters that parses and has either no "." or exactly two decimals. With a full price
		/// of 20.00 and a typed price of 15.00 it gives (20 − 15) / 20 × 100 = 25. The percent box
		/// is emptied first so that setting it always registers as a change.
		/// </summary>
		private void OnDiscountChanged(object sender, EventArgs e)
		{	// Entered price
			if (!isDirty) return;
			
			decimal json;
			if (discountedPriceBox.Text.Length > 3 && decimal.TryParse(discountedPriceBox.Text, out json))
			{
				if ((discountedPriceBox.Text.IndexOf(".") == -1) || (discountedPriceBox.Text.Substring(discountedPriceBox.Text.Length - 3, 1) == "."))
				{	// First way to agregate discount from amount
					if (fullPriceBox.Text != "")
					{
						decimal amount = decimal.Parse(fullPriceBox.Text);
						decimal disc = amount == 0 ? 0 : ((amount - json) / amount) * 100;
						
						currencyNameBox.Text = "";
						currencyNameBox.Text = System.Math.Round(disc, 2).ToString();
						
						UpdateTotals();
					}
				}
			}
		}
		#endregion
		#region SyncPresetSelection
		/// <summary>
		/// Does nothing when the price box holds a fixed price. Otherwise it selects index 0, then
		/// the last preset whose percent, promo and quantity equal the boxes as text, so "50"
		/// matches but "50.0" does not. The empty selector in promo mode returns before the null
		/// boxes are read.
		/// </summary>
		private void SyncPresetSelection()
		{	// Select the combobox
			if (currencySelector.Items.Count == 0) return;
			
			if (priceBox.Text != "") return;
			
			int i = 0;
			currencySelector.SelectedIndex = 0;	// Default is none
			
			foreach (DiscountInfo item in currencyEntries)
			{
				if (currencyNameBox.Text + "" == item.Percent + "" && currencyCodeBox.Text + "" == item.PromoId + "" && currencyValueBox.Text + "" == item.Quantity + "")
					currencySelector.SelectedIndex = i;

				++i;
			}
		}
		#endregion
		private void OnPercentChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("PERCENT", posConfigKey).Value = currencyNameBox.Text;
			
			SyncPresetSelection();
		}
		private void OnPriceChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("PRICE", posConfigKey).Value = priceBox.Text;
			
			SyncPresetSelection();
		}
		private void OnDaysChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("DAYS", posConfigKey).Value = daysBox.Text;
		}
		/// <summary>
		/// Empties the entry's valid string, sets its invalid string to InvalidCodesText, and then
		/// runs OnSaveEntry to redisplay the entry; a pending copy is carried out first.
		/// </summary>
		private void OnResetSettings(object sender, EventArgs e)	// No aplica
		{
			string node = GetSelectedItem();
			
			InfoRecord ud = configStore.FindValidItem(node);
			InfoRecord dd = configStore.FindInvalidItem(node);
			
			ud.Value = "";
			dd.Value = configStore.InvalidCodesText;	// Noop node
			
			OnSaveEntry(null, null);
		}
		private void OnBackupSettings(object sender, EventArgs e)	// Copiar
		{
			string node = GetSelectedItem();
			
			InfoRecord ud = configStore.FindValidItem(node);
			InfoRecord dd = configStore.FindInvalidItem(node);
			
			// The two strings stay in form fields across entry changes until the next backup.
			copiedIncluded = ud.Value;
			copiedExcluded = dd.Value;
		}
		private void OnRestoreSettings(object sender, EventArgs e)	// Pegar
		{
			// Only the included string is tested; both strings are set together in
			// OnBackupSettings.
			if (copiedIncluded == null)
			{
				AppHelpers.ShowOrDeferMessage("No hay lista válida", true);
				return;
			}
			
			string node = GetSelectedItem();
			
			InfoRecord ud = configStore.FindValidItem(node);
			InfoRecord dd = configStore.FindInvalidItem(node);
			
			ud.Value = copiedIncluded;
			dd.Value = copiedExcluded;
			
			OnSaveEntry(null, null);
		}
		private void OnSideDishIndexChanged(object sender, EventArgs e)
		{
			sideDishTypeCombo.SelectedIndex = sideDishTypeComboAlt.SelectedIndex;
		}
		#region OnWeekdayItemChecked
		/// <summary>
		/// ItemCheck fires before CheckedIndices includes the change, so the read is posted with
		/// BeginInvoke and runs after the change has been applied. Nothing is written while
		/// currencyEdited is false.
		/// </summary>
		private void OnWeekdayItemChecked(object sender, ItemCheckEventArgs e)
		{
			if (!currencyEdited) return;
			
			BeginInvoke(new MethodInvoker(() =>
			{
				if (HasNoSelection()) return;
				
				string weekDays = "";
				
				foreach (int i in weekDaysList.CheckedIndices)
				{
					weekDays += i + ";";
				}
			
				configStore.FindOrAdd("WEEKDAYS", posConfigKey).Value = weekDays;
			}));
		}
		#endregion
		#region NormalizeTime
		/// <summary>
		/// Removes colons and returns the digits without zero padding: "8:30" gives "830", "24:00"
		/// gives "2400". Text that is not a number gives "0000" without a message. Minutes above
		/// 59, as in "7:75", or a value above 2400 give a message and "0000".
		/// </summary>
		private string NormalizeTime(string time)
		{	// format hh:mm
			time = time.Replace(":", "");
			
			int value = 0;
			
			if (!int.TryParse(time, out value)) return "0000";
			
			if (value % 100 > 59 || value > 2400)
			{
				AppHelpers.ShowOrDeferMessage("Hora fuera de rango", true);
				return "0000";
			}
			
			return time;
		}
		#endregion
		#region OnHourStartChanged
		private void OnHourStartChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("HOUR_START", posConfigKey).Value = NormalizeTime(hourStartBox.Text);
		}
		#endregion
		private void OnHourEndChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("HOUR_END", posConfigKey).Value = NormalizeTime(hourEndBox.Text);
		}
		#region OnQuantityChanged
		private void OnQuantityChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("CANTIDAD", posConfigKey).Value = currencyValueBox.Text;
			
			SyncPresetSelection();
		}
		#endregion
		private void OnPromoChanged(object sender, EventArgs e)
		{
			if (HasNoSelection()) return;
			
			configStore.FindOrAdd("PROMOCION", posConfigKey).Value = currencyCodeBox.Text;
			
			SyncPresetSelection();
		}
		private void OnResetDateClick(object sender, EventArgs e)
		{	// Forever
			// Sets the open-ended default date that OnSaveEntry also uses.
			daysBox.Text = "2999/12/31";
		}
	}
}
