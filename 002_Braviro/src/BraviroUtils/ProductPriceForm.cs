/*
 * Price check screen for one product. The on-screen keyboard types into the code box. Enter there,
 * or the accept button, looks the code up through the document processor's Items and fills in the
 * name, price, tax and total. The clear button empties only the code box, and the close button
 * closes the form. ShowPriceSummary opens it modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FenviNia;

using Eco;
using Polimnia;
using PolimniaRounded;
using BraviroUtils;
using Braviro;

namespace BraviroUtils
{
    internal class ProductPriceForm : Form
    {
        private Documents.DocumentProcessor m_MainForm;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer tmDate;
        private PolimniaRounded.CaretTextBox txtCodeProduct;
        private Polimnia.TranslatedLabel kLabel1;
        private Polimnia.TranslatedLabel kLabel2;
        private Polimnia.TranslatedLabel kLabel3;
        private PolimniaRounded.CaretTextBox txtNameProduct;
        private PolimniaRounded.CaretTextBox txtPriceProduct;
        private PolimniaRounded.CaretTextBox txtTaxProduct;
        private Eco.TouchKeyboard ecoTouch;
        private PolimniaRounded.CaretTextBox txtTotalProduct;
        private Polimnia.TranslatedLabel kLabel4;
        private Polimnia.TranslatedLabel kLabel5;
        private Polimnia.TranslatedRoundedControl btnCancel;
        private Polimnia.TranslatedRoundedControl btnOK;
        private Polimnia.TranslatedRoundedControl btnClose;
        private static decimal result = 0;

        internal ProductPriceForm(Documents.DocumentProcessor mainform)
        {
            InitializeComponent();
            m_MainForm = mainform;
            // Keys pressed on the touch keyboard go into the product code box.
            ecoTouch.TargetText = txtCodeProduct;
            CenterToScreen();
        }

        internal static void ShowPriceSummary (Documents.DocumentProcessor mainform)
        {
            AppHelpers.ShowFormModal(new ProductPriceForm(mainform));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When the lookup returns null, the name, price, tax and total boxes keep the values
            // from the previous lookup.
            Documents.InvoiceLine productLookedUp = m_MainForm.Items.GetProduct(txtCodeProduct.Text, true);
            if (productLookedUp != null)
            {
                // Prices.Total() is used as a percentage. A price of 10.00 with 16 gives tax 1.60
                // and a total of 11.60. Math.Round rounds midpoints to even, so 0.125 becomes
                // 0.12.
                decimal tax = Math.Round(productLookedUp.CurrentPrice * productLookedUp.Prices.Total() / 100, 2);
                txtNameProduct.Text = productLookedUp.ProductAlias ?? "";
                txtPriceProduct.Text = "" + productLookedUp.CurrentPrice;
                txtTaxProduct.Text = "" + tax;
                txtTotalProduct.Text = "" + (productLookedUp.CurrentPrice + tax);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only the code is cleared; the result boxes still show the last product until the
            // next lookup.
            txtCodeProduct.Text = "";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ShowProdPrices_Activated(object sender, EventArgs e)
        {
            txtCodeProduct.Select();
            txtCodeProduct.Focus();
        }

        private void ShowProdPrices_Load(object sender, EventArgs e)
        {
            // Load reuses the Activated handler, so the code box has focus at first display.
            ShowProdPrices_Activated(null, null);
        }

        private void txtCodeProduct_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnOK_Click(null, null);
                // Suppressing the key press keeps Enter from reaching the text box after the
                // lookup has run.
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmDate = new System.Windows.Forms.Timer(this.components);
            this.txtCodeProduct = new PolimniaRounded.CaretTextBox();
            this.kLabel2 = new Polimnia.TranslatedLabel();
            this.kLabel1 = new Polimnia.TranslatedLabel();
            this.kLabel3 = new Polimnia.TranslatedLabel();
            this.txtNameProduct = new PolimniaRounded.CaretTextBox();
            this.txtPriceProduct = new PolimniaRounded.CaretTextBox();
            this.ecoTouch = new Eco.TouchKeyboard();
            this.txtTotalProduct = new PolimniaRounded.CaretTextBox();
            this.kLabel4 = new Polimnia.TranslatedLabel();
            this.txtTaxProduct = new PolimniaRounded.CaretTextBox();
            this.kLabel5 = new Polimnia.TranslatedLabel();
            this.btnCancel = new Polimnia.TranslatedRoundedControl();
            this.btnOK = new Polimnia.TranslatedRoundedControl();
            this.btnClose = new Polimnia.TranslatedRoundedControl();
            this.SuspendLayout();
            //
            // tmDate
            //
            this.tmDate.Enabled = true;
            this.tmDate.Interval = 2000;
            //
            // txtCodeProduct
            //
            this.txtCodeProduct.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCodeProduct.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.txtCodeProduct.lbBackColor = System.Drawing.Color.White;
            this.txtCodeProduct.lbText = "";
            this.txtCodeProduct.lbWidth = 0;
            this.txtCodeProduct.Location = new System.Drawing.Point(190, 19);
            this.txtCodeProduct.Name = "txtCodeProduct";
            this.txtCodeProduct.Size = new System.Drawing.Size(367, 56);
            this.txtCodeProduct.TabIndex = 108;
            this.txtCodeProduct.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCodeProduct_KeyDown);
            //
            // kLabel2
            //
            this.kLabel2.AutoSize = true;
            this.kLabel2.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.kLabel2.ForeColor = System.Drawing.Color.White;
            this.kLabel2.Location = new System.Drawing.Point(12, 19);
            this.kLabel2.Name = "kLabel2";
            this.kLabel2.Size = new System.Drawing.Size(162, 56);
            this.kLabel2.TabIndex = 130;
            this.kLabel2.Text = "Código:";
            //
            // kLabel1
            //
            this.kLabel1.AutoSize = true;
            this.kLabel1.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.kLabel1.ForeColor = System.Drawing.Color.White;
            this.kLabel1.Location = new System.Drawing.Point(17, 108);
            this.kLabel1.Name = "kLabel1";
            this.kLabel1.Size = new System.Drawing.Size(93, 29);
            this.kLabel1.TabIndex = 131;
            this.kLabel1.Text = "Nombre:";
            //
            // kLabel3
            //
            this.kLabel3.AutoSize = true;
            this.kLabel3.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.kLabel3.ForeColor = System.Drawing.Color.White;
            this.kLabel3.Location = new System.Drawing.Point(652, 162);
            this.kLabel3.Name = "kLabel3";
            this.kLabel3.Size = new System.Drawing.Size(59, 29);
            this.kLabel3.TabIndex = 131;
            this.kLabel3.Text = "Total:";
            //
            // txtNameProduct
            //
            this.txtNameProduct.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNameProduct.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.txtNameProduct.lbBackColor = System.Drawing.Color.White;
            this.txtNameProduct.lbText = "";
            this.txtNameProduct.lbWidth = 0;
            this.txtNameProduct.Location = new System.Drawing.Point(133, 109);
            this.txtNameProduct.Name = "txtNameProduct";
            this.txtNameProduct.ReadOnly = true;
            this.txtNameProduct.Size = new System.Drawing.Size(477, 28);
            this.txtNameProduct.TabIndex = 108;
            //
            // txtPriceProduct
            //
            this.txtPriceProduct.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPriceProduct.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.txtPriceProduct.lbBackColor = System.Drawing.Color.White;
            this.txtPriceProduct.lbText = "";
            this.txtPriceProduct.lbWidth = 0;
            this.txtPriceProduct.Location = new System.Drawing.Point(133, 161);
            this.txtPriceProduct.Name = "txtPriceProduct";
            this.txtPriceProduct.ReadOnly = true;
            this.txtPriceProduct.Size = new System.Drawing.Size(161, 28);
            this.txtPriceProduct.TabIndex = 108;
            //
            // ecoTouch
            //
            this.ecoTouch.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.ecoTouch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ecoTouch.Location = new System.Drawing.Point(17, 214);
            this.ecoTouch.Name = "ecoTouch";
            this.ecoTouch.Size = new System.Drawing.Size(880, 377);
            this.ecoTouch.TabIndex = 308;
            this.ecoTouch.TargetText = null;
            //
            // txtTotalProduct
            //
            this.txtTotalProduct.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTotalProduct.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.txtTotalProduct.lbBackColor = System.Drawing.Color.White;
            this.txtTotalProduct.lbText = "";
            this.txtTotalProduct.lbWidth = 0;
            this.txtTotalProduct.Location = new System.Drawing.Point(736, 161);
            this.txtTotalProduct.Name = "txtTotalProduct";
            this.txtTotalProduct.ReadOnly = true;
            this.txtTotalProduct.Size = new System.Drawing.Size(161, 28);
            this.txtTotalProduct.TabIndex = 108;
            //
            // kLabel4
            //
            this.kLabel4.AutoSize = true;
            this.kLabel4.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.kLabel4.ForeColor = System.Drawing.Color.White;
            this.kLabel4.Location = new System.Drawing.Point(17, 162);
            this.kLabel4.Name = "kLabel4";
            this.kLabel4.Size = new System.Drawing.Size(71, 29);
            this.kLabel4.TabIndex = 131;
            this.kLabel4.Text = "Precio:";
            //
            // txtTaxProduct
            //
            this.txtTaxProduct.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTaxProduct.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.txtTaxProduct.lbBackColor = System.Drawing.Color.White;
            this.txtTaxProduct.lbText = "";
            this.txtTaxProduct.lbWidth = 0;
            this.txtTaxProduct.Location = new System.Drawing.Point(449, 161);
            this.txtTaxProduct.Name = "txtTaxProduct";
            this.txtTaxProduct.ReadOnly = true;
            this.txtTaxProduct.Size = new System.Drawing.Size(161, 28);
            this.txtTaxProduct.TabIndex = 108;
            //
            // kLabel5
            //
            this.kLabel5.AutoSize = true;
            this.kLabel5.Font = new System.Drawing.Font("Homizio", 18F, System.Drawing.FontStyle.Bold);
            this.kLabel5.ForeColor = System.Drawing.Color.White;
            this.kLabel5.Location = new System.Drawing.Point(322, 161);
            this.kLabel5.Name = "kLabel5";
            this.kLabel5.Size = new System.Drawing.Size(101, 29);
            this.kLabel5.TabIndex = 131;
            this.kLabel5.Text = "Impuesto:";
            //
            // btnCancel
            //
            this.btnCancel.AccessibleName = "";
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(745, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RectBottom = false;
            this.btnCancel.RectLeft = false;
            this.btnCancel.RectRight = false;
            this.btnCancel.RectTop = false;
            this.btnCancel.Size = new System.Drawing.Size(152, 60);
            this.btnCancel.TabIndex = 314;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "LIMPIAR";
            this.btnCancel.TextTranslated.AddRange(new string[] { "RETURN" });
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
            this.btnOK.Location = new System.Drawing.Point(578, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.RectBottom = false;
            this.btnOK.RectLeft = false;
            this.btnOK.RectRight = false;
            this.btnOK.RectTop = false;
            this.btnOK.Size = new System.Drawing.Size(152, 60);
            this.btnOK.TabIndex = 313;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "ACEPTAR";
            this.btnOK.TextTranslated.AddRange(new string[] { "RETURN" });
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnClose
            //
            this.btnClose.AccessibleName = "";
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(745, 89);
            this.btnClose.Name = "btnClose";
            this.btnClose.RectBottom = false;
            this.btnClose.RectLeft = false;
            this.btnClose.RectRight = false;
            this.btnClose.RectTop = false;
            this.btnClose.Size = new System.Drawing.Size(152, 60);
            this.btnClose.TabIndex = 314;
            this.btnClose.TabStop = false;
            this.btnClose.Text = "CERRAR";
            this.btnClose.TextTranslated.AddRange(new string[] { "RETURN" });
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // ProductPriceForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(79)))), ((int)(((byte)(79)))));
            this.ClientSize = new System.Drawing.Size(915, 613);
            this.ControlBox = false;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.ecoTouch);
            this.Controls.Add(this.kLabel3);
            this.Controls.Add(this.kLabel5);
            this.Controls.Add(this.kLabel4);
            this.Controls.Add(this.kLabel1);
            this.Controls.Add(this.kLabel2);
            this.Controls.Add(this.txtTotalProduct);
            this.Controls.Add(this.txtTaxProduct);
            this.Controls.Add(this.txtPriceProduct);
            this.Controls.Add(this.txtNameProduct);
            this.Controls.Add(this.txtCodeProduct);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowProdPrice";
            this.ShowInTaskbar = false;
            this.Text = "Resumen de Facturación";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ShowProdPrices_Load);
            this.Activated += new System.EventHandler(this.ShowProdPrices_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
