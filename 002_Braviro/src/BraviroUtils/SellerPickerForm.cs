/*
 * A borderless modal list from which the user picks one seller. PickSeller clears the static
 * result, shows a new form through AppHelpers.ShowFormModal and returns whatever the selection
 * handler stored, so closing with the button yields null. The constructor fills two parallel lists
 * from the Translations pairs: keys go to Saloneros and display values to the list box, in the
 * same order.
 */
using Evsalio;
using FenviNia;
using Documents;
using Norletia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BraviroUtils
{
    class SellerPickerForm : Form
    {
        private ReferenceData curBraviroOptions;

        /// <summary>
        /// Static so PickSeller can read it after the form instance has closed.
        /// </summary>
        static AliasEntry frmSaloRes;
        private List<string> Saloneros;

        internal static AliasEntry PickSeller(ReferenceData _oad)
        {
            frmSaloRes = null;

            AppHelpers.ShowFormModal(new SellerPickerForm(_oad));

            return frmSaloRes;
        }

        internal SellerPickerForm(ReferenceData _curBraviroOptions)
        {
            InitializeComponent();

            this.CenterToScreen();

            curBraviroOptions = _curBraviroOptions;

            Saloneros = new List<string>();
            // Key and value are added in the same step, so a list box index also indexes
            // Saloneros.
            foreach (KeyValuePair<string, string> vend in curBraviroOptions.Translations)
            {
                Saloneros.Add(vend.Key);
                listSaloneros.Items.Add(vend.Value);
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void listSaloneros_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared; no result is stored then.
            if (listSaloneros.SelectedIndex < 0)
                return;

            frmSaloRes = new AliasEntry(curBraviroOptions, Saloneros[listSaloneros.SelectedIndex]);

            Close();
        }

        #region Codigo agregado automaticamente por Diseñador

        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listSaloneros = new ListBox();
            this.CloseButton = new PolimniaRounded.RoundedButton();
            this.SuspendLayout();

            this.listSaloneros.BorderStyle = BorderStyle.None;
            this.listSaloneros.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.listSaloneros.ForeColor = System.Drawing.Color.Black;
            this.listSaloneros.ItemHeight = 37;
            this.listSaloneros.Location = new System.Drawing.Point(12, 12);
            this.listSaloneros.Name = "listSaloneros";
            this.listSaloneros.Size = new System.Drawing.Size(425, 407);
            this.listSaloneros.TabIndex = 120;
            this.listSaloneros.SelectedIndexChanged += new EventHandler(this.listSaloneros_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.CloseButton.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseButton.Font = new System.Drawing.Font("Homizio", 10f, System.Drawing.FontStyle.Bold);
            this.CloseButton.ForeColor = System.Drawing.Color.White;
            this.CloseButton.Location = new System.Drawing.Point(250, 438);
            this.CloseButton.Name = "btnOK";
            this.CloseButton.RectBottom = false;
            this.CloseButton.RectLeft = false;
            this.CloseButton.RectRight = false;
            this.CloseButton.RectTop = false;
            this.CloseButton.Size = new System.Drawing.Size(187, 46);
            this.CloseButton.TabIndex = 91;
            this.CloseButton.TabStop = false;
            this.CloseButton.Text = "CERRAR";
            this.CloseButton.UseVisualStyleBackColor = false;
            this.CloseButton.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // ShowSeller
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.ClientSize = new System.Drawing.Size(449, 494);
            this.ControlBox = false;
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.listSaloneros);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowSeller";
            this.ShowInTaskbar = false;
            this.Text = "Visualizar";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private ListBox listSaloneros;
        protected PolimniaRounded.RoundedButton CloseButton;
        #endregion
    }
}
