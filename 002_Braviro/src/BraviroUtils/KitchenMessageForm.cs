/*
 * Shows a modal touch form where staff type a short message and print it on a kitchen printer
 * picked from a list. ShowKitchenMessage opens the form and, once it closes, returns the static
 * message field. That field gets the typed text after a print that does not throw, and is cleared
 * on cancel. The touch keyboard writes into txtInput. Its OK key, the physical Return key and the
 * send button all lead to sendButton_Click, which prints through printDocument_PrintPage.
 */
using DorriNix;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Eco;
using PolimniaRounded;

using Iris;

namespace BraviroUtils
{
    class KitchenMessageForm : Form
    {
        /// <summary>
        /// Static, so every instance shares it; ShowKitchenMessage reads it after the modal form
        /// has closed.
        /// </summary>
        static string message = "";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer;
        private PolimniaRounded.CaretTextBox txtInput;
        private Eco.TouchKeyboard eco;
        private Label labelPrinter;
        private PolimniaRounded.FlatComboBox listPrinters;
        private Label label1;
        protected PolimniaRounded.RoundedButton sendButton;
        private Cynero.WaiterOrderCatalog orderCatalog;
        private int tableNumber;
        private string waiterName;
        private string specialTableName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.txtInput = new PolimniaRounded.CaretTextBox();
            this.labelPrinter = new System.Windows.Forms.Label();
            this.eco = new Eco.TouchKeyboard();
            this.listPrinters = new PolimniaRounded.FlatComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sendButton = new PolimniaRounded.RoundedButton();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 2000;
            // 
            // txtInput
            // 
            this.txtInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInput.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.txtInput.lbBackColor = System.Drawing.Color.White;
            this.txtInput.lbText = "";
            this.txtInput.lbWidth = 0;
            this.txtInput.Location = new System.Drawing.Point(139, 64);
            this.txtInput.MaxLength = 120;
            this.txtInput.Multiline = true;
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(757, 90);
            this.txtInput.TabIndex = 88;
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
            // 
            // labelPrinter
            // 
            this.labelPrinter.AutoSize = true;
            this.labelPrinter.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.labelPrinter.ForeColor = System.Drawing.Color.White;
            this.labelPrinter.Location = new System.Drawing.Point(7, 15);
            this.labelPrinter.Name = "label24";
            this.labelPrinter.Size = new System.Drawing.Size(97, 26);
            this.labelPrinter.TabIndex = 112;
            this.labelPrinter.Text = "Impresora:";
            // 
            // eco
            // 
            this.eco.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.eco.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.eco.Location = new System.Drawing.Point(16, 168);
            this.eco.Name = "ecoTouch";
            this.eco.Size = new System.Drawing.Size(877, 368);
            this.eco.TabIndex = 111;
            this.eco.TargetText = null;
            this.eco.OkClicked += new System.EventHandler(this.eco_OnOK);
            this.eco.BackClicked += new System.EventHandler(this.eco_OnCancel);
            // 
            // listPrinters
            // 
            this.listPrinters.BackColor = System.Drawing.Color.White;
            this.listPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listPrinters.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.listPrinters.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.listPrinters.ForeColor = System.Drawing.Color.Black;
            this.listPrinters.FormattingEnabled = true;
            this.listPrinters.Location = new System.Drawing.Point(139, 13);
            this.listPrinters.Name = "listPrinters";
            this.listPrinters.Size = new System.Drawing.Size(537, 33);
            this.listPrinters.TabIndex = 114;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(7, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 26);
            this.label1.TabIndex = 112;
            this.label1.Text = "Texto:";
            // 
            // sendButton
            // 
            this.sendButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.sendButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sendButton.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sendButton.ForeColor = System.Drawing.Color.White;
            this.sendButton.Location = new System.Drawing.Point(695, 12);
            this.sendButton.Name = "btnOK";
            this.sendButton.RectBottom = false;
            this.sendButton.RectLeft = false;
            this.sendButton.RectRight = false;
            this.sendButton.RectTop = false;
            this.sendButton.Size = new System.Drawing.Size(201, 34);
            this.sendButton.TabIndex = 115;
            this.sendButton.TabStop = false;
            this.sendButton.Text = "ENVIAR MENSAJE";
            this.sendButton.UseVisualStyleBackColor = false;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // ShowMsgComandas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(908, 535);
            this.ControlBox = false;
            this.Controls.Add(this.listPrinters);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelPrinter);
            this.Controls.Add(this.eco);
            this.Controls.Add(this.txtInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowMsgComandas";
            this.ShowInTaskbar = false;
            this.Text = "Entre Mensaje para la Cocina";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ShowMsgComandas_Load);
            this.Activated += new System.EventHandler(this.ShowMsgComandas_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Blocks until the form closes, then returns the typed text after a successful print, or
        /// "" after a cancel.
        /// </summary>
        internal static string ShowKitchenMessage(Cynero.WaiterOrderCatalog catalog, int table, string waiter, string specialName)
        {
            FenviNia.AppHelpers.ShowFormModal(new KitchenMessageForm(catalog, table, waiter, specialName));
            return message;
        }


        internal KitchenMessageForm(Cynero.WaiterOrderCatalog _comanInfo, int _mesa, string _mesero, string _specialTableName)
        {
            InitializeComponent();
            this.tableNumber = _mesa;
            this.waiterName = _mesero;
            this.orderCatalog = _comanInfo;
            this.specialTableName = _specialTableName;

            // Binds the touch keyboard to the text box so its key presses edit txtInput.
            eco.TargetText = txtInput;

            // The catalog fills the printer combo. The first entry is preselected so a send needs
            // no extra tap; an empty list leaves SelectedIndex at -1, which sendButton_Click
            // rejects.
            orderCatalog.ExportCodes(listPrinters.Items, null, null);
            if (listPrinters.Items.Count > 0)
                listPrinters.SelectedIndex = 0;
            CenterToScreen();
        }

        private void ShowMsgComandas_Load(object sender, EventArgs e)
        {
            txtInput.Focus();
            txtInput.Select();

            eco.ShowEnterKey();
        }

        /// <summary>
        /// The sender and arguments are ignored, so passing nulls into the send handler is enough.
        /// </summary>
        private void eco_OnOK(object sender, EventArgs e) => sendButton_Click(null, null);
        

        private void eco_OnCancel(object sender, EventArgs e)
        {
            // Clears the shared result so the caller gets "" rather than an earlier message.
            message = "";
            Close();
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Return on a physical keyboard takes the same path as the touch OK key.
            if (e.KeyCode == Keys.Return)
                eco_OnOK(null, null);
        }
        private void ShowMsgComandas_Activated(object sender, EventArgs e)
        {
            // Queued window messages are processed before focus is moved back to the text box.
            Application.DoEvents();
            txtInput.Focus();
            txtInput.Select();
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            // -1 covers both no selection and an empty printer list.
            if (listPrinters.SelectedIndex < 0)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("No hay impresora seleccionada", true);
                return;
            }

            PrintDocument printDocument = new PrintDocument();
            // StandardPrintController prints without the progress dialog that the default
            // controller shows.
            printDocument.PrintController = new StandardPrintController();
            printDocument.PrinterSettings.PrinterName = listPrinters.SelectedItem.ToString();
            printDocument.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
            try
            {
                // Print raises PrintPage on this thread. The text is stored and the form closed
                // only if Print returns without throwing, so a failed print leaves the form open
                // with the text intact.
                printDocument.Print();
                message = txtInput.Text;
                Close();
            }
            catch
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("Error al imprimir mensaje de comanda", true);
            }
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            float yPosition = 0f;
            int lineCount = 0;
            float leftMargin = 0f;
            float topMargin = 0f;
            string widthSetting = Norletia.MainForm.ReadConfigValue(Norletia.MainForm.NoFiscalComandasSeparatorKey);
            // An empty setting gives 25 characters per row; a value that is not an integer makes
            // int.Parse throw during printing.
            int maxLineLength = widthSetting == "" ? 25 : int.Parse(widthSetting);

            List<string> printLines = new List<string>();
            printLines.Add("MENSAJE DE SALA");
            printLines.Add("  ");
            printLines.Add("MESONERO: " + waiterName);
            // Table numbers of 10000 and above print the special table name instead of the number.
            printLines.Add("MESA: " + (tableNumber >= 10000 ? specialTableName : tableNumber.ToString()));
            printLines.Add("  ");
            // Each line of the text box becomes a separate printed line, wrapped below.
            printLines.AddRange(txtInput.Lines);

            Font font = Cynero.OrderTicketPrinter.NormalFont;
            foreach (string printLine in printLines)
            {
                string pending = printLine;
                string rest;
                do
                {
                    // Rows are stacked by line count times font height, so every wrapped piece and
                    // every blank line takes a full row on the one page being drawn.
                    yPosition = topMargin + lineCount * font.GetHeight(e.Graphics);
                    rest = "";
                    // Example with maxLineLength 25: a 60-character line prints as rows of 25, 25
                    // and 10 characters. An empty line still prints one empty row because rest
                    // stays "".
                    if (pending.Length > maxLineLength)
                    {
                        rest = pending.Substring(maxLineLength);
                        pending = pending.Substring(0, maxLineLength);
                    }
                    e.Graphics.DrawString(pending, font, Brushes.Black, leftMargin, yPosition, new StringFormat());
                    lineCount++;
                    pending = rest;
                }
                while (rest != "");
            }
        }
    }
}
