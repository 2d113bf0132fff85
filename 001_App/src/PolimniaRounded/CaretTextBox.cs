/*
 * Touch-friendly input controls for the forms. CaretTextBox is a borderless text box that puts two
 * CaptionLabel overlays into its parent: a frame, and a larger captioned backdrop behind it. It
 * lays them out again whenever its size or parent changes. A tap opens the InputBoxForm dialog for
 * text or numbers, numeric boxes roll back text that no longer parses, and a bitmap caret replaces
 * the system caret while focused. FlatComboBox adds a HaloLabel tied to itself into its parent,
 * and TimeMaskedTextBox edits an HH:MM value through the same numeric dialog, gated by the same
 * static globalInputEnabled switch.
 */
using Evsalio;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PolimniaRounded
{
    internal class CaretTextBox : TextBox
    {
        private CaptionLabel _RIGHT;
        private CaptionLabel _WRONG;
        /// <summary>
        /// Shared by every CaretTextBox and TimeMaskedTextBox. While false, clicks open no input
        /// dialog, but typing still goes through the key handlers.
        /// </summary>
        internal static bool globalInputEnabled = false;

        private bool _AllowDecimalDot = false;
        private bool _OnlyNumbers = false;
        private bool _IgnoreTouch = false;

        public bool AllowDecimalDot
        {
            get { return this._AllowDecimalDot; }
            set { this._AllowDecimalDot = value; }
        }

        public bool OnlyNumbers
        {
            get { return this._OnlyNumbers; }
            set { this._OnlyNumbers = value; }
        }

        public bool IgnoreTouch
        {
            get { return this._IgnoreTouch; }
            set { this._IgnoreTouch = value; }
        }

        public CaretTextBox()
        {
            BorderStyle = BorderStyle.None;
            // Overlays are built on the first layout pass that finds a parent. These two events
            // are the only triggers, so later changes to lbText, lbWidth or lbBackColor show only
            // after the next size or parent change.
            SizeChanged += UpdateOverlayLayout;
            ParentChanged += UpdateOverlayLayout;
            GotFocus += Caret_GotFocus;
            LostFocus += Caret_LostFocus;
            Click += Ctl_Click;
            KeyPress += text_KeyPress;
            TextChanged += Text_KeepNumber;

            this.OnlyNumbers = false;
            this.IgnoreTouch = false;
            this.lbBackColor = Color.White;
            this.lbWidth = 0;
            this.lbText = "";
            VisibleChanged += CaretTextBox_VisibleChanged;
        }

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, EntryPoint = "CreateCaret")]
        private static extern bool CreateCaret(System.IntPtr hWnd, System.IntPtr hBitmap, int nWidth, int nHeight);

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, EntryPoint = "DestroyCaret")]
        private static extern long DestroyCaret();

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, EntryPoint = "SetCaretBlinkTime")]
        private static extern long SetCaretBlinkTime(long wMSeconds);

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, EntryPoint = "SetCaretPos")]
        private static extern long SetCaretPos(long p0, long p1);

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, EntryPoint = "ShowCaret")]
        private static extern bool ShowCaret(System.IntPtr hwnd);

        [DllImport("user32", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, EntryPoint = "HideCaret")]
        private static extern long HideCaret(System.IntPtr hwnd);

        private void Ctl_Click(object sender, EventArgs e)
        {
            // lbText is also the dialog's prompt, and MaxLength its length limit.
            if (!ReadOnly && !IgnoreTouch && globalInputEnabled)
            {
                if (PasswordChar == '*')
                { Eco.InputBoxForm.PasswordMode = true; }

                // The dialog's result replaces Text. In numeric mode that assignment then passes
                // through Text_KeepNumber.
                if (OnlyNumbers)
                { this.Text = Eco.InputBoxForm.ShowNumericInput(lbText, MaxLength, this.AllowDecimalDot, this.Text); }
                else
                { this.Text = Eco.InputBoxForm.ShowInput(lbText, MaxLength, this.Text); }
            }
        }

        /// <summary>
        /// Last text that parsed, and the value an invalid edit is rolled back to. It starts empty,
        /// and empty text is accepted without updating it.
        /// </summary>
        private string exLastGoodDecValue = "";
        private void Text_KeepNumber(object sender, EventArgs e)
        {
            if (OnlyNumbers && this.Text != "")
            {
                int iValue;
                decimal cValue;
                bool isWrong = false;

                // With AllowDecimalDot, parsing follows the current culture. Without it, "1.5"
                // fails int.TryParse. Example: after "12" is stored, typing "12a" rolls back to
                // "12".
                if (this.AllowDecimalDot && !decimal.TryParse(this.Text, out cValue))
                {
                    isWrong = true;
                }

                if (!this.AllowDecimalDot && !int.TryParse(this.Text, out iValue))
                {
                    isWrong = true;
                }

                if (isWrong)
                {
                    // Assigning Text raises TextChanged again, but the restored value parsed
                    // before or is empty, so the second pass only records it.
                    Text = exLastGoodDecValue;
                    return;
                }

                exLastGoodDecValue = Text;
            }
        }

        private void text_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (OnlyNumbers)
                FenviNia.AppHelpers.RestrictKeyToNumeric(e, AllowDecimalDot);
        }

        /// <summary>
        /// The caret bitmap and its GDI handle are static: created on the first focus of any
        /// instance and reused by all of them afterwards.
        /// </summary>
        private static Bitmap CARETIMAGE = null;
        private static System.IntPtr CARETHANDLE = System.IntPtr.Zero;

        private void Caret_LostFocus(object sender, EventArgs e)
        {
            // Losing focus only hides the caret. The next GotFocus builds it again.
            HideCaret(this.Handle);
        }

        private void Caret_GotFocus(object sender, EventArgs e)
        {
            InitializeCaret();
            // A window thread owns a single caret, so any existing one is destroyed first. A newly
            // created caret starts hidden, hence ShowCaret.
            DestroyCaret();
            if (CARETHANDLE == System.IntPtr.Zero)
                CARETHANDLE = InitializeCaret().GetHbitmap();
            CreateCaret(this.Handle, CARETHANDLE, 5, 10);
            ShowCaret(this.Handle);
        }

        private static Bitmap InitializeCaret()
        {
            if (CARETIMAGE != null)
            {
                return CARETIMAGE;
            }
            else
            {
                CARETIMAGE = new Bitmap(1, 30);
                Graphics.FromImage(CARETIMAGE).FillRectangle(Brushes.Silver, 0, 0, 3, 30);
                return CARETIMAGE;
            }
        }

        private void CaretTextBox_VisibleChanged(object sender, EventArgs e)
        {
            // Both overlays are created together, so checking _RIGHT covers _WRONG. Before the
            // first layout there is nothing to sync.
            if (_RIGHT != null)
            {
                _RIGHT.Visible = _WRONG.Visible = Visible;
                _WRONG.SendToBack();
            }
        }

        public Color lbBackColor { get; set; }
        public int lbWidth { get; set; }
        public string lbText { get; set; }

        bool createColor = false;

        public void UpdateOverlayLayout(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                if (_RIGHT == null)
                {
                    _RIGHT = new CaptionLabel();
                    _WRONG = new CaptionLabel();

                    this.Parent.Controls.Add(_RIGHT);

                    this.Parent.Controls.Add(_WRONG);
                }

                // _RIGHT is a frame 2 pixels larger on each side, with the box's own back color
                // and font.
                _RIGHT.AutoSize = false;

                _RIGHT.Top = this.Top - 2;

                _RIGHT.Left = this.Left - 2;

                _RIGHT.Width = this.Width + 4;

                _RIGHT.Height = this.Height + 4;

                _RIGHT.BackColor = this.BackColor;

                _RIGHT.Font = this.Font;

                _RIGHT.Visible = this.Visible;

                _WRONG.AutoSize = false;

                // By default the backdrop extends 9 pixels above, below and to the right, and 4 +
                // lbWidth to the left to hold the caption. Example: a box at Left 150, Top 100,
                // 200 x 20 with lbWidth 80 gives a backdrop at Left 66, Top 91, 293 x 38.
                if (this.AccessibleDescription != "rtext")
                {

                    _WRONG.Top = this.Top - 4 - 5;

                    _WRONG.Left = this.Left - 4 - lbWidth;

                    _WRONG.Width = this.Width + 8 + lbWidth + 5;

                    _WRONG.Height = this.Height + 8 + 10;

                }

                else
                {

                    // A box described as "rtext" gets only a 3-pixel border with no caption room,
                    // and its own back color is left untinted below.
                    _WRONG.Top = this.Top - 3;

                    _WRONG.Left = this.Left - 3;

                    _WRONG.Width = this.Width + 6;

                    _WRONG.Height = this.Height + 6;

                }

                _WRONG.ForeColor = Color.White;

                _WRONG.Text = " " + lbText;

                _WRONG.TextAlign = ContentAlignment.MiddleLeft;

                _WRONG.Font = this.Font;

                _WRONG.Visible = this.Visible;

                // Sent to the back so the box and the frame draw over the backdrop, leaving only
                // its margin and caption visible.
                _WRONG.SendToBack();

                // The tint runs once per instance, and only when lbBackColor is not White. The
                // box's color becomes one third lbBackColor and two thirds white: (0, 120, 255)
                // gives (170, 210, 255). _RIGHT copied BackColor earlier in this call, so the
                // frame takes the tint on the next layout pass.
                if (lbBackColor != Color.White && !createColor)
                {
                    createColor = true;
                    _WRONG.BackColor = lbBackColor;

                    if (AccessibleDescription != "rtext")
                        BackColor = Color.FromArgb((lbBackColor.R + 255 + 255) / 3, (lbBackColor.G + 255 + 255) / 3, (lbBackColor.B + 255 + 255) / 3);
                }
            }
        }
    }

    internal class FlatComboBox : ComboBox
    {
        HaloLabel _BOTTOM = new HaloLabel();

        public FlatComboBox() : base()
        {
            this.FlatStyle = FlatStyle.Flat;
            BackColor = Color.White;
            ForeColor = Color.Black;
            ParentChanged += FlatComboBox_ParentChanged;
        }

        private void FlatComboBox_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent == null)
                return;
            // On each new parent, the halo takes that parent's back color, joins its controls and
            // is linked to this combo through ZControl.
            _BOTTOM.BackColor = this.Parent.BackColor;
            this.Parent.Controls.Add(_BOTTOM);
            _BOTTOM.ZControl = this;
        }
    }

    internal class TimeMaskedTextBox : MaskedTextBox
    {
        public TimeMaskedTextBox() : base()
        {
            this.BorderStyle = BorderStyle.None;
            this.ValidatingType = typeof(DateTime);
            this.Mask = "00:00";
            // Four digits fill the "00:00" mask, so "0000" shows as 00:00.
            this.Text = "0000";
            Click += TimeMaskedTextBox_Click;
            KeyPress += TimeMaskedTextBox_KeyPress;

        }

        private void TimeMaskedTextBox_Click(object sender, EventArgs e)
        {
            if (CaretTextBox.globalInputEnabled)
            {
                // The colon is stripped before editing and the result is left-padded to four
                // digits: entering 930 gives "0930", shown as 09:30.
                Text = Eco.InputBoxForm.ShowNumericInput("Hora", 4, false, this.Text.Replace(":", "")).PadLeft(4, '0');
            }
        }



        private void TimeMaskedTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing is limited to integer keys, in line with the digits-only mask.
            FenviNia.AppHelpers.RestrictKeyToInteger(e);
        }
    }
}
