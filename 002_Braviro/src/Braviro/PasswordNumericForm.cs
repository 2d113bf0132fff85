/*
 * Runs a login that asks only for a numeric code, typed in txtAltCode by keyboard or on the touch
 * pad. FenviNia.BraviroUser.FindByAltCode looks the code up, its user code and password are
 * written into the inherited hidden userBox and passwordBox, and the inherited Authenticate then
 * runs. The pad's back button cancels the login, and the warning box's accept button resets the
 * form for another try.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Braviro
{
    internal class PasswordNumericForm : LoginForm
    {
        IContainer components;
        PolimniaRounded.CaretTextBox txtAltCode;
        Eco.TouchNumericPad ecoTouchNumeric;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }


        void InitializeComponent()
        {
            this.txtAltCode = new PolimniaRounded.CaretTextBox();
            this.ecoTouchNumeric = new Eco.TouchNumericPad();
            this.warningBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(147, 1590);
            this.passwordBox.Visible = false;
            // 
            // touchPad
            // 
            this.touchPad.Location = new System.Drawing.Point(726, 98);
            this.touchPad.Size = new System.Drawing.Size(168, 377);
            this.touchPad.TargetText = this.userBox;
            // 
            // passwordLabel
            // 
            this.passwordLabel.Location = new System.Drawing.Point(-153, 59);
            // 
            // userBox
            // 
            this.userBox.Location = new System.Drawing.Point(109, 1500);
            this.userBox.Size = new System.Drawing.Size(515, 25);
            this.userBox.Visible = false;
            // 
            // userLabel
            // 
            this.userLabel.Text = "Código:";
            // 
            // warningBox
            // 
            this.warningBox.Size = new System.Drawing.Size(553, 566);
            // 
            // warningLabel
            // 
            this.warningLabel.Location = new System.Drawing.Point(48, 132);
            this.warningLabel.Size = new System.Drawing.Size(450, 106);
            // 
            // acceptButton
            // 
            this.acceptButton.Location = new System.Drawing.Point(129, 268);
            // 
            // txtAltCode
            // 
            this.txtAltCode.AllowDecimalDot = false;
            this.txtAltCode.BackColor = System.Drawing.Color.FromArgb(120, 120, 120);
            this.txtAltCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAltCode.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.txtAltCode.ForeColor = System.Drawing.Color.White;
            this.txtAltCode.IgnoreTouch = false;
            this.txtAltCode.lbBackColor = System.Drawing.Color.White;
            this.txtAltCode.lbText = "";
            this.txtAltCode.lbWidth = 0;
            this.txtAltCode.Location = new System.Drawing.Point(99, 15);
            this.txtAltCode.MaxLength = 36;
            this.txtAltCode.Name = "txtAltCode";
            this.txtAltCode.OnlyNumbers = true;
            this.txtAltCode.PasswordChar = '*';
            this.txtAltCode.Size = new System.Drawing.Size(439, 25);
            this.txtAltCode.TabIndex = 118;
            this.txtAltCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAltCode_KeyDown);
            // 
            // ecoTouchNumeric
            // 
            this.ecoTouchNumeric.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.ecoTouchNumeric.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.ecoTouchNumeric.Location = new System.Drawing.Point(14, 57);
            this.ecoTouchNumeric.Name = "ecoTouchNumeric";
            this.ecoTouchNumeric.Size = new System.Drawing.Size(524, 508);
            this.ecoTouchNumeric.TabIndex = 115;
            this.ecoTouchNumeric.TargetText = null;
            this.ecoTouchNumeric.BackClicked += new System.EventHandler(this.btnF5_Click);
            this.ecoTouchNumeric.OkClicked += new System.EventHandler(this.btnEnter_Click);
            // 
            // PasswordNumericForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
            this.ClientSize = new System.Drawing.Size(554, 567);
            this.Controls.Add(this.txtAltCode);
            this.Controls.Add(this.ecoTouchNumeric);
            this.Icon = global::DorriNix.ResourcesBraviro.nmsicon;
            this.Name = "InputPasswordNumeric";
            this.Load += new System.EventHandler(this.Form_Load);
            this.Controls.SetChildIndex(this.warningBox, 0);
            this.Controls.SetChildIndex(this.ecoTouchNumeric, 0);
            this.Controls.SetChildIndex(this.txtAltCode, 0);
            this.Controls.SetChildIndex(this.userBox, 0);
            this.Controls.SetChildIndex(this.touchPad, 0);
            this.Controls.SetChildIndex(this.passwordLabel, 0);
            this.Controls.SetChildIndex(this.passwordBox, 0);
            this.Controls.SetChildIndex(this.userLabel, 0);
            this.warningBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

 

        internal PasswordNumericForm(Documents.ReferenceData _myEnv, string _title)
            : base(_myEnv, _title)
        {
            InitializeComponent();

            // Points the inherited touchPad field at the numeric pad, so base code that uses
            // touchPad works on the pad this form shows. It also replaces the designer's null
            // TargetText with the code box.
            touchPad = ecoTouchNumeric;
            ecoTouchNumeric.TargetText = txtAltCode;

            // Detaches the base AcceptWarning handler, so dismissing the warning runs only
            // btnSaveNewClick. Adding without removing would run both.
            acceptButton.Click -= AcceptWarning;
            acceptButton.Click += btnSaveNewClick;



        }

        private void btnSaveNewClick(object sender, EventArgs e)
        {
            userBox.Text = "";
            passwordBox.Text = "";

            warningBox.Visible = false;
            warningBox.SendToBack();


            txtAltCode.Text = "";
            Form_Load(null,null);
        }

        void Form_Load(object sender, EventArgs e)
        {

            txtAltCode.Focus();
            txtAltCode.Select();

        }

        private void txtAltCode_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                btnEnter_Click(null, null);
        }

        private void btnEnter_Click(object sender, EventArgs e)
        {
            if (txtAltCode.Text == "")
            {
                ecoTouchNumeric.TargetText = txtAltCode;
                txtAltCode.Select();
                return;

            }


            string code = txtAltCode.Text;

            FenviNia.BraviroUser stk = FenviNia.BraviroUser.FindByAltCode(code);
            if (stk != null)
            {

                userBox.Text = stk.Code;
                passwordBox.Text = stk.Password;
            }
            else
            {
                // An unknown code still goes through Authenticate, with ERROR in both boxes.
                userBox.Text = "ERROR";
                passwordBox.Text = "ERROR";
            }
            Authenticate(null, null);
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            CancelLogin(null, null);
        }
    }
}
