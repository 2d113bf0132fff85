/*
 * Provides a modal touch-keyboard dialog for editing a short comment of up to three lines, plus
 * static helpers that keep a customer's prepaid balance in a per-card SQL table. ShowComments
 * opens the dialog and copies the saved text back into the caller's array. The ClientBalance
 * methods share the static tableName and Balance fields, so CreateBalanceTable must run first to
 * set the table name. TryLoadBalance then fills Balance, which TryRecharge and UpdateBalance add
 * to before writing it back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.Common;
using Documents;
using System.Xml.Serialization;
using Polimnia;
using System.Media;
using Iris;
using PolimniaRounded;
using DorriNix;
using System.Threading;
using Cynero;

namespace Braviro {
	internal class CommentEditForm : Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		protected PolimniaRounded.RoundedButton SaveButton;
		private PolimniaRounded.CaretTextBox txtComandas;
		private System.Windows.Forms.Label label14;
		private Eco.TouchKeyboard touchKeyboard;
		internal static string[] SavedLines;

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			timer1 = new System.Windows.Forms.Timer(this.components);
			SaveButton = new PolimniaRounded.RoundedButton();
			txtComandas = new PolimniaRounded.CaretTextBox();
			label14 = new System.Windows.Forms.Label();
			touchKeyboard = new Eco.TouchKeyboard();
			this.SuspendLayout();
			timer1.Enabled = true;
			timer1.Interval = 2000;
			SaveButton.BackColor = System.Drawing.Color.FromArgb(((140)), ((198)), ((63)));
			SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			SaveButton.Font = new System.Drawing.Font("Homizio", (16F), System.Drawing.FontStyle.Bold);
			SaveButton.ForeColor = System.Drawing.Color.White;
			SaveButton.Location = new System.Drawing.Point(730, 6);
			SaveButton.Name = "btnOK";
			SaveButton.RectBottom = false;
			SaveButton.RectLeft = false;
			SaveButton.RectRight = false;
			SaveButton.RectTop = false;
			SaveButton.Size = new System.Drawing.Size(162, 91);
			SaveButton.TabIndex = 89;
			SaveButton.TabStop = false;
			SaveButton.Text = "Guardar";
			SaveButton.UseVisualStyleBackColor = false;
			SaveButton.Click += new System.EventHandler(this.btnOK_Click);
			txtComandas.BackColor = System.Drawing.Color.FromArgb(((120)), ((120)), ((120)));
			txtComandas.BorderStyle = System.Windows.Forms.BorderStyle.None;
			txtComandas.Font = new System.Drawing.Font("Homizio", (16F), System.Drawing.FontStyle.Bold);
			txtComandas.lbBackColor = System.Drawing.Color.White;
			txtComandas.lbText = "";
			txtComandas.lbWidth = 0;
			txtComandas.Location = new System.Drawing.Point(250, 6);
			txtComandas.MaxLength = 54;
			txtComandas.Multiline = true;
			txtComandas.Name = "txtComandas";
			txtComandas.Size = new System.Drawing.Size(462, 91);
			txtComandas.TabIndex = 90;
			txtComandas.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtComandas_KeyPress);
			label14.AutoSize = true;
			label14.Font = new System.Drawing.Font("Homizio", (16F), System.Drawing.FontStyle.Bold);
			label14.ForeColor = System.Drawing.Color.White;
			label14.Location = new System.Drawing.Point(12, 9);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(182, 26);
			label14.TabIndex = 91;
			label14.Text = "Escriba hasta 3 lineas:";
			touchKeyboard.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
			touchKeyboard.BackColor = System.Drawing.Color.FromArgb(((26)), ((26)), ((26)));
			touchKeyboard.Location = new System.Drawing.Point(12, 106);
			touchKeyboard.Name = "ecoTouch";
			touchKeyboard.Size = new System.Drawing.Size(880, 375);
			touchKeyboard.TabIndex = 112;
			touchKeyboard.TargetText = null;
			touchKeyboard.OkClicked += new System.EventHandler(this.touchKeyboard_OkClicked);
			touchKeyboard.BackClicked += new System.EventHandler(this.touchKeyboard_BackClicked);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((26)), ((26)), ((26)));
			this.ClientSize = new System.Drawing.Size(905, 493);
			this.ControlBox = false;
			this.Controls.Add(touchKeyboard);
			this.Controls.Add(label14);
			this.Controls.Add(txtComandas);
			this.Controls.Add(SaveButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = DorriNix.ResourcesBraviro.nmsicon;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditComandas";
			this.ShowInTaskbar = false;
			this.Text = "Comentarios para Comanda";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.EditComandas_Load);
			this.Activated += new System.EventHandler(this.EditComandas_Activated);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The caller's array keeps its length: saved lines fill it in order, extra saved lines are
		/// dropped, and missing ones become "". For example, a 3-slot array with two saved lines
		/// ends as {l1, l2, ""}.
		/// </summary>
		internal static void ShowComments(ref string[] lines) {
			FenviNia.AppHelpers.ShowFormModal(new CommentEditForm(lines));
			for(int i = 0; i < lines.Length; i++) {
				// SavedLines is static and is set by btnOK_Click, which both touch keyboard
				// buttons also call.
				lines[i] = i < SavedLines.Length ? SavedLines[i] : "";
			}
		}

		internal CommentEditForm(string[] lines) {
			InitializeComponent();
			CenterToScreen();
			txtComandas.Text = "";
			touchKeyboard.TargetText = txtComandas;
			// A separator is added only once the text is non-empty, so leading empty lines vanish
			// while inner ones stay. For example, {"", "a", "", "b"} becomes "a\r\n\r\nb".
			foreach(string line in lines) {
				if(txtComandas.Text != "") {
					txtComandas.Text += "\r\n";
				}
				if(line != "") {
					txtComandas.Text += line;
				}
			}
			txtComandas.SelectionStart = 0;
			txtComandas.Focus();
		}

		private void btnOK_Click(object sender, EventArgs e) {
			SavedLines = txtComandas.Lines;
			Close();
		}

		private void txtComandas_KeyPress(object sender, KeyPressEventArgs e) {
			// Enter is swallowed once the box already has three lines, which keeps manual entry to
			// three lines. MaxLength separately caps the total at 54 characters.
			if(e.KeyChar == '\r') {
				if(txtComandas.Lines != null && txtComandas.Lines.Length >= 3) {
					e.Handled = true;
				}
			}
		}

		private void EditComandas_Load(object sender, EventArgs e) {
			touchKeyboard.ShowEnterKey();
			txtComandas.Focus();
			txtComandas.Select();
		}

		private void touchKeyboard_BackClicked(object sender, EventArgs e) {
			btnOK_Click(null, null);
		}

		private void touchKeyboard_OkClicked(object sender, EventArgs e) {
			btnOK_Click(null, null);
		}

		private void EditComandas_Activated(object sender, EventArgs e) {
			txtComandas.Focus();
			txtComandas.Select();
		}

	}
}

namespace Braviro {
	internal static class ClientBalance {
		private static string tableName;

		internal static void CreateBalanceTable(DbConnection connection) {
			string cardName = Norletia.MainForm.ReadConfigValue("braviroCardName");
			// tableName is assigned even when the configured card name is empty, but the table and
			// its SATARJ entry are created only for a non-empty name.
			tableName = "dbo.SACLIE_" + cardName;
			if(cardName != "") {
				FenviNia.AppHelpers.TryExecute(connection, "CREATE TABLE " + tableName + " (" + "CodClie varchar(15) PRIMARY KEY, " + "Saldo decimal(28, 4), " + "Descto decimal(28, 4), " + "Clase varchar(15) )");
				FenviNia.AppHelpers.TryExecute(connection, "INSERT INTO SATARJ (CodTarj, Descrip, Activo) VALUES (" + FenviNia.AppHelpers.QuoteSql(tableName) + ", " + FenviNia.AppHelpers.QuoteSql(Norletia.MainForm.ReadConfigValue("braviroCardDescrip")) + ", 1 )");
			}
		}

		internal static decimal Balance;

		/// <summary>
		/// Returns false only when the query throws, and Balance then stays 0. When no row matches,
		/// Balance is set to -1 and the method still returns true.
		/// </summary>
		internal static bool TryLoadBalance(DbConnection connection, string customerCode) {
			Balance = new decimal(0);
			DataRow row;
			try {
				connection.Open();
				row = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT s.Saldo FROM " + tableName + " s WITH (NOLOCK) WHERE CodClie=" + FenviNia.AppHelpers.QuoteSql(customerCode));
				connection.Close();
			} catch {
				FenviNia.AppHelpers.ShowOrDeferMessage("", true);
				return false;
			}
			if(row != null) {
				Balance = (decimal)row["Saldo"];
			} else {
				Balance = new decimal(-1);
			}
			return true;
		}


		/// <summary>
		/// The new balance is the current static Balance plus amount, so it relies on the value
		/// left for this customer by TryLoadBalance. For example, 10 + 5 writes Saldo=15 and prints
		/// 10 → 15.
		/// </summary>
		internal static bool TryRecharge(DbConnection connection, Customer2 customer, decimal amount) {
			decimal previousBalance = Balance;
			Balance += amount;
			try {
				connection.Open();
				// A zero-balance row is inserted first so that the UPDATE below has a row to write
				// to for a customer with no record; CodClie is the primary key.
				FenviNia.AppHelpers.TryExecute(connection, "INSERT INTO " + tableName + " (CodClie, Saldo, Descto, Clase) VALUES (" + FenviNia.AppHelpers.QuoteSql(customer.CustomerCode) + ", 0, 0, 00)");
				// The invariant culture keeps '.' as the decimal separator in the SQL text,
				// whatever the machine locale.
				FenviNia.AppHelpers.ExecuteQuery(connection, "UPDATE " + tableName + " SET Saldo=" + Balance.ToString(System.Globalization.CultureInfo.InvariantCulture) + " WHERE CodClie=" + FenviNia.AppHelpers.QuoteSql(customer.CustomerCode));
				connection.Close();
				FenviNia.AppHelpers.ShowOrDeferMessage("El nuevo saldo es " + ReportService.FormatMoney(Balance), false);

				PrintRechargeReceipt(customer, previousBalance, Balance);

				return true;
			} catch {
				FenviNia.AppHelpers.ReportConnectionError(connection, "cambiar saldo");
				return false;
			}
		}

		internal static void UpdateBalance(decimal amount, string customerCode) {
			Balance += amount;
			// The UPDATE is queued on PendingQueryCache instead of being executed here, while
			// Balance changes in memory at once.
			FenviNia.PendingQueryCache.Enqueue("UPDATE " + tableName + " SET Saldo=" + Balance.ToString(System.Globalization.CultureInfo.InvariantCulture) + " WHERE CodClie=" + FenviNia.AppHelpers.QuoteSql(customerCode), true);
		}

		private static void PrintRechargeReceipt(Customer2 customer, decimal previousBalance, decimal newBalance) {
			ReceiptPrinterBase printer = ReportService.OpenPrinter();
			bool opened = false;
			// The receipt is printed only if a printer object was returned and OpenPrinter2
			// succeeded; otherwise a message is shown.
			if(printer != null) {
				opened = printer.OpenPrinter2();
			}
			if(opened) {
				string currencySymbol = Norletia.MainForm.ReadConfigValue("currencyMainSymbol");
				printer.ForwardLine("COMPROBANTE DE RECARGA DE");
				printer.ForwardLine("CLIENTE FREQUENTE");
				printer.ForwardLine("----");
				printer.ForwardLine("CLIENTE: " + customer.Name);
				printer.ForwardLine("SALDO ANTERIOR: " + currencySymbol + " " + ReportService.FormatMoney(previousBalance));
				printer.ForwardLine("SALDO NUEVO: " + currencySymbol + " " + ReportService.FormatMoney(newBalance));
				printer.ForwardLine("FECHA: " + DateTime.Now.ToString("dd/MM/yy hh:mm"));
				printer.PrintDocument();
				printer.ClosePrinter();
			} else {
				FenviNia.AppHelpers.ShowOrDeferMessage("", true);
			}
		}

	}
}
