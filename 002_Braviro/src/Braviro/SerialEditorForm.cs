/*
 * Edits, in place, the list of serials the caller hands in. Input comes from the text box (Enter)
 * or the touch keyboard's OK, and both paths end in AddSerial. AddSerial rejects blanks and
 * duplicates. When fromStock is set, it also stops at the available count and claims each serial
 * from the document's tracker with retrieveSerial. Removing a serial updates the list and the
 * ListBox and calls Release on the tracker. ShowEditor shows the dialog modally, so the caller
 * reads the changed list once it returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Documents;

namespace Braviro
{
    /// <summary>
    /// Touch dialog that edits the serial numbers of a line (its Notes). In a sale each serial is
    /// taken from the document's SerialTracker and at most the available stock can be entered; a
    /// removed serial goes back to the tracker.
    /// </summary>
    internal class SerialEditorForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblText;
        private PolimniaRounded.CaretTextBox txtInput;
        private ListBox lstSerials;
        private PolimniaRounded.RoundedButton removeButton;
        private Eco.TouchKeyboard eco;

        private DocumentLine line;
        /// <summary>
        /// The caller's own list, not a copy: every Add and Remove here is what the caller sees
        /// after ShowEditor returns, and lstSerials mirrors it item for item.
        /// </summary>
        private List<string> serials;
        private bool fromStock;
        /// <summary>
        /// Cap checked only when fromStock is set; with available 3 and three serials listed, a
        /// fourth is refused before the tracker is asked.
        /// </summary>
        private int available;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblText = new Label();
            this.txtInput = new PolimniaRounded.CaretTextBox();
            this.lstSerials = new ListBox();
            this.removeButton = new PolimniaRounded.RoundedButton();
            this.eco = new Eco.TouchKeyboard();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Font = new Font("Homizio", 16F, FontStyle.Bold);
            this.lblText.ForeColor = Color.White;
            this.lblText.Location = new Point(14, 15);
            this.lblText.Name = "lblText";
            // 
            // txtInput
            // 
            this.txtInput.BackColor = Color.FromArgb(120, 120, 120);
            this.txtInput.BorderStyle = BorderStyle.None;
            this.txtInput.Font = new Font("Homizio", 16F, FontStyle.Bold);
            this.txtInput.ForeColor = Color.White;
            this.txtInput.lbBackColor = Color.White;
            this.txtInput.lbText = "";
            this.txtInput.lbWidth = 0;
            this.txtInput.Location = new Point(14, 50);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new Size(520, 30);
            this.txtInput.TabIndex = 0;
            this.txtInput.KeyDown += new KeyEventHandler(this.txtInput_KeyDown);
            // 
            // lstSerials
            // 
            this.lstSerials.Font = new Font("Homizio", 14F, FontStyle.Bold);
            this.lstSerials.Location = new Point(550, 15);
            this.lstSerials.Name = "lstSerials";
            this.lstSerials.Size = new Size(344, 110);
            this.lstSerials.TabIndex = 1;
            // 
            // removeButton
            // 
            this.removeButton.BackColor = Color.FromArgb(241, 90, 36);
            this.removeButton.FlatStyle = FlatStyle.Flat;
            this.removeButton.Font = new Font("Homizio", 12F, FontStyle.Bold);
            this.removeButton.ForeColor = Color.White;
            this.removeButton.Location = new Point(14, 90);
            this.removeButton.Name = "btnRemove";
            this.removeButton.RectBottom = false;
            this.removeButton.RectLeft = false;
            this.removeButton.RectRight = false;
            this.removeButton.RectTop = false;
            this.removeButton.Size = new Size(201, 34);
            this.removeButton.TabStop = false;
            this.removeButton.Text = "QUITAR SERIAL";
            this.removeButton.UseVisualStyleBackColor = false;
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            // 
            // eco
            // 
            this.eco.AccessibleRole = AccessibleRole.Pane;
            this.eco.BackColor = Color.FromArgb(26, 26, 26);
            this.eco.Location = new Point(14, 140);
            this.eco.Name = "ecoTouch";
            this.eco.Size = new Size(880, 372);
            this.eco.TargetText = null;
            this.eco.OkClicked += new EventHandler(this.eco_OnOK);
            this.eco.BackClicked += new EventHandler(this.eco_OnCancel);
            // 
            // SerialEditorForm
            // 
            this.BackColor = Color.FromArgb(26, 26, 26);
            this.ClientSize = new Size(908, 525);
            this.ControlBox = false;
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lstSerials);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.eco);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SerialEditorForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Private, so ShowEditor is the only way to build it; serials already on the line are
        /// loaded into the ListBox so they can be removed.
        /// </summary>
        private SerialEditorForm(DocumentLine _line, string productCode, List<string> _serials, bool _fromStock, int _available)
        {
            this.InitializeComponent();
            line = _line;
            serials = _serials;
            fromStock = _fromStock;
            available = _available;
            lblText.Text = "Seriales " + productCode + ":";
            lstSerials.Items.AddRange(serials.ToArray());
            // InitializeComponent leaves TargetText null, so this binding must come after it for
            // the touch keyboard to type into txtInput.
            eco.TargetText = txtInput;
            this.CenterToScreen();
        }

        /// <summary>
        /// Edits serials in place; the caller reads their count when the dialog closes.
        /// </summary>
        internal static void ShowEditor(DocumentLine line, string productCode, List<string> serials, bool fromStock, int available)
        {
            FenviNia.AppHelpers.ShowFormModal(new SerialEditorForm(line, productCode, serials, fromStock, available));
        }

        private void AddSerial()
        {
            // The box is cleared and refocused before any check, so a rejected entry is wiped too
            // and the user types the next one at once.
            string serial = txtInput.Text.Trim();
            txtInput.Text = "";
            txtInput.Focus();
            if (serial == "")
                return;
            // List.Contains compares strings exactly, so "ab12" and "AB12" count as different
            // serials.
            if (serials.Contains(serial))
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("Serial ya agregado", true);
                return;
            }
            if (fromStock)
            {
                // This check runs before retrieveSerial, so no tracker call is made once the cap
                // is reached.
                if (serials.Count >= available)
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("Existencias insuficientes", true);
                    return;
                }
                // Only a true answer from the tracker lets the serial reach the list; on false
                // neither the list nor the ListBox changes.
                if (!line.Document.Serials.Serials.retrieveSerial(line, serial))
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("Serial " + serial + " no disponible", true);
                    return;
                }
            }
            serials.Add(serial);
            lstSerials.Items.Add(serial);
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // With nothing selected the button does nothing.
            if (lstSerials.SelectedItem == null)
                return;
            string serial = (string)lstSerials.SelectedItem;
            serials.Remove(serial);
            lstSerials.Items.Remove(serial);
            // In a sale the serial goes back to the available ones; otherwise it is dropped.
            line.Document.Serials.Serials.Release(line, serial, !fromStock);
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                AddSerial();
        }

        private void eco_OnOK(object sender, EventArgs e)
        {
            AddSerial();
        }

        /// <summary>
        /// The keyboard's back button closes the dialog; additions and removals already made stay
        /// in serials.
        /// </summary>
        private void eco_OnCancel(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
