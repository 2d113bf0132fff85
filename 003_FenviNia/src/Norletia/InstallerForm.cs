/*
 * Runs a Windows Forms installer that is started with command-line arguments naming a package, its
 * applications and an encoded license value. Main stores the arguments in static fields and shows
 * the form, which collects a target folder, SQL Server connection fields and license contact data.
 * Install checks the input, reads an installation id from the database and may run a template
 * script that stores a random secondary code. It then asks a web service for a key through
 * RequestLicenseKey. With a key, it creates the folders, saves the connection string, copies the
 * package and starts each application with the key.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Web.Services.Protocols;
using System.Runtime.InteropServices;
using System.Diagnostics;
using IWshRuntimeLibrary;
using System.Data.Common;
namespace Norletia
{
	internal partial class InstallerForm : System.Windows.Forms.Form 
	{
		private const string LastUpdateKey = "lastUpdateWelmevex";
		/// <summary>
		/// Main sets these static fields before it builds the form, and the constructor and Install
		/// read them.
		/// </summary>
		private static string packageName = "";
		private static string[] applicationNames;
		private static int licenseArgument = 0;	
		private static string shortcutName = "";
		private static string displayName = "";
		private static bool userMode = false;
		/// <summary>
		/// Install sets this and tokenSeed on each run, just before it builds the placeholder text
		/// that is replaced in the template script.
		/// </summary>
		private int tokenFactor;
		private string tokenSeed;
		/// <summary>
		/// First word of the command line passed to every installed application, followed by the
		/// key and the encoded connection string.
		/// </summary>
		internal static string LicenseCommandName = "insertLicense";
		internal const string UploadFileName = "upload.zip";
		internal const string UpdateMode = "UPDATE";
		internal const string UpdaterExeName = "update.exe";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.TextBox txtFolder;
		private System.Windows.Forms.TextBox txtAuxiliary;
		private System.Windows.Forms.GroupBox boxInstall;
		private System.Windows.Forms.GroupBox frameKey;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Button btnKey;
		private System.Windows.Forms.CheckBox chkShowKey;
		private System.Windows.Forms.Button btnLastKey;
		private System.Windows.Forms.Label lblStation;
		private System.Windows.Forms.Button btnInstall;
		private System.Windows.Forms.FolderBrowserDialog folderDialog;
		private System.Windows.Forms.Button btnFolder;
		private System.Windows.Forms.GroupBox boxCanal;
		private System.Windows.Forms.TextBox txtLicUser;
		private System.Windows.Forms.Label lblLicUser;
		private System.Windows.Forms.GroupBox boxConnect;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.TextBox txtConnectDataBase;
		private System.Windows.Forms.TextBox txtConnectServ;
		private System.Windows.Forms.Label lblDataBase;
		private System.Windows.Forms.Label lblConnectUser;
		private System.Windows.Forms.TextBox txtConnectUser;
		private System.Windows.Forms.Label lblConnectPassword;
		private System.Windows.Forms.TextBox txtConnectPassword;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.CheckBox chkComandasWeb;
		private System.Windows.Forms.TextBox txtSQLComandaWeb;
		private System.Windows.Forms.TextBox txtSQLComandaWebTrigger;
		private System.Windows.Forms.TextBox txtLicRUC;
		private System.Windows.Forms.TextBox txtLicPhone;
		private System.Windows.Forms.Label lblRUC;
		private System.Windows.Forms.TextBox txtLicBuyer;
		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.Label lblBuyer;
		private System.Windows.Forms.TextBox txtLicCompany;
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.Button btnAccessUser;
		private System.Windows.Forms.GroupBox boxPlatform;
		private System.Windows.Forms.CheckBox chkUsePreviousData;
		private System.Windows.Forms.TextBox txtLicEMail2;
		private System.Windows.Forms.TextBox txtLicEMail;
		private System.Windows.Forms.Label lblEMail;
		/// <summary>
		/// Native exports. ComputeSignature combines the primary and secondary codes into the
		/// signature sent to the web service, and the strings come back marshalled as ANSI.
		/// </summary>
		[DllImport("CFXSU.dll", EntryPoint = "cu", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.LPStr)]
		internal static extern string ComputeSignature([MarshalAs(UnmanagedType.BStr)] string primaryCode, [MarshalAs(UnmanagedType.BStr)] string secondaryCode);
		[DllImport("CFXSU.dll", EntryPoint = "cv", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.LPStr)]
		internal static extern string GetMachineCode();
		[DllImport("CFXSU.dll", EntryPoint = "cw", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.LPStr)]
		internal static extern string GetTemplate();
		[DllImport("CFXSU.dll", EntryPoint = "cx", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
		[PreserveSig]
		[return: MarshalAs(UnmanagedType.LPStr)]
		internal static extern string GetProductCode();
		[STAThread]
		internal static void Main(string [] args)
		{
			// At least four arguments are needed: package name, semicolon-separated application
			// names, license integer and mode. For example "pkg", "A;B", "26", "USER" gives two
			// applications, licenseArgument 26, user mode and display name "A". int.Parse throws
			// if the third argument is not numeric.
			if (args.Length < 4) 
			{
				FenviNia.AppHelpers.ShowOrDeferMessage("",true);
				return;
			}
			packageName = args[0];
			applicationNames = FenviNia.AppHelpers.SplitNonEmpty(args[1],";");
			licenseArgument = int.Parse(args[2]);
			userMode = (args[3] == "USER");
			// The shortcut name is read only when there are exactly five arguments.
			if (args.Length == 5) shortcutName = args[4];
			
			if (shortcutName != "")
			{
				displayName = shortcutName;
			}
			else
			{
				// The application list is needed here only when no shortcut name supplies the
				// display name.
				if (applicationNames.Length == 0) 
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("",true);
					return;
				}			
				displayName = applicationNames[0];
			}
			// This must come after the static fields are set, because the constructor reads
			// userMode and displayName.
			new InstallerForm().ShowDialog();
		}
		internal InstallerForm()
		{
			FenviNia.AppHelpers.InstallFonts();
			InitializeComponent();
			// Outside user mode the platform box is hidden and the license box moves into its
			// place, so the buttons and the form shift up by 60 pixels. In user mode the license
			// fields and both buttons stay disabled until AccessUserClick succeeds.
			if (!userMode)
			{
				boxPlatform.Visible = false;
				boxCanal.Location = boxPlatform.Location;
				btnInstall.Top -= 60;
				btnUpdate.Top -= 60;
				this.Height -= 60;
			}
			else
			{
				DisableLicenseFields();
				btnInstall.Enabled = false;
				btnUpdate.Enabled = false;
			}
			this.Text += " "+displayName;
			// The designer default is "C:\", so the suggested folder becomes "C:\" followed by the
			// display name.
			txtFolder.Text += displayName;
		}
		private void BrowseFolderClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DialogResult result = folderDialog.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)txtFolder.Text = folderDialog.SelectedPath;
		}
		internal string BuildConnectionString()
		{
			// Persist Security Info=true keeps the password in the string after the connection
			// opens. The string is saved to Connect.update and passed to the applications.
			return "Data Source="+txtConnectServ.Text+";Persist Security Info=true;Initial Catalog="+txtConnectDataBase.Text+";User Id="+txtConnectUser.Text+";Password="+txtConnectPassword.Text+";";
		}
		private void InstallOrUpdateClick(object sender, System.EventArgs e)
		{
			// Both buttons share this handler, and the sender alone decides whether the run is an
			// update.
			this.Install(sender == (object)btnUpdate);
		}
		private void TrimLicenseFields()
		{
			txtLicBuyer.Text = txtLicBuyer.Text.Trim();
			txtLicCompany.Text = txtLicCompany.Text.Trim();
			txtLicEMail.Text = txtLicEMail.Text.Trim();
			txtLicEMail2.Text = txtLicEMail2.Text.Trim();
			txtLicPhone.Text = txtLicPhone.Text.Trim();
			txtLicRUC.Text = txtLicRUC.Text.Trim();
		}
		private void DisableLicenseFields()
		{
			chkUsePreviousData.Enabled = txtLicBuyer.Enabled = txtLicCompany.Enabled = txtLicEMail.Enabled = txtLicEMail2.Enabled = txtLicPhone.Enabled = txtLicRUC.Enabled = false;
		}
		private void Install(bool isUpdate)
		{
			this.TrimLicenseFields();	
			this.btnInstall.Enabled = false;
			this.btnUpdate.Enabled = false;
			string connectData = "";
			this.tokenFactor = 59;
			this.tokenSeed = "%8";
			string folder = this.txtFolder.Text;
			string updateFolder = folder + "\\Update";
			string updateFile = updateFolder+"\\Connect.update";
			bool valid = true;
			// An update needs an existing folder and a saved Connect.update, and it reuses the
			// saved connection string instead of the text boxes. A file left in the install root
			// is first moved into the Update subfolder.
			if (isUpdate)
			{
				string message = "No se puedo encontrar una installación que actualizar";
				if (!System.IO.Directory.Exists(folder))
				{
					FenviNia.AppHelpers.ShowOrDeferMessage(message,true);
					valid = false;
				}
				else
				{
					string oldFile = folder+"\\Connect.update";
					if (System.IO.File.Exists(oldFile))
					{
						// The old target is deleted first because File.Move throws when the
						// destination already exists.
						FenviNia.AppHelpers.DeleteFileIfExists(updateFile);
						if (!System.IO.Directory.Exists(updateFolder))System.IO.Directory.CreateDirectory(updateFolder);
						System.IO.File.Move(oldFile,updateFile);
					}

					if (!System.IO.Directory.Exists(updateFolder) || !System.IO.File.Exists(updateFile))
					{
						FenviNia.AppHelpers.ShowOrDeferMessage(message,true);
						valid = false;
					}
					else
					{
						connectData = System.IO.File.ReadAllText(updateFile);
					}
				}
			}
			else
			{
				// A fresh install needs the folder and all four connection fields. The license
				// fields are checked separately below.
				if (txtFolder.Text == "" 
				|| txtConnectUser.Text == "" || txtConnectServ.Text == "" || txtConnectPassword.Text == "" 
				|| txtConnectDataBase.Text == "")
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("",true);
					valid = false;
				}
			}	
			
			// When the previous data is used, the license fields are not required;
			// UsePreviousDataChanged has already cleared them.
			if (valid && !chkUsePreviousData.Checked)
			{
				if (
					txtLicBuyer.Text == "" || txtLicCompany.Text == "" || txtLicEMail.Text == "" 
					|| txtLicEMail2.Text == "" || txtLicPhone.Text == "" || txtLicRUC.Text == ""
					)
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("",true);
					valid = false;
				}
				else if (txtLicEMail2.Text.IndexOf('.') < 0)
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("",true);
					valid = false;
				}
			}
			if (valid)
			{
				string connectionString = (connectData == "") ? this.BuildConnectionString() : connectData;
				string installationId = "";
				DbConnection connection = FenviNia.AppHelpers.OpenDatabaseConnection(connectionString);
				bool failed = false;
				if (connection != null)
				{
					// A missing row marks the run as failed. An empty first-column value becomes a
					// single space before accent removal and inversion.
					DataRow row = FenviNia.AppHelpers.GetFirstRow(connection, FenviNia.AppHelpers.InvertChars(""));
					if (row == null)
					{
						failed = true;
					}
					else
					{
						string value = row[0].ToString();
						if (value == "")
						{
							value = " ";
						}
						installationId = FenviNia.AppHelpers.InvertChars(FenviNia.AppHelpers.RemoveAccents(value));
					}
					// This runs only when no secondary code exists yet. The random code, from 1 to
					// 65025, is stored in SecondaryCode within the same expression and placed into
					// the template script before it runs. If the script fails, the install fails.
					if (FenviNia.AppHelpers.SecondaryCode == "")
					{
						string placeholder = "" + (char)(this.tokenFactor * this.tokenSeed.Length) + "BalioAlza".Length * this.tokenSeed[0];
						GetTemplate();
						if (!FenviNia.AppHelpers.TryExecute(connection, GetTemplate().Replace(placeholder, FenviNia.AppHelpers.SecondaryCode = (1 + FenviNia.AppHelpers.RandomSource.Next(65025)).ToString())))
						{
							failed = true;
						}
					}
					// The connection is closed before the web request, whichever branch ran above.
					connection.Close();
				}
				else
				{
					failed = true;
				}
				if (failed)
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("",true);
				}
				else if (FenviNia.AppHelpers.PrimaryCode != "ERROR")
				{
					// The e-mail is rebuilt as user@domain and the start date is
					// DateTime.MinValue. An undecodable license value becomes -1, and
					// RequestLicenseKey then reports an argument error without calling the
					// service.
					string text = this.RequestLicenseKey(txtLicCompany.Text, txtLicBuyer.Text, txtLicRUC.Text, txtLicPhone.Text, txtLicEMail.Text + "@" + txtLicEMail2.Text, installationId, FenviNia.AppHelpers.PrimaryCode, FenviNia.AppHelpers.SecondaryCode, System.DateTime.MinValue, DecodeLicenseArgument(licenseArgument));
					// An empty result means RequestLicenseKey has already shown its message.
					if (text != "")
					{
						if (!System.IO.Directory.Exists(txtFolder.Text))
						{
							System.IO.Directory.CreateDirectory(txtFolder.Text);
						}
						
						if (!System.IO.Directory.Exists(updateFolder))
						{
							System.IO.Directory.CreateDirectory(updateFolder);
						}

						// Only a fresh install writes the connection file, because an update
						// already read it from this path.
						if (connectData == "")
						{
							System.IO.File.WriteAllText(updateFolder + "\\Connect.update", connectionString);
						}
						// The package zip is expected next to the installer executable and is
						// named after the first argument.
						string s = System.AppDomain.CurrentDomain.BaseDirectory + packageName + ".zip";
						FenviNia.AppHelpers.CopyShellFolder(s, txtFolder.Text);
						// Spaces become %SPC% so the connection string stays one command-line
						// token; for example "Data Source=srv" becomes "Data%SPC%Source=srv".
						string text2 = LicenseCommandName + " " + text + " " + connectionString.Replace(" ", "%SPC%");
						// The four controls are registered only when the package produced a Fiscal
						// subfolder.
						if (System.IO.Directory.Exists(txtFolder.Text + "\\Fiscal"))
						{
							FenviNia.AppHelpers.RegisterOcx(txtFolder.Text + "\\Fiscal\\mscomm32.ocx");
							FenviNia.AppHelpers.RegisterOcx(txtFolder.Text + "\\Fiscal\\vmax.ocx");
							FenviNia.AppHelpers.RegisterOcx(txtFolder.Text + "\\Fiscal\\FiscalPA110901.Ocx");
							FenviNia.AppHelpers.RegisterOcx(txtFolder.Text + "\\Fiscal\\EpsonFPHostControlX.Ocx");
						}
						string[] array = applicationNames;
						// Every application gets the same arguments and the same shortcut name,
						// plus its own completion message.
						for (int i = 0; i < array.Length; i++)
						{
							string text3 = array[i];
							FenviNia.AppHelpers.StartProcess(txtFolder.Text, text3 + ".exe", text2, true);
							if (shortcutName != "")
							{
								FenviNia.AppHelpers.CreateDesktopShortcut(shortcutName, txtFolder.Text, text3 + ".exe");
							}
							FenviNia.AppHelpers.ShowOrDeferMessage("Instalación Completa: " + text3, false);
						}
						// Closing the form does not end this method, so the buttons are still
						// re-enabled below.
						base.Close();
					}
				}
			}
			btnInstall.Enabled = true;
			btnUpdate.Enabled = true;
			
		}
		private void FieldKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter moves focus to the next control in tab order and wraps around at the end.
			if ((e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Return)) this.SelectNextControl((System.Windows.Forms.Control) sender, true, true, true, true);
		}
		private void AlphanumericKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Digits and control keys pass. Other keys are rejected unless their code falls in the
			// ASCII letter ranges or is a dot.
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				byte code = (byte) e.KeyChar;
				if ((code < 65 || code > 90) && (code < 97 || code > 122) && e.KeyChar != '.') e.Handled = true;
			}
		}
		private void FormLoad(object sender, System.EventArgs e)
		{
			FenviNia.AppHelpers.AppTitle = "WelmevexSetup";
			// A marker is added to the title only when the LibraryNames type is named "Debug".
			if (typeof(LibraryNames).Name == "Debug") this.Text += " [Interno]";
		}
		private static int DecodeLicenseArgument(int value)
		{
			// Returns the quotient for the first divisor from 11 to 19 that divides exactly. For
			// example, 26 fails 11 and 12 and gives 26/13 = 2, and 0 gives 0. A prime such as 29
			// matches no divisor and yields -1.
			for (int divisor = 11; divisor <= 19; divisor++) if ((value % divisor) == 0) return value / divisor;
			return -1;
		}
		private void CompanyTextChanged(object sender, System.EventArgs e)
		{

		}
		private void UsePreviousDataChanged(object sender, System.EventArgs e)
		{
			// When checked, the license fields are disabled and cleared. When unchecked, they are
			// re-enabled but stay empty.
			txtLicBuyer.Enabled = txtLicCompany.Enabled = txtLicEMail.Enabled = txtLicEMail2.Enabled = txtLicPhone.Enabled = txtLicBuyer.Enabled = txtLicCompany.Enabled = txtLicRUC.Enabled = !chkUsePreviousData.Checked;
			if (chkUsePreviousData.Checked)txtLicBuyer.Text = txtLicCompany.Text = txtLicEMail.Text = txtLicEMail2.Text = txtLicPhone.Text = txtLicBuyer.Text = txtLicCompany.Text = txtLicRUC.Text = "";
		}
		internal static void NoOp()
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && ((components != null)))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the designer layout and wires the handlers. The key group box sits at 369,509,
		/// beyond the 384x454 client area.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblFolder = new System.Windows.Forms.Label();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.boxInstall = new System.Windows.Forms.GroupBox();
			this.btnFolder = new System.Windows.Forms.Button();
			this.frameKey = new System.Windows.Forms.GroupBox();
			this.chkShowKey = new System.Windows.Forms.CheckBox();
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.btnLastKey = new System.Windows.Forms.Button();
			this.btnKey = new System.Windows.Forms.Button();
			this.lblStation = new System.Windows.Forms.Label();
			this.btnInstall = new System.Windows.Forms.Button();
			this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.boxCanal = new System.Windows.Forms.GroupBox();
			this.chkUsePreviousData = new System.Windows.Forms.CheckBox();
			this.txtLicEMail2 = new System.Windows.Forms.TextBox();
			this.txtLicEMail = new System.Windows.Forms.TextBox();
			this.lblEMail = new System.Windows.Forms.Label();
			this.txtLicRUC = new System.Windows.Forms.TextBox();
			this.txtLicPhone = new System.Windows.Forms.TextBox();
			this.lblRUC = new System.Windows.Forms.Label();
			this.txtLicBuyer = new System.Windows.Forms.TextBox();
			this.lblPhone = new System.Windows.Forms.Label();
			this.lblBuyer = new System.Windows.Forms.Label();
			this.txtLicCompany = new System.Windows.Forms.TextBox();
			this.lblCompany = new System.Windows.Forms.Label();
			this.btnAccessUser = new System.Windows.Forms.Button();
			this.txtLicUser = new System.Windows.Forms.TextBox();
			this.lblLicUser = new System.Windows.Forms.Label();
			this.boxConnect = new System.Windows.Forms.GroupBox();
			this.lblConnectPassword = new System.Windows.Forms.Label();
			this.lblConnectUser = new System.Windows.Forms.Label();
			this.lblDataBase = new System.Windows.Forms.Label();
			this.txtConnectPassword = new System.Windows.Forms.TextBox();
			this.lblServer = new System.Windows.Forms.Label();
			this.txtConnectUser = new System.Windows.Forms.TextBox();
			this.txtConnectDataBase = new System.Windows.Forms.TextBox();
			this.txtConnectServ = new System.Windows.Forms.TextBox();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.chkComandasWeb = new System.Windows.Forms.CheckBox();
			this.txtSQLComandaWeb = new System.Windows.Forms.TextBox();
			this.txtSQLComandaWebTrigger = new System.Windows.Forms.TextBox();
			this.boxPlatform = new System.Windows.Forms.GroupBox();
			this.boxInstall.SuspendLayout();
			this.frameKey.SuspendLayout();
			this.boxCanal.SuspendLayout();
			this.boxConnect.SuspendLayout();
			this.boxPlatform.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.lblFolder.AutoSize = true;
			this.lblFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblFolder.Location = new System.Drawing.Point(12, 23);
			this.lblFolder.Name = "label2";
			this.lblFolder.Size = new System.Drawing.Size(55, 13);
			this.lblFolder.TabIndex = 62;
			this.lblFolder.Text = "Directorio:";
			// 
			// txtFolder
			// 
			this.txtFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.txtFolder.Location = new System.Drawing.Point(73, 20);
			this.txtFolder.MaxLength = 512;
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.ReadOnly = true;
			this.txtFolder.Size = new System.Drawing.Size(256, 20);
			this.txtFolder.TabIndex = 61;
			this.txtFolder.Text = "C:\\";
			// 
			// boxInstall
			// 
			this.boxInstall.Controls.Add(this.btnFolder);
			this.boxInstall.Controls.Add(this.lblFolder);
			this.boxInstall.Controls.Add(this.txtFolder);
			this.boxInstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.boxInstall.ForeColor = System.Drawing.Color.White;
			this.boxInstall.Location = new System.Drawing.Point(2, 3);
			this.boxInstall.Name = "boxInstall";
			this.boxInstall.Size = new System.Drawing.Size(379, 54);
			this.boxInstall.TabIndex = 69;
			this.boxInstall.TabStop = false;
			this.boxInstall.Text = "Instalación";
			// 
			// btnFolder
			// 
			this.btnFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.btnFolder.ForeColor = System.Drawing.Color.White;
			this.btnFolder.Location = new System.Drawing.Point(333, 20);
			this.btnFolder.Name = "btnFolder";
			this.btnFolder.Size = new System.Drawing.Size(31, 24);
			this.btnFolder.TabIndex = 84;
			this.btnFolder.Text = "...";
			this.btnFolder.UseVisualStyleBackColor = true;
			this.btnFolder.Click += new System.EventHandler(this.BrowseFolderClick);
			// 
			// frameKey
			// 
			this.frameKey.Controls.Add(this.chkShowKey);
			this.frameKey.Controls.Add(this.lblKey);
			this.frameKey.Controls.Add(this.txtKey);
			this.frameKey.Controls.Add(this.btnLastKey);
			this.frameKey.Controls.Add(this.btnKey);
			this.frameKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.frameKey.ForeColor = System.Drawing.Color.White;
			this.frameKey.Location = new System.Drawing.Point(369, 509);
			this.frameKey.Name = "frameKey";
			this.frameKey.Size = new System.Drawing.Size(370, 482);
			this.frameKey.TabIndex = 74;
			this.frameKey.TabStop = false;
			this.frameKey.Text = "Introduzca la Llave";
			// 
			// chkShowKey
			// 
			this.chkShowKey.AutoSize = true;
			this.chkShowKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.chkShowKey.Location = new System.Drawing.Point(210, 104);
			this.chkShowKey.Name = "chkShowKey";
			this.chkShowKey.Size = new System.Drawing.Size(90, 17);
			this.chkShowKey.TabIndex = 65;
			this.chkShowKey.Text = "Mostrar Llave";
			this.chkShowKey.UseVisualStyleBackColor = true;
			// 
			// label17
			// 
			this.lblKey.AutoSize = true;
			this.lblKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblKey.Location = new System.Drawing.Point(80, 59);
			this.lblKey.Name = "label17";
			this.lblKey.Size = new System.Drawing.Size(36, 13);
			this.lblKey.TabIndex = 62;
			this.lblKey.Text = "Llave:";
			// 
			// txtKey
			// 
			this.txtKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.txtKey.Location = new System.Drawing.Point(83, 78);
			this.txtKey.Name = "txtKey";
			this.txtKey.PasswordChar = '*';
			this.txtKey.Size = new System.Drawing.Size(217, 20);
			this.txtKey.TabIndex = 61;
			// 
			// btnLastKey
			// 
			this.btnLastKey.Location = new System.Drawing.Point(103, 181);
			this.btnLastKey.Name = "btnLastKey";
			this.btnLastKey.Size = new System.Drawing.Size(163, 27);
			this.btnLastKey.TabIndex = 64;
			this.btnLastKey.Text = "Usar Última Llave";
			this.btnLastKey.UseVisualStyleBackColor = true;
			// 
			// btnKey
			// 
			this.btnKey.Location = new System.Drawing.Point(103, 150);
			this.btnKey.Name = "btnKey";
			this.btnKey.Size = new System.Drawing.Size(162, 27);
			this.btnKey.TabIndex = 64;
			this.btnKey.Text = "Entrar con Nueva Llave";
			this.btnKey.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.lblStation.AutoSize = true;
			this.lblStation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblStation.ForeColor = System.Drawing.Color.White;
			this.lblStation.Location = new System.Drawing.Point(-178, 130);
			this.lblStation.Name = "label4";
			this.lblStation.Size = new System.Drawing.Size(51, 13);
			this.lblStation.TabIndex = 77;
			this.lblStation.Text = "Estación:";
			// 
			// btnInstall
			// 
			this.btnInstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.btnInstall.ForeColor = System.Drawing.Color.White;
			this.btnInstall.Location = new System.Drawing.Point(187, 409);
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new System.Drawing.Size(94, 39);
			this.btnInstall.TabIndex = 84;
			this.btnInstall.Text = "Instalar";
			this.btnInstall.UseVisualStyleBackColor = true;
			this.btnInstall.Click += new System.EventHandler(this.InstallOrUpdateClick);
			// 
			// folderDialog
			// 
			this.folderDialog.Description = "Escoja un folder para iniciar la instalación";
			this.folderDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			this.folderDialog.SelectedPath = "C:\\SAINTPOS";
			// 
			// boxCanal
			// 
			this.boxCanal.Controls.Add(this.chkUsePreviousData);
			this.boxCanal.Controls.Add(this.txtLicEMail2);
			this.boxCanal.Controls.Add(this.txtLicEMail);
			this.boxCanal.Controls.Add(this.lblEMail);
			this.boxCanal.Controls.Add(this.txtLicRUC);
			this.boxCanal.Controls.Add(this.txtLicPhone);
			this.boxCanal.Controls.Add(this.lblRUC);
			this.boxCanal.Controls.Add(this.txtLicBuyer);
			this.boxCanal.Controls.Add(this.lblPhone);
			this.boxCanal.Controls.Add(this.lblBuyer);
			this.boxCanal.Controls.Add(this.txtLicCompany);
			this.boxCanal.Controls.Add(this.lblCompany);
			this.boxCanal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.boxCanal.ForeColor = System.Drawing.Color.White;
			this.boxCanal.Location = new System.Drawing.Point(3, 236);
			this.boxCanal.Name = "boxCanal";
			this.boxCanal.Size = new System.Drawing.Size(378, 167);
			this.boxCanal.TabIndex = 2;
			this.boxCanal.TabStop = false;
			this.boxCanal.Text = "Información de Canal Integrador Saint";
			// 
			// chkUsePreviousData
			// 
			this.chkUsePreviousData.AutoSize = true;
			this.chkUsePreviousData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.chkUsePreviousData.Location = new System.Drawing.Point(15, 143);
			this.chkUsePreviousData.Name = "chkUsePreviousData";
			this.chkUsePreviousData.Size = new System.Drawing.Size(225, 17);
			this.chkUsePreviousData.TabIndex = 103;
			this.chkUsePreviousData.Text = "Usar datos asociados con esta instalación";
			this.chkUsePreviousData.UseVisualStyleBackColor = true;
			this.chkUsePreviousData.CheckedChanged += new System.EventHandler(this.UsePreviousDataChanged);
			// 
			// txtLicEMail2
			// 
			this.txtLicEMail2.Location = new System.Drawing.Point(242, 117);
			this.txtLicEMail2.MaxLength = 32;
			this.txtLicEMail2.Name = "txtLicEMail2";
			this.txtLicEMail2.Size = new System.Drawing.Size(122, 20);
			this.txtLicEMail2.TabIndex = 101;
			this.txtLicEMail2.Tag = "";
			// 
			// txtLicEMail
			// 
			this.txtLicEMail.Location = new System.Drawing.Point(107, 117);
			this.txtLicEMail.MaxLength = 32;
			this.txtLicEMail.Name = "txtLicEMail";
			this.txtLicEMail.Size = new System.Drawing.Size(110, 20);
			this.txtLicEMail.TabIndex = 100;
			// 
			// label8
			// 
			this.lblEMail.AutoSize = true;
			this.lblEMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblEMail.Location = new System.Drawing.Point(13, 120);
			this.lblEMail.Name = "label8";
			this.lblEMail.Size = new System.Drawing.Size(223, 13);
			this.lblEMail.TabIndex = 102;
			this.lblEMail.Text = "E-mail:                                                          @";
			// 
			// txtLicRUC
			// 
			this.txtLicRUC.Location = new System.Drawing.Point(106, 68);
			this.txtLicRUC.MaxLength = 32;
			this.txtLicRUC.Name = "txtLicRUC";
			this.txtLicRUC.Size = new System.Drawing.Size(258, 20);
			this.txtLicRUC.TabIndex = 92;
			// 
			// txtLicPhone
			// 
			this.txtLicPhone.Location = new System.Drawing.Point(106, 93);
			this.txtLicPhone.MaxLength = 32;
			this.txtLicPhone.Name = "txtLicPhone";
			this.txtLicPhone.Size = new System.Drawing.Size(258, 20);
			this.txtLicPhone.TabIndex = 93;
			// 
			// label15
			// 
			this.lblRUC.AutoSize = true;
			this.lblRUC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblRUC.Location = new System.Drawing.Point(12, 71);
			this.lblRUC.Name = "label15";
			this.lblRUC.Size = new System.Drawing.Size(33, 13);
			this.lblRUC.TabIndex = 98;
			this.lblRUC.Text = "RUC:";
			// 
			// txtLicBuyer
			// 
			this.txtLicBuyer.Location = new System.Drawing.Point(106, 44);
			this.txtLicBuyer.MaxLength = 64;
			this.txtLicBuyer.Name = "txtLicBuyer";
			this.txtLicBuyer.Size = new System.Drawing.Size(258, 20);
			this.txtLicBuyer.TabIndex = 91;
			// 
			// label6
			// 
			this.lblPhone.AutoSize = true;
			this.lblPhone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblPhone.Location = new System.Drawing.Point(12, 96);
			this.lblPhone.Name = "label6";
			this.lblPhone.Size = new System.Drawing.Size(52, 13);
			this.lblPhone.TabIndex = 99;
			this.lblPhone.Text = "Teléfono:";
			// 
			// label5
			// 
			this.lblBuyer.AutoSize = true;
			this.lblBuyer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblBuyer.Location = new System.Drawing.Point(12, 47);
			this.lblBuyer.Name = "label5";
			this.lblBuyer.Size = new System.Drawing.Size(80, 13);
			this.lblBuyer.TabIndex = 96;
			this.lblBuyer.Text = "Representante:";
			// 
			// txtLicCompany
			// 
			this.txtLicCompany.Location = new System.Drawing.Point(106, 19);
			this.txtLicCompany.MaxLength = 64;
			this.txtLicCompany.Name = "txtLicCompany";
			this.txtLicCompany.Size = new System.Drawing.Size(258, 20);
			this.txtLicCompany.TabIndex = 90;
			this.txtLicCompany.TextChanged += new System.EventHandler(this.CompanyTextChanged);
			// 
			// label11
			// 
			this.lblCompany.AutoSize = true;
			this.lblCompany.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblCompany.Location = new System.Drawing.Point(12, 22);
			this.lblCompany.Name = "label11";
			this.lblCompany.Size = new System.Drawing.Size(59, 13);
			this.lblCompany.TabIndex = 97;
			this.lblCompany.Text = "Companía:";
			// 
			// btnAccessUser
			// 
			this.btnAccessUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.btnAccessUser.ForeColor = System.Drawing.Color.White;
			this.btnAccessUser.Location = new System.Drawing.Point(269, 19);
			this.btnAccessUser.Name = "btnAccessUser";
			this.btnAccessUser.Size = new System.Drawing.Size(94, 27);
			this.btnAccessUser.TabIndex = 101;
			this.btnAccessUser.Text = "LOGIN";
			this.btnAccessUser.UseVisualStyleBackColor = true;
			this.btnAccessUser.Click += new System.EventHandler(this.AccessUserClick);
			// 
			// txtLicUser
			// 
			this.txtLicUser.Location = new System.Drawing.Point(106, 19);
			this.txtLicUser.MaxLength = 64;
			this.txtLicUser.Name = "txtLicUser";
			this.txtLicUser.Size = new System.Drawing.Size(152, 20);
			this.txtLicUser.TabIndex = 5;
			this.txtLicUser.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FieldKeyUp);
			// 
			// label3
			// 
			this.lblLicUser.AutoSize = true;
			this.lblLicUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblLicUser.Location = new System.Drawing.Point(12, 22);
			this.lblLicUser.Name = "label3";
			this.lblLicUser.Size = new System.Drawing.Size(46, 13);
			this.lblLicUser.TabIndex = 62;
			this.lblLicUser.Text = "Usuario:";
			// 
			// boxConnect
			// 
			this.boxConnect.Controls.Add(this.lblConnectPassword);
			this.boxConnect.Controls.Add(this.lblConnectUser);
			this.boxConnect.Controls.Add(this.lblDataBase);
			this.boxConnect.Controls.Add(this.txtConnectPassword);
			this.boxConnect.Controls.Add(this.lblServer);
			this.boxConnect.Controls.Add(this.txtConnectUser);
			this.boxConnect.Controls.Add(this.txtConnectDataBase);
			this.boxConnect.Controls.Add(this.txtConnectServ);
			this.boxConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.boxConnect.ForeColor = System.Drawing.Color.White;
			this.boxConnect.Location = new System.Drawing.Point(2, 63);
			this.boxConnect.Name = "boxConnect";
			this.boxConnect.Size = new System.Drawing.Size(379, 104);
			this.boxConnect.TabIndex = 1;
			this.boxConnect.TabStop = false;
			this.boxConnect.Text = "Conección";
			// 
			// label10
			// 
			this.lblConnectPassword.AutoSize = true;
			this.lblConnectPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblConnectPassword.Location = new System.Drawing.Point(195, 74);
			this.lblConnectPassword.Name = "label10";
			this.lblConnectPassword.Size = new System.Drawing.Size(64, 13);
			this.lblConnectPassword.TabIndex = 87;
			this.lblConnectPassword.Text = "Contraseña:";
			// 
			// label9
			// 
			this.lblConnectUser.AutoSize = true;
			this.lblConnectUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblConnectUser.Location = new System.Drawing.Point(13, 74);
			this.lblConnectUser.Name = "label9";
			this.lblConnectUser.Size = new System.Drawing.Size(46, 13);
			this.lblConnectUser.TabIndex = 87;
			this.lblConnectUser.Text = "Usuario:";
			// 
			// label7
			// 
			this.lblDataBase.AutoSize = true;
			this.lblDataBase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblDataBase.Location = new System.Drawing.Point(13, 48);
			this.lblDataBase.Name = "label7";
			this.lblDataBase.Size = new System.Drawing.Size(80, 13);
			this.lblDataBase.TabIndex = 87;
			this.lblDataBase.Text = "Base de Datos:";
			// 
			// txtConnectPassword
			// 
			this.txtConnectPassword.Location = new System.Drawing.Point(283, 71);
			this.txtConnectPassword.MaxLength = 32;
			this.txtConnectPassword.Name = "txtConnectPassword";
			this.txtConnectPassword.PasswordChar = '*';
			this.txtConnectPassword.Size = new System.Drawing.Size(82, 20);
			this.txtConnectPassword.TabIndex = 4;
			this.txtConnectPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FieldKeyUp);
			// 
			// label1
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.lblServer.Location = new System.Drawing.Point(13, 22);
			this.lblServer.Name = "label1";
			this.lblServer.Size = new System.Drawing.Size(49, 13);
			this.lblServer.TabIndex = 87;
			this.lblServer.Text = "Servidor:";
			// 
			// txtConnectUser
			// 
			this.txtConnectUser.Location = new System.Drawing.Point(107, 71);
			this.txtConnectUser.MaxLength = 32;
			this.txtConnectUser.Name = "txtConnectUser";
			this.txtConnectUser.Size = new System.Drawing.Size(82, 20);
			this.txtConnectUser.TabIndex = 3;
			this.txtConnectUser.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FieldKeyUp);
			// 
			// txtConnectDataBase
			// 
			this.txtConnectDataBase.Location = new System.Drawing.Point(107, 45);
			this.txtConnectDataBase.MaxLength = 32;
			this.txtConnectDataBase.Name = "txtConnectDataBase";
			this.txtConnectDataBase.Size = new System.Drawing.Size(258, 20);
			this.txtConnectDataBase.TabIndex = 2;
			this.txtConnectDataBase.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FieldKeyUp);
			// 
			// txtConnectServ
			// 
			this.txtConnectServ.Location = new System.Drawing.Point(107, 19);
			this.txtConnectServ.MaxLength = 96;
			this.txtConnectServ.Name = "txtConnectServ";
			this.txtConnectServ.Size = new System.Drawing.Size(258, 20);
			this.txtConnectServ.TabIndex = 1;
			this.txtConnectServ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FieldKeyUp);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.btnUpdate.ForeColor = System.Drawing.Color.White;
			this.btnUpdate.Location = new System.Drawing.Point(287, 409);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(94, 39);
			this.btnUpdate.TabIndex = 84;
			this.btnUpdate.Text = "Actualizar";
			this.btnUpdate.UseVisualStyleBackColor = true;
			this.btnUpdate.Click += new System.EventHandler(this.InstallOrUpdateClick);
			// 
			// chkComandasWeb
			// 
			this.chkComandasWeb.AutoSize = true;
			this.chkComandasWeb.ForeColor = System.Drawing.Color.White;
			this.chkComandasWeb.Location = new System.Drawing.Point(12, 507);
			this.chkComandasWeb.Name = "chkComandasWeb";
			this.chkComandasWeb.Size = new System.Drawing.Size(154, 17);
			this.chkComandasWeb.TabIndex = 85;
			this.chkComandasWeb.Text = "Instalar Visor de Comandas";
			this.chkComandasWeb.UseVisualStyleBackColor = true;
			// 
			// txtSQLComandaWeb
			// 
			this.txtSQLComandaWeb.Location = new System.Drawing.Point(27, 503);
			this.txtSQLComandaWeb.Name = "txtSQLComandaWeb";
			this.txtSQLComandaWeb.Size = new System.Drawing.Size(20, 20);
			this.txtSQLComandaWeb.TabIndex = 86;
			// 
			// txtSQLComandaWebTrigger
			// 
			this.txtSQLComandaWebTrigger.Location = new System.Drawing.Point(65, 503);
			this.txtSQLComandaWebTrigger.Name = "txtSQLComandaWebTrigger";
			this.txtSQLComandaWebTrigger.Size = new System.Drawing.Size(20, 20);
			this.txtSQLComandaWebTrigger.TabIndex = 86;
			// 
			// boxPlatform
			// 
			this.boxPlatform.Controls.Add(this.btnAccessUser);
			this.boxPlatform.Controls.Add(this.lblLicUser);
			this.boxPlatform.Controls.Add(this.txtLicUser);
			this.boxPlatform.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.boxPlatform.ForeColor = System.Drawing.Color.White;
			this.boxPlatform.Location = new System.Drawing.Point(2, 173);
			this.boxPlatform.Name = "boxPlatform";
			this.boxPlatform.Size = new System.Drawing.Size(379, 57);
			this.boxPlatform.TabIndex = 87;
			this.boxPlatform.TabStop = false;
			this.boxPlatform.Text = "Acceso a la Plataforma";
			// 
			// Config
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (0)))), ((int) (((byte) (112)))), ((int) (((byte) (168)))));
			this.ClientSize = new System.Drawing.Size(384, 454);
			this.Controls.Add(this.boxPlatform);
			this.Controls.Add(this.txtSQLComandaWebTrigger);
			this.Controls.Add(this.txtSQLComandaWeb);
			this.Controls.Add(this.chkComandasWeb);
			this.Controls.Add(this.boxCanal);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.btnInstall);
			this.Controls.Add(this.frameKey);
			this.Controls.Add(this.lblStation);
			this.Controls.Add(this.boxConnect);
			this.Controls.Add(this.boxInstall);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = DorriNix.Resources.nmsicon;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Config";
			this.Text = "Instalar Aplicaciones de Terceros:";
			this.Load += new System.EventHandler(this.FormLoad);
			this.boxInstall.ResumeLayout(false);
			this.boxInstall.PerformLayout();
			this.frameKey.ResumeLayout(false);
			this.frameKey.PerformLayout();
			this.boxCanal.ResumeLayout(false);
			this.boxCanal.PerformLayout();
			this.boxConnect.ResumeLayout(false);
			this.boxConnect.PerformLayout();
			this.boxPlatform.ResumeLayout(false);
			this.boxPlatform.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		internal string RequestLicenseKey(string company, string buyer, string ruc, string phone, string email, string installationId, string primaryCode, string secondaryCode, System.DateTime startDate, int licenseValue)
		{
			DorriNix.Welmevex.Welmevex service = new DorriNix.Welmevex.Welmevex();
			// This runs outside the try, so a failure in the native call reaches the caller.
			string arg = ComputeSignature(primaryCode, secondaryCode);
			string text = "";
			string text2 = "";
			try
			{
				if (licenseValue != -1)
				{
					// The service receives the current local time together with the start date.
					text = service.GetKey(company, buyer, ruc, phone, email, installationId, arg, System.DateTime.Now, startDate, licenseValue);
				}
				else
				{
					text = "ARGUMENTS_ERROR";
				}
				// Any text that GetErrorMessage does not recognise is treated as the key and
				// returned.
				text2 = GetErrorMessage(text);
				bool flag = true;
				// These two codes are shown without the contact-the-administrator note, and flag
				// passes false to ShowOrDeferMessage.
				if (text == "ALREADY_VERIFIED_ERROR" || text == "NO_FOUND_ERROR")
				{
					flag = false;
				}
				if (text2 != "")
				{
					FenviNia.AppHelpers.ShowOrDeferMessage(text2 + "." + ((flag) ? " Contacte el administrador" : ""), flag);
					return "";
				}
			}
			catch (System.Exception ex)
			{
				FenviNia.AppHelpers.ShowOrDeferMessage("Error al tratar de conectar al servicio web. " + ex.Message, true);
				return "";
			}
			return text;
		}
		internal DorriNix.Welmevex.WelmevexInformation LoadUserInfo(string user)
		{
			DorriNix.Welmevex.Welmevex welmevex = new DorriNix.Welmevex.Welmevex();
			DorriNix.Welmevex.WelmevexInformation userInfo = welmevex.GetUserInfo(user);
			// An unknown error code shows nothing, but the object is still returned, so callers
			// must check infoError themselves.
			if (userInfo.infoError != "")
			{
				string text = GetErrorMessage(userInfo.infoError);
				if (text != "")
				{
					FenviNia.AppHelpers.ShowOrDeferMessage(text + ". Contacte el administrador", true);
				}
			}
			return userInfo;
		}
		private void AccessUserClick(object sender, System.EventArgs e)
		{
			DorriNix.Welmevex.WelmevexInformation userInfo;
			try
			{
				userInfo = LoadUserInfo(txtLicUser.Text.Trim());
			}
			catch (System.Exception ex)
			{
				FenviNia.AppHelpers.ShowOrDeferMessage("Error al tratar de conectar al servicio web. " + ex.Message, true);
				return;
			}
			// Any error code stops here, including codes that showed no message.
			if (userInfo.infoError != "") return;
			txtLicCompany.Text = userInfo.Company;
			txtLicBuyer.Text = userInfo.Buyer;
			txtLicRUC.Text = userInfo.Ruc;
			txtLicPhone.Text = userInfo.Phone;
			string[] email = userInfo.Email.Split('@');
			txtLicEMail.Text = email[0];
			txtLicEMail2.Text = email.Length > 1 ? email[1] : "";
			// In user mode this is the only place the buttons get enabled, and the license fields
			// stay disabled.
			btnInstall.Enabled = true;
			btnUpdate.Enabled = true;
		}
		/// <summary>
		/// Maps service result codes to Spanish messages. Any other text, including a real key,
		/// gives "", which is how callers tell a key from an error.
		/// </summary>
		internal static string GetErrorMessage(string code)
		{
			if (code == "USER_NO_FOUND_ERROR")
			{
				return "Usuario no encontrado";
			}
			else if (code == "ARGUMENTS_ERROR")
			{
				return "Argumentos inválidos";
			}
			else if (code == "EXPIRED_ERROR")
			{
				return "Licencia expirada";
			}
			else if (code == "NO_FOUND_ERROR")
			{
				return "No hay datos predetermindados asociados con esta instalación. Agrege la información del Canal Integrador de forma manual";
			}
			else if (code == "NO_SFIDF_ERROR")
			{
				return "Error de acceso: Instalación inválida";
			}
			else if (code == "BLOCKED_ERROR")
			{
				return "Acceso denegado al comprobar llave";
			}
			else if (code == "MAX_ACT_ERROR")
			{
				return "Máximo de activaciones alcanzado";
			}
			else if (code == "DATES_MATCH_ERROR")
			{
				return "La fecha de su computadora no coincide con el servidor";
			}
			else if (code == "ALREADY_VERIFIED_ERROR")
			{
				return "Licencia ya está verificada";
			}
			else if (code == "SERVER_ERROR")
			{
				return "Error de comunicación";
			}
			else if (code == "INTERNAL_ERROR")
			{
				return "Error interno de comunicación";
			}
			else if (code == "TRIAL_USED_ERROR")
			{
				return "Máximo de instalaciones alcanzado";
			}
			return "";
		}
	}
}
