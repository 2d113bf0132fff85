/*
 * Shows a touch-screen dialog for entering text or numbers and hands the typed value back through
 * static helpers. Each ShowInput or ShowNumericInput call builds a new form. Its constructor picks
 * the QWERTY or the numeric keypad, sizes the entry box around the title and points the keypad at
 * the box. The dialog closes through the keypad's done or minus events or the Enter key. These
 * store either the typed text or the opening default text in the shared static result, which the
 * helper then returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenviNia;
using Polimnia;
using PolimniaRounded;

namespace Eco
{
    class InputBoxForm : Form
    {
        /// <summary>
        /// Set by a caller just before opening a dialog to mask the input with '*'. The constructor
        /// reads it and then clears it, so it affects only the next dialog created.
        /// </summary>
        internal static bool PasswordMode = false;

        IContainer components;
        Timer ecoTouchQWERTY_timer;
        PolimniaRounded.CaretTextBox txtInput;
        TouchKeyboard ecoTouchQWERTY;
        TranslatedRoundedControl lblText;
        TouchNumericForm ecoTouchNumeric;
        /// <summary>
        /// Holds whichever keypad the constructor chose; it is declared as TouchKeyboard yet also
        /// receives ecoTouchNumeric.
        /// </summary>
        TouchKeyboard etoPublic;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both keypads are created hidden at nearly the same spot, and the constructor makes one
        /// of them visible. Both raise DoneE and MinusClickE into the same two handlers, so either
        /// pad closes the dialog the same way.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            ecoTouchQWERTY_timer = new Timer(this.components);
            lblText = new Polimnia.TranslatedRoundedControl();
            ecoTouchQWERTY = new TouchKeyboard();
            txtInput = new PolimniaRounded.CaretTextBox();
            ecoTouchNumeric = new TouchNumericForm();

            this.SuspendLayout();
            // 
            // ecoTouchQWERTY_timer
            // 
            this.ecoTouchQWERTY_timer.Enabled = true;
            this.ecoTouchQWERTY_timer.Interval = 2000;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = System.Drawing.Color.White;
            this.lblText.Location = new System.Drawing.Point(7, 15);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(60, 26);
            this.lblText.TabIndex = 112;
            this.lblText.Text = "Texto:";
            this.lblText.TextTranslated.AddRange(new string[] {
            "Text:"});
            // 
            // ecoTouchQWERTY
            // 
            this.ecoTouchQWERTY.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.ecoTouchQWERTY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ecoTouchQWERTY.ForeColor = System.Drawing.Color.White;
            this.ecoTouchQWERTY.Location = new System.Drawing.Point(14, 50);
            this.ecoTouchQWERTY.Name = "ecoTouchExtended";
            this.ecoTouchQWERTY.Size = new System.Drawing.Size(880, 372);
            this.ecoTouchQWERTY.TabIndex = 111;
            this.ecoTouchQWERTY.TargetText = null;
            this.ecoTouchQWERTY.Visible = false;
            this.ecoTouchQWERTY.DoneE += new System.EventHandler(this.ecoTouchQWERTY_DoneE);
            this.ecoTouchQWERTY.MinusClickE += new System.EventHandler(this.ecoTouchQWERTY_MinusClickE);

            // 
            // txtInput
            // 
            this.txtInput.AllowDecimalDot = false;
            this.txtInput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInput.Font = new System.Drawing.Font("Homizio", 16f, System.Drawing.FontStyle.Bold);
            this.txtInput.ForeColor = System.Drawing.Color.White;
            this.txtInput.IgnoreTouch = true;
            this.txtInput.lbBackColor = System.Drawing.Color.White;
            this.txtInput.lbText = "";
            this.txtInput.lbWidth = 0;
            this.txtInput.Location = new System.Drawing.Point(93, 15);
            this.txtInput.MaxLength = 36;
            this.txtInput.Name = "txtInput";
            this.txtInput.OnlyNumbers = false;
            this.txtInput.Size = new System.Drawing.Size(770, 25);
            this.txtInput.TabIndex = 88;
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
            this.txtInput.Leave += new System.EventHandler(this.txtInput_Leave);
            // 
            // ecoTouchNumeric
            // 
            this.ecoTouchNumeric.AllowDecimalDot = false;
            this.ecoTouchNumeric.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));

            this.ecoTouchNumeric.Location = new System.Drawing.Point(10, 50);
            this.ecoTouchNumeric.Name = "ecoTouchNumeric";
            this.ecoTouchNumeric.Size = new System.Drawing.Size(529, 502);
            this.ecoTouchNumeric.TabIndex = 115;
            this.ecoTouchNumeric.TargetText = null;
            this.ecoTouchNumeric.Visible = false;
            this.ecoTouchNumeric.DoneE += new System.EventHandler(this.ecoTouchQWERTY_DoneE);
            this.ecoTouchNumeric.MinusClickE += new System.EventHandler(this.ecoTouchQWERTY_MinusClickE);

            // 
            // InputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(895, 421);
            this.ControlBox = false;
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.ecoTouchNumeric);
            this.Controls.Add(this.ecoTouchQWERTY);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesEco.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowInTaskbar = false;
            this.Text = "Entre Texto";
            this.TopMost = true;

            this.Load += new System.EventHandler(this.InputBox_Load);
            this.Activated += new System.EventHandler(this.InputBox_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();


        }



        /// <summary>
        /// Returns -1 when the text does not parse as an int, including empty text, so a typed -1
        /// looks the same as no number.
        /// </summary>
        internal static int ShowInputAsInt(string param)
        {
            int result = -1;
            if (!int.TryParse(ShowInput(param), out result))
                return -1;
            return result;
        }

        internal static string ShowInput(string param)
        {
            return ShowInput(param, -1, "");
        }
        internal static string ShowInput(string param, string _defText)
        {
            return ShowInput(param, -1, _defText);
        }
        /// <summary>
        /// Returns the static result, which only the done and minus handlers assign. A maxLength of
        /// -1 keeps the designer's 36-character limit.
        /// </summary>
        internal static string ShowInput(string param, int maxLength, string _defText)
        {
            AppHelpers.ShowTrackedDialog(new InputBoxForm(param, maxLength, Alignment.nbox, _defText));
            return result;
        }

        internal static string ShowInput(string param, int maxLength)
        {
            return ShowInput(param, maxLength, "");
        }
        internal static string ShowNumericInput(string param, int maxLength)
        {
            AppHelpers.ShowTrackedDialog(new InputBoxForm(param, maxLength, Alignment.numericBox, ""));
            return result;
        }

        /// <summary>
        /// _decimalDot selects numeric2Box, which lets both the text box and the numeric pad accept
        /// a decimal dot; otherwise numericBox allows whole numbers only.
        /// </summary>
        internal static string ShowNumericInput(string param, int maxLength, bool _decimalDot, string _defText)
        {
            AppHelpers.ShowTrackedDialog(new InputBoxForm(param, maxLength, _decimalDot ? Alignment.numeric2Box : Alignment.numericBox, _defText));
            return result;
        }

        /// <summary>
        /// Keeps the opening text so the minus key can return it in place of whatever was typed.
        /// </summary>
        string defTextBlank = "";

        internal InputBoxForm(string title, int maxLength, Alignment _onlyNumeric, string _defText)
        {
            InitializeComponent();
            Localization.ApplyLayout(this.Controls, true);
            if (PasswordMode)
                txtInput.PasswordChar = '*';

            // Cleared after use so that a later caller who does not set it gets plain text.
            PasswordMode = false;
            // El lblText => es el texto anterior al textbox, a la izq.
            // Para el caso de digitar cantidades, hay que decir "Monto:"
            if (_onlyNumeric != Alignment.nbox)
                lblText.Text = "Monto: ";

            // The label text set just above is overwritten by the title below, so for numeric
            // dialogs "Monto: " serves only as the width baseline for the shift.
            this.Text = title;

            // Para el tamaño automático ajustado del lblText
            int lblSize = lblText.Width;
            // AutoSize makes the label width follow its text, so the width after the title minus
            // the width before is how far the box must move. For example, a label growing from 60
            // to 140 pixels gives lblSize 80, moving txtInput from 93 to 173 and narrowing it from
            // 770 to 690.
            lblText.Text = title;
            lblSize = lblText.Width - lblSize;

            // Ajustamos el ancho del textbox de entrada
            txtInput.Left += lblSize;
            txtInput.Width -= lblSize;

            if (maxLength != -1)
                txtInput.MaxLength = maxLength;

            txtInput.Text = defTextBlank = _defText;
            txtInput.OnlyNumbers = _onlyNumeric != Alignment.nbox;
            
            // The numeric pad is taller and narrower, so the form becomes 543 by 554 and the box
            // width is recomputed from 419, replacing the width adjusted above.
            if (txtInput.OnlyNumbers)
            {
                etoPublic = ecoTouchNumeric;
                etoPublic.SetDecimalMode(_onlyNumeric == Alignment.numeric2Box);
                this.Width = 543;
                this.Height = 554;
                txtInput.Width = 419 - lblSize;
            }
            else
            {
                etoPublic = ecoTouchQWERTY;
            }
            etoPublic.TargetText = txtInput;
            txtInput.AllowDecimalDot = _onlyNumeric == Alignment.numeric2Box;
            ecoTouchNumeric.AllowDecimalDot = _onlyNumeric == Alignment.numeric2Box;
            etoPublic.Visible = true;
            this.CenterToScreen();
        }

        private void InputBox_Load(object sender, EventArgs e)
        {
            txtInput.Focus();
            txtInput.Select();
        }

        /// <summary>
        /// Stores the typed text as the dialog result; the Enter key in txtInput also arrives here.
        /// </summary>
        private void ecoTouchQWERTY_DoneE(object sender, EventArgs e)
        {
            result = txtInput.Text;
            this.Close();
        }

        /// <summary>
        /// Returns the text the dialog opened with and discards any edits.
        /// </summary>
        private void ecoTouchQWERTY_MinusClickE(object sender, EventArgs e)
        {
            result = defTextBlank;
            this.Close();
        }


        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                ecoTouchQWERTY_DoneE(null, null);
        }

        private void txtInput_Leave(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// DoEvents lets pending window messages run before focus is moved into the box.
        /// </summary>
        private void InputBox_Activated(object sender, EventArgs e)
        {
            Application.DoEvents();
            txtInput.Focus();
            txtInput.Select();
        }

        /// <summary>
        /// Shared by every dialog; it starts as empty text and is assigned only by the done and
        /// minus handlers.
        /// </summary>
        private static string result = "";

    }
}
