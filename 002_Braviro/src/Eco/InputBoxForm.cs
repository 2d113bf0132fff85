/*
 * Shows a borderless, topmost dialog for typing text or numbers on a touch screen. Each static
 * Show method builds a form, shows it modally through AppHelpers.ShowFormModal, and then returns
 * the static result. OK or Enter stores the typed text in that result, and Back stores the default
 * text. The constructor picks either the full keyboard or the numeric pad, sizes the form for it,
 * and points the chosen control at the text box. usePasswordChar is a one-shot static switch: a
 * caller sets it before showing a dialog, and the constructor clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriNix;
using Polimnia;
using FenviNia;
using PolimniaRounded;
using Keys = System.Windows.Forms.Keys;

namespace Eco
{
    internal class InputBoxForm : Form
    {
        private IContainer components;

        private Timer timer;

        private CaretTextBox txtInput;

        private TouchKeyboard touchKeyboard;

        private TranslatedLabel lblText;

        /// <summary>
        /// Read and reset by the next constructor, so it masks input in exactly one dialog.
        /// </summary>
        internal static bool usePasswordChar = false;

        private TouchNumericPad touchNumeric;

        private string defaultText = "";

        private TouchKeyboard activeKeyboard;

        /// <summary>
        /// Shared by all instances and read by the static Show methods after the modal form closes,
        /// so it always holds the value from the latest dialog.
        /// </summary>
        private static string result = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            timer = new Timer(components);
            lblText = new TranslatedLabel();
            touchKeyboard = new TouchKeyboard();
            txtInput = new CaretTextBox();
            touchNumeric = new TouchNumericPad();
            SuspendLayout();
            timer.Enabled = true;
            timer.Interval = 2000;
            lblText.AutoSize = true;
            lblText.Font = new Font("Homizio", 16f, FontStyle.Bold);
            lblText.ForeColor = Color.White;
            lblText.Location = new Point(7, 15);
            lblText.Name = "lblText";
            lblText.Size = new Size(60, 26);
            lblText.TabIndex = 112;
            lblText.Text = "Texto:";
            lblText.TextTranslated.AddRange(new[]
            {
                "Text:"
            });
            touchKeyboard.AccessibleRole = AccessibleRole.Pane;
            touchKeyboard.BackColor = Color.FromArgb(26, 26, 26);
            touchKeyboard.ForeColor = Color.White;
            touchKeyboard.Location = new Point(14, 50);
            touchKeyboard.Name = "ecoTouchExtended";
            touchKeyboard.Size = new Size(880, 372);
            touchKeyboard.TabIndex = 111;
            touchKeyboard.TargetText = null;
            touchKeyboard.Visible = false;
            touchKeyboard.OkClicked += Keyboard_OkClicked;
            touchKeyboard.BackClicked += Keyboard_BackClicked;
            txtInput.AllowDecimalDot = false;
            txtInput.BackColor = Color.FromArgb(120, 120, 120);
            txtInput.BorderStyle = BorderStyle.None;
            txtInput.Font = new Font("Homizio", 16f, FontStyle.Bold);
            txtInput.ForeColor = Color.White;
            txtInput.IgnoreTouch = true;
            txtInput.lbBackColor = Color.White;
            txtInput.lbText = "";
            txtInput.lbWidth = 0;
            txtInput.Location = new Point(93, 15);
            txtInput.MaxLength = 36;
            txtInput.Name = "txtInput";
            txtInput.OnlyNumbers = false;
            txtInput.Size = new Size(770, 25);
            txtInput.TabIndex = 88;
            txtInput.KeyDown += txtInput_KeyDown;
            txtInput.Leave += txtInput_Leave;
            touchNumeric.AllowDecimalDot = false;
            touchNumeric.BackColor = Color.FromArgb(26, 26, 26);
            touchNumeric.Location = new Point(10, 50);
            touchNumeric.Name = "ecoTouchNumeric";
            touchNumeric.Size = new Size(529, 502);
            touchNumeric.TabIndex = 115;
            touchNumeric.TargetText = null;
            touchNumeric.Visible = false;
            touchNumeric.OkClicked += Keyboard_OkClicked;
            touchNumeric.BackClicked += Keyboard_BackClicked;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(26, 26, 26);
            ClientSize = new Size(895, 421);
            ControlBox = false;
            Controls.Add(lblText);
            Controls.Add(txtInput);
            Controls.Add(touchNumeric);
            Controls.Add(touchKeyboard);
            FormBorderStyle = FormBorderStyle.None;
            Icon = ResourcesEco.nmsicon;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputBox";
            ShowInTaskbar = false;
            Text = "Entre Texto";
            TopMost = true;
            Load += InputBoxForm_Load;
            Activated += InputBoxForm_Activated;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Returns -1 when the text does not parse, including empty input or a cancel with an empty
        /// default, so a typed -1 cannot be told apart from a failure.
        /// </summary>
        internal static int ReadInt(string text)
        {
            var value = -1;
            if (!int.TryParse(ShowTextInput(text), out value))
            {
                return -1;
            }

            return value;
        }

        internal static string ShowTextInput(string text)
        {
            return ShowTextInput(text, -1);
        }

        internal static string ShowTextInput(string text, string text2)
        {
            return ShowTextInput(text, -1, text2);
        }

        internal static string ShowTextInput(string text, int n, string _defText)
        {
            // bc.none selects the full keyboard with no numeric restriction.
            AppHelpers.ShowFormModal(new InputBoxForm(text, n, bc.none, _defText));
            return result;
        }

        internal static string ShowTextInput(string text, int n)
        {
            return ShowTextInput(text, n, "");
        }

        internal static string ShowNumericInput(string text, int n)
        {
            AppHelpers.ShowFormModal(new InputBoxForm(text, n, bc.number, ""));
            return result;
        }

        internal static string ShowNumericInput(string text, int n, bool flag, string _defText)
        {
            // flag selects bc.onlybig, which enables the pad's extra input and allows the decimal
            // dot; otherwise the input is plain numeric.
            AppHelpers.ShowFormModal(new InputBoxForm(text, n, flag ? bc.onlybig : bc.number, _defText));
            return result;
        }

        internal InputBoxForm(string text, int n, bc _onlyNumeric, string _defText)
        {
            InitializeComponent();
            LanguageSelector.ApplyLanguage(Controls, true);
            if (usePasswordChar)
            {
                txtInput.PasswordChar = '*';
            }

            // Cleared whether or not it was set, so the mask never carries over to a later dialog.
            usePasswordChar = false;
            if (_onlyNumeric != bc.none)
            {
                // Numeric dialogs measure from "Monto: " rather than the designer text, so the
                // width difference computed below starts from this label.
                lblText.Text = "Monto: ";
            }

            Text = text;
            // The label grows to fit the prompt, and the text box is shifted right and narrowed by
            // the same amount; for example, a 60 px label that becomes 140 px moves the box from
            // 93 to 173 and narrows it from 770 to 690.
            var num = lblText.Width;
            lblText.Text = text;
            num = lblText.Width - num;
            txtInput.Left += num;
            txtInput.Width -= num;
            if (n != -1)
            {
                txtInput.MaxLength = n;
            }

            // defaultText is kept so Back can return it unchanged.
            txtInput.Text = defaultText = _defText;
            txtInput.OnlyNumbers = _onlyNumeric != bc.none;
            if (txtInput.OnlyNumbers)
            {
                activeKeyboard = touchNumeric;
                activeKeyboard.EnableInput(_onlyNumeric == bc.onlybig);
                // The numeric pad needs a narrower, taller form, so the box width is recomputed
                // from 419 less the label growth.
                Width = 543;
                Height = 554;
                txtInput.Width = 419 - num;
            }
            else
            {
                activeKeyboard = touchKeyboard;
            }

            activeKeyboard.TargetText = txtInput;
            // The decimal dot is allowed only in the onlybig mode, and the pad and the text box
            // are kept in step.
            touchNumeric.AllowDecimalDot = txtInput.AllowDecimalDot = _onlyNumeric == bc.onlybig;
            activeKeyboard.Visible = true;
            CenterToScreen();
        }

        private void InputBoxForm_Load(object sender, EventArgs e)
        {
            txtInput.Focus();
            txtInput.Select();
        }

        private void Keyboard_OkClicked(object sender, EventArgs e)
        {
            result = txtInput.Text;
            Close();
        }

        private void Keyboard_BackClicked(object sender, EventArgs e)
        {
            result = defaultText;
            Close();
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter ends the dialog the same way the keyboard's OK does.
            if (e.KeyCode == Keys.Return)
            {
                Keyboard_OkClicked(null, null);
            }
        }

        private void txtInput_Leave(object sender, EventArgs e)
        {
        }

        private void InputBoxForm_Activated(object sender, EventArgs e)
        {
            // Pending messages are processed before focus is set, so the text box takes focus
            // after activation finishes.
            Application.DoEvents();
            txtInput.Focus();
            txtInput.Select();
        }
    }
}
