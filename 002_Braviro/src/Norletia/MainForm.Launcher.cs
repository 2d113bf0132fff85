/*
 * Handles the main window's start screen and the configuration panels: the buttons that unlock and
 * launch the sales screen, a permission gate, panel switching, and editors for users, currencies,
 * discount ranges, barcode patterns and schedule times. Configuration opens only through
 * OnAuthenticate, which sets configUser; HasPermission later reads that user's colon-delimited
 * option string whenever database passwords are enabled. Most mode-switching handlers check a
 * permission, save all settings and then change the layout, in that order. Static helpers wrap
 * ReadConfigValue and WriteConfigPair, with "X" as the true flag. CheckForUpdates and
 * EnsureDatabaseSchema handle self-update and one-time schema creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Cynero;
using Evsalio;
using Documents;
using Eco;
using Iris;
using DorriNix.Welmevex;
using FenviNia;
using Polimnia;
using Braviro;

namespace Norletia
{
  internal partial class MainForm : Form
  {
    /// <summary>
    /// Runs after a server connection succeeds (validation or licensing) and restores the saved
    /// language index, defaulting to 0.
    /// </summary>
    private void EnableMainControls()
    {
      configButton.Enabled = true;
      launchButton.Enabled = true;
      tablesButton.Enabled = true;
      configMenu.Enabled = true;
      languageCombo.SelectedIndex = GetIntSettingWithDefault("configLang", 0);
    }

    private void OnExitClicked(object sender, EventArgs e)
    {
      Close();
    }

    private void OnCancelClicked(object sender, EventArgs e)
    {
      ConnectAndLoad(false);
    }

    private void OnNewSessionClicked(object sender, EventArgs e)
    {
      // Resetting the counter to 0 lets OnSettingsStep apply the language again for the new
      // session.
      LanguageSelector.UnsetLanguage = 0;
      StartSession(true, false);
      paymentTypeCombo.SelectedIndex = 0;
    }

    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
      ClearPending();
    }

    private void OnValidateClicked(object sender, EventArgs e)
    {
      // The main controls stay disabled unless ConnectToServer returns true.
      if (ConnectToServer(true, false, true)) EnableMainControls();
    }

    private void OnActivateClicked(object sender, EventArgs e)
    {
      BringToFront();
      refreshTimer.Enabled = false;
    }

    private string GetSelectedTypeName()
    {
      // Index 3 of the tip type combo is the only case that passes true to GetTipName.
      return GetTipName(tipTypeCombo.SelectedIndex == 3);
    }

    private void OnModelSelectionChanged(object sender, EventArgs e)
    {
      // The port label, hint and selector share one visibility flag, taken from whether the
      // selected model is supported.
      portLabel.Visible = portHintLabel.Visible = portComboBox.Visible = IsSupportedPrinter(printerModelCombo.SelectedItem.ToString());
      // The zeroes option is shown only when the model name contains the substring "TFHKA".
      doZeroesCheck.Visible = printerModelCombo.SelectedItem.ToString().IndexOf("TFHKA") >= 0;
    }

    private void OnConnectionUnvalidated(object sender, EventArgs e)
    {
      connectionStatusLabel.BackColor = Color.LightCoral;
      connectionStatusLabel.Text = "Conexin sin validar";
      isRunning = true;
    }

    private void OnLaunchClicked(object sender, EventArgs e)
    {
      startPanel.BringToFront();
      Refresh();
      SetPanelVisible(false);
      // The sales screen is created without keeping a reference; the start panel is brought
      // forward and painted before that happens.
      new SalesScreen();
    }

    private void SetPanelVisible(bool visible)
    {
      // configOpen mirrors the menu's visibility, and OnAuthenticate uses it to ignore repeated
      // requests while configuration is open.
      configMenu.Visible = configOpen = visible;
      if (visible) ArrangePanels();
    }

    private void ArrangePanels()
    {
      setupPanel.SendToBack();
      startPanel.SendToBack();
      tablesPanel.SendToBack();
      discountSelector.SendToBack();
      overlayPanel.SendToBack();
      // Every other panel is sent back first, so the home selector and its button end up active.
      ShowPanel(tableSelector, homeButton);
    }

    private void OnLoadResizeLayout(object sender, EventArgs e)
    {
      // The guard makes the layout adjust only once, so later calls don't shift controls again,
      // including any raised by setting Width and Height here.
      if (layoutDone) return;
      layoutDone = true;
      int width = Width = Screen.PrimaryScreen.Bounds.Width;
      int height = Height = Screen.PrimaryScreen.Bounds.Height;
      // The controls are laid out for 1024x768, and offsets grow from the extra screen space. For
      // a 1366x768 screen, dx = 342 and dy = 0, so the buttons move 85 pixels right and the side
      // panel moves and widens by 171. A smaller screen gives negative offsets.
      int dx = width - 1024;
      int dy = height - 768;
      launchButton.Left += dx / 4;
      launchButton.Top += dy / 4;
      configButton.Left += dx / 4;
      configButton.Top += dy / 4;
      tablesButton.Left += dx / 4;
      tablesButton.Top += dy / 4;
      sidePanel.Left += dx / 2;
      sidePanel.Width += dx / 2;
      sidePanel.Height += dy;
      versionLabel.Left += dx / 2 + 1;
      statusLabel.Left += dx / 2 + 1;
      licenseButton.Left += dx / 2;
      renewButton.Left += dx / 2;
      licenseButton.Top += dy / 2;
      renewButton.Top += dy / 2;
      titleLabel.Width += dx / 2 + 1;
      foreach (Control pane in sidePanel.Controls)
      {
        // Only side-panel children whose AccessibleName is "pane" are resized, and their own
        // children are moved by a quarter of the offset.
        if (pane.AccessibleName == "pane")
        {
          pane.Width += dx / 2;
          pane.Height += dy / 2;
          foreach (Control child in pane.Controls)
          {
            child.Left += dx / 4;
            child.Top += dy / 4;
          }
        }
      }
      startPanel.BringToFront();
      setupPanel.BringToFront();
    }

    private void OnAuthenticate(object sender, EventArgs e)
    {
      // While configuration is already open, the request is ignored.
      if (configOpen) return;
      bool granted = false;
      configUser = null;
      // There are two modes. Without the database-password flag, a locally stored password is
      // used, and an empty password grants access with no prompt. With the flag, the user must
      // pass the "ConfigApp" access check, and that user becomes configUser.
      if (!IsSettingEnabled(PassConfigDbKey))
      {
        string password = ReadConfigValue(PassConfigKey);
        // The input box is switched to masked characters only when a password has to be typed.
        if (password != "") InputBoxForm.usePasswordChar = true;
        if (password == "" || InputBoxForm.ShowTextInput("Ingrese contraseña") == password) granted = true;
      }
      else
      {
        DbConnection dbs = AppHelpers.GetSqlConnection();
        if (dbs != null)
        {
          BraviroUser.LoadUsers(dbs);
          AliasEntry entry = permissionChecker.GetAccess("ConfigApp");
          // The connection is closed before the null check, so it is released even when access is
          // refused.
          AppHelpers.CloseConnection(dbs);
          if (entry == null) return;
          configUser = BraviroUser.FindUser(entry.Key, false);
          granted = true;
        }
      }
      // Even after access is granted, the panel opens only if TryLoadConfiguration succeeds.
      if (granted && TryLoadConfiguration()) SetPanelVisible(true);
    }

    private void OnBackToMenuClicked(object sender, EventArgs e)
    {
      subtotalSelector.Visible = false;
      itemSelector.Visible = false;
      // Leaving without saving reloads the stored configuration, which discards edits made on the
      // panels.
      ReloadConfig();
      SetPanelVisible(false);
      startPanel.BringToFront();
    }

    private void OnSaveSettingsClicked(object sender, EventArgs e)
    {
      subtotalSelector.Visible = false;
      itemSelector.Visible = false;
      // The user being edited is stored first, then every setting is saved with true.
      SaveSelectedConfig();
      SaveAllSettings(true);
      startPanel.BringToFront();
      SetPanelVisible(false);
    }

    private void OnPrinterDetected(object sender, EventArgs e)
    {
      // The current form values are saved before the printer is opened. The printer is closed
      // right after a successful open, and the port list is refilled whether or not a printer was
      // found.
      SaveAllSettings(false);
      ReceiptPrinterBase printer = ReportService.OpenPrinter();
      if (printer != null)
      {
        AppHelpers.ShowOrDeferMessage("Impresora detectada", false);
        printer.ClosePrinter();
      }
      FillPortSelection();
    }

    private void OnSendCloseClicked(object sender, EventArgs e)
    {
      // Closing is refused while an email send is flagged as in progress.
      if (sendingMail)
      {
        AppHelpers.ShowOrDeferMessage("La operación de envio no hay finalizado", true);
        return;
      }
      Close();
    }

    private void OnTableSetupClicked(object sender, EventArgs e)
    {
      DbConnection dbs = AppHelpers.GetSqlConnection();
      if (dbs != null)
      {
        BraviroUser.LoadUsers(dbs);
        // Users are loaded before the "MesaFact" check, and the connection is closed on both the
        // refused and the granted path.
        if (!permissionChecker.HasAccess("MesaFact"))
        {
          AppHelpers.CloseConnection(dbs);
          return;
        }
        AppHelpers.CloseConnection(dbs);
        tablesPanel.BringToFront();
        SetPanelVisible(false);
      }
    }

    private void OnKeyPressed(object sender, KeyPressEventArgs e)
    {
      AppHelpers.RestrictToDigits(e);
    }

    private void OnFilterKeyPress(object sender, KeyPressEventArgs e)
    {
      // Only letters, digits, underscore and control keys such as backspace reach the box. Every
      // other key is marked handled and dropped.
      e.Handled = !char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '_' && !char.IsControl(e.KeyChar);
    }

    private void OnPromosClicked(object sender, EventArgs e)
    {
      // Each layout handler follows the same order: check the permission, save the current values
      // with false, then switch ApplyModeLayout to its panel kind.
      if (!HasPermission("ConfigPromos")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.Promos);
    }

    private void OnPromoListClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigPromos")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.PromoList);
    }

    private void OnCommandsClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigComandas")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.Commands);
      // The commands layout also refills both printer lists, keeping the current texts as
      // selections.
      FillPrinterLists(printerCombo.Text, pcPrinterCombo.Text);
    }

    private void OnBordersClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigContornos")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.Borders);
    }

    private bool HasPermission(string option)
    {
      // When database passwords are off, every option is allowed. Otherwise configUser, set by
      // OnAuthenticate, must hold the option token.
      if (!IsSettingEnabled(PassConfigDbKey)) return true;
      bool allowed = ContainsOption(configUser.Config, option);
      if (!allowed) AppHelpers.ShowOrDeferMessage("Permisos insuficientes", true);
      return allowed;
    }

    /// <summary>
    /// Shows one panel from controlList and hides the rest, working like a radio group for the side
    /// buttons.
    /// </summary>
    private void ShowPanel(TranslatedPanel panel, Button button)
    {
      panel.Visible = true;
      panel.BringToFront();
      foreach (TranslatedPanel other in controlList)
      {
        if (panel != other) other.Visible = false;
      }
      if (button == null) return;
      // The previously active button gets back the color it had before it was highlighted. The new
      // button's own color is stored before it is painted gray, so it can be restored later.
      if (activeButton != null) activeButton.BackColor = activeButtonColor;
      activeButton = button;
      activeButtonColor = button.BackColor;
      button.BackColor = Color.FromArgb(155, 155, 155);
    }

    private int ReadIntFromTextBox(TextBox box)
    {
      // An empty box counts as 0. Any other text goes through int.Parse, which throws on
      // non-digits.
      if (box.Text == "") return 0;
      return int.Parse(box.Text);
    }

    /// <summary>
    /// Builds a 64-character preview of a scale barcode. P marks the price positions, M marks the
    /// whole part of the weight, D marks the weight's decimals and X marks any other character,
    /// with the start boxes one-based.
    /// </summary>
    private void OnPatternChanged(object sender, EventArgs e)
    {
      int priceStart = ReadIntFromTextBox(scaleProductStartBox) - 1;
      int priceLength = ReadIntFromTextBox(scaleProductLengthBox);
      int weightStart = ReadIntFromTextBox(scaleMeasureStartBox) - 1;
      int weightLength = ReadIntFromTextBox(scaleMeasureLengthBox);
      int decimals = ReadIntFromTextBox(scaleMeasureDecimalsBox);
      if (priceStart < 0) priceStart = 0;
      if (weightStart < 0) weightStart = 0;
      string pattern = new string('X', 64);
      string priceMask = new string('P', priceLength);
      // The weight field must hold at least one whole digit. For example, a length of 2 with 2
      // decimals becomes 3, and the box is corrected to match.
      if (weightLength <= decimals)
      {
        weightLength = decimals + 1;
        scaleMeasureLengthBox.Text = weightLength.ToString();
      }
      string weightMask = new string('M', weightLength - decimals) + new string('D', decimals);
      // When there is no weight, the mask is emptied and moved to index 63, so only the price mask
      // changes the pattern.
      if (noWeightCheck.Checked)
      {
        weightMask = "";
        weightStart = 63;
      }
      // The field with the lower start is inserted first, so the second insert index counts from
      // the final string. For price start 3 with length 4 and weight start 8 with length 5 and 2
      // decimals, the result is XXPPPPXMMMDD followed by X characters.
      if (priceStart < weightStart) pattern = pattern.Insert(priceStart, priceMask);
      pattern = pattern.Insert(weightStart, weightMask);
      if (priceStart >= weightStart) pattern = pattern.Insert(priceStart, priceMask);
      patternBox.Text = pattern.TrimEnd();
    }

    private void OnBrowsePathClicked(object sender, EventArgs e)
    {
      if (fileModeCheck.Checked)
      {
        if (openFileDialog.ShowDialog() == DialogResult.OK) pathBox.Text = openFileDialog.FileName;
      }
      else if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
      {
        pathBox.Text = folderBrowserDialog.SelectedPath;
      }
    }

    private void OnPlaceholderClick(object sender, EventArgs e)
    {
    }

    private void OnFormClosingEmpty(object sender, FormClosingEventArgs e)
    {
    }

    private void LoadSelectedConfig()
    {
      // With no vendor selected, nothing is loaded and lastMessage keeps its previous user.
      if (vendorListCombo.SelectedIndex < 0) return;
      lastMessage = vendorListCombo.SelectedItem.ToString();
      // Items read "... - key", and the last " - " segment is the user key, which is stored in
      // lastMessage for SaveSelectedConfig.
      string[] parts = AppHelpers.SplitNonEmpty(lastMessage, " - ");
      lastMessage = parts[parts.Length - 1];
      BraviroUser user = BraviroUser.FindUser(lastMessage, false);
      foreach (TranslatedCheckBox check in permissionsPanel.Controls)
      {
        // Each check box's AccessibleDescription is the option token it stands for.
        check.Checked = ContainsOption(user.Config, check.AccessibleDescription);
      }
      foreach (TranslatedCheckBox check in configPermissionsPanel.Controls)
      {
        check.Checked = ContainsOption(user.Config, check.AccessibleDescription);
      }
      stateBox.Text = user.State.ToString();
      passwordBox.Text = user.Password;
      codeBox.Text = user.Code;
      altCodeBox.Text = user.AltCode;
    }

    private void SaveSelectedConfig()
    {
      // Nothing is saved until LoadSelectedConfig has picked a user.
      if (lastMessage == "") return;
      BraviroUser user = BraviroUser.FindUser(lastMessage, false);
      string options = "";
      foreach (TranslatedCheckBox check in permissionsPanel.Controls)
      {
        // Each token gets its own pair of colons, for example ":A::B:", so ContainsOption can
        // match ":B:" exactly.
        if (check.Checked) options = options + ":" + check.AccessibleDescription + ":";
      }
      foreach (TranslatedCheckBox check in configPermissionsPanel.Controls)
      {
        if (check.Checked) options = options + ":" + check.AccessibleDescription + ":";
      }
      // "MesaOpen" is always granted, whatever boxes are checked.
      options += ":MesaOpen:";
      int state;
      // A state that isn't a number falls back to 25.
      user.State = int.TryParse(stateBox.Text, out state) ? state : 25;
      user.Config = options;
      user.Code = codeBox.Text;
      user.AltCode = altCodeBox.Text;
      user.SetPassword(passwordBox.Text);
    }

    private void OnUsersClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigUsuarios")) ShowPanel(subtotalSelector, (Button)sender);
    }

    private void OnSelectionSaved(object sender, EventArgs e)
    {
      // The current user is saved before the newly selected one is loaded, so switching users
      // keeps the previous edits.
      SaveSelectedConfig();
      LoadSelectedConfig();
    }

    private void OnEmptyChanged(object sender, EventArgs e)
    {
    }

    private void OnRefreshClicked(object sender, EventArgs e)
    {
      LoadClosingReport();
    }

    private void OnMaxTablesChanged(object sender, EventArgs e)
    {
      // Every change is written at once, and the table map is reopened to reflect it.
      WriteConfigPair("maxMesas", maxTablesBox.Text);
      TableMapForm.OpenMap(null, null, true);
    }

    private void OnSettingsStep(object sender, EventArgs e)
    {
      // A negative counter stops language changes; each applied step raises the counter by one.
      if (LanguageSelector.UnsetLanguage < 0) return;
      LanguageSelector.LanguageIndex = languageCombo.SelectedIndex;
      LanguageSelector.ApplyLanguage(Controls);
      LanguageSelector.UnsetLanguage++;
    }

    /// <summary>
    /// Builds a 64-character preview of an access card. U marks the user positions, P marks the
    /// password positions and X marks any other character, with the same insertion-order rule as
    /// OnPatternChanged.
    /// </summary>
    private void OnPreviewPatternChanged(object sender, EventArgs e)
    {
      int unitStart = ReadIntFromTextBox(accessUserStartBox) - 1;
      int unitLength = ReadIntFromTextBox(accessUserLengthBox);
      int priceStart = ReadIntFromTextBox(accessPassStartBox) - 1;
      int priceLength = ReadIntFromTextBox(accessPassLengthBox);
      if (unitStart < 0) unitStart = 0;
      if (priceStart < 0) priceStart = 0;
      string pattern = new string('X', 64);
      string unitMask = new string('U', unitLength);
      string priceMask = new string('P', priceLength);
      if (unitStart < priceStart) pattern = pattern.Insert(unitStart, unitMask);
      pattern = pattern.Insert(priceStart, priceMask);
      if (unitStart >= priceStart) pattern = pattern.Insert(unitStart, unitMask);
      // The first-character text is put in front and the character at index 1 is removed. With one
      // character in the box, the net effect replaces the pattern's first character, so "A" turns
      // XXXX into AXXX.
      pattern = pattern.Insert(0, accessFirstCharBox.Text);
      if (pattern.Length > 1) pattern = pattern.Remove(1, 1);
      previewPatternBox.Text = pattern.TrimEnd();
    }

    private void OnTestServerClicked(object sender, EventArgs e)
    {
      // Only the typed address is tested, and the connection is closed right away when it opens.
      DbConnection dbs = AppHelpers.OpenConnection(serverAddressBox.Text);
      if (dbs != null)
      {
        AppHelpers.ShowOrDeferMessage("Servidor encontrado", false);
        dbs.Close();
        return;
      }
      AppHelpers.ShowOrDeferMessage("Error: Servidor no encontrado", true);
    }

    private void OnEmailClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigEmail")) ShowPanel(itemSelector, (Button)sender);
    }

    private void OnAddCurrencyClicked(object sender, EventArgs e)
    {
      if (currencyCombo.SelectedItem == null) return;
      // Items are split on spaces as "code symbol"; an item with fewer than two parts is ignored.
      string[] parts = AppHelpers.SplitNonEmpty(currencyCombo.SelectedItem.ToString(), " ");
      if (parts.Length < 2) return;
      string symbol = parts[1];
      string code = parts[0];
      string entry = ReportService.PadText(code, 9, " ") + symbol;
      // At most 12 currencies are allowed, and an entry already in the list isn't added twice.
      if (currencyCodesList.Items.Count >= 12)
      {
        AppHelpers.ShowOrDeferMessage("No se pueden agregar más moneadas", true);
        return;
      }
      if (currencyCodesList.Items.IndexOf(entry) < 0) currencyCodesList.Items.Add(entry);
      UpdateExchangeLabel(null, null);
    }

    private void OnRemoveCurrencyClicked(object sender, EventArgs e)
    {
      if (currencyCodesList.SelectedIndex == -1) return;
      // rowNames holds one rate per list row. Removing a row shifts the later rates up and appends
      // an empty slot, so the count stays fixed.
      rowNames.RemoveAt(currencyCodesList.SelectedIndex);
      rowNames.Add("");
      currencyCodesList.Items.RemoveAt(currencyCodesList.SelectedIndex);
      UpdateExchangeLabel(null, null);
    }

    private void OnExchangeToggled(object sender, EventArgs e)
    {
      // Rebuilds the scale pattern and locks the weight boxes when the no-weight option is
      // checked.
      OnPatternChanged(null, null);
      scaleMeasureStartBox.Enabled = scaleMeasureDecimalsBox.Enabled = scaleMeasureLengthBox.Enabled = !noWeightCheck.Checked;
    }

    private void OnBorderOptionsClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigContornos")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.BorderOptions);
    }

    private void OnCheckboxToggled(object sender, EventArgs e)
    {
      subOptionCheck.Enabled = optionCheck.Checked;
      // Unchecking the parent option also clears the dependent option, which is only enabled while
      // the parent is checked.
      if (!optionCheck.Checked) subOptionCheck.Checked = false;
    }

    private void OnEnterKeyDown(object sender, KeyEventArgs e)
    {
      // Return triggers a reprint. SuppressKeyPress stops the matching KeyPress event, so the key
      // isn't also typed into the box.
      if (e.KeyCode == Keys.Return)
      {
        ReprintReceipt(null, null);
        e.Handled = true;
        e.SuppressKeyPress = true;
      }
    }

    private void OnHelpClicked(object sender, EventArgs e)
    {
      AppHelpers.MinimizeAllWindows(this);
    }

    private void OnHomePanelClicked(object sender, EventArgs e)
    {
      ShowPanel(tableSelector, (Button)sender);
    }

    private void OnDataClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigDatos")) ShowPanel(priceSelector, (Button)sender);
    }

    private void OnCountriesClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigPaises")) ShowPanel(tipSelector, (Button)sender);
    }

    private void OnSecondaryPanelClicked(object sender, EventArgs e)
    {
      ShowPanel(courseSelector, (Button)sender);
    }

    private void OnDiscountsClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigDescuentos")) ShowPanel(categorySelector, (Button)sender);
    }

    private void OnHardwareClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigHardware")) ShowPanel(seatSelector, (Button)sender);
    }

    private void OnPrinterClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigImpresora")) ShowPanel(orderSelector, (Button)sender);
    }

    private void OnRestaurantClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigRestaurant")) ShowPanel(dayPriceSelector, (Button)sender);
    }

    private void OnScaleClicked(object sender, EventArgs e)
    {
      SaveAllSettings(false);
      // The scale port is opened only for one weight read and then closed. The port list is
      // refilled whatever the outcome.
      if (WeightSelectForm.OpenPort())
      {
        WeightSelectForm.ReadWeight();
        WeightSelectForm.ClosePort();
      }
      else
      {
        AppHelpers.ShowOrDeferMessage("No se pudo encontrar una balanza", true);
      }
      FillPortList(scalePortSelector, scalePortSelector.Text);
    }

    private void OnCommandSettingsClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigComandas")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.CommandSettings);
    }

    private void OnCommandLayoutClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigComandas")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.CommandLayout);
    }

    private void OnUserModeChanged(object sender, EventArgs e)
    {
      // Indexes 0 and 2 label the check "Múltiples Usuarios", and index 1 labels it "Modo
      // Salonero".
      if (userModeCombo.SelectedIndex == 0) multiUserCheck.Text = "Múltiples Usuarios";
      if (userModeCombo.SelectedIndex == 1) multiUserCheck.Text = "Modo Salonero";
      if (userModeCombo.SelectedIndex == 2) multiUserCheck.Text = "Múltiples Usuarios";
      OnModeChanged(null, null);
      UpdateVisibility();
    }

    private void UpdateVisibility()
    {
      // Waiter options appear only for mode 1 with Colombia selected. The user box appears only
      // for mode 2 when multi-user is off.
      waiterOptionsPanel.Visible = userModeCombo.SelectedIndex == 1 && countryCombo.SelectedItem != null && countryCombo.SelectedItem.ToString() == Country.Colombia.GetName();
      userLabel.Visible = userBox.Visible = userModeCombo.SelectedIndex == 2 && !multiUserCheck.Checked;
      venezuelaOptions.Visible = countryCombo.SelectedItem != null && countryCombo.SelectedItem.ToString() == Country.Venezuela.GetName();
      nicaraguaOptions.Visible = countryCombo.SelectedItem != null && countryCombo.SelectedItem.ToString() == Country.Nicaragua.GetName();
    }

    private void OnModeChanged(object sender, EventArgs e)
    {
      UpdateVisibility();
    }

    private void OnTypeSelectionChanged(object sender, EventArgs e)
    {
      if (countryCombo.SelectedItem != null)
      {
        venezuelaPanel.Visible = countryCombo.SelectedItem.ToString() == Country.Venezuela.GetName();
        peruPanel.Visible = countryCombo.SelectedItem.ToString() == Country.Peru.GetName();
        // The Ecuador and Dominican panels are brought to the front before their visibility is
        // set, so whichever is shown lies on top. The Ecuador flag also drives its label, the PC
        // printer combo and its check.
        ecuadorPanel.BringToFront();
        ecuadorPanel.Visible = ecuadorLabel.Visible = pcPrinterCombo.Visible = ecuadorCheck.Visible = countryCombo.SelectedItem.ToString() == Country.Ecuador.GetName();
        dominicanPanel.BringToFront();
        dominicanPanel.Visible = countryCombo.SelectedItem.ToString() == Country.DominicanRepublic.GetName();
      }
      OnCountryChanged(null, null);
      UpdateVisibility();
    }

    private void OnTipLabelChanged(object sender, EventArgs e)
    {
      string typeName = GetSelectedTypeName();
      tipTitleLabel.Text = typeName + "s";
      autoAddCheck.Text = "Auto Agregar";
      askCreditTipCheck.Text = typeName + " Crédito";
      // The item box shows for every tip type except "Propina", and the credit check shows only
      // for "Propina".
      askCreditTipCheck.Visible = !(tipItemBox.Visible = typeName != "Propina");
      tipItemBox.lbText = "Item " + typeName + ":";
      UpdateAddButtonState(null, null);
      tipItemBox.UpdateDecorations(null, null);
    }

    private void UpdateAddButtonState(object sender, EventArgs e)
    {
      // Auto-add is forced on and locked only when tip type 3 is selected and an item code is
      // entered. In every other case the user may toggle it.
      if (tipItemBox.Text.Trim() == "" || tipTypeCombo.SelectedIndex != 3)
      {
        autoAddCheck.Enabled = true;
        return;
      }
      autoAddCheck.Enabled = false;
      autoAddCheck.Checked = true;
    }

    private void OnSaveTimeClicked(object sender, EventArgs e)
    {
      AddTimeEntry();
    }

    private void AddTimeEntry()
    {
      int time;
      // The time must be five characters, and with the colon removed it must parse as a number no
      // greater than 2399 whose last two digits are at most 59. For example, "12:30" becomes 1230
      // and is accepted, while "25:00" becomes 2500 and is rejected.
      if (timeBox.Text.Length != 5 || !int.TryParse(timeBox.Text.Replace(":", ""), out time) || time > 2399 || time % 100 > 59)
      {
        AppHelpers.ShowOrDeferMessage("No se puede guardar: Formato de hora inválido", true);
        return;
      }
      // At most five times can be listed.
      if (scheduleList.Items.Count >= 5)
      {
        AppHelpers.ShowOrDeferMessage("Demasiadas horas", true);
        return;
      }
      scheduleList.Items.Add(timeBox.Text);
      timeBox.Text = "";
    }

    private void RemoveSelectedTime()
    {
      if (scheduleList.SelectedIndex >= 0) scheduleList.Items.RemoveAt(scheduleList.SelectedIndex);
    }

    private void OnRemoveTimeClicked(object sender, EventArgs e)
    {
      RemoveSelectedTime();
    }

    private void OnAnnualClicked(object sender, EventArgs e)
    {
      // Settings are saved before the annual report is generated and emailed.
      SaveAllSettings(false);
      AppHelpers.AppShell.GenerateReport("Braviro.Annual");
      SendReportByEmail();
    }

    private void UpdateExchangeLabel(object sender, EventArgs e)
    {
      if (currencyCodesList.SelectedIndex != -1)
      {
        // The typed rate is stored in the selected row's slot on every change, even when it isn't
        // a number.
        rowNames[currencyCodesList.SelectedIndex] = exchangeRateBox.Text;
        decimal rate = 0;
        decimal.TryParse(exchangeRateBox.Text, out rate);
        if (rate != 0)
        {
          // The list entry's padding is collapsed: tabs become spaces, and three passes of halving
          // double spaces reduce any run of up to eight spaces to one.
          string currency = currencyCodesList.Items[currencyCodesList.SelectedIndex].ToString().Replace("\t", " ").Replace("  ", " ").Replace("  ", " ").Replace("  ", " ");
          // The invert check switches the wording. With rate 36.5 and main currency A, the label
          // reads "1 A equivale a 36.5 ..." normally, and "36.5 A equivale a 1 ..." when inverted.
          if (!currencyRateInvertCheck.Checked)
            exchangeLabel.Text = "1 " + mainCurrencyCombo.Text + " equivale a " + rate + " " + currency;
          else
            exchangeLabel.Text = rate + " " + mainCurrencyCombo.Text + " equivale a 1 " + currency;
        }
      }
      else
      {
        exchangeRateBox.Text = "";
      }
    }

    private void OnCurrencySelected(object sender, EventArgs e)
    {
      if (currencyCodesList.SelectedIndex != -1) exchangeRateBox.Text = rowNames[currencyCodesList.SelectedIndex];
    }

    private void OnOthersClicked(object sender, EventArgs e)
    {
      if (HasPermission("ConfigOtros")) ShowPanel(customerSelector, (Button)sender);
    }

    private void OnFirstCheckChanged(object sender, EventArgs e)
    {
      // The two options are mutually exclusive: checking one clears the other.
      if (firstOptionCheck.Checked) secondOptionCheck.Checked = false;
    }

    private void OnSecondCheckChanged(object sender, EventArgs e)
    {
      if (secondOptionCheck.Checked) firstOptionCheck.Checked = false;
    }

    private void OnShowCalendarClicked(object sender, EventArgs e)
    {
      noFiscalDomVsCalendar.Visible = true;
      noFiscalDomVsCalendar.BringToFront();
    }

    private void OnHideCalendarClicked(object sender, EventArgs e)
    {
      noFiscalDomVsCalendar.Visible = false;
    }

    private void OnCalendarDateChanged(object sender, DateRangeEventArgs e)
    {
      noFiscalDomVsCalendar.Visible = false;
      // The chosen date is written as day/month/year, and the calendar is hidden.
      noFiscalDomVsBox.Text = noFiscalDomVsCalendar.SelectionStart.ToString("dd/MM/yyyy");
    }

    private void OnDiscountSettingsClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigDescuentos")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.DiscountSettings);
    }

    private void OnAmountLeave(object sender, EventArgs e)
    {
      // A value with no decimal point gets ".00" appended, so "15" becomes "15.00".
      if (amountBox.Text.IndexOf(".") == -1) amountBox.Text = amountBox.Text + ".00";
    }

    private void OnSaveRangeClicked(object sender, EventArgs e)
    {
      decimal min = 0;
      decimal max = 0;
      decimal value = 0;
      decimal.TryParse(minAmountBox.Text, out min);
      decimal.TryParse(maxAmountBox.Text, out max);
      decimal.TryParse(discountValueBox.Text, out value);
      // Empty boxes are rejected, and so is a zero maximum or a zero discount value.
      if (minAmountBox.Text == "" || maxAmountBox.Text == "" || discountValueBox.Text == "" || max == 0 || value == 0)
      {
        AppHelpers.ShowOrDeferMessage("Valores Incompletos", true);
        return;
      }
      int index = rangeList.SelectedIndex;
      string previous = "";
      // For an edit, the old row is taken out first so the overlap check doesn't compare the range
      // with itself. An edit with no selection is treated as an add.
      if (sender == editRangeButton)
      {
        if (rangeList.SelectedIndex != -1)
        {
          previous = rangeList.Items[rangeList.SelectedIndex].ToString();
          rangeList.Items.RemoveAt(rangeList.SelectedIndex);
        }
        else
        {
          sender = addRangeButton;
        }
      }
      DiscountRange range = new DiscountRange(min, max, value);
      if (range.OverlapsAny(ReadRangeItems()))
      {
        AppHelpers.ShowOrDeferMessage("Rango inválido", true);
        // When an edited range overlaps another, the removed row is put back at its original
        // index.
        if (sender == editRangeButton) rangeList.Items.Insert(index, previous);
        return;
      }
      if (sender == addRangeButton)
      {
        // A new range goes right after the selection, or at index 0 when nothing is selected, and
        // then becomes the selection.
        rangeList.Items.Insert(rangeList.SelectedIndex + 1, range.ToText());
        rangeList.SelectedIndex += 1;
      }
      if (sender == editRangeButton)
      {
        rangeList.Items.Insert(index, range.ToText());
        rangeList.SelectedIndex = index;
      }
    }

    private List<DiscountRange> ReadRangeItems()
    {
      List<DiscountRange> ranges = new List<DiscountRange>();
      foreach (string item in rangeList.Items)
      {
        ranges.Add(DiscountRange.ParseSetting(item));
      }
      return ranges;
    }

    private static List<DiscountRange> ParseRanges(string text)
    {
      List<DiscountRange> ranges = new List<DiscountRange>();
      string[] parts = AppHelpers.SplitNonEmpty(text, ";");
      foreach (string part in parts)
      {
        ranges.Add(DiscountRange.ParseRange(part));
      }
      return ranges;
    }

    /// <summary>
    /// Reads the saved ranges from "listDescuentos", separated by ";", and returns the value of the
    /// first range that contains the amount, or 0 when none does.
    /// </summary>
    internal static decimal GetDiscountForAmount(decimal amount)
    {
      List<DiscountRange> ranges = ParseRanges(ReadConfigValue("listDescuentos"));
      foreach (DiscountRange range in ranges)
      {
        if (range.ContainsAmount(amount)) return range.DiscountValue;
      }
      return 0;
    }

    private void OnRemoveRangeClicked(object sender, EventArgs e)
    {
      if (rangeList.SelectedIndex != -1) rangeList.Items.RemoveAt(rangeList.SelectedIndex);
    }

    private void OnRangeSelected(object sender, EventArgs e)
    {
      if (rangeList.SelectedIndex != -1)
      {
        DiscountRange range = DiscountRange.ParseSetting(rangeList.Items[rangeList.SelectedIndex].ToString());
        minAmountBox.Text = ReportService.FormatMoney(range.MinAmount);
        maxAmountBox.Text = ReportService.FormatMoney(range.MaxAmount);
        discountValueBox.Text = ReportService.FormatMoney(range.DiscountValue);
      }
    }

    private void OnPromoSettingsClicked(object sender, EventArgs e)
    {
      if (!HasPermission("ConfigPromos")) return;
      SaveAllSettings(false);
      ApplyModeLayout(PanelKind.PromoSettings);
    }

    private void OnGeneralPermissionsToggled(object sender, EventArgs e)
    {
      configPermissionsPanel.BringToFront();
      // Each click flips the configuration panel. The title reads "PERMISOS GENERALES" while that
      // panel is shown and "PERMISOS DE CONFIGURACIÓN" otherwise.
      configPermissionsPanel.Visible = !configPermissionsPanel.Visible;
      if (configPermissionsPanel.Visible)
      {
        permissionsTitleButton.Text = "PERMISOS GENERALES";
        return;
      }
      permissionsTitleButton.Text = "PERMISOS DE CONFIGURACIÓN";
    }

    private void OnPermissionsUnchecked(object sender, EventArgs e)
    {
      // Clearing the master access check clears every configuration permission.
      // OnAllPermissionsChecked does the reverse, setting the master check when any of them is
      // checked.
      if (!configAccessCheck.Checked)
      {
        configPermCheck1.Checked = configPermCheck6.Checked = configPermCheck7.Checked = configPermCheck5.Checked = configPermCheck4.Checked = configPermCheck2.Checked = configPermCheck3.Checked = configPermCheck8.Checked = configPermCheck9.Checked = configPermCheck10.Checked = configPermCheck11.Checked = configPermCheck12.Checked = false;
      }
    }

    private void OnAllPermissionsChecked(object sender, EventArgs e)
    {
      if (((CheckBox)sender).Checked) configAccessCheck.Checked = true;
    }

    private void OnConfigPermissionsToggled(object sender, EventArgs e)
    {
      permissionsTitleButton.Visible = showConfigPermissionsCheck.Checked;
      // Hiding the option also hides the panel and resets the title to its default.
      if (!showConfigPermissionsCheck.Checked)
      {
        configPermissionsPanel.Visible = false;
        permissionsTitleButton.Text = "PERMISOS DE CONFIGURACIÓN";
      }
    }

    internal static void FillComboFromSetting(ICollection items, ComboBox combo, string key)
    {
      FillComboBox(items, combo, ReadConfigValue(key));
    }

    /// <summary>
    /// Replaces the combo's items and selects the one equal to selected. If several match, the last
    /// match wins, and with no match the first item is selected.
    /// </summary>
    internal static void FillComboBox(ICollection items, ComboBox combo, string selected)
    {
      combo.Items.Clear();
      int index = 0;
      foreach (string item in items)
      {
        combo.Items.Add(item);
        if (item == selected) combo.SelectedIndex = index;
        index++;
      }
      if (combo.SelectedIndex == -1 && combo.Items.Count >= 1) combo.SelectedIndex = 0;
    }

    internal static bool IsSettingEnabled(string key)
    {
      // Flags are stored as "X" for true and as an empty string for false.
      return ReadConfigValue(key) == "X";
    }

    internal static void SetSettingFlag(string key, bool enabled)
    {
      WriteConfigPair(key, enabled ? "X" : "");
    }

    internal static int GetIntSetting(string key)
    {
      return GetIntSettingWithDefault(key, 0);
    }

    internal static int GetIntSettingWithDefault(string key, int defaultValue)
    {
      int value;
      if (int.TryParse(ReadConfigValue(key), out value))
      {
        // A stored -1 is read as 0. Empty or non-numeric text returns the default.
        if (value == -1) value = 0;
        return value;
      }
      return defaultValue;
    }

    internal static string GetStringSetting(string key, string defaultValue)
    {
      string value = ReadConfigValue(key);
      if (value == "") return defaultValue;
      return value;
    }

    internal static bool ContainsOption(string options, string option)
    {
      // Options are colon-delimited tokens, so ":A::B:" contains "B" but not a bare substring of a
      // token.
      return options.IndexOf(":" + option + ":") >= 0;
    }

    private void ShowAndActivate()
    {
      Visible = true;
      Activate();
    }

    internal static decimal GetPercentSetting()
    {
      // The stored percentage is turned into a fraction, with 10 as the default (10 becomes 0.10).
      // Non-numeric text makes decimal.Parse throw.
      return decimal.Parse(GetStringSetting(TipDefaultKey, "10")) / 100;
    }

    internal static bool ValidateInvoicePrinter()
    {
      IsAutoTipDisabled = false;
      // A stored price mode of 0 is replaced with 3, and 3 is also the value used when nothing is
      // stored.
      if (GetIntSettingWithDefault("configPrecio", 3) == 0) WriteConfigPair("configPrecio", "3");
      // The configured printer name must be in the model list, and a country must be set;
      // otherwise a message is shown and false is returned.
      if (PrinterModels.GetModelList().IndexOf(ReadConfigValue(PrinterNameKey)) < 0)
      {
        AppHelpers.ShowOrDeferMessage("No hay impresora de facturas configurada", true);
        return false;
      }
      if (ReadConfigValue("configCountry") == "")
      {
        AppHelpers.ShowOrDeferMessage("Seleccione una país", true);
        return false;
      }
      return true;
    }

    internal static void EnsureDatabaseSchema(DbConnection dbs)
    {
      // The creation steps run only while the stored marker differs from this literal, and the
      // marker is written after the tables are created.
      if (ReadConfigValue("NorletiaCreateProc") != "TCT_1.5.68.b9")
      {
        new PrintJob().CreateTable(dbs);
        new ReservationDocument().CreateTable(dbs);
        CashDrawerData.CreateTable(dbs);
        ExpenseTable.CreateTable(dbs);
        AppStorage.RunSchemaQuery(dbs);
        DiscountRegistry.EnsureTable(dbs);
        PlatoTypeTable.ExecuteSave(dbs);
        PlatoTable.ExecuteSave(dbs);
        ConfigTable.RunConfigScript(dbs);
        AppHelpers.TryExecute(dbs, "ALTER TABLE dbo.SAFACT ADD Cortesia decimal(28,4)");
        WriteConfigPair("NorletiaCreateProc", "TCT_1.5.68.b9");
        // The two counter rows are inserted only when a lookup finds them missing, so repeated
        // runs don't duplicate them.
        if (AppHelpers.GetFirstRow(dbs, "SELECT FieldName FROM dbo.SACORRELSIS WHERE FieldName = 'PrxBraviroCierre'") == null) AppHelpers.TryExecute(dbs, "INSERT INTO dbo.SACORRELSIS (CodSucu, FieldName, ValueInt) VALUES ('00000', 'PrxBraviroCierre', 1)");
        if (AppHelpers.GetFirstRow(dbs, "SELECT FieldName FROM dbo.SACORRELSIS WHERE FieldName = 'PrxVisor'") == null) AppHelpers.TryExecute(dbs, "INSERT INTO dbo.SACORRELSIS (CodSucu, FieldName, ValueInt) VALUES ('00000', 'PrxVisor', 1)");
      }
    }

    private void OnUpdateSchemaClicked(object sender, EventArgs e)
    {
      CheckForUpdates();
    }

    private void OnLicenseClicked(object sender, EventArgs e)
    {
      string version = GetConfigVersion();
      if (version == "")
      {
        AppHelpers.ShowOrDeferMessage("Instalación inválida. Contacte su administrador", true);
        return;
      }
      
      // Renewal reads the current expiry from GetConfigPath in yyyy-MM-dd format. A new activation
      // uses DateTime.MinValue.
      DateTime expiry = (sender == renewButton) ? DateTime.ParseExact(GetConfigPath(), "yyyy-MM-dd", null) : DateTime.MinValue;
      CheckUpdateConnection();
      serverBox.Text = RequestActivationKey("", "", "", "", "", "", version, AppHelpers.SecondaryCode, expiry, 4417);
      // An empty activation key ends the attempt before any stored license identity is cleared.
      if (serverBox.Text == "") return;
      AppHelpers.LicenseId = AppHelpers.LicenseHolder = "";
      if (ConnectToServer(false, false, true))
      {
        WriteConfigPair("specialCode", "");
        EnableMainControls();
      }
      // Renewal saves everything, asks the user to reopen the application, turns the service off
      // and closes the form.
      if (sender == renewButton)
      {
        IsSaving = true;
        SaveAllSettings(true);
        AppHelpers.ShowOrDeferMessage("Vuelva abrir la aplicación para renovar la licencia", false);
        ServiceEnabled = false;
        Close();
      }
    }

    internal void CheckForUpdates()
    {
      // see if an update can be made
      Welmevex welmevex = new Welmevex();
      // The last applied update id is sent so the service can answer with anything newer; a failed
      // request shows a message and stops.
      string lastUpdate = ReadConfigValue("lastUpdateWelmevex");
      UploadData update = null;
      try
      {
        update = welmevex.GetUpdate("BRAVIRO", lastUpdate);
      }
      catch { 
        AppHelpers.ShowOrDeferMessage("Error de comunicación", true);
        return;
      }
      // A null URL means no update is available.
      if (update.upl_URL != null)
      {
        update.upl_URL = AppHelpers.DecodeText(update.upl_URL);
        // update needed, lets do dat stuff
        WebClient wc = new WebClient();

        // Leftover files from an earlier run are deleted before downloading.
        AppHelpers.DeleteFileIfExists("upload.zip");
        AppHelpers.DeleteFileIfExists("update.exe");
        try
        {
          wc.DownloadFile(update.upl_URL, "upload.zip");                  // download latest update
        }
        catch {
          AppHelpers.ShowOrDeferMessage("Error al tratar de actualizar", true);
          return; 
        }
        // The archive is extracted into UPDATE and then deleted. The new copy of the executable is
        // moved out as update.exe, which runs the replacement.
        AppHelpers.CopyShellFolder(AppHelpers.ApplicationDirectory + "\\upload.zip", AppHelpers.ApplicationDirectory + "\\UPDATE");   // extract update
        System.IO.File.Delete("upload.zip");                        // erase used update
        System.IO.File.Move("UPDATE\\" + AppHelpers.ApplicationFileName, "update.exe");    // get latest updater
        // The update id is recorded and settings are saved before the updater starts, so the next
        // check begins from this update.
        WriteConfigPair("lastUpdateWelmevex", update.upl_ID);
        SaveAllSettings(true);
        // Spaces in the executable name are sent as %SPC% so the name stays a single argument, and
        // the form closes so its files can be replaced.
        AppHelpers.StartProcess("", "update.exe", AppHelpers.UploadFinishedText + " " + AppHelpers.ApplicationFileName.Replace(" ", "%SPC%"), false);
        ServiceEnabled = false;
        Close();
        return;                                                     // exit
      }
      else
      {
        AppHelpers.ShowOrDeferMessage("No se encontraron nuevas actualizaciones", false);
        // no updates found
        return;
      }
    }

  }
}
