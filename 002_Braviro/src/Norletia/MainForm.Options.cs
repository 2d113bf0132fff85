/*
 * Settings side of the main form: it loads configuration values into option controls, writes them
 * back, and derives operating modes, tip handling and receipt labels from stored keys named in the
 * static constructor. StartSession shows the setup panel when there is neither a license file nor
 * a pending license id; otherwise it validates and calls ConnectToServer. ConnectToServer checks
 * the server and loads settings through TryLoadConfiguration, and for a pending license id it
 * saves everything and activates the license. Each Load method has a Save counterpart using the
 * same keys. License keys come from a web service whose error codes TranslateError turns into
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;
using PolimniaRounded;
using Polimnia;
using Iris;
using System.Data.Common;

using System.IO;
using System.Security.Cryptography;
using AxWMPLib;
using Cynero;
using DorriNix;
using Braviro;

namespace Norletia
{
	internal partial class MainForm : Form
	{
		internal MainForm()
		{
			this.InitializeComponent();
			this.BuildControlList();

			if (typeof(NativeLibraries).Name == "Debug") this.Text += " [Interno]";
		}

		private string lastMessage = "";
		private string currentUser = "";
		/// <summary>
		/// Builds the path in the application base directory as "License" plus the executing
		/// assembly's configuration string, with "CORECLASS_" removed; a configuration of
		/// "CORECLASS_Pro" gives LicensePro. Indexing [0] requires that attribute to be present.
		/// </summary>
		private string GetLicensePath()
		{
			return System.AppDomain.CurrentDomain.BaseDirectory + "License" + ((AssemblyConfigurationAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false)[0]).Configuration.Replace("CORECLASS_", "");
		}

		private bool isRunning = true;
		private List<string> pendingNames = new List<string>();
		private Dictionary<string, TreeNode> currencyNodes = new Dictionary<string, TreeNode>();
		private Dictionary<string, decimal> priceByKey = new Dictionary<string, decimal>();
		private List<string> selectedNames = new List<string>();
		private List<string> activeKeys = new List<string>();
		private List<DiscountInfo> currencyEntries = new List<DiscountInfo>();
		private bool isDirty = true;
		private List<decimal> amounts = new List<decimal>();

		private string currencySymbol = "";


		private void StartSession(bool validate, bool connect)
		{
			// Instance is assigned first so code reached during startup finds this form through
			// the static field.
			Instance = this;
			this.PrepareStartup();

			// With no license file on disk and no pending license id, only the setup panel is
			// shown; validation and connection are skipped.
			if (!File.Exists(this.GetLicensePath()) && FenviNia.AppHelpers.LicenseId == "")
			{
				FenviNia.AppHelpers.SecondaryCode = MainForm.GetConfigFileName();
				this.setupPanel.Visible = true;
			}
			else
			{
				if (validate) this.OnValidateClicked(null, null);
				// hideSetup is false here, so the setup panel is hidden only if a pending license
				// id gets processed.
				if (connect)
					this.ConnectToServer(true, true, false);
			}


			// DoEvents lets queued messages, such as painting a panel just shown, run before the
			// form is raised and the refresh timer starts.
			Application.DoEvents();
			this.BringToFront();
			this.refreshTimer.Enabled = true;
		}


		private System.Collections.Generic.Dictionary<System.Windows.Forms.DataGridViewRow, string> rowKeys = new Dictionary<DataGridViewRow, string>();
		private Dictionary<string, decimal> cachedValues = new Dictionary<string, decimal>();

		private List<string> rowNames = new List<string>();
		private Dictionary<string, string> rowValues = new Dictionary<string, string>();
		/// <summary>
		/// Each bound text box mapped to its setting key; filled by BindTextSetting and written
		/// back by SaveTextSettings.
		/// </summary>
		private Dictionary<System.Windows.Forms.TextBox, string> textBoxKeys = new Dictionary<TextBox, string>();

		/// <summary>
		/// Serial port name to reselect when the port combo is refilled; LoadConfigFields seeds it
		/// from the saved printer port.
		/// </summary>
		string selectedPort = "";


		/// <summary>
		/// Lists current serial port names, selecting the first by default and then the one equal
		/// to selected if present; with no ports the list is left empty and no index is set.
		/// </summary>
		private void FillPortList(Polimnia.TranslatedRoundedList list, string selected)
		{
			list.Items.Clear();
			int index = -1;
			foreach (string port in SerialPort.GetPortNames())
			{
				index++;
				list.Items.Add(port);
				if (index == 0) list.SelectedIndex = 0;
				if (port == selected) list.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Each item is cast to string, so the combo must hold strings; the last matching item
		/// wins, and if nothing is selected afterwards the first item is chosen.
		/// </summary>
		private void SelectComboItem(ComboBox comboBox, string value)
		{
			int index = 0;
			foreach (string item in comboBox.Items)
			{
				if (item == value) comboBox.SelectedIndex = index;
				index++;
			}
			if (comboBox.SelectedIndex == -1) comboBox.SelectedIndex = 0;
		}
		/// <summary>
		/// Loads code values from table SA plus tableName, column Cod plus codeName, preselecting
		/// the value saved under "use" plus codeName. For codeName "X" and tableName "Y" the query
		/// is SELECT s.CodX as Code FROM SAY s WITH (NOLOCK). filterValue goes into the WHERE
		/// clause as written, so text values need their own quotes.
		/// </summary>
		private void FillComboFromQuery(DbConnection connection, ComboBox comboBox, string codeName, string tableName, string firstItem, string filterColumn, string filterValue)
		{
			string selected = MainForm.ReadConfigValue("use" + codeName);
			DbConnection conn = connection;
			DataTable table = FenviNia.AppHelpers.GetDataTable(conn, "SELECT s.Cod" + codeName + " as Code FROM SA" + tableName + " s WITH (NOLOCK) " + ((filterColumn != "") ? (" WHERE s." + filterColumn + " = " + filterValue) : ""));
			comboBox.Items.Clear();
			int index = 0;
			// An optional first item takes index 0, so query rows start at index 1.
			if (firstItem != "")
			{
				comboBox.Items.Add(firstItem);
				comboBox.SelectedIndex = 0;
				index = 1;
			}
			// A null table leaves only the optional first item, and the fallback selection below
			// is not reached.
			if (table == null) return;
			foreach (DataRow dataRow in table.Rows)
			{
				comboBox.Items.Add(dataRow["Code"].ToString());
				// index++ follows the if on the same line and runs for every row, keeping index
				// equal to the row's position in Items.
				if (dataRow["Code"].ToString() == selected) comboBox.SelectedIndex = index; index++;
			}
			if (comboBox.SelectedIndex == -1 && comboBox.Items.Count >= 1) comboBox.SelectedIndex = 0;
		}
		private void PrepareStartup()
		{
		}
		private bool IsReadOnly()
		{
			return false;
		}

		private void ClearPending()
		{
		}
		/// <summary>
		/// Creates the permission checker and stores the twelve selector panels in a fixed order,
		/// so each panel's position in controlList is set here.
		/// </summary>
		internal void BuildControlList()
		{
			this.permissionChecker = new PermissionChecker(null);
			MainForm form = this;
			Polimnia.TranslatedPanel[] panels = new Polimnia.TranslatedPanel[12];
			panels[0] = tableSelector;
			panels[1] = subtotalSelector;
			panels[2] = itemSelector;
			panels[3] = priceSelector;
			panels[4] = tipSelector;
			panels[5] = courseSelector;
			panels[6] = categorySelector;
			panels[7] = seatSelector;
			panels[8] = orderSelector;
			panels[9] = dayPriceSelector;
			panels[10] = customerSelector;
			panels[11] = discountSelector;
			form.controlList = panels;
		}

		private void ReviewConnection(DbConnection connection)
		{
		}
		private void ResetLayout()
		{
		}
		/// <summary>
		/// With receipts disabled the courtesy label is returned whatever factLabelFact holds;
		/// otherwise it returns the saved label, or FACTURA when that label is empty.
		/// </summary>
		internal static string GetInvoiceLabel()
		{
			string text = MainForm.ReadConfigValue("factLabelFact");
			if (!ReportService.IsReceiptEnabled)
			{
				return "PASE DE CORTESIA";
			}
			if (text == "")
			{
				text = "FACTURA";
			}
			return text;
		}

		/// <summary>
		/// A text box is registered only once; a later call with another key just reloads the text
		/// and keeps the first key for saving.
		/// </summary>
		private void BindTextSetting(TextBox textBox, string key)
		{
			if (!this.textBoxKeys.ContainsKey(textBox)) this.textBoxKeys.Add(textBox, key);
			textBox.Text = MainForm.ReadConfigValue(key);

		}

		private void SaveTextSettings()
		{
			foreach (KeyValuePair<TextBox, string> keyValuePair in this.textBoxKeys)
			{
				MainForm.WriteConfigPair(keyValuePair.Value, keyValuePair.Key.Text);
			}
		}
		/// <summary>
		/// Fast food mode is never single user. Otherwise single user holds unless multiUser is set
		/// and table mode is also on: table mode with multiUser gives false, while standard mode
		/// with multiUser gives true.
		/// </summary>
		internal static bool IsSingleUserMode()
		{
			return !MainForm.IsFastFoodMode() && (!MainForm.IsMultiUser() || !MainForm.IsTableMode());
		}
		internal static bool IsMultiUser()
		{
			return MainForm.IsSettingEnabled("multiUser");
		}
		internal static bool IsFastFoodMode()
		{
			return !MainForm.IsDemoMode && MainForm.GetIntSetting("configMode") == 2;
		}
		internal static bool ShowTipPrompt()
		{
			return MainForm.IsTableMode() || MainForm.IsSettingEnabled("askPOSPropina");
		}
		/// <summary>
		/// Demo mode counts as table mode whatever configMode holds, while fast food and standard
		/// mode both return false in demo. Outside demo, configMode 0, 1 and 2 select standard,
		/// table and fast food.
		/// </summary>
		internal static bool IsTableMode()
		{
			return MainForm.IsDemoMode || MainForm.GetIntSetting("configMode") == 1;
		}
		/// <summary>
		/// Reads maxMesas in table mode and maxPedidos otherwise; a missing or non-numeric value
		/// yields 0.
		/// </summary>
		internal static int GetMaxOrders()
		{
			int result = 0;
			int.TryParse(MainForm.ReadConfigValue("max" + (MainForm.IsTableMode() ? "Mesas" : "Pedidos")), out result);
			return result;
		}
		internal static bool IsStandardMode()
		{
			return !MainForm.IsDemoMode && MainForm.GetIntSetting("configMode") == 0;
		}
		internal static int GetPriceLevel()
		{
			return MainForm.GetIntSettingWithDefault("configPrecio", 3);
		}
		internal static string GetTipLabel()
		{
			return MainForm.GetTipName(MainForm.GetIntSetting("configPropina") == 3);
		}

		/// <summary>
		/// askPOSPropina overrides both names with % LEY; otherwise GetTipLabel passes true only
		/// for configPropina 3, which gives Servicio.
		/// </summary>
		private static string GetTipName(bool isService)
		{
			if (MainForm.IsSettingEnabled("askPOSPropina"))
			{
				return "% LEY";
			}
			if (!isService)
			{
				return "Propina";
			}
			return "Servicio";
		}

		/// <summary>
		/// configPropina, default 1, is cast straight to PrinterKind. Only value 3 is remapped, to
		/// ServiceItem, and only when an automatic tip item is configured and ignoreAutoTip is
		/// false. Example: 3 with auto tip gives ServiceItem, but with ignoreAutoTip true it gives
		/// (PrinterKind)3.
		/// </summary>
		internal static PrinterKind GetTipType(bool ignoreAutoTip)
		{
			int num = MainForm.GetIntSettingWithDefault("configPropina", 1);
			if (num == 3 && MainForm.HasAutoTip() && !ignoreAutoTip)
			{
				return PrinterKind.ServiceItem;
			}
			return (PrinterKind)num;
		}

		/// <summary>
		/// All three are required: addPropina enabled, a non-empty PropinaItem setting, and
		/// IsAutoTipDisabled false.
		/// </summary>
		private static bool HasAutoTip()
		{
			return MainForm.IsSettingEnabled("addPropina") && !(MainForm.ReadConfigValue(MainForm.TipItemKey) == "") && !MainForm.IsAutoTipDisabled;
		}

		internal DbConnection GetConnection()
		{
			// Uses the text currently in connectionBox, including unsaved edits, rather than the
			// stored ConnectionString.
			DbConnection result = FenviNia.AppHelpers.OpenDatabaseConnection(this.connectionBox.Text);
			return result;
		}

		private void FillPortSelection()
		{
			// The current selection replaces selectedPort before the list is cleared, so a refresh
			// keeps the chosen port when it is still present; otherwise the first port is
			// selected.
			if (this.portComboBox.SelectedItem != null)
			{
				this.selectedPort = (string)this.portComboBox.SelectedItem;
			}
			this.portComboBox.Items.Clear();
			int num = 0;
			foreach (string text in SerialPort.GetPortNames())
			{
				this.portComboBox.Items.Add(text);
				if (num == 0)
				{
					this.portComboBox.SelectedIndex = 0;
				}
				if (text == this.selectedPort)
				{
					this.portComboBox.SelectedIndex = num;
				}
				num++;
			}
		}
		private void SaveConfigFields()
		{
			MainForm.WriteConfigPair(MainForm.PrinterPortKey, this.portComboBox.Text);
			MainForm.WriteConfigPair(MainForm.PrinterNameKey, this.printerModelCombo.Text);
			MainForm.WriteConfigPair("configCountry", this.countryCombo.Text);
			MainForm.SetSettingFlag(MainForm.ConfigFastFoodKey, this.fastFoodCheck.Checked);
			MainForm.SetSettingFlag("configDoZeroes", this.doZeroesCheck.Checked);
			MainForm.SetSettingFlag("configRoundUp", this.roundUpCheck.Checked);
			MainForm.SetSettingFlag("doCopy", this.copyCheckBox.Checked);
		}
		private void LoadConfigFields()
		{
			this.selectedPort = MainForm.ReadConfigValue(MainForm.PrinterPortKey);
			// A pending printer setting is written before the combo is filled, so it becomes the
			// saved and selected printer name.
			if (MainForm.PendingPrinterSetting != "")
			{
				MainForm.WriteConfigPair(MainForm.PrinterNameKey, MainForm.PendingPrinterSetting);
			}
			MainForm.FillComboFromSetting(Cynero.PrinterModels.ModelNames, this.printerModelCombo, MainForm.PrinterNameKey);
			MainForm.FillComboFromSetting(Country.CountryNames, this.countryCombo, "configCountry");
			// Inside FillPortSelection, selectedPort (seeded just above) is replaced whenever the
			// combo already has a selected item.
			this.FillPortSelection();
			this.copyCheckBox.Checked = MainForm.IsSettingEnabled("doCopy");
			this.roundUpCheck.Checked = MainForm.IsSettingEnabled("configRoundUp");
			this.fastFoodCheck.Checked = MainForm.IsSettingEnabled(MainForm.ConfigFastFoodKey);
			this.doZeroesCheck.Checked = MainForm.IsSettingEnabled("configDoZeroes");
		}

		/// <summary>
		/// Only the Dominican Republic shows the fast food option. Any other country unchecks and
		/// hides it, so SaveConfigFields then stores configFastFood as off. With no country
		/// selected, nothing changes.
		/// </summary>
		private void OnCountryChanged(object sender, EventArgs e)
		{
			if (this.countryCombo.SelectedItem != null)
			{
				if (this.countryCombo.SelectedItem.ToString() == Country.DominicanRepublic.GetName())
				{
					this.fastFoodCheck.Visible = true;
					return;
				}
				this.fastFoodCheck.Checked = false;
				this.fastFoodCheck.Visible = false;
			}
		}

		/// <summary>
		/// An empty value returns defaultValue; any other text goes to int.Parse, which throws on
		/// non-numeric text, unlike ReadDecimalSetting, where TryParse yields 0.
		/// </summary>
		internal static int ReadIntSetting(int defaultValue, string key)
		{
			string text = MainForm.ReadConfigValue(key);
			if (!(text == ""))
			{
				return int.Parse(text);
			}
			return defaultValue;
		}

		internal static decimal ReadDecimalSetting(string key)
		{
			string text = MainForm.ReadConfigValue(key);
			decimal result;
			decimal.TryParse(text, out result);
			return result;
		}

		internal static int ReadIntSettingOrZero(string key)
		{
			return MainForm.ReadIntSetting(0, key);
		}

		internal static int GetNoFiscalFontSize()
		{
			return MainForm.ReadIntSetting(12, MainForm.NoFiscalFontSizeKey);
		}

		internal static int GetNoFiscalComandasFontSize()
		{
			return MainForm.ReadIntSetting(12, MainForm.NoFiscalComandasFontSizeKey);
		}

		internal static int GetNoFiscalLineWidth()
		{
			return MainForm.ReadIntSetting(29, MainForm.NoFiscalSeparatorKey);
		}

		internal static int GetNoFiscalHeaderLines()
		{
			return MainForm.ReadIntSetting(0, MainForm.NoFiscalLinesKey);
		}

		internal static int GetNoFiscalComandaWidth()
		{
			return MainForm.ReadIntSetting(25, MainForm.NoFiscalComandasSeparatorKey);
		}

		/// <summary>
		/// A message is shown only when TranslateError knows the code; unknown codes stay silent.
		/// The result is returned in every case, so the caller can inspect infoError.
		/// </summary>
		internal DorriNix.Welmevex.WelmevexInformation RequestUserInfo(string user)
		{
			DorriNix.Welmevex.Welmevex welmevex = new DorriNix.Welmevex.Welmevex();
			DorriNix.Welmevex.WelmevexInformation result = welmevex.GetUserInfo(user);
			if (result.infoError != "")
			{
				string text = MainForm.TranslateError(result.infoError);
				if (text != "")
				{
					FenviNia.AppHelpers.ShowOrDeferMessage(text + "Contacte el administrador", true);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the key from the web service, or an empty string after showing a message for any
		/// code TranslateError recognizes or for an exception during the call. licenseType -1 skips
		/// the service and is reported as invalid arguments. GetLicenseKey runs before the try, so
		/// its exceptions reach the caller.
		/// </summary>
		internal string RequestActivationKey(string userName, string password, string companyName, string contactName, string email, string phone, string serialPart, string installPart, DateTime expiration, int licenseType)
		{
			DorriNix.Welmevex.Welmevex welmevex = new DorriNix.Welmevex.Welmevex();
			string text = MainForm.GetLicenseKey(serialPart, installPart);
			string key;
			try
			{
				if (licenseType != -1)
				{
					key = welmevex.GetKey(userName, password, companyName, contactName, email, phone, text, DateTime.Now, expiration, licenseType);
				}
				else
				{
					key = "ARGUMENTS_ERROR";
				}
				string text2 = MainForm.TranslateError(key);
				bool flag = true;
				// These two codes are shown without the administrator suffix, and flag is also
				// passed on to ShowOrDeferMessage.
				if (key == "ALREADY_VERIFIED_ERROR" || key == "NO_FOUND_ERROR")
				{
					flag = false;
				}
				if (text2 != "")
				{
					FenviNia.AppHelpers.ShowOrDeferMessage(text2 + "." + (flag ? " Contacte el administrador" : ""), flag);
					return "";
				}
			}
			catch (Exception ex)
			{
				FenviNia.AppHelpers.ShowOrDeferMessage("Error al tratar de conectar al servicio web. " + ex.Message, true);
				return "";
			}
			return key;
		}
		/// <summary>
		/// Maps service error codes to Spanish messages. Any other string, including a real key,
		/// maps to empty, which RequestActivationKey treats as success.
		/// </summary>
		internal static string TranslateError(string code)
		{
			string result;
			if (code == "USER_NO_FOUND_ERROR")
			{
				result = "Usuario no encontrado";
			}
			else if (code == "ARGUMENTS_ERROR")
			{
				result = "Argumentos inválidos";
			}
			else if (code == "EXPIRED_ERROR")
			{
				result = "Licencia expirada";
			}
			else if (code == "NO_FOUND_ERROR")
			{
				result = "No hay datos predetermindados asociados con esta instalación. Agrege la información del Canal Integrador de forma manual";
			}
			else if (code == "NO_SFIDF_ERROR")
			{
				result = "Error de acceso: Instalación inválida";
			}
			else if (code == "BLOCKED_ERROR")
			{
				result = "Acceso denegado al comprobar llave";
			}
			else if (code == "MAX_ACT_ERROR")
			{
				result = "Máximo de activaciones alcanzado";
			}
			else if (code == "DATES_MATCH_ERROR")
			{
				result = "La fecha de su computadora no coincide con el servidor";
			}
			else if (code == "ALREADY_VERIFIED_ERROR")
			{
				result = "Licencia ya está verificada";
			}
			else if (code == "SERVER_ERROR")
			{
				result = "Error de comunicación";
			}
			else if (code == "INTERNAL_ERROR")
			{
				result = "Error interno de comunicación";
			}
			else if (code == "TRIAL_USED_ERROR")
			{
				result = "Máximo de instalaciones alcanzado";
			}
			else
			{
				result = "";
			}
			return result;
		}

		private void LoadMailSettings()
		{
			// Uses the same keys as SaveMailSettings; MailNoSSL is a flag and the rest are raw
			// text.
			this.mailFromBox.Text = MainForm.ReadConfigValue("MailFrom");
			this.mailPasswordBox.Text = MainForm.ReadConfigValue("MailFromPassword");
			this.smtpHostBox.Text = MainForm.ReadConfigValue("MailFromSMTP");
			this.smtpPortBox.Text = MainForm.ReadConfigValue("MailFromPort");
			this.mailSubjectBox.Text = MainForm.ReadConfigValue("MailFromSubject");
			this.mailToBox.Text = MainForm.ReadConfigValue("MailTo");
			this.noSslCheck.Checked = MainForm.IsSettingEnabled("MailNoSSL");
		}
		private void SaveMailSettings()
		{
			MainForm.WriteConfigPair("MailFrom", this.mailFromBox.Text);
			MainForm.WriteConfigPair("MailFromPassword", this.mailPasswordBox.Text);
			MainForm.WriteConfigPair("MailFromSMTP", this.smtpHostBox.Text);
			MainForm.WriteConfigPair("MailFromPort", this.smtpPortBox.Text);
			MainForm.WriteConfigPair("MailFromSubject", this.mailSubjectBox.Text);
			MainForm.WriteConfigPair("MailTo", this.mailToBox.Text);
			MainForm.SetSettingFlag("MailNoSSL", this.noSslCheck.Checked);
		}
		private void LoadParamSettings()
		{
			this.paramDaysBox.Text = MainForm.ReadConfigValue("paramDiasAProcesar");
			this.weeksBox.Text = MainForm.ReadConfigValue("paramSemanasAProcesar");
			this.monthsBox.Text = MainForm.ReadConfigValue("paramMesesAProcesar");
			this.yearsBox.Text = MainForm.ReadConfigValue("paramAniosAProcesar");
			// doConfig lists the AccessibleDescription of each checked box followed by a
			// semicolon, as written by SaveParamSettings. Every control in dayOptionsPanel is cast
			// to CheckBox.
			string text = MainForm.ReadConfigValue("doConfig");
			foreach (Control control in this.dayOptionsPanel.Controls)
			{
				((CheckBox)control).Checked = (text.IndexOf(control.AccessibleDescription + ";") >= 0);
			}
		}
		private void SaveParamSettings()
		{
			MainForm.WriteConfigPair("paramDiasAProcesar", this.paramDaysBox.Text);
			MainForm.WriteConfigPair("paramSemanasAProcesar", this.weeksBox.Text);
			MainForm.WriteConfigPair("paramMesesAProcesar", this.monthsBox.Text);
			MainForm.WriteConfigPair("paramAniosAProcesar", this.yearsBox.Text);
			// If the boxes described A and C are checked, doConfig becomes A;C;.
			string text = "";
			foreach (Control control in this.dayOptionsPanel.Controls)
			{
				if (((CheckBox)control).Checked)
				{
					text = text + control.AccessibleDescription + ";";
				}
			}
			MainForm.WriteConfigPair("doConfig", text);
		}
		private void ToggleSubOptions(object sender, EventArgs e)
		{
			// Unchecking the master box clears and disables both dependents, so none stays checked
			// while it cannot be changed.
			if (this.subOptionToggleCheck.Checked)
			{
				this.subOptionOneCheck.Enabled = (this.subOptionTwoCheck.Enabled = true);
				return;
			}
			this.subOptionOneCheck.Checked = (this.subOptionTwoCheck.Checked = false);
			this.subOptionOneCheck.Enabled = (this.subOptionTwoCheck.Enabled = false);
		}
		private void ToggleExtraOption(object sender, EventArgs e)
		{
			if (this.extraGroupCheck.Checked)
			{
				this.extraOptionCheck.Enabled = true;
				return;
			}
			this.extraOptionCheck.Checked = false;
			this.extraOptionCheck.Enabled = false;
		}

		private void ToggleGroupOptions(object sender, EventArgs e)
		{
			// Same pattern as ToggleSubOptions, applied to the four dependent boxes.
			if (this.groupToggleCheck.Checked)
			{
				this.sslOptionOneCheck.Enabled = (this.sslOptionTwoCheck.Enabled = (this.sslOptionFourCheck.Enabled = (this.sslOptionThreeCheck.Enabled = true)));
				return;
			}
			this.sslOptionOneCheck.Checked = (this.sslOptionTwoCheck.Checked = (this.sslOptionFourCheck.Checked = (this.sslOptionThreeCheck.Checked = false)));
			this.sslOptionOneCheck.Enabled = (this.sslOptionTwoCheck.Enabled = (this.sslOptionFourCheck.Enabled = (this.sslOptionThreeCheck.Enabled = false)));
		}
		private void LoadPermissions()
		{
			// PassConfig holds colon-wrapped permission names written by SavePermissions;
			// doMesaOwner counts as set for any non-empty value.
			string text = MainForm.ReadConfigValue("PassConfig");
			this.multiUserCheck.Checked = MainForm.IsSettingEnabled("multiUser");
			this.mesaOwnerCheck.Checked = (MainForm.ReadConfigValue("doMesaOwner") != "");
			this.pedidoSaintCheck.Checked = MainForm.IsSettingEnabled("doPedidoSaint");
			foreach (Control control in this.permissionsPanel.Controls)
			{
				((CheckBox)control).Checked = MainForm.ContainsOption(text, control.AccessibleDescription);
			}
		}
		private void SavePermissions()
		{
			string text = "";
			foreach (Control control in this.permissionsPanel.Controls)
			{
				if (((CheckBox)control).Checked)
				{
					text = text + ":" + control.AccessibleDescription + ":";
				}
			}
			// These permissions are appended on every save, whatever the boxes show: with A and B
			// checked, the value starts :A::B: and this fixed list follows.
			text += ":MesaFact::MesaReserve::DoEgreso::PermDesc::DoRecargaSaldo::DoConfirmMesa::PermDescGl::PermDev::PermChangeSeller::PermCanConfig::PermRemItem::";
			MainForm.WriteConfigPair("PassConfig", text);
			MainForm.SetSettingFlag("multiUser", this.multiUserCheck.Checked);
			MainForm.WriteConfigPair("doMesaOwner", this.mesaOwnerCheck.Checked ? "X" : "");
			MainForm.SetSettingFlag("doPedidoSaint", this.pedidoSaintCheck.Checked);
		}

		/// <summary>
		/// Fills the controls from settings and restores the saved connection string only when one
		/// exists, so otherwise the box keeps its text; returns ConnectAndLoad's result.
		/// </summary>
		private bool TryLoadConfiguration()
		{
			this.installIdBox.Text = MainForm.GetConfigPath();
			this.versionLabel.Text = MainForm.ProductVersion;
			this.LoadConfigFields();
			this.LoadPermissions();
			string connectionString = MainForm.ReadConfigValue("ConnectionString");
			if (connectionString != "")
			{
				this.connectionBox.Text = connectionString;
			}
			return this.ConnectAndLoad(false);
		}

		/// <summary>
		/// Saves option fields, layout, general settings, note and permissions, then the connection
		/// string. With activate, the license is activated with PrimaryCode. The empty message is
		/// shown only when IsSaving is false, and ConnectToServer sets it true to suppress that
		/// message.
		/// </summary>
		internal void SaveAllSettings(bool activate)
		{
			this.SaveConfigFields();
			this.ResetLayout();
			this.SaveSettings();
			this.SaveAndClearNote();
			this.SavePermissions();
			MainForm.WriteConfigPair("ConnectionString", this.connectionBox.Text);
			if (activate)
			{
				MainForm.ActivateLicense(FenviNia.AppHelpers.PrimaryCode);
				if (!this.IsSaving)
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("", false);
					this.IsSaving = false;
				}
			}
		}

		private bool ConnectToServer(bool useDefault, bool forceLoad, bool hideSetup)
		{
			// A pending license id overrides useDefault: its values fill the server and connection
			// boxes, and the check by server name is used instead of the default one.
			if (FenviNia.AppHelpers.LicenseId != "")
			{
				useDefault = false;
				this.serverBox.Text = FenviNia.AppHelpers.LicenseId;
				this.connectionBox.Text = FenviNia.AppHelpers.LicenseHolder;
			}
			bool connected;
			string server = this.serverBox.Text;
			if (useDefault)
			{
				connected = MainForm.CheckConnection();
			}
			else
			{
				connected = MainForm.CheckConfigFlag(server);
			}
			if (connected)
			{
				if (!this.TryLoadConfiguration())
				{
					// This early return skips the LicenseId reset at the end, so the pending id
					// stays set.
					return false;
				}
				// For a pending license id, setup is hidden and all settings are saved with
				// activation, with IsSaving true around the save.
				if (FenviNia.AppHelpers.LicenseId != "")
				{
					this.setupPanel.Visible = false;
					this.IsSaving = true;
					this.SaveAllSettings(true);
					this.IsSaving = false;
				}
				if (hideSetup)
				{
					this.setupPanel.Visible = false;
				}
			}
			else
			{
				// On failure the setup panel is shown again with SecondaryCode set, as in
				// StartSession.
				this.setupPanel.Visible = true;
				FenviNia.AppHelpers.SecondaryCode = MainForm.GetConfigFileName();
				FenviNia.AppHelpers.ShowOrDeferMessage("", true);
			}
			// Clearing the id makes later calls use the boxes' own values instead of license data.
			FenviNia.AppHelpers.LicenseId = "";
			return connected;
		}

		internal static string GetTipItemName()
		{
			// Returns the PropinaItem setting only when tips are charged as a service item with an
			// automatic tip configured; otherwise it returns empty.
			if (MainForm.GetTipType(false) != PrinterKind.ServiceItem)
			{
				return "";
			}
			if (!MainForm.HasAutoTip())
			{
				return "";
			}
			return MainForm.ReadConfigValue(MainForm.TipItemKey);
		}

		/// <summary>
		/// Sets the setting key names and defaults once per process. ProductVersion comes from the
		/// executing assembly's file version, and InteropPath from the Interop and Fiscal path
		/// parts.
		/// </summary>
		static MainForm()
		{
			ServicePeriodKey = "servicePeriod";
			ServiceEnabled = true;
			ReportSectionNames = new string[] { "Desc", "Coman", "Adic", "Promo", "Platos", "Rest", "Combo", "CbDetails", "Special" };
			CachedNames = new List<string>();
			PassConfigKey = "passConfig";
			PassConfigDbKey = "passConfigDB";
			PendingPrinterSetting = "";
			IsDemoMode = false;
			IsAutoTipDisabled = false;
			CurrencyMainKey = "currencyMain";
			CurrencyCodeMainKey = "currencyCodeMain";
			CurrencyCodeTypesKey = "currencyCodeTypes";
			ConfigFastFoodKey = "configFastFood";
			CurrencyTasaKey = "currencyTasa";
			CurrencyTasaInvertKey = "currencyTasaInvert";
			CurrencyItemsKey = "currencyItems";
			TipItemKey = "PropinaItem";
			TipDefaultKey = "PropinaDefault";
			SpecCorrelFirstKey = "specCorrelFirst";
			SpecCorrelCurrentKey = "specCorrelCurrent";
			SpecCorrelLastKey = "specCorrelLast";
			SpecCorrelPrefixKey = "specCorrelPrefix";
			ComoApiKey = "comoApiKey";
			ComoTecactusKey = "comoTecactusKey";
			ComoBranchIdKey = "comoBranchID";
			NoFiscalHeaderKey = "factNoFiscalHeader";
			NoFiscalFooterKey = "factNoFiscalFooter";
			NoFiscalLinesKey = "factNoFiscalLines";
			NoFiscalItemsKey = "factNoFiscalItems";
			NoFiscalDomVsKey = "factNoFiscalDomVS";
			NoFiscalSufixKey = "factNoFiscalSufix";
			NoFiscalSeparatorKey = "factNoFiscalSeparator";
			NoFiscalComandasSeparatorKey = "factNoFiscalComandasSeparator";
			NoFiscalFontSizeKey = "factNoFiscalFontSize";
			NoFiscalComandasFontSizeKey = "factNoFiscalComandasFontSize";
			PrinterNameKey = "configFPrint";
			PrinterPortKey = "configFP_Port";
			PrinterListKey = "configFPrintList";
			PrinterNameAltKey = "configFPrintName";
			PrinterNPortKey = "configFPrintNPort";
			ProductVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductVersion;
			InteropPath = FenviNia.AppHelpers.AppendToPath(new string[] { "Interop", "Fiscal" });
		}
	}
}
