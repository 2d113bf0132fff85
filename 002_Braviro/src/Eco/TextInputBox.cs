/*
 * Modal prompt with a message, a read-only prefilled text and two captioned buttons. ShowTextInput
 * returns 1 for the OK button or Return in the text box, 2 for the other button, and 0 if the form
 * closes any other way. The answer lives in a static field that is reset on each call.
 */
using System;
using System.Windows.Forms;

using Eco;
using FenviNia;
using Polimnia;
using PolimniaRounded;

namespace Eco
{
    class TextInputBox : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer tmDate;
        private TranslatedLabel txtMessage;
        private TranslatedRoundedControl btnOK;
        private TranslatedRoundedControl btnOtherOption;
        private CaretTextBox txtInput;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmDate = new System.Windows.Forms.Timer(this.components);
            this.txtMessage = new Polimnia.TranslatedLabel();
            this.txtInput = new CaretTextBox();
            this.btnOK = new Polimnia.TranslatedRoundedControl();
            this.btnOtherOption = new Polimnia.TranslatedRoundedControl();
            this.SuspendLayout();
            // 
            // tmDate
            // 
            this.tmDate.Enabled = true;
            this.tmDate.Interval = 2000;
            //
            // txtMessage
            //
            this.txtMessage.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.txtMessage.ForeColor = System.Drawing.Color.White;
            this.txtMessage.Location = new System.Drawing.Point(81, 55);
            this.txtMessage.Name = "lblText";
            this.txtMessage.Size = new System.Drawing.Size(746, 66);
            this.txtMessage.TabIndex = 112;
            this.txtMessage.Text = "Texto:";
            this.txtMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.txtMessage.TextTranslated.AddRange(new string[] { "Text:" });
            //
            // txtInput
            //
            this.txtInput.AllowDecimalDot = false;
            this.txtInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInput.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.txtInput.ForeColor = System.Drawing.Color.White;
            this.txtInput.IgnoreTouch = false;
            this.txtInput.lbBackColor = System.Drawing.Color.White;
            this.txtInput.lbText = "";
            this.txtInput.lbWidth = 0;
            this.txtInput.Location = new System.Drawing.Point(187, 154);
            this.txtInput.MaxLength = 36;
            this.txtInput.Name = "txtInput";
            this.txtInput.OnlyNumbers = false;
            this.txtInput.ReadOnly = true;
            this.txtInput.Size = new System.Drawing.Size(541, 56);
            this.txtInput.TabIndex = 88;
            this.txtInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBarcode_KeyDown);
            // 
            // btnOK
            //
            this.btnOK.AccessibleName = "";
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(198)))), ((int)(((byte)(63)))));
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(155, 279);
            this.btnOK.Name = "btnOK";
            this.btnOK.RectBottom = false;
            this.btnOK.RectLeft = false;
            this.btnOK.RectRight = false;
            this.btnOK.RectTop = false;
            this.btnOK.Size = new System.Drawing.Size(282, 151);
            this.btnOK.TabIndex = 115;
            this.btnOK.TextTranslated.AddRange(new string[] { "RETURN" });
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnOtherOption
            // 
            this.btnOtherOption.AccessibleName = "";
            this.btnOtherOption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.btnOtherOption.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOtherOption.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.btnOtherOption.ForeColor = System.Drawing.Color.White;
            this.btnOtherOption.Location = new System.Drawing.Point(483, 279);
            this.btnOtherOption.Name = "btnOtherOption";
            this.btnOtherOption.RectBottom = false;
            this.btnOtherOption.RectLeft = false;
            this.btnOtherOption.RectRight = false;
            this.btnOtherOption.RectTop = false;
            this.btnOtherOption.Size = new System.Drawing.Size(282, 151);
            this.btnOtherOption.TabIndex = 115;
            this.btnOtherOption.TextTranslated.AddRange(new string[] { "RETURN" });
            this.btnOtherOption.UseVisualStyleBackColor = false;
            this.btnOtherOption.Click += new System.EventHandler(this.btnOtherOption_Click);
            // 
            // TextInputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(908, 478);
            this.ControlBox = false;
            this.Controls.Add(this.btnOtherOption);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.txtInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesEco.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionBox";
            this.ShowInTaskbar = false;
            this.Text = "Entre Texto";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OptionBox_Load);
            this.Activated += new System.EventHandler(this.OptionBox_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Static, so it is shared by all instances; ShowTextInput reads it once the modal form has
        /// returned.
        /// </summary>
        internal static int result;

        internal static int ShowTextInput (string message, string prefil, string okText, string optionText)
        {
            // Reset first, so a form closed without either button yields 0.
            result = 0;
            AppHelpers.ShowFormModal(new TextInputBox(message, prefil, okText, optionText));
            return result;
        }

        internal TextInputBox(string message, string prefil, string okText, string optionText)
        {
            InitializeComponent();
            txtMessage.Text = message;
            txtInput.Text = prefil;
            btnOK.Text = okText;
            btnOtherOption.Text = optionText;
            CenterToScreen();
        }

        private void OptionBox_Load(object sender, EventArgs e)
        {
            txtInput.Focus();
            txtInput.Select();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            result = 1;
            Close();
        }

        private void txtBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            // Return takes the same path as the OK button and sets result to 1.
            if (e.KeyCode == Keys.Return)
            {
                btnOK_Click(null, null);
            }
        }

        private void OptionBox_Activated(object sender, EventArgs e)
        {
            // Pending window messages are processed before focus and selection move to the input
            // box.
            System.Windows.Forms.Application.DoEvents();
            this.txtInput.Focus();
            this.txtInput.Select();
        }

        private void btnOtherOption_Click(object sender, EventArgs e)
        {
            result = 2;
            Close();
        }
    }
}
