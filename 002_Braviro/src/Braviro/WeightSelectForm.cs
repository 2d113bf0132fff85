/*
 * Reads a weight from a serial scale and lets the user confirm it in a small modal form. OpenPort
 * must run first: it loads port and frame settings from configuration into static fields shared by
 * every instance. ReadWeight shows the form only when the port is open, and ClosePort releases the
 * port. While the form is shown, a timer keeps sending the activation byte, parses the reply into
 * a decimal and displays it. The OK button stores the displayed value for ReadWeight to return,
 * and a ProcessGate keeps a timer read and ClosePort off the port at the same time.
 */
namespace Braviro
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Drawing;
	using System.IO.Ports;
	using System.Windows.Forms;

	internal class WeightSelectForm : Form
	{
		/// <summary>
		/// Port state and frame settings are static, so they persist between form instances; only
		/// OpenPort and ClosePort set them.
		/// </summary>
		private static bool portOpen = false;
		private static SerialPort serialPort = new SerialPort();
		private static byte activationByte = 0;
		private static byte firstByte = 0;
		private static byte lastByte = 0;
		private static bool useFirstByte = false;
		private static bool useLastByte = false;
		internal static bool configLoaded = false;
		private static byte readLength = 0;
		private static byte decimalPlaces = 0;
		private static decimal selectedWeight;
		/// <summary>
		/// Set by ReadScale when a reply parses and also on every timer tick. The OK button does
		/// nothing while it is false.
		/// </summary>
		private bool hasReading;
		private static ProcessGate gate;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer ctUpdate;
		private Polimnia.TranslatedLabel txtScale;
		private Polimnia.TranslatedRoundedControl btnOK;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ctUpdate = new System.Windows.Forms.Timer(this.components);
			this.txtScale = new Polimnia.TranslatedLabel();
			this.btnOK = new Polimnia.TranslatedRoundedControl();
			base.SuspendLayout();
			this.ctUpdate.Tick += new System.EventHandler(this.ctUpdate_Tick);
			this.txtScale.BackColor = System.Drawing.Color.White;
			this.txtScale.Font = new System.Drawing.Font("Homizio", 48f, System.Drawing.FontStyle.Bold);
			this.txtScale.Location = new System.Drawing.Point(17, 9);
			this.txtScale.Name = "txtScale";
			this.txtScale.Size = new System.Drawing.Size(352, 81);
			this.txtScale.TabIndex = 122;
			this.txtScale.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnOK.AccessibleName = "";
			this.btnOK.BackColor = System.Drawing.Color.FromArgb(140, 198, 63);
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOK.Font = new System.Drawing.Font("Homizio", 24f, System.Drawing.FontStyle.Bold);
			this.btnOK.ForeColor = System.Drawing.Color.White;
			this.btnOK.Location = new System.Drawing.Point(124, 103);
			this.btnOK.Name = "btnOK";
			this.btnOK.RectBottom = false;
			this.btnOK.RectLeft = false;
			this.btnOK.RectRight = false;
			this.btnOK.RectTop = false;
			this.btnOK.Size = new System.Drawing.Size(152, 60);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "ACEPTAR";
			this.btnOK.TextTranslated.AddRange(new string[]
			{
				"RETURN"
			});
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
			base.ClientSize = new System.Drawing.Size(384, 175);
			base.ControlBox = false;
			base.Controls.Add(this.txtScale);
			base.Controls.Add(this.btnOK);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.MaximizeBox = false;
			base.Name = "SelectPeso";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			base.Activated += new System.EventHandler(this.WeightSelectForm_Activated);
			base.ResumeLayout(false);
		}
		/// <summary>
		/// Instances are created only through ReadWeight. Polling starts at once, and the OK button
		/// gets the focus.
		/// </summary>
		private WeightSelectForm()
		{
			this.InitializeComponent();
			this.ctUpdate.Enabled = true;
			this.btnOK.Select();
			this.btnOK.Focus();
		}
		/// <summary>
		/// Resets the result to 0, so 0 comes back when the port is not open. Otherwise it blocks
		/// in the modal form until OK stores the displayed weight.
		/// </summary>
		internal static decimal ReadWeight()
		{
			WeightSelectForm.selectedWeight = 0m;
			if (WeightSelectForm.portOpen)
			{
				FenviNia.AppHelpers.ShowFormModal(new WeightSelectForm());
			}
			return WeightSelectForm.selectedWeight;
		}
		/// <summary>
		/// Returns true only when the port opened. configLoaded becomes true as soon as the
		/// activation byte parses, even if a later setting is missing or invalid. portOpen becomes
		/// true only after Open succeeds.
		/// </summary>
		internal static bool OpenPort()
		{
			WeightSelectForm.portOpen = false;
			WeightSelectForm.configLoaded = false;
			string text = Norletia.MainForm.ReadConfigValue("balanConfigActivationByte");
			if (!byte.TryParse(text, out WeightSelectForm.activationByte))
			{
				return false;
			}
			WeightSelectForm.configLoaded = true;
			string text2 = Norletia.MainForm.ReadConfigValue("balanCom");
			if (text2 == "")
			{
				return false;
			}
			// An empty first-byte setting turns off start-of-frame detection; a non-numeric value
			// aborts.
			string text3 = Norletia.MainForm.ReadConfigValue("balanConfigFirstByte");
			if (text3 == "")
			{
				WeightSelectForm.useFirstByte = false;
			}
			else
			{
				if (!byte.TryParse(text3, out WeightSelectForm.firstByte))
				{
					return false;
				}
				WeightSelectForm.useFirstByte = true;
			}
			// The end byte works the same way: an empty setting turns the check off and a
			// non-numeric value aborts.
			string text4 = Norletia.MainForm.ReadConfigValue("balanConfigLastByte");
			if (text4 == "")
			{
				WeightSelectForm.useLastByte = false;
			}
			else
			{
				if (!byte.TryParse(text4, out WeightSelectForm.lastByte))
				{
					return false;
				}
				WeightSelectForm.useLastByte = true;
			}
			if (!byte.TryParse(Norletia.MainForm.ReadConfigValue("balanConfigBytesLen"), out WeightSelectForm.readLength))
			{
				return false;
			}
			if (!byte.TryParse(Norletia.MainForm.ReadConfigValue("balanConfigBytesLenDecimals"), out WeightSelectForm.decimalPlaces))
			{
				return false;
			}
			WeightSelectForm.serialPort.PortName = Norletia.MainForm.ReadConfigValue("balanCom");
			WeightSelectForm.serialPort.Handshake = Handshake.None;
			WeightSelectForm.serialPort.DataBits = int.Parse(Norletia.MainForm.GetStringSetting("balanConfigBits", "8"));
			// A parity setting of "1" selects even parity and any other value selects none. A stop
			// setting of "1" selects two stop bits, and other values leave StopBits as they were.
			if (Norletia.MainForm.ReadConfigValue("balanConfigParity") == "1")
			{
				WeightSelectForm.serialPort.Parity = Parity.Even;
			}
			else
			{
				WeightSelectForm.serialPort.Parity = Parity.None;
			}
			if (Norletia.MainForm.ReadConfigValue("balanConfigStopBytes") == "1")
			{
				WeightSelectForm.serialPort.StopBits = StopBits.Two;
			}
			WeightSelectForm.serialPort.BaudRate = int.Parse(Norletia.MainForm.GetStringSetting("balanConfigBytesRate", "9600"));
			try
			{
				WeightSelectForm.serialPort.Open();
				// A new gate is created on each successful open, and ClosePort clears it.
				WeightSelectForm.gate = new ProcessGate();
				WeightSelectForm.portOpen = true;
				return true;
			}
			catch
			{
				MessageBox.Show("No se pudo abrir puerto");
			}
			return false;
		}
		/// <summary>
		/// Reports the failure and stops the timer, so this form tries no further reads.
		/// </summary>
		private void StopWithError()
		{
			FenviNia.AppHelpers.ShowOrDeferMessage("", true);
			this.ctUpdate.Enabled = false;
		}
		/// <summary>
		/// Writes the activation byte as a one-character string to prompt the scale for a frame. A
		/// write failure stops polling and returns false.
		/// </summary>
		private bool SendRequest()
		{
			bool result;
			try
			{
				WeightSelectForm.serialPort.Write(((char)WeightSelectForm.activationByte).ToString());
				result = true;
			}
			catch
			{
				this.StopWithError();
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Sends a request, waits 100 ms for the reply and collects the characters that arrived.
		/// When a first byte is configured, everything up to and including that byte is dropped.
		/// </summary>
		private decimal ReadScale()
		{
			if (!this.SendRequest())
			{
				return 0m;
			}
			System.Threading.Thread.Sleep(100);
			string text = "";
			decimal num = 0m;
			bool waitForFirst = WeightSelectForm.useFirstByte;
			while (WeightSelectForm.serialPort.BytesToRead != 0)
			{
				char c;
				try
				{
					c = Convert.ToChar(Convert.ToByte(WeightSelectForm.serialPort.ReadByte()));
				}
				catch
				{
					this.StopWithError();
					break;
				}
				if (waitForFirst)
				{
					if (c == WeightSelectForm.firstByte)
					{
						waitForFirst = false;
					}
					continue;
				}
				text += c;
			}
			// Drains any bytes left after an error break, so the next request does not read stale
			// data.
			while (WeightSelectForm.serialPort.BytesToRead != 0)
			{
				WeightSelectForm.serialPort.ReadByte();
			}
			if (text != "")
			{
				// Padding with 255 spaces keeps the index and Substring at readLength in range,
				// because readLength is a byte and so at most 255.
				text += new string(' ', 255);
				// If an end byte is configured and the character at readLength differs from it,
				// blanks replace the frame before parsing.
				if (WeightSelectForm.useLastByte && text[(int)WeightSelectForm.readLength] != WeightSelectForm.lastByte)
				{
					text = new string(' ', 255);
				}
				// The first readLength characters pass through ExtractNumeric and lose any dots.
				// The parsed integer is then scaled by decimalPlaces: 1250 with 2 places gives
				// 12.5.
				text = FenviNia.AppHelpers.ExtractNumeric(text.Substring(0, (int)WeightSelectForm.readLength)).Replace(".", "");
				if (decimal.TryParse(text, out num))
				{
					num /= (decimal)Math.Pow(10.0, (double)WeightSelectForm.decimalPlaces);
					this.hasReading = true;
				}
			}
			return num;
		}
		/// <summary>
		/// Skips the tick while the gate is taken, so reads never overlap. A zero result leaves the
		/// display unchanged, and the gate is released even if the read throws.
		/// </summary>
		private void UpdateWeight()
		{
			if (WeightSelectForm.gate.TryAcquire())
			{
				try
				{
					decimal d = this.ReadScale();
					if (d != 0m)
					{
						this.txtScale.Text = d.ToString();
					}
				}
				finally
				{
					WeightSelectForm.gate.Release();
				}
			}
		}
		private void ctUpdate_Tick(object sender, EventArgs e)
		{
			this.UpdateWeight();
			this.hasReading = true;
		}
		/// <summary>
		/// Accepts only after a reading. An empty label counts as 0.0, and the label text is parsed
		/// with the current culture.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (!this.hasReading)
			{
				return;
			}
			if (this.txtScale.Text == "")
			{
				this.txtScale.Text = "0.0";
			}
			WeightSelectForm.selectedWeight = decimal.Parse(this.txtScale.Text);
			this.ctUpdate.Enabled = false;
			base.Close();
		}
		/// <summary>
		/// Marks the port closed first so ReadWeight opens no new form. It then waits for any read
		/// to leave the gate and closes the port after 50 ms, ignoring close errors.
		/// </summary>
		internal static void ClosePort()
		{
			if (!WeightSelectForm.portOpen)
			{
				return;
			}
			WeightSelectForm.portOpen = false;
			WeightSelectForm.gate.WaitUntilFree();
			WeightSelectForm.gate = null;
			try
			{
				System.Threading.Thread.Sleep(50);
				WeightSelectForm.serialPort.Close();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Opens, reads and closes in one call, and does nothing when the port cannot be opened.
		/// </summary>
		public static void Run()
		{
			if (WeightSelectForm.OpenPort())
			{
				WeightSelectForm.ReadWeight();
				WeightSelectForm.ClosePort();
			}
		}
		/// <summary>
		/// Moves focus back to OK each time the form is activated.
		/// </summary>
		private void WeightSelectForm_Activated(object sender, EventArgs e)
		{
			this.btnOK.Select();
			this.btnOK.Focus();
		}
	}
}
