/*
 * Shows a modal grid of text-only buttons, one per alias entry, and reports the key of the button
 * tapped. ShowSelector clears the static choice, opens the form modally, and returns whatever
 * Selector_Click stored before closing the form. Closing with the cancel button leaves the choice
 * empty. The constructor builds the panel code from the title, sets up the grid, adds one button
 * per option, then rebuilds the panel.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using FenviNia;
using Polimnia;
using PolimniaRounded;
using Braviro;

namespace Braviro
{
    internal class OptionSelectorForm : ButtonGridBase
    {
        private System.ComponentModel.IContainer components;
        private ItemPanelHost myPanel;
        private ControlHalo panelBorder;
        private TranslatedRoundedControl btnCancel;
        private TranslatedLabel labelTitle;
        /// <summary>
        /// Tag put in front of every option key to form the button's unit; Selector_Click strips it
        /// off again.
        /// </summary>
        private static string cOptionsPrefix = "OPTIONS::";
        /// <summary>
        /// Static, so it is shared by all instances. It carries the chosen key from Selector_Click
        /// back to ShowSelector after the modal form returns; empty means nothing was chosen.
        /// </summary>
        private static string pchosenOption = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBorder = new PolimniaRounded.ControlHalo();
            this.btnCancel = new Polimnia.TranslatedRoundedControl();
            this.labelTitle = new Polimnia.TranslatedLabel();
            this.myPanel = new Braviro.ItemPanelHost();
            this.SuspendLayout();
            //
            // panelBorder
            //
            this.panelBorder.BackColor = System.Drawing.Color.White;
            this.panelBorder.Location = new System.Drawing.Point(16, 72);
            this.panelBorder.Name = "kBorder1";
            this.panelBorder.Size = new System.Drawing.Size(481, 268);
            this.panelBorder.TabIndex = 125;
            this.panelBorder.ZControl = this.myPanel;
            //
            // myPanel
            //
            this.myPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.myPanel.BackColor = System.Drawing.Color.White;
            this.myPanel.Code = "***SELECTOR***";
            this.myPanel.Description = null;
            this.myPanel.Entrada = null;
            this.myPanel.Location = new System.Drawing.Point(20, 76);
            this.myPanel.Name = "panelSelect";
            this.myPanel.ShowCode = false;
            this.myPanel.ShowMonto = false;
            this.myPanel.Size = new System.Drawing.Size(473, 260);
            this.myPanel.TabIndex = 123;
            this.myPanel.Visible = false;
            //
            // btnCancel
            //
            this.btnCancel.AccessibleName = "";
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(356, 14);
            this.btnCancel.Name = "btnClose";
            this.btnCancel.RectBottom = false;
            this.btnCancel.RectLeft = false;
            this.btnCancel.RectRight = false;
            this.btnCancel.RectTop = false;
            this.btnCancel.Size = new System.Drawing.Size(137, 44);
            this.btnCancel.TabIndex = 119;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "CERRAR";
            this.btnCancel.TextTranslated.AddRange(new string[] {
            "RETURN"});
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnClose_Click);
            //
            // labelTitle
            //
            this.labelTitle.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Location = new System.Drawing.Point(14, 24);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(336, 26);
            this.labelTitle.TabIndex = 127;
            this.labelTitle.Text = "****";
            this.labelTitle.TextTranslated.AddRange(new string[] {
            "Password:"});
            // 
            // OptionSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(510, 354);
            this.ControlBox = false;
            this.Controls.Add(this.myPanel);
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Selector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Crear Cliente Nuevo";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.kWinIntInput_FormClosing);
            this.ResumeLayout(false);

        }

        

        internal OptionSelectorForm()
        {
            InitializeComponent();
        }

        internal OptionSelectorForm(string title, params Documents.AliasEntry[] cdDescAndPanel)
        {
            InitializeComponent();
            labelTitle.Text = title;
            // The panel code becomes ***SELECTOR*** followed by the cleaned title and ***. This
            // must happen before AddTheOptions, which passes myPanel.Code to AddEntriesFiltered.
            myPanel.Code += AppHelpers.CleanText(title) + "***";
            InitializeGrid(myPanel, null, Selector_Click, null);
            AddTheOptions(cdDescAndPanel);
            RebuildPanel(myPanel, "", false, "");
        }

        private void AddTheOptions(Documents.AliasEntry[] options)
        {
            MenuItem optionsPanel = new MenuItem();
            foreach (Documents.AliasEntry option in options)
            {
                // Key "7" gives the button unit "OPTIONS::7"; the alias is the text shown on the
                // button.
                CreateButtonEntry(optionsPanel, cOptionsPrefix + option.Key, option.Alias, "", "", null, Selector_Click, null, ButtonKind.TextOnly, 0, 0, null);
            }
            AddEntriesFiltered(myPanel.Code, optionsPanel, true, null, null);
        }

        internal static string ShowSelector (string title, params Documents.AliasEntry[] cdDescAndPanel)
        {
            // Reset before showing, so a dialog closed with the cancel button returns "" and not
            // an earlier choice.
            pchosenOption = "";
            AppHelpers.ShowFormModal(new OptionSelectorForm(title, cdDescAndPanel));
            return pchosenOption;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Selector_Click(object sender, EventArgs e)
        {
            ProductTile control = (ProductTile)sender;
            // Replace removes every occurrence of the prefix, so "OPTIONS::7" gives "7". The cast
            // relies on the tile sitting two parent levels below this form.
            pchosenOption = control.Unit.Replace(cOptionsPrefix, "");
            ((OptionSelectorForm)control.Parent.Parent).Close();
        }

        private void kWinIntInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            myPanel.Detach();
        }
    }
}
