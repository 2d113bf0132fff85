/*
 * Runs the end-of-shift cash close for this form and moves the form's settings between its
 * controls, the configuration store and the database. RunCashClose prints a close report line by
 * line on a receipt printer while building a matching HTML report. It also fills cachedValues with
 * per-row amounts, which OnCloseCashClick then passes to CashDrawerData.CloseDrawer before mailing
 * the report. ConnectAndLoad opens a connection and calls LoadSettings to read stored keys into
 * the controls, and SaveSettings writes matching keys back. Several values rely on string formats
 * shared by reader and writer: schedule times as 'HH:MM;' runs, currency entries as a
 * nine-character padded type plus code, and multi-line texts with line breaks replaced by
 * **ENTER**.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Data.Common;
using System.Windows.Forms;
using FenviNia; using Cynero; using Iris; using PolimniaRounded;

namespace Norletia
{
  partial class MainForm : Form
  {
    /// <summary>
    /// Prints the cash close and builds its HTML report, returning true only when the printer
    /// opened and both were produced. finalClose true marks a closing rather than a partial report
    /// and fetches a correlative number. cachedValues is rebuilt here from the grids and is empty
    /// when the method returns false, because it is cleared before the printer check matters.
    /// Iris.ReportService.ReportHeader ends up holding the HTML body.
    /// </summary>
    bool RunCashClose(bool finalClose)
    {
      // Both values come from keys that SaveSettings writes: the symbol is the second word of the
      // main-currency combo item, and the close mode is 'Fiscal' or 'No Fiscal' from
      // fiscalCloseCheck.
      string symbol = ReadConfigValue("currencyMainSymbol");
      bool fiscal = ReadConfigValue("configCierre") == "Fiscal";
      // In fiscal mode the correlative printer wraps the device returned by
      // ReportService.OpenPrinter; otherwise it is built with no argument. Both paths then print
      // through the same ForwardLine and PrintDocument calls.
      Cynero.ReceiptPrinterBase printer;
      if (fiscal)
        printer = new Cynero.CorrelativePrinter(Iris.ReportService.OpenPrinter());
      else
        printer = new Cynero.CorrelativePrinter();
      // opened decides everything after the database lookup: when OpenPrinter2 reports failure
      // nothing is printed, no HTML is built, and the method ends at the message near the bottom.
      bool opened = false;
      if (printer != null)
        opened = printer.OpenPrinter2();
      printer.IsPartial = !finalClose;
      printer.Mode = Cynero.ReceiptPrinterBase.PrintMode.Report;
      // Cleared on every run so values from an earlier close never reach CloseDrawer.
      cachedValues.Clear();
      // Empty BarcodeData keeps the heading plain; on a final close it holds what LoadCorrelative
      // returns, e.g. '15' gives the heading 'CIERRE DE CAJA #15'.
      printer.BarcodeData = "";
      if (finalClose)
        printer.BarcodeData = FenviNia.PendingQueryCache.LoadCorrelative("PrxBraviroCierre");

      // These defaults are kept when there is no connection or no open cashier, so the header then
      // prints DateTime.MinValue as the opening time and an empty user.
      System.DateTime openedAt = System.DateTime.MinValue;
      string cashier = "";
      connection = FenviNia.AppHelpers.GetSqlConnection();
      if (connection != null)
      {
        // The station key that SaveSettings stores from stationCombo selects which open drawer is
        // read; openedAt is filled through the out parameter.
        string cashierCode = Cynero.CashDrawerData.GetOpenCashierWithDate(connection, ReadConfigValue("useEsta"), out openedAt);
        if (cashierCode != "")
        {
          // The cashier code passes through QuoteSql before it is joined into the SQL text. The
          // printed user becomes code plus description, e.g. code 01 with description Caja gives
          // '01 Caja'.
          System.Data.DataRow vendorRow = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT s.Descrip FROM SAVEND s WHERE s.CodVend = " + FenviNia.AppHelpers.QuoteSql(cashierCode));
          if (vendorRow != null)
            cashier = cashierCode + " " + (string) (vendorRow["Descrip"]);
        }
        connection.Close();
      }
      if (opened)
      {
        // Printed lines and HTML are built side by side; each grid row below produces one receipt
        // line and one HTML table row.
        printer.ForwardLine("CIERRE DE CAJA" + (printer.BarcodeData == "" ? "" : " #" + printer.BarcodeData));
        printer.ForwardLine("Usuario: " + cashier);
        printer.ForwardLine("Hora de Apertura: " + openedAt.ToString("dd/MM/yyyy hh:mm"));
        printer.ForwardLine("Hora de Cierre:   " + System.DateTime.Now.ToString("dd/MM/yyyy hh:mm"));
        printer.ForwardLine("");
        printer.ForwardLine("DESGLOSE DE EFECTIVO");
        printer.ForwardLine("");
        printer.ForwardLine("         CANTI.    " + currencySymbol);
        Iris.ReportService.ReportHeader = "";
        // The same name is passed to GenerateReport after printing, which ties this query file to
        // the close report.
        FenviNia.AppHelpers.QueryFileName = "Braviro.Annual";
        // With extended close enabled (extendedCloseCheck), summaryGrid is rendered first as an
        // 'Ext' template table. A row whose first cell is empty becomes a horizontal rule instead
        // of a label/value row.
        if (IsSettingEnabled("extCierre"))
        {
          FenviNia.HtmlTemplate.Default = new FenviNia.HtmlTemplate("Ext");
          string rows;
          rows = "";
          foreach (DataGridViewRow row in summaryGrid.Rows)
          {
            if (row.Cells[0].Value.ToString() == "")
              rows = rows + "<hr/>";
            else
              rows = rows + FenviNia.HtmlTemplate.Default.RenderRow(FenviNia.HtmlTemplate.Default.RenderHeadCell("", row.Cells[0].Value.ToString()) + FenviNia.HtmlTemplate.Default.RenderCell("", row.Cells[1].Value.ToString()));
          }
          // The table title is the value cell of summaryGrid's first row, so this branch needs the
          // grid to have at least one row.
          Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + FenviNia.HtmlTemplate.Default.RenderMain(summaryGrid.Rows[0].Cells[1].Value.ToString(), FenviNia.HtmlTemplate.Default.RenderTable(rows));
        }
        Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<h2><b>Desglose de Efectivo</b></h2><hr/>";
        Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<table style='width: 30%;'><tr><td></td>" + Iris.ReportService.BuildCell("Cantidad", "bold;center") + "<td></td>" + Iris.ReportService.BuildCell("Valor", "bold") + "</tr>";
        // Each denomination row is padded to fixed column widths of 6, 7 and 8 characters
        // separated by '|', so the receipt lines up under the CANTI. header. Null quantity or
        // amount cells print as blanks.
        foreach (DataGridViewRow row in denominationGrid.Rows)
        {
          string denomination = row.Cells[0].Value.ToString();
          string line = FenviNia.AppHelpers.PadText(denomination, 6, false);
          string quantity = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "";
          line += "|" + FenviNia.AppHelpers.PadText(quantity, 7, true) + " |";
          string amount = row.Cells[2].Value != null ? row.Cells[2].Value.ToString() : "";
          line += FenviNia.AppHelpers.PadText(amount, 8, true) + " |";
          printer.ForwardLine(line);
          Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<tr>" + Iris.ReportService.BuildCell(denomination, "bold") + Iris.ReportService.BuildCell(quantity, "right") + Iris.ReportService.BuildCell(symbol, "20%;right") + Iris.ReportService.BuildCell(amount, "right") + "</tr>";
          // rowKeys maps a grid row to its cache key. A key that is already present produces a
          // message and keeps its first value. Otherwise the quantity cell is stored, with an
          // empty cell counting as 0; e.g. '3' stores 3m.
          if (cachedValues.ContainsKey(rowKeys[row]))
            FenviNia.AppHelpers.ShowOrDeferMessage("", true);
          else
            cachedValues.Add(rowKeys[row], !FenviNia.AppHelpers.IsNullOrEmpty(row.Cells[1].Value) ? decimal.Parse(row.Cells[1].Value.ToString()) : 0m);
        }
        Iris.ReportService.ReportHeader += "</table>";
        // A 27-character rule separates the denomination block from the totals block.
        printer.ForwardLine(new string('—', 27));

        Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<h2><b>Totales</b></h2><hr/>";
        Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<table style='width: 30%;'><tr><td></td><td></td>" + Iris.ReportService.BuildCell("Valor", "bold") + "</tr>";

        ReadConfigValue(PrinterNameKey);
        // Totals rows use a 15-character label column and an 8-character value column, in the same
        // '|' layout as the denominations.
        foreach (DataGridViewRow row in totalsGrid.Rows)
        {
          string label = row.Cells[0].Value.ToString();

          string line = FenviNia.AppHelpers.PadText(label, 15, false) + "|";
          string value = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "";
          line = line + FenviNia.AppHelpers.PadText(value, 8, true) + " |";
          printer.ForwardLine(line);
          Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<tr>" + Iris.ReportService.BuildCell(label, "bold") + Iris.ReportService.BuildCell(symbol, "20%;right") + Iris.ReportService.BuildCell(value, "right") + "</tr>";

          // Rows with an empty label or an empty cache key are still printed and shown in HTML,
          // but are not stored for CloseDrawer.
          if ((label != "") && (rowKeys[row] != ""))
            cachedValues.Add(rowKeys[row], !FenviNia.AppHelpers.IsNullOrEmpty(row.Cells[1].Value) ? decimal.Parse(row.Cells[1].Value.ToString()) : 0m);
        }
        Iris.ReportService.ReportHeader += "</table>";

        // Counters from the text boxes are stored under fixed keys in both close modes.
        // decimal.Parse throws FormatException on non-numeric text, so these boxes must hold
        // numbers when a close runs.
        cachedValues.Add("TotFacturas", decimal.Parse(invoiceCountBox.Text));
        cachedValues.Add("TotNotasCred", decimal.Parse(ticketCountBox.Text));
        cachedValues.Add("TotNumUsedAbono", decimal.Parse(sumTotalBox.Text));
        cachedValues.Add("TotNumCortesia", decimal.Parse(cardTotalBox.Text));
        cachedValues.Add("TotNumEgresos", decimal.Parse(chequeTotalBox.Text));
        // Only non-fiscal closes print the counters footer and the cashier and supervisor
        // signature lines; the HTML gets the invoice, credit note and payment counts only in this
        // mode.
        if (!fiscal)
        {
          printer.ForwardLine(new string('—', 27));
          Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<br/><b>Facturas a este Cierre:</b> " + invoiceCountBox.Text;
          Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<br/><b>Notas de Crédito a este Cierre:</b> " + ticketCountBox.Text;
          Iris.ReportService.ReportHeader = Iris.ReportService.ReportHeader + "<br/><b>Abonos Usados a este Cierre:</b> " + sumTotalBox.Text;
          printer.ForwardLine("TOT. FACTS: " + invoiceCountBox.Text + " ; NOTAS CRED: " + ticketCountBox.Text);
          printer.ForwardLine("ABONOS USAD.: " + sumTotalBox.Text + " ; CORTESIA: " + cardTotalBox.Text);
          printer.ForwardLine("EGRESOS: " + chequeTotalBox.Text);
          printer.ForwardLine("");
          printer.ForwardLine("PREPARADO POR:");
          printer.ForwardLine("___________________________");
          printer.ForwardLine("                 CAJERO");
          printer.ForwardLine("");
          printer.ForwardLine("REVISADO POR:");
          printer.ForwardLine("___________________________");
          printer.ForwardLine("                 ENCARGADO");
        }
        // PrintDocument sends the buffered lines, and the printer is released before the HTML
        // report is generated and the method reports success.
        printer.PrintDocument();
        printer.ClosePrinter();

        FenviNia.AppHelpers.ShowOrDeferMessage("", false);
        FenviNia.AppHelpers.AppShell.GenerateReport("Braviro.Annual");
        return true;
      }
      // Reached only when the printer did not open; returning false stops OnCloseCashClick from
      // closing the drawer.
      FenviNia.AppHelpers.ShowOrDeferMessage("", true);

      return false;
    }

    /// <summary>
    /// Closes the drawer in the database only after a successful final close, using the amounts
    /// RunCashClose cached. Without a connection it returns before mailing. sendingMail is true
    /// only while SendReportByEmail runs, and the overlay panel is sent back afterwards.
    /// </summary>
    void OnCloseCashClick(object sender, System.EventArgs e)
    {
      if (RunCashClose(true))
      {
        DbConnection db = FenviNia.AppHelpers.GetSqlConnection();
        if (db == null)
          return;
        Cynero.CashDrawerData.CloseDrawer(db, ReadConfigValue("useEsta"), cachedValues);
        sendingMail = true;
        SendReportByEmail();
        sendingMail = false;
        overlayPanel.SendToBack();
      }
    }
    /// <summary>
    /// Mail is attempted only when a sender address is configured. Any exception's message goes
    /// into ReportService.MailError. After the attempt, a non-empty MailError is shown whether it
    /// was set by SendReportMail or by the catch.
    /// </summary>
    void SendReportByEmail()
    {
      if (ReadConfigValue("MailFrom") != "")
      {
        try
        {
          FenviNia.AppHelpers.AppShell.SendReportMail();
        }
        catch (System.Exception ex)
        {
          Iris.ReportService.MailError = ex.Message;
        }
        if (Iris.ReportService.MailError != "")
          FenviNia.AppHelpers.ShowOrDeferMessage("Error al enviar e-mail: " + Iris.ReportService.MailError, true);
      }
    }
    /// <summary>
    /// The assignment expression clears noteBox and yields "", so the stored value is cleared in
    /// the same statement.
    /// </summary>
    void OnClearNoteClick(object sender, System.EventArgs e)
    {
      WriteConfigPair(PassConfigKey, noteBox.Text = "");
    }
    /// <summary>
    /// An empty box never overwrites the stored value, but the box is cleared either way.
    /// </summary>
    void SaveAndClearNote()
    {
      if (noteBox.Text != "")
        WriteConfigPair(PassConfigKey, noteBox.Text);
      noteBox.Text = "";
    }
    /// <summary>
    /// Wraps the load in a wait cursor. With a connection, the order is: review the connection,
    /// load settings into controls, close and dispose, then SaveAllSettings(false) writes the
    /// loaded state back after the connection is released. A null connection shows a message and
    /// returns false.
    /// </summary>
    bool ConnectAndLoad(bool reload)
    {
      FenviNia.AppHelpers.BeginWaitCursor();
      System.Data.Common.DbConnection db = null;
      db = GetConnection();
      bool loaded = false;
      if (db != null)
      {
        ReviewConnection(db);
        LoadSettings(db);
        db.Close();
        db.Dispose();
        SaveAllSettings(false);
        loaded = true;
      }
      else
        FenviNia.AppHelpers.ShowOrDeferMessage("", true);
      FenviNia.AppHelpers.EndWaitCursor();
      return loaded;
    }
    /// <summary>
    /// Runs only when SecondaryCode is empty. It reads Update\Connect.update next to the executable
    /// and, if the file has text, opens a connection with that text and closes it at once; a null
    /// result is ignored.
    /// </summary>
    static void CheckUpdateConnection()
    {
      if (FenviNia.AppHelpers.SecondaryCode == "")
      {
        string connectText = FenviNia.AppHelpers.ReadFileText(FenviNia.AppHelpers.GetExecutableDirectory() + "\\Update\\Connect.update");
        if (connectText != "")
        {
          System.Data.Common.DbConnection db = FenviNia.AppHelpers.OpenDatabaseConnection(connectText);
          if (db != null)
            db.Close();
        }
      }
    }
    /// <summary>
    /// Lists each code in vendorCombo as 'description - code' using rowValues, e.g. code 05 with
    /// description Barra gives 'Barra - 05'. rowValues must already be filled, which LoadSettings
    /// does before calling this. The first entry is selected when any exist.
    /// </summary>
    void FillVendorList()
    {
      vendorListCombo.Items.Clear();
      if (vendorListCombo.Items.Count == 0)
      {
        foreach (string code in vendorCombo.Items)
          vendorListCombo.Items.Add(rowValues[code] + " - " + code);
        if (vendorListCombo.Items.Count > 0)
          vendorListCombo.SelectedIndex = 0;
      }
    }
    /// <summary>
    /// Both combos get the same name list from ExportCodes. Each then selects its saved name. A
    /// name not in the list falls back to the first item, and an empty list leaves SelectedIndex at
    /// -1.
    /// </summary>
    private void FillPrinterLists(string printerName, string pcPrinterName)
    {
      printerCombo.Items.Clear();
      new Cynero.WaiterOrderCatalog().ExportCodes(printerCombo.Items, null, null);
      pcPrinterCombo.Items.Clear();
      foreach (string name in printerCombo.Items)
        pcPrinterCombo.Items.Add(name);
      printerCombo.SelectedIndex = printerCombo.Items.IndexOf(printerName);
      if ((printerCombo.Items.Count > 0) && (printerCombo.SelectedIndex == -1))
        printerCombo.SelectedIndex = 0;
      pcPrinterCombo.SelectedIndex = pcPrinterCombo.Items.IndexOf(pcPrinterName);
      if ((pcPrinterCombo.Items.Count > 0) && (pcPrinterCombo.SelectedIndex == -1))
        pcPrinterCombo.SelectedIndex = 0;
    }
    /// <summary>
    /// The stored schedule is a run of 'HH:MM;' entries six characters long, so every sixth
    /// position starts a five-character time; e.g. '08:30;14:00;' lists 08:30 and 14:00.
    /// </summary>
    void LoadScheduleTimes()
    {
      string hours;
      int index;

      hours = ReadConfigValue("ZHours");
      scheduleList.Items.Clear();
      for (index = 0; index < hours.Length; index += 6)
        scheduleList.Items.Add(hours.Substring(index, 5));
    }
    /// <summary>
    /// Uses the same six-character stepping as LoadScheduleTimes, taking hours from positions 0–1
    /// and minutes from 3–4. The date is fixed at 1 January of year 1000, so only the time of day
    /// carries meaning; e.g. '14:05' gives 14:05:00.
    /// </summary>
    internal static List<System.DateTime> ParseScheduleTimes()
    {
      List<System.DateTime> times = new List<System.DateTime>();
      string hours = ReadConfigValue("ZHours");
      for (int index = 0; index < hours.Length; index += 6)
      {
        string time = hours.Substring(index, 5);
        times.Add(new System.DateTime(1000, 1, 1, int.Parse(time.Substring(0, 2)), int.Parse(time.Substring(3, 2)), 0));
      }
      return times;
    }
    /// <summary>
    /// An empty list is saved as a single '00:00' entry. Each time gets a ';' appended, producing
    /// the six-character entries the readers step through.
    /// </summary>
    void SaveScheduleTimes()
    {
      if (scheduleList.Items.Count == 0)
        scheduleList.Items.Add("00:00");
      string hours = "";
      foreach (string time in scheduleList.Items)
        hours = hours + time + ";";
      WriteConfigPair(ZHoursKey, hours);
    }
    /// <summary>
    /// Fills the settings controls from stored configuration and the database. EnsureDatabaseSchema
    /// runs first, ahead of the queries that follow. Defaults used when a key is empty include 10
    /// tables, 10 orders, MESA, VENDEDOR and '0100' reserve times.
    /// </summary>
    private void LoadSettings(System.Data.Common.DbConnection db)
    {
      int index;

      EnsureDatabaseSchema(db);
      LoadMailSettings();
      LoadParamSettings();
      // Code and symbol live in two keys and are shown as 'code symbol'. If both are empty the
      // result is a lone space, which is turned into "" before selecting.
      string mainCurrency = ReadConfigValue(CurrencyMainKey) + " " + ReadConfigValue("currencyMainSymbol");
      if (mainCurrency == " ")
        mainCurrency = "";
      SelectComboItem(mainCurrencyCombo, mainCurrency);
      // Codes and types are parallel lists split on '[,]'. Each list entry is the type padded to
      // nine characters followed by the code, e.g. type AB and code 12 give 'AB       12'. types
      // needs at least as many entries as codes.
      string[] codes = FenviNia.AppHelpers.SplitNonEmpty(ReadConfigValue(CurrencyCodeMainKey), "[,]");
      string[] types = FenviNia.AppHelpers.SplitNonEmpty(ReadConfigValue(CurrencyCodeTypesKey), "[,]");
      currencyCodesList.Items.Clear();
      for (index = 0; index < codes.Length; index++)
        currencyCodesList.Items.Add(Iris.ReportService.PadText(types[index], 9, " ") + codes[index]);
      rowNames.Clear();
      // Twelve rate keys are read by appending 0 through 11 to CurrencyTasaKey; SaveSettings
      // writes the same twelve back from rowNames.
      for (index = 0; index < 12; index++)
        rowNames.Add(ReadConfigValue(CurrencyTasaKey + index));
      FenviNia.AppHelpers.ShowDetailedErrors = false;
      FillComboFromQuery(db, stationCombo, "Esta", "ESTA", "", "", "");
      FillComboFromQuery(db, depotCombo, "Ubic", "DEPO", "", "", "");
      FillComboFromQuery(db, vendorCombo, "Vend", "VEND", "", "Activo", "1");
      // rowValues maps vendor code to description for FillVendorList; this SELECT has no filter,
      // unlike the query that fills vendorCombo.
      System.Data.DataTable vendors = FenviNia.AppHelpers.GetDataTable(db, "SELECT s.CodVend, s.Descrip FROM SAVEND s WITH (NOLOCK) ");
      rowValues.Clear();
      foreach (System.Data.DataRow vendor in vendors.Rows)
        rowValues.Add(vendor["CodVend"].ToString(), vendor["Descrip"].ToString());
      FillComboFromQuery(db, clientCombo, "Clie", "CLIE", "", "Activo", "1");
      // configMode is stored as the combo index, which SaveSettings writes back from
      // SelectedIndex.
      modeCombo.SelectedIndex = GetIntSetting("configMode");
      FillPrinterLists(ReadConfigValue("usePrinters"), ReadConfigValue("usePCPrinters"));
      lastMessage = "";
      FenviNia.BraviroUser.LoadUsers(db);
      FillVendorList();
      useAlarmCheck.Checked = IsSettingEnabled("useAlarm");
      useOrderAlarmCheck.Checked = IsSettingEnabled("useAlarmComanda");
      alarmMinutesBox.Text = ReadConfigValue("minuteAlarm");
      alarmColorCombo.SelectedIndex = alarmColorCombo.Items.IndexOf(ReadConfigValue("colorAlarm"));
      reserveAlarmColorCombo.SelectedIndex = reserveAlarmColorCombo.Items.IndexOf(ReadConfigValue("colorAlarmReserva"));
      // Reserve times are stored as four digits HHMM, with '0100' when unset; SaveSettings
      // rebuilds them from 'H:M' text.
      reserveAlertBox.Text = GetStringSetting("reservaAlert", "0100");
      reserveMaxTimeBox.Text = GetStringSetting("reserveMaxTime", "0100");
      reserveMinTimeBox.Text = GetStringSetting("reserveMinTime", "0100");
      {
        // imageDelayBox keeps its current text when no delay is stored.
        string delay = ReadConfigValue("delayImage");
        if (delay != "")
          imageDelayBox.Text = delay;
      }
      {
        string maxTables = ReadConfigValue("maxMesas");
        maxTablesBox.Text = maxTables == "" ? "10" : maxTables;
      }
      {
        string maxOrders = ReadConfigValue("maxPedidos");
        maxOrdersBox.Text = maxOrders == "" ? "10" : maxOrders;
      }
      fiscalCloseCheck.Checked = ReadConfigValue("configCierre") == "Fiscal";
      enableVendorValuesCheck.Checked = IsSettingEnabled("enableVenValues");
      hideCloseCheck.Checked = IsSettingEnabled("hideCierre");
      passDbCheck.Checked = IsSettingEnabled(PassConfigDbKey);
      alterAccessCheck.Checked = IsSettingEnabled("useAlterAccess");
      deliveryNoteCheck.Checked = IsSettingEnabled("useNotaEntrega");
      productUpdaterCheck.Checked = IsSettingEnabled("useProductUpdater");
      dinersCheck.Checked = IsSettingEnabled("useComensales");
      stockUpdaterCheck.Checked = IsSettingEnabled("useExistencesUpdater");
      fiscalDeliveryNoteCheck.Checked = IsSettingEnabled("useNotaEntregaFiscal");
      fiscalPreBillCheck.Checked = IsSettingEnabled("usePreCuentaFiscal");
      barCodeCheck.Checked = IsSettingEnabled("barCode");
      altDepotCheck.Checked = IsSettingEnabled("useAltDepo");
      extraDeliveryCopyCheck.Checked = IsSettingEnabled("useExtraCopyDomic");
      comoTecactusBox.Text = ReadConfigValue(ComoTecactusKey);
      comoApiBox.Text = ReadConfigValue(ComoApiKey);
      comoBranchIdBox.Text = ReadConfigValue(ComoBranchIdKey);
      tipItemBox.Text = ReadConfigValue(TipItemKey);
      tipDefaultBox.Text = GetStringSetting(TipDefaultKey, "10");
      LoadScheduleTimes();
      BindTextSetting(specCorrelCurrentBox, SpecCorrelCurrentKey);
      BindTextSetting(specCorrelPrefixBox, SpecCorrelPrefixKey);
      BindTextSetting(specCorrelFirstBox, SpecCorrelFirstKey);
      BindTextSetting(specCorrelLastBox, SpecCorrelLastKey);
      currencyRateInvertCheck.Checked = IsSettingEnabled(CurrencyTasaInvertKey);
      currencyItemsCheck.Checked = IsSettingEnabled(CurrencyItemsKey);
      // Stored texts keep line breaks as the marker **ENTER**; the marker is turned back into CRLF
      // here and replaced again on save.
      noFiscalFooterBox.Text = ReadConfigValue(NoFiscalFooterKey).Replace("**ENTER**", "\r\n");
      noFiscalHeaderBox.Text = ReadConfigValue(NoFiscalHeaderKey).Replace("**ENTER**", "\r\n");
      noFiscalSuffixBox.Text = ReadConfigValue(NoFiscalSufixKey);
      noFiscalSeparatorBox.Text = ReadConfigValue(NoFiscalSeparatorKey);
      cardDiscountBox.Text = ReadConfigValue("desCarnet");
      cardPaymentBox.Text = ReadConfigValue("abonoCarnet");
      cardEveryBox.Text = ReadConfigValue("cadaCarnet");
      cardMinimumBox.Text = ReadConfigValue("miniCarnet");
      noFiscalLinesBox.Text = ReadConfigValue(NoFiscalLinesKey);
      noFiscalItemsBox.Text = ReadConfigValue(NoFiscalItemsKey);
      noFiscalDomVsBox.Text = ReadConfigValue(NoFiscalDomVsKey);
      // With no stored date, one year from today is used. The text must be in dd/MM/yyyy for
      // ParseExact to set the calendar.
      if (noFiscalDomVsBox.Text == "")
        noFiscalDomVsBox.Text = System.DateTime.Now.AddYears(1).ToString("dd/MM/yyyy");
      noFiscalDomVsCalendar.SelectionStart = System.DateTime.ParseExact(noFiscalDomVsBox.Text, "dd/MM/yyyy", null);
      FillPortList(scalePortSelector, ReadConfigValue("balanCom"));
      FillPortList(polePortSelector, ReadConfigValue("poleCom"));
      // Bits and baud rate are stored as item text and located with IndexOf, defaulting to '8' and
      // '9600'. Stop bits and parity are stored as plain indexes.
      scaleBitsCombo.SelectedIndex = scaleBitsCombo.Items.IndexOf(GetStringSetting("balanConfigBits", "8"));
      scaleStopBitsCombo.SelectedIndex = GetIntSetting("balanConfigStopBytes");
      scaleParityCombo.SelectedIndex = GetIntSetting("balanConfigParity");
      scaleBaudRateCombo.SelectedIndex = scaleBaudRateCombo.Items.IndexOf(GetStringSetting("balanConfigBytesRate", "9600"));
      {
        // Discount ranges are parsed from the stored string and listed in display form;
        // SaveSettings reads them back through ReadRangeItems and joins their storage strings with
        // ';'.
        List<DiscountRange> discounts = ParseRanges(ReadConfigValue("listDescuentos"));
        rangeList.Items.Clear();
        foreach (DiscountRange discount in discounts)
          rangeList.Items.Add(discount.ToText());
      }
      specialDiscountBox.Text = ReadConfigValue("amountSpecDesc");
      scaleActivationByteBox.Text = ReadConfigValue("balanConfigActivationByte");
      scaleFirstByteBox.Text = ReadConfigValue("balanConfigFirstByte");
      scaleLastByteBox.Text = ReadConfigValue("balanConfigLastByte");
      scaleLengthBox.Text = ReadConfigValue("balanConfigBytesLen");
      scaleDecimalsBox.Text = ReadConfigValue("balanConfigBytesLenDecimals");
      noFiscalFontSizeBox.Text = "" + GetNoFiscalFontSize();
      invoiceLabelBox.Text = ReadConfigValue("factLabelFact");
      cardNameBox.Text = ReadConfigValue("braviroCardName");
      {
        string tableName = ReadConfigValue("nameMesas");
        tableNameBox.Text = tableName == "" ? "MESA" : tableName;
      }
      cardDescriptionBox.Text = ReadConfigValue("braviroCardDescrip");
      {
        string vendorType = ReadConfigValue("tipoVend");
        vendorTypeBox.Text = vendorType == "" ? "VENDEDOR" : ReadConfigValue("tipoVend");
      }
      // configPrecio is 1-based while the combo is 0-based: the default 1 selects index 0, and
      // SaveSettings stores SelectedIndex + 1.
      priceCombo.SelectedIndex = GetIntSettingWithDefault("configPrecio", 1) - 1;
      tipTypeCombo.SelectedIndex = GetIntSetting("configPropina");
      stockCombo.SelectedIndex = GetIntSetting("configExis");
      languageCombo.SelectedIndex = GetIntSetting("configLang");
      workDaysCombo.SelectedIndex = GetIntSetting("configWorkDays");
      useAccessCheck.Checked = IsSettingEnabled("useAccess");
      extendedCloseCheck.Checked = IsSettingEnabled("extCierre");
      secondWindowCheck.Checked = IsSettingEnabled("useSecondWindow");
      useUraniaCheck.Checked = IsSettingEnabled("useUrania");
      saintPreviewCheck.Checked = IsSettingEnabled("saintFmtPreview");
      // copiesPanel controls are matched by AccessibleName, with AccessibleDescription as the key
      // prefix. For a prefix P, 'copytxt' reads PCopias, 'check' reads flag P, and 'list' reads
      // PPrinter after reloading the printer names. Controls with other names are left alone.
      foreach (System.Windows.Forms.Control control in copiesPanel.Controls)
      {
        if (control.AccessibleName == "copytxt")
          ((TextBox)control).Text = ReadConfigValue(control.AccessibleDescription + "Copias");
        if (control.AccessibleName == "check")
          ((CheckBox)control).Checked = IsSettingEnabled(control.AccessibleDescription);
        if (control.AccessibleName == "list")
        {
          ((ComboBox)control).Items.Clear();
          new Cynero.WaiterOrderCatalog().ExportCodes(((ComboBox)control).Items, null, null);
          ((ComboBox)control).SelectedIndex = ((ComboBox)control).Items.IndexOf(ReadConfigValue(control.AccessibleDescription + "Printer"));
        }
      }
      fullPriceCheck.Checked = IsSettingEnabled("showFullPrice");
      sendPegasusCheck.Checked = IsSettingEnabled("sendPegasus");
      extractSeniatCheck.Checked = IsSettingEnabled("extractSENIAT");
      freePriceCheck.Checked = IsSettingEnabled("useFreePrice");
      specialTaxCheck.Checked = IsSettingEnabled("useSpecialTax");
      freeQuantityCheck.Checked = IsSettingEnabled("useFreeCant");
      useBBsCheck.Checked = IsSettingEnabled("useBBs");
      disableReceivablesCheck.Checked = IsSettingEnabled("disableCXC");
      autoAddCheck.Checked = IsSettingEnabled("addPropina");
      askCreditTipCheck.Checked = IsSettingEnabled("askCreditPropina");
      tipOnInvoiceCheck.Checked = IsSettingEnabled("configPropinaFactura");
      askPosTipCheck.Checked = IsSettingEnabled("askPOSPropina");
      nonFiscalRoundingCheck.Checked = IsSettingEnabled("forceNonFiscalRounding");
      useVideoCheck.Checked = IsSettingEnabled("useVideo");
      askNameCheck.Checked = IsSettingEnabled("askName");
      useAlteCheck.Checked = IsSettingEnabled("useAlte");
      alwaysOneCheck.Checked = IsSettingEnabled("alwaysOne");
      scaleDecimalsCheck.Checked = IsSettingEnabled("balanDecs");
      useCwebCheck.Checked = IsSettingEnabled("useCWEB");
      useCardCheck.Checked = IsSettingEnabled("useCarnet");
      cardCreditCheck.Checked = IsSettingEnabled("useCarnetCredito");
      usePoleCheck.Checked = IsSettingEnabled("usePole");
      // The chained assignment also sets CaretTextBox.inputActive, so loading settings switches
      // touch input on or off at once.
      useTouchCheck.Checked = CaretTextBox.inputActive = IsSettingEnabled("useTouch");
      useLoggerCheck.Checked = IsSettingEnabled("useLogger");
      restrictCashCheck.Checked = IsSettingEnabled("restCaja");
      evsalioXBox.Text = GetStringSetting("evsalioX", "100");
      evsalioYBox.Text = GetStringSetting("evsalioY", "100");
      scaleProductStartBox.Text = ReadConfigValue("valBalanProdInit");
      scaleProductLengthBox.Text = ReadConfigValue("valBalanProdLen");
      scaleMeasureStartBox.Text = ReadConfigValue("valBalanMedInit");
      scaleMeasureLengthBox.Text = ReadConfigValue("valBalanMedLen");
      scaleMeasureDecimalsBox.Text = ReadConfigValue("valBalanMedDec");
      accessUserStartBox.Text = ReadConfigValue("valAccessUserInit");
      accessUserLengthBox.Text = ReadConfigValue("valAccessUserLen");
      accessPassStartBox.Text = ReadConfigValue("valAccessPassInit");
      accessPassLengthBox.Text = ReadConfigValue("valAccessPassLen");
      accessFirstCharBox.Text = ReadConfigValue("valAccessFirstChar");
      imagesFolderBox.Text = ReadConfigValue("dirImages");
      // Called with null arguments to refresh whatever these handlers derive from the loaded
      // values.
      OnPatternChanged(null, null);
      OnPreviewPatternChanged(null, null);
    }
    /// <summary>
    /// Writes the controls back to configuration, mostly mirroring LoadSettings key for key. Mail,
    /// parameter, text and schedule settings are written through helper methods. The database part
    /// saves users and can create a default client.
    /// </summary>
    void SaveSettings()
    {
      int index;

      SaveMailSettings();
      SaveParamSettings();
      // The selected item 'code symbol' is split on spaces: the first word goes to CurrencyMainKey
      // and the second to the symbol key. No selection stores both as empty.
      string[] mainCurrency = mainCurrencyCombo.SelectedItem != null ? FenviNia.AppHelpers.SplitNonEmpty(mainCurrencyCombo.SelectedItem.ToString(), " ") : new string[0];
      WriteConfigPair(CurrencyMainKey, mainCurrency.Length == 0 ? "" : mainCurrency[0]);
      WriteConfigPair("currencyMainSymbol", mainCurrency.Length == 0 ? "" : mainCurrency[1]);
      {
        string codes = "";
        string types = "";
        foreach (string item in currencyCodesList.Items)
        {
          // Reverses the padded display form: the first nine characters, trimmed, are the type,
          // and the rest, trimmed, is the code; each is followed by '[,]'.
          types += item.Substring(0, 9).Trim() + "[,]";
          codes += item.Substring(9).Trim() + "[,]";
        }
        WriteConfigPair(CurrencyCodeMainKey, codes);
        WriteConfigPair(CurrencyCodeTypesKey, types);
      }
      SetSettingFlag("useAlarmComanda", useOrderAlarmCheck.Checked);
      SetSettingFlag("useAlarm", useAlarmCheck.Checked);
      WriteConfigPair("minuteAlarm", alarmMinutesBox.Text);
      if (alarmColorCombo.SelectedItem != null)
      {
        WriteConfigPair("colorAlarm", "" + alarmColorCombo.SelectedItem);
      }
      if (reserveAlarmColorCombo.SelectedItem != null)
      {
        WriteConfigPair("colorAlarmReserva", "" + reserveAlarmColorCombo.SelectedItem);
      }
      // Each time box is split on ':' and each part is left-padded to two digits, e.g. '1:5' is
      // stored as '0105'.
      WriteConfigPair("reservaAlert", FenviNia.AppHelpers.SplitNonEmpty(reserveAlertBox.Text, ":")[0].PadLeft(2, '0') + FenviNia.AppHelpers.SplitNonEmpty(reserveAlertBox.Text, ":")[1].PadLeft(2, '0'));
      WriteConfigPair("reserveMaxTime", FenviNia.AppHelpers.SplitNonEmpty(reserveMaxTimeBox.Text, ":")[0].PadLeft(2, '0') + FenviNia.AppHelpers.SplitNonEmpty(reserveMaxTimeBox.Text, ":")[1].PadLeft(2, '0'));
      WriteConfigPair("reserveMinTime", FenviNia.AppHelpers.SplitNonEmpty(reserveMinTimeBox.Text, ":")[0].PadLeft(2, '0') + FenviNia.AppHelpers.SplitNonEmpty(reserveMinTimeBox.Text, ":")[1].PadLeft(2, '0'));
      {
        List<DiscountRange> discounts = ReadRangeItems();
        {
          List<string> stored = new List<string>();
          foreach (DiscountRange discount in discounts)
            stored.Add(discount.ToStorageString());
          WriteConfigPair("listDescuentos", FenviNia.AppHelpers.JoinWith(stored, ";"));
        }
      }
      WriteConfigPair("poleCom", polePortSelector.Text);
      WriteConfigPair("balanConfigBits", "" + scaleBitsCombo.SelectedItem);
      WriteConfigPair("balanConfigStopBytes", "" + scaleStopBitsCombo.SelectedIndex);
      WriteConfigPair("balanConfigParity", "" + scaleParityCombo.SelectedIndex);
      WriteConfigPair("balanConfigBytesRate", "" + scaleBaudRateCombo.SelectedItem);
      WriteConfigPair("amountSpecDesc", specialDiscountBox.Text);
      WriteConfigPair("balanCom", scalePortSelector.Text);
      WriteConfigPair("balanConfigActivationByte", scaleActivationByteBox.Text);
      WriteConfigPair("balanConfigFirstByte", scaleFirstByteBox.Text);
      WriteConfigPair("balanConfigLastByte", scaleLastByteBox.Text);
      WriteConfigPair("balanConfigBytesLen", scaleLengthBox.Text);
      WriteConfigPair("balanConfigBytesLenDecimals", scaleDecimalsBox.Text);
      // RunCashClose and LoadSettings both compare this value with 'Fiscal'.
      WriteConfigPair("configCierre", fiscalCloseCheck.Checked ? "Fiscal" : "No Fiscal");
      SetSettingFlag("hideCierre", hideCloseCheck.Checked);
      SetSettingFlag(PassConfigDbKey, passDbCheck.Checked);
      SetSettingFlag("useAlterAccess", alterAccessCheck.Checked);
      SetSettingFlag("useComensales", dinersCheck.Checked);
      SetSettingFlag("useExistencesUpdater", stockUpdaterCheck.Checked);
      SetSettingFlag("useProductUpdater", productUpdaterCheck.Checked);
      SetSettingFlag("enableVenValues", enableVendorValuesCheck.Checked);
      SetSettingFlag("useNotaEntrega", deliveryNoteCheck.Checked);
      SetSettingFlag("useNotaEntregaFiscal", fiscalDeliveryNoteCheck.Checked);
      SetSettingFlag("usePreCuentaFiscal", fiscalPreBillCheck.Checked);
      SetSettingFlag("useAltDepo", altDepotCheck.Checked);
      SetSettingFlag("barCode", barCodeCheck.Checked);
      SetSettingFlag("useExtraCopyDomic", extraDeliveryCopyCheck.Checked);
      WriteConfigPair(NoFiscalHeaderKey, noFiscalHeaderBox.Text.Replace("\r\n", "**ENTER**"));
      WriteConfigPair(NoFiscalDomVsKey, noFiscalDomVsBox.Text);
      WriteConfigPair(ComoApiKey, comoApiBox.Text);
      WriteConfigPair(ComoTecactusKey, comoTecactusBox.Text);
      WriteConfigPair(ComoBranchIdKey, comoBranchIdBox.Text);
      for (index = 0; index < 12; index++)
        WriteConfigPair(CurrencyTasaKey + index, rowNames[index]);
      SetSettingFlag(CurrencyTasaInvertKey, currencyRateInvertCheck.Checked);
      SetSettingFlag(CurrencyItemsKey, currencyItemsCheck.Checked);
      SaveTextSettings();
      SaveScheduleTimes();
      WriteConfigPair(TipItemKey, tipItemBox.Text.Trim());
      WriteConfigPair(TipDefaultKey, tipDefaultBox.Text);
      WriteConfigPair(NoFiscalFooterKey, noFiscalFooterBox.Text.Replace("\r\n", "**ENTER**"));
      WriteConfigPair(NoFiscalSufixKey, noFiscalSuffixBox.Text);
      WriteConfigPair(NoFiscalSeparatorKey, noFiscalSeparatorBox.Text);
      WriteConfigPair("desCarnet", cardDiscountBox.Text);
      WriteConfigPair("abonoCarnet", cardPaymentBox.Text);
      WriteConfigPair("cadaCarnet", cardEveryBox.Text);
      WriteConfigPair("miniCarnet", cardMinimumBox.Text);
      WriteConfigPair(NoFiscalLinesKey, noFiscalLinesBox.Text);
      WriteConfigPair(NoFiscalItemsKey, noFiscalItemsBox.Text);
      WriteConfigPair("factLabelFact", invoiceLabelBox.Text);
      WriteConfigPair(NoFiscalFontSizeKey, noFiscalFontSizeBox.Text);
      WriteConfigPair("configLang", "" + languageCombo.SelectedIndex);
      WriteConfigPair("configExis", "" + stockCombo.SelectedIndex);
      WriteConfigPair("configPropina", "" + tipTypeCombo.SelectedIndex);
      WriteConfigPair("configPrecio", "" + (priceCombo.SelectedIndex + 1));
      WriteConfigPair("evsalioX", evsalioXBox.Text);
      WriteConfigPair("evsalioY", evsalioYBox.Text);
      // The station text saved here is the key that RunCashClose and OnCloseCashClick use to find
      // and close the drawer.
      WriteConfigPair("useEsta", stationCombo.Text);
      SetSettingFlag("showFullPrice", fullPriceCheck.Checked);
      SetSettingFlag("useFreePrice", freePriceCheck.Checked);
      SetSettingFlag("useFreeCant", freeQuantityCheck.Checked);
      SetSettingFlag("useBBs", useBBsCheck.Checked);
      SetSettingFlag("saintFmtPreview", saintPreviewCheck.Checked);
      SetSettingFlag("disableCXC", disableReceivablesCheck.Checked);
      // Mirrors the copiesPanel loop in LoadSettings, using the same AccessibleName tags and key
      // suffixes.
      foreach (System.Windows.Forms.Control control in copiesPanel.Controls)
      {
        if (control.AccessibleName == "check")
          SetSettingFlag(control.AccessibleDescription, ((CheckBox)control).Checked);
        if (control.AccessibleName == "list")
          WriteConfigPair(control.AccessibleDescription + "Printer", ((ComboBox)control).Text);
        if (control.AccessibleName == "copytxt")
          WriteConfigPair(control.AccessibleDescription + "Copias", ((TextBox)control).Text);
      }
      SetSettingFlag("useSpecialTax", specialTaxCheck.Checked);
      SetSettingFlag("sendPegasus", sendPegasusCheck.Checked);
      SetSettingFlag("extractSENIAT", extractSeniatCheck.Checked);
      SetSettingFlag("useUrania", useUraniaCheck.Checked);
      SetSettingFlag("addPropina", autoAddCheck.Checked);
      SetSettingFlag("configPropinaFactura", tipOnInvoiceCheck.Checked);
      SetSettingFlag("askCreditPropina", askCreditTipCheck.Checked);
      SetSettingFlag("askPOSPropina", askPosTipCheck.Checked);
      SetSettingFlag("forceNonFiscalRounding", nonFiscalRoundingCheck.Checked);
      SetSettingFlag("useSecondWindow", secondWindowCheck.Checked);
      SetSettingFlag("useVideo", useVideoCheck.Checked);
      WriteConfigPair("dirImages", imagesFolderBox.Text);
      SetSettingFlag("askName", askNameCheck.Checked);
      SetSettingFlag("useAlte", useAlteCheck.Checked);
      SetSettingFlag("alwaysOne", alwaysOneCheck.Checked);
      SetSettingFlag("balanDecs", scaleDecimalsCheck.Checked);
      SetSettingFlag("useCWEB", useCwebCheck.Checked);
      SetSettingFlag("useCarnet", useCardCheck.Checked);
      SetSettingFlag("useCarnetCredito", cardCreditCheck.Checked);
      SetSettingFlag("usePole", usePoleCheck.Checked);
      SetSettingFlag("useTouch", useTouchCheck.Checked);
      SetSettingFlag("useLogger", useLoggerCheck.Checked);
      SetSettingFlag("restCaja", restrictCashCheck.Checked);
      // A missing mode selection is set to index 0 before the index is stored.
      if (modeCombo.SelectedItem == null)
        modeCombo.SelectedIndex = 0;
      WriteConfigPair("configMode", "" + modeCombo.SelectedIndex);
      WriteConfigPair("configWorkDays", "" + workDaysCombo.SelectedIndex);
      SetSettingFlag("useAccess", useAccessCheck.Checked);
      // RunCashClose reads this flag to decide whether the summary table is added to the report.
      SetSettingFlag("extCierre", extendedCloseCheck.Checked);
      WriteConfigPair("tipoVend", vendorTypeBox.Text);
      WriteConfigPair("useUbic", depotCombo.Text);
      WriteConfigPair("useVend", vendorCombo.Text);
      {
        // With no client selected, a CONTADO client row is inserted through TryExecute, CONTADO is
        // added to clientCombo, and the first item is selected before useClie is written.
        System.Data.Common.DbConnection db = GetConnection();
        if (db != null)
        {
          FenviNia.BraviroUser.SaveUsers(db);
          if (clientCombo.SelectedItem == null)
          {
            FenviNia.AppHelpers.TryExecute(db, "INSERT INTO SACLIE (FechaUV,   CodClie, Descrip,   ID3,   Activo, TipoCli)VALUES (GETDATE(), 'CONTADO', 'Contado', '000', 1,       0)");
            clientCombo.Items.Add("CONTADO");
            clientCombo.SelectedIndex = 0;
          }
          db.Close();
          db.Dispose();
        }
        else
          FenviNia.AppHelpers.ShowOrDeferMessage("", true);
        // These keys are written whether or not a connection was obtained.
        WriteConfigPair("useClie", clientCombo.Text);
        WriteConfigPair("usePrinters", printerCombo.Text);
        WriteConfigPair("usePCPrinters", pcPrinterCombo.Text);
        WriteConfigPair("maxMesas", maxTablesBox.Text);
        WriteConfigPair("delayImage", imageDelayBox.Text);
        WriteConfigPair("maxPedidos", maxOrdersBox.Text);
        WriteConfigPair("nameMesas", tableNameBox.Text);
        WriteConfigPair("braviroCardName", cardNameBox.Text);
        WriteConfigPair("braviroCardDescrip", cardDescriptionBox.Text);
        WriteConfigPair("valBalanProdInit", scaleProductStartBox.Text);
        WriteConfigPair("valBalanProdLen", scaleProductLengthBox.Text);
        WriteConfigPair("valBalanMedInit", scaleMeasureStartBox.Text);
        WriteConfigPair("valBalanMedLen", scaleMeasureLengthBox.Text);
        WriteConfigPair("valBalanMedDec", scaleMeasureDecimalsBox.Text);
        WriteConfigPair("valAccessUserInit", accessUserStartBox.Text);
        WriteConfigPair("valAccessUserLen", accessUserLengthBox.Text);
        WriteConfigPair("valAccessPassInit", accessPassStartBox.Text);
        WriteConfigPair("valAccessPassLen", accessPassLengthBox.Text);
        WriteConfigPair("valAccessFirstChar", accessFirstCharBox.Text);
      }
    }
  }
}
