/*
 * Shows a touch-friendly login dialog whose result is left in the static CurrentCredentials, which
 * stays null unless a login succeeds, so callers read it after the form closes. Authenticate can
 * be reached from the touch keyboard's OK key, Enter in the password box, a card read or the
 * access timer. It looks the user up, checks the permission and the password, and either shows the
 * full-size warning overlay or builds the AliasEntry and closes. Cancel and the warning's accept
 * button both clear CurrentCredentials and close. Every text change in either box runs
 * TryAccessCard, which can split a single card read into user code and password by configured
 * offsets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using Eco;
using Polimnia;
using Norletia;
using Documents;
using FenviNia;
using PolimniaRounded;

namespace Braviro
{
    class LoginForm : Form
    {
        /// <summary>
        /// Option name looked up in the found user's Config by Authenticate; only the two-argument
        /// constructor sets it.
        /// </summary>
        internal string RequiredPermission = "";

        internal LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These three statics are shared by every instance: the login result, a one-shot flag
        /// asking to remember the next user, and the remembered user code.
        /// </summary>
        internal static Documents.AliasEntry CurrentCredentials = null;
        internal static bool RememberUser = false;
        internal static string RememberedUser = "";

        private Documents.ReferenceData environment = null;
        private Eco.TouchKeyboard keyboard = null;

        internal LoginForm(Documents.ReferenceData _myEnv, string permission)
        {
            // Cleared first so a result left by an earlier login is never read as this login's
            // success.
            CurrentCredentials = null;
            environment = _myEnv;
            InitializeComponent();
            keyboard = this.touchPad;
            // Index 1 switches the title to English; otherwise the Spanish title set in
            // InitializeComponent stays.
            if (LanguageSelector.LanguageIndex == 1)
            {
                Text = "Enter Credentials";
            }
            LanguageSelector.ApplyLanguage(Controls, true);
            RequiredPermission = permission;
            // The touch keyboard types into whichever box TargetText names; it starts on the user
            // box and the Enter handlers move it.
            keyboard.TargetText = this.userBox;
            this.CenterToScreen();
            // With a remembered user the code is filled in and locked, so only the password can be
            // typed.
            if (LoginForm.RememberedUser != "")
            {
                this.userBox.Text = LoginForm.RememberedUser;
                this.userBox.Enabled = false;
            }
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.userBox.Focus();
            this.userBox.Select();
        }

        protected void Authenticate(object sender, EventArgs e)
        {
            // An empty password does not fail the login: the OK key then just moves the keyboard
            // and selection to the password box.
            if (this.passwordBox.Text == "")
            {
                keyboard.TargetText = this.passwordBox;
                this.passwordBox.Select();
                return;
            }
            string code = this.userBox.Text;
            string password = this.passwordBox.Text;
            string error = "";
            FenviNia.BraviroUser user = FenviNia.BraviroUser.FindUser(code, true);
            if (user == null)
            {
                error = "Código no encontrado";
            }
            else if (!Norletia.MainForm.ContainsOption(user.Config, RequiredPermission) && RequiredPermission != "PermCanConfig")
            {
                error = "Usuario no autorizado";
            }
            else if (user.Password.ToUpper() != password.ToUpper())
            {
                error = "Contraseña inválida";
            }
            if (error != "")
            {
                this.warningBox.Visible = true;
                this.warningBox.BringToFront();
                this.warningLabel.Text = error;
                return;
            }
            // The AliasEntry constructor is chosen by whether an environment was passed; the
            // parameterless constructor never sets one.
            if (this.environment == null)
            {
                LoginForm.CurrentCredentials = new Documents.AliasEntry(user.VendorId, "");
            }
            else
            {
                LoginForm.CurrentCredentials = new Documents.AliasEntry(this.environment, user.VendorId);
            }
            // The flag is cleared as soon as it is used, so only the first successful login after
            // it is set is remembered.
            if (LoginForm.RememberUser)
            {
                LoginForm.RememberedUser = this.userBox.Text;
                LoginForm.RememberUser = false;
            }
            // Pending window messages are pumped before closing; CancelLogin does the same.
            Thread.Sleep(20);
            Application.DoEvents();
            this.Close();
        }

        protected void CancelLogin(object sender, EventArgs e)
        {
            LoginForm.CurrentCredentials = null;
            Thread.Sleep(20);
            Application.DoEvents();
            this.Close();
        }

        private void TouchPad_Paint(object sender, PaintEventArgs e)
        {

        }

        private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.Authenticate(null, null);
            }
        }

        /// <summary>
        /// Accepting a warning ends the whole login with no credentials rather than returning to
        /// the fields.
        /// </summary>
        internal void AcceptWarning(object sender, EventArgs e)
        {
            this.CancelLogin(null, null);
        }

        private void WarningBox_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns true only after it split a complete card read and ran Authenticate. Configured
        /// starts are 1-based: "0" is prepended so an empty value parses as 0, then 1 is subtracted
        /// and clamped at 0. For example, with user start 2, length 4, password start 6, length 3
        /// and first character ";", the text ";1234567" gives user "1234" (index 1) and password
        /// "567" (index 5).
        /// </summary>
        private bool TryAccessCard()
        {
            if (!Norletia.MainForm.IsSettingEnabled("useAccess"))
            {
                return false;
            }
            int userStart = int.Parse("0" + Norletia.MainForm.ReadConfigValue("valAccessUserInit")) - 1;
            int userLength = int.Parse("0" + Norletia.MainForm.ReadConfigValue("valAccessUserLen"));
            int passwordStart = int.Parse("0" + Norletia.MainForm.ReadConfigValue("valAccessPassInit")) - 1;
            int passwordLength = int.Parse("0" + Norletia.MainForm.ReadConfigValue("valAccessPassLen"));
            string firstChar = Norletia.MainForm.ReadConfigValue("valAccessFirstChar");
            if (userStart < 0)
            {
                userStart = 0;
            }
            if (passwordStart < 0)
            {
                passwordStart = 0;
            }
            if (this.userBox.Text.Length < 1)
            {
                return false;
            }
            if (this.userBox.Text.Substring(0, 1) != firstChar)
            {
                return false;
            }
            // From the first character on, a card read is masked and the 200 ms access timer is
            // running.
            this.userBox.PasswordChar = '*';
            if (!this.accessTimer.Enabled)
            {
                this.accessTimer.Start();
            }
            // Text too short for either part is treated as a read still arriving, since each new
            // character raises TextChanged again.
            if (this.userBox.Text.Length < userStart + userLength)
            {
                return false;
            }
            if (this.userBox.Text.Length < passwordStart + passwordLength)
            {
                return false;
            }
            string userPart = this.userBox.Text.Substring(userStart, userLength);
            string passwordPart = this.userBox.Text.Substring(passwordStart, passwordLength);
            this.userBox.Text = userPart;
            this.passwordBox.Text = passwordPart;
            this.Authenticate(null, null);
            return true;
        }

        private void UserBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.passwordBox.Focus();
                this.passwordBox.Select();
                keyboard.TargetText = this.passwordBox;
            }
        }

        private void Credentials_TextChanged(object sender, EventArgs e)
        {
            this.TryAccessCard();
        }

        private void PasswordBox_Enter(object sender, EventArgs e)
        {
            keyboard.TargetText = this.passwordBox;
        }

        private void UserBox_Enter(object sender, EventArgs e)
        {
            keyboard.TargetText = this.userBox;
        }

        /// <summary>
        /// Replaces the password with a fixed marker and authenticates, so a card read still
        /// incomplete when the tick arrives goes through the normal checks with that value.
        /// </summary>
        private void AccessTimer_Tick(object sender, EventArgs e)
        {
            this.passwordBox.Text = "**INVALID**";
            this.Authenticate(null, null);
        }

        /// <summary>
        /// Keeps the dialog in front and focused each time it is activated, together with TopMost.
        /// </summary>
        private void LoginForm_Activated(object sender, EventArgs e)
        {
            Application.DoEvents();
            this.BringToFront();
            this.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The warning box covers the whole client area and starts hidden. The touch keyboard's OK
        /// runs Authenticate and its Back runs CancelLogin, and both text boxes share
        /// Credentials_TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.accessTimer = new System.Windows.Forms.Timer(this.components);
            this.warningBox = new System.Windows.Forms.GroupBox();
            this.acceptButton = new Polimnia.TranslatedRoundedControl();
            this.warningLabel = new Polimnia.TranslatedLabel();
            this.userLabel = new Polimnia.TranslatedLabel();
            this.userBox = new PolimniaRounded.CaretTextBox();
            this.passwordLabel = new Polimnia.TranslatedLabel();
            this.passwordBox = new PolimniaRounded.CaretTextBox();
            this.touchPad = new Eco.TouchKeyboard();
            this.warningBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // accessTimer
            // 
            this.accessTimer.Interval = 200;
            this.accessTimer.Tick += new System.EventHandler(this.AccessTimer_Tick);
            // 
            // warningBox
            // 
            this.warningBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.warningBox.Controls.Add(this.acceptButton);
            this.warningBox.Controls.Add(this.warningLabel);
            this.warningBox.Location = new System.Drawing.Point(0, -1);
            this.warningBox.Name = "boxWarning";
            this.warningBox.Size = new System.Drawing.Size(908, 478);
            this.warningBox.TabIndex = 113;
            this.warningBox.TabStop = false;
            this.warningBox.Visible = false;
            this.warningBox.Enter += new System.EventHandler(this.WarningBox_Enter);
            // 
            // acceptButton
            // 
            this.acceptButton.AccessibleName = "";
            this.acceptButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(90)))), ((int)(((byte)(36)))));
            this.acceptButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.acceptButton.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.acceptButton.ForeColor = System.Drawing.Color.White;
            this.acceptButton.Location = new System.Drawing.Point(310, 266);
            this.acceptButton.Name = "btnError";
            this.acceptButton.RectBottom = false;
            this.acceptButton.RectLeft = false;
            this.acceptButton.RectRight = false;
            this.acceptButton.RectTop = false;
            this.acceptButton.Size = new System.Drawing.Size(282, 151);
            this.acceptButton.TabIndex = 102;
            this.acceptButton.Text = "ACEPTAR";
            this.acceptButton.TextTranslated.AddRange(new string[] { "RETURN" });
            this.acceptButton.UseVisualStyleBackColor = false;
            this.acceptButton.Click += new System.EventHandler(this.AcceptWarning);
            // 
            // warningLabel
            // 
            this.warningLabel.Font = new System.Drawing.Font("Homizio", 36F, System.Drawing.FontStyle.Bold);
            this.warningLabel.ForeColor = System.Drawing.Color.White;
            this.warningLabel.Location = new System.Drawing.Point(126, 132);
            this.warningLabel.Name = "lblWarning";
            this.warningLabel.Size = new System.Drawing.Size(685, 55);
            this.warningLabel.TabIndex = 113;
            this.warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // userLabel
            // 
            this.userLabel.AutoSize = true;
            this.userLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.userLabel.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.userLabel.ForeColor = System.Drawing.Color.White;
            this.userLabel.Location = new System.Drawing.Point(9, 15);
            this.userLabel.Name = "label1";
            this.userLabel.Size = new System.Drawing.Size(75, 26);
            this.userLabel.TabIndex = 112;
            this.userLabel.Text = "Usuario:";
            this.userLabel.TextTranslated.AddRange(new string[] { "User:" });
            // 
            // userBox
            // 
            this.userBox.AllowDecimalDot = false;
            this.userBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.userBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.userBox.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.userBox.ForeColor = System.Drawing.Color.White;
            this.userBox.IgnoreTouch = false;
            this.userBox.lbBackColor = System.Drawing.Color.White;
            this.userBox.lbText = "";
            this.userBox.lbWidth = 0;
            this.userBox.Location = new System.Drawing.Point(109, 15);
            this.userBox.MaxLength = 36;
            this.userBox.Name = "txtCode";
            this.userBox.OnlyNumbers = false;
            this.userBox.Size = new System.Drawing.Size(785, 25);
            this.userBox.TabIndex = 100;
            this.userBox.TextChanged += new System.EventHandler(this.Credentials_TextChanged);
            this.userBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserBox_KeyDown);
            this.userBox.Enter += new System.EventHandler(this.UserBox_Enter);
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.passwordLabel.ForeColor = System.Drawing.Color.White;
            this.passwordLabel.Location = new System.Drawing.Point(9, 59);
            this.passwordLabel.Name = "label24";
            this.passwordLabel.Size = new System.Drawing.Size(111, 26);
            this.passwordLabel.TabIndex = 112;
            this.passwordLabel.Text = "Contraseña:";
            this.passwordLabel.TextTranslated.AddRange(new string[] { "Password:" });
            // 
            // passwordBox
            // 
            this.passwordBox.AllowDecimalDot = false;
            this.passwordBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.passwordBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.passwordBox.Font = new System.Drawing.Font("Homizio", 16F, System.Drawing.FontStyle.Bold);
            this.passwordBox.ForeColor = System.Drawing.Color.White;
            this.passwordBox.IgnoreTouch = false;
            this.passwordBox.lbBackColor = System.Drawing.Color.White;
            this.passwordBox.lbText = "";
            this.passwordBox.lbWidth = 0;
            this.passwordBox.Location = new System.Drawing.Point(147, 59);
            this.passwordBox.MaxLength = 36;
            this.passwordBox.Name = "txtInput";
            this.passwordBox.OnlyNumbers = false;
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(747, 25);
            this.passwordBox.TabIndex = 101;
            this.passwordBox.TextChanged += new System.EventHandler(this.Credentials_TextChanged);
            this.passwordBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PasswordBox_KeyDown);
            this.passwordBox.Enter += new System.EventHandler(this.PasswordBox_Enter);
            // 
            // touchPad
            // 
            this.touchPad.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.touchPad.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.touchPad.Location = new System.Drawing.Point(14, 98);
            this.touchPad.Name = "ecoTouch";
            this.touchPad.Size = new System.Drawing.Size(880, 377);
            this.touchPad.TabIndex = 111;
            this.touchPad.TargetText = null;
            this.touchPad.OkClicked += new System.EventHandler(this.Authenticate);
            this.touchPad.Paint += new System.Windows.Forms.PaintEventHandler(this.TouchPad_Paint);
            this.touchPad.BackClicked += new System.EventHandler(this.CancelLogin);
            // 
            // InputPassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(26)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(908, 477);
            this.ControlBox = false;
            this.Controls.Add(this.userLabel);
            this.Controls.Add(this.passwordBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.userBox);
            this.Controls.Add(this.touchPad);
            this.Controls.Add(this.warningBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = DorriNix.ResourcesBraviro.nmsicon;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputPassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Entre Credenciales";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.Activated += new System.EventHandler(this.LoginForm_Activated);
            this.warningBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected System.Windows.Forms.Timer accessTimer;

        protected PolimniaRounded.CaretTextBox userBox;

        /// <summary>
        /// The constructor keeps this same control in the keyboard field.
        /// </summary>
        protected Eco.TouchKeyboard touchPad;

        protected Polimnia.TranslatedLabel passwordLabel;

        protected Polimnia.TranslatedLabel userLabel;

        protected System.Windows.Forms.GroupBox warningBox;

        protected Polimnia.TranslatedLabel warningLabel;

        protected PolimniaRounded.CaretTextBox passwordBox;

        protected Polimnia.TranslatedRoundedControl acceptButton;

        private System.ComponentModel.IContainer components;
    }
}
