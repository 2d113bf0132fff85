/*
 * Modal touch dialog that converts between an amount of money and a number of units at a fixed
 * base price. SelectUnits stores the price in a static field before it builds the form, so the
 * constructor can show it. It then reads the static result after the modal form closes. Editing
 * the price box recomputes units as price divided by base, and editing the units box recomputes
 * price as base times units. Each TextChanged handler acts only when its own box is the keyboard
 * target or has focus, so the value one handler writes into the other box does not set off a
 * second recalculation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Linq;
using Norletia;

namespace Braviro {
    /// <summary>
    /// Touch dialog that selects a quantity of units from a value and a base price.
    /// </summary>
    internal class UnitsSelectionForm : System.Windows.Forms.Form {
         
        private System.ComponentModel.IContainer components;
        private Polimnia.TranslatedRoundedControl btnOK;
        private PolimniaRounded.CaretTextBox txtUnits;
        private PolimniaRounded.CaretTextBox txtPrice;
        private Polimnia.TranslatedLabel kLabel1;
        private Polimnia.TranslatedLabel kLabel2;
        private PolimniaRounded.CaretTextBox txtPriceBase;
        private Polimnia.TranslatedLabel kLabel3;
        private Polimnia.TranslatedRoundedControl btnCancel;
        private Eco.TouchKeyboard ecoTouch;
         
        /// <summary>
        /// Static result shared by every instance. SelectUnits and Cancel reset it to 0, OK sets
        /// it, and SelectUnits returns it after the dialog closes.
        /// </summary>
        static decimal selectedUnits = 0;
        /// <summary>
        ///    Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code

        
        private void InitializeComponent() {
            this.ecoTouch = new Eco.TouchKeyboard();
            this.txtPriceBase = new PolimniaRounded.CaretTextBox();
            this.kLabel3 = new Polimnia.TranslatedLabel();
            this.kLabel2 = new Polimnia.TranslatedLabel();
            this.kLabel1 = new Polimnia.TranslatedLabel();
            this.txtUnits = new PolimniaRounded.CaretTextBox();
            this.txtPrice = new PolimniaRounded.CaretTextBox();
            this.btnCancel = new Polimnia.TranslatedRoundedControl();
            this.btnOK = new Polimnia.TranslatedRoundedControl();
            this.SuspendLayout();
            // 
            // ecoTouch
            // 
            this.ecoTouch.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.ecoTouch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ecoTouch.Location = new System.Drawing.Point(22, 202);
            this.ecoTouch.Name = "ecoTouch";
            this.ecoTouch.Size = new System.Drawing.Size(880, 377);
            this.ecoTouch.TabIndex = 307;
            this.ecoTouch.TargetText = null;
            // 
            // txtPriceBase
            // 
            this.txtPriceBase.AllowDecimalDot = false;
            this.txtPriceBase.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPriceBase.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.txtPriceBase.IgnoreTouch = false;
            this.txtPriceBase.lbBackColor = System.Drawing.Color.White;
            this.txtPriceBase.lbText = "";
            this.txtPriceBase.lbWidth = 0;
            this.txtPriceBase.Location = new System.Drawing.Point(296, 112);
            this.txtPriceBase.Name = "txtPriceBase";
            this.txtPriceBase.OnlyNumbers = false;
            this.txtPriceBase.ReadOnly = true;
            this.txtPriceBase.Size = new System.Drawing.Size(180, 56);
            this.txtPriceBase.TabIndex = 300;
            this.txtPriceBase.TabStop = false;
            // 
            // kLabel3
            // 
            this.kLabel3.AutoSize = true;
            this.kLabel3.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.kLabel3.ForeColor = System.Drawing.Color.White;
            this.kLabel3.Location = new System.Drawing.Point(12, 112);
            this.kLabel3.Name = "kLabel3";
            this.kLabel3.Size = new System.Drawing.Size(232, 56);
            this.kLabel3.TabIndex = 129;
            this.kLabel3.Text = "Precio Base:";
            // 
            // kLabel2
            // 
            this.kLabel2.AutoSize = true;
            this.kLabel2.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.kLabel2.ForeColor = System.Drawing.Color.White;
            this.kLabel2.Location = new System.Drawing.Point(12, 26);
            this.kLabel2.Name = "kLabel2";
            this.kLabel2.Size = new System.Drawing.Size(126, 56);
            this.kLabel2.TabIndex = 129;
            this.kLabel2.Text = "Valor:";
            // 
            // kLabel1
            // 
            this.kLabel1.AutoSize = true;
            this.kLabel1.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.kLabel1.ForeColor = System.Drawing.Color.White;
            this.kLabel1.Location = new System.Drawing.Point(438, 26);
            this.kLabel1.Name = "kLabel1";
            this.kLabel1.Size = new System.Drawing.Size(189, 56);
            this.kLabel1.TabIndex = 129;
            this.kLabel1.Text = "Unidades:";
            // 
            // txtUnits
            // 
            this.txtUnits.AllowDecimalDot = false;
            this.txtUnits.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUnits.Enabled = false;
            this.txtUnits.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.txtUnits.IgnoreTouch = false;
            this.txtUnits.lbBackColor = System.Drawing.Color.White;
            this.txtUnits.lbText = "";
            this.txtUnits.lbWidth = 0;
            this.txtUnits.Location = new System.Drawing.Point(659, 26);
            this.txtUnits.Name = "txtUnits";
            this.txtUnits.OnlyNumbers = false;
            this.txtUnits.Size = new System.Drawing.Size(243, 56);
            this.txtUnits.TabIndex = 125;
            this.txtUnits.Text = "1";
            this.txtUnits.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtUnits.TextChanged += new System.EventHandler(this.txtUnits_TextChanged);
            this.txtUnits.Enter += new System.EventHandler(this.txtUnits_Enter);
            // 
            // txtPrice
            // 
            this.txtPrice.AllowDecimalDot = false;
            this.txtPrice.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPrice.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.txtPrice.IgnoreTouch = false;
            this.txtPrice.lbBackColor = System.Drawing.Color.White;
            this.txtPrice.lbText = "";
            this.txtPrice.lbWidth = 0;
            this.txtPrice.Location = new System.Drawing.Point(225, 26);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.OnlyNumbers = false;
            this.txtPrice.Size = new System.Drawing.Size(180, 56);
            this.txtPrice.TabIndex = 0;
            this.txtPrice.TextChanged += new System.EventHandler(this.txtPrice_TextChanged);
            this.txtPrice.Enter += new System.EventHandler(this.txtPrice_Enter);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleName = "";
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(750, 115);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RectBottom = false;
            this.btnCancel.RectLeft = false;
            this.btnCancel.RectRight = false;
            this.btnCancel.RectTop = false;
            this.btnCancel.Size = new System.Drawing.Size(152, 60);
            this.btnCancel.TabIndex = 200;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "CERRAR";
            this.btnCancel.TextTranslated.AddRange(new string[] {
            "RETURN"});
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleName = "";
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(576, 115);
            this.btnOK.Name = "btnOK";
            this.btnOK.RectBottom = false;
            this.btnOK.RectLeft = false;
            this.btnOK.RectRight = false;
            this.btnOK.RectTop = false;
            this.btnOK.Size = new System.Drawing.Size(152, 60);
            this.btnOK.TabIndex = 200;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "ACEPTAR";
            this.btnOK.TextTranslated.AddRange(new string[] {
            "RETURN"});
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SelectUnidades
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.ClientSize = new System.Drawing.Size(929, 592);
            this.ControlBox = false;
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.ecoTouch);
            this.Controls.Add(this.txtPriceBase);
            this.Controls.Add(this.kLabel3);
            this.Controls.Add(this.kLabel2);
            this.Controls.Add(this.kLabel1);
            this.Controls.Add(this.txtUnits);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "SelectUnidades";
            this.Load += new System.EventHandler(this.UnitsSelectionForm_Load);
            this.Activated += new System.EventHandler(this.UnitsSelectionForm_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private UnitsSelectionForm() {
            this.InitializeComponent();

            // Reads the static basePrice, so SelectUnits must assign it before constructing the
            // form.
            txtPriceBase.Text = basePrice.ToString();
            this.CenterToScreen();
        }

        /// <summary>
        /// The order matters: clear the old result, store the price the constructor displays, then
        /// block in the modal dialog. Closing with Cancel, or without OK, returns 0.
        /// </summary>
        internal static decimal SelectUnits(decimal k) {
            selectedUnits = 0;
            basePrice = k;

            FenviNia.AppHelpers.ShowFormModal(new UnitsSelectionForm());
            return selectedUnits;
        }

        private void btnOK_Click(object k, System.EventArgs n) {
            // An empty units box is accepted as zero units instead of failing to parse.
            if (txtUnits.Text == "") {
                txtUnits.Text = "0.0000";
            }
            selectedUnits = 0;
            if (decimal.TryParse(txtUnits.Text, out selectedUnits)) {
                selectedUnits = Math.Round(selectedUnits, 4);
            } else {
                // When parsing fails, a message is shown and the dialog stays open. TryParse has
                // already set selectedUnits to 0.
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            this.Close();
        }

        private void txtUnits_TextChanged(object k, System.EventArgs n) {
            // Skips recalculation when this box was written to by the price handler rather than
            // edited. In InitializeComponent, txtUnits is disabled.
            if ((ecoTouch.TargetText as TextBox) != txtUnits && !txtUnits.Focused) {
                return;
            }
            decimal value = 0;
            decimal big = 0;
            if (decimal.TryParse(this.txtUnits.Text, out value)) {
                // For example, base 2.50 and units 3 give 7.50, which is then passed to
                // FormatMoney.
                big = basePrice * value;
                txtPrice.Text = Iris.ReportService.FormatMoney(big);
                return;
            }
            txtPrice.Text = "0.00";
        }

        private void txtPrice_TextChanged(object k, System.EventArgs n) {
            if ((ecoTouch.TargetText as TextBox) != txtPrice && !txtPrice.Focused) {
                return;
            }
            decimal value = 0;
            decimal big = 0;
            if (decimal.TryParse(this.txtPrice.Text, out value)) {
                big = value / basePrice;
                // Multiplying by 1.0000m raises the decimal scale, so the text always has four
                // decimals. For example, price 10 and base 4 give 2.5, then 2.50000, which rounds
                // to "2.5000".
                txtUnits.Text = Math.Round((big * 1.0000m), 4).ToString();
                return;
            }
            txtUnits.Text = "0.0000";
        }

        private void btnCancel_Click(object k, System.EventArgs n) {
            selectedUnits = 0;
            Close();
        }

        private void UnitsSelectionForm_Load(object k, System.EventArgs n) {
            // At load nothing is focused or targeted yet, so this copy does not run
            // txtPrice_TextChanged. The units box keeps its designer value "1", which already
            // matches price equal to base. Select then focuses the price box, and its Enter
            // handler routes the keyboard there.
            txtPrice.Text = txtPriceBase.Text;
            txtPrice.Select();
        }

        private void UnitsSelectionForm_Activated(object k, System.EventArgs n) {
        }

        private void txtUnits_Enter(object k, System.EventArgs n) {
            // Routing the keyboard to a box also turns on that box's TextChanged recalculation
            // through the guard in its handler.
            ecoTouch.TargetText = txtUnits;
        }

        private void txtPrice_Enter(object k, System.EventArgs n) {
            ecoTouch.TargetText = txtPrice;
        }

        /// <summary>
        /// Set by SelectUnits before each dialog is created, and read by the constructor and both
        /// recalculation handlers.
        /// </summary>
        private static decimal basePrice = 0;
    }
}
