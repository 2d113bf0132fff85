/*
 * A borderless text box decorated with two rounded labels added to its parent: a frame just around
 * it and a larger caption behind it. It draws a custom caret on focus. When the static inputActive
 * flag is set, a click opens an on-screen text or numeric input form. In numeric mode, keypresses
 * are filtered, and any text change that does not parse is reverted to the last valid text.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Eco;
using FenviNia;

namespace PolimniaRounded
{
	class CaretTextBox : System.Windows.Forms.TextBox
	{
		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);
		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		static extern long DestroyCaret();
		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		static extern long SetCaretBlinkTime(long wMSeconds);
		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		static extern long SetCaretPos(long p0, long p1);
		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		static extern bool ShowCaret(IntPtr hwnd);
		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		static extern long HideCaret(IntPtr hwnd);

		/// <summary>
		/// Read-only boxes, boxes with IgnoreTouch set, and any box while inputActive is off ignore
		/// clicks. A "*" password character makes the input form mask its entry.
		/// </summary>
		void OnTouchClick(object sender, EventArgs e)
		{
			if (this.ReadOnly || IgnoreTouch || !inputActive)
				return;

			if (PasswordChar == '*')
				InputBoxForm.usePasswordChar = true;

			if (OnlyNumbers)
			{
				Text = InputBoxForm.ShowNumericInput(lbText, MaxLength, AllowDecimalDot, Text);
				return;
			}

			Text = InputBoxForm.ShowTextInput(lbText, MaxLength, Text);
		}

		/// <summary>
		/// Static, so one flag turns touch input on or off for every CaretTextBox and TimeTextBox.
		/// </summary>
		internal static bool inputActive;

		RoundedLabel frameLabel;
		RoundedLabel captionLabel;

		public CaretTextBox()
		{
			base.BorderStyle = BorderStyle.None;
			base.SizeChanged += new EventHandler(UpdateDecorations);
			base.ParentChanged += new EventHandler(UpdateDecorations);
			base.GotFocus += new EventHandler(ShowCustomCaret);
			base.LostFocus += new EventHandler(HideCustomCaret);
			base.Click += new EventHandler(OnTouchClick);
			base.KeyPress += new KeyPressEventHandler(FilterKey);
			base.TextChanged += new EventHandler(ValidateNumericText);

			// Default initialization
			OnlyNumbers = false;
			IgnoreTouch = false;
			lbBackColor = Color.White;
			lbWidth = 0;
			lbText = "";
			base.VisibleChanged += new EventHandler(SyncVisibility);
		}

		/// <summary>
		/// Setting Text back to lastValidText fires TextChanged again, but that text parses or is
		/// empty, so the revert stops there. For example, typing "a" after "12" restores "12".
		/// </summary>
		void ValidateNumericText(object sender, EventArgs e)
		{
			if (OnlyNumbers && Text != "")
			{
				bool flag = false;

				// Valida cada cambio del texto q este sea unico numero
				if (AllowDecimalDot && !decimal.TryParse(Text, out decimal num))
					flag = true;


				if (!AllowDecimalDot && !int.TryParse(Text, out int num2))
					flag = true;

				// Forzar aun entero/decimal
				if (flag)
				{
					Text = lastValidText;
					return;
				}

				lastValidText = Text;
			}
		}

		string lastValidText = "";

		bool colorApplied;
		bool allowDecimalDot;
		bool onlyNumbers;
		bool ignoreTouch;

		public bool AllowDecimalDot { get => allowDecimalDot; set => allowDecimalDot = value; }
		public bool OnlyNumbers { get => onlyNumbers; set => onlyNumbers = value; }
		public bool IgnoreTouch { get => ignoreTouch; set => ignoreTouch = value; }

		void FilterKey(object sender, KeyPressEventArgs e)
		{
			if (OnlyNumbers)
				AppHelpers.FilterKeyPress(e, AllowDecimalDot);
		}

		void HideCustomCaret(object sender, EventArgs e)
		{
			HideCaret(this.Handle);
		}

		/// <summary>
		/// Any existing caret is destroyed before this window's caret is created from the shared
		/// bitmap.
		/// </summary>
		void ShowCustomCaret(object sender, EventArgs e)
		{
			GetCaretBitmap();
			DestroyCaret();

			if (caretHandle == IntPtr.Zero)
				caretHandle = GetCaretBitmap().GetHbitmap();
			CreateCaret(this.Handle, caretHandle, 5, 10);


			ShowCaret(this.Handle);
		}

		/// <summary>
		/// Static and created once, so every instance reuses the same caret bitmap and GDI handle.
		/// </summary>
		static Bitmap caretBitmap = null;
		static IntPtr caretHandle = IntPtr.Zero;

		static Bitmap GetCaretBitmap()
		{
			if (caretBitmap != null)
				return caretBitmap;

			caretBitmap = new Bitmap(1, 30);

			System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(caretBitmap);
			graph.FillRectangle(System.Drawing.Brushes.Silver, 0, 0, 3, 30);

			return caretBitmap;
		}

		Color labelBackColor;
		int labelWidth;
		string labelText;

		/// <summary>
		/// Keeps both decoration labels' visibility in step with the text box, and keeps the
		/// caption behind the other controls.
		/// </summary>
		void SyncVisibility(object sender, EventArgs e)
		{
			if (frameLabel != null)
			{
				frameLabel.Visible = captionLabel.Visible = base.Visible;
				captionLabel.SendToBack();
			}
		}

		public Color lbBackColor { get => labelBackColor; set => labelBackColor = value; }
		public int lbWidth { get => labelWidth; set => labelWidth = value; }
		public string lbText { get => labelText; set => labelText = value; }
		/// <summary>
		/// The labels are created and added to the parent once, on the first call that finds a
		/// parent. Later size or parent changes only reposition them. The frame sits 2 px outside
		/// each edge. Unless AccessibleDescription is "rtext", the caption extends lbWidth px
		/// further left to leave room for its text.
		/// </summary>
		public void UpdateDecorations(object sender, EventArgs e)
		{
			if (this.Parent == null)
				return;

			if (frameLabel == null)
			{
				frameLabel = new RoundedLabel();
				captionLabel = new RoundedLabel();
				base.Parent.Controls.Add(frameLabel);
				base.Parent.Controls.Add(captionLabel);
			}

			frameLabel.AutoSize = false;
			frameLabel.Top = base.Top - 2;
			frameLabel.Left = base.Left - 2;
			frameLabel.Width = base.Width + 4;
			frameLabel.Height = base.Height + 4;
			frameLabel.BackColor = base.BackColor;
			frameLabel.Font = base.Font;
			frameLabel.Visible = base.Visible;
			captionLabel.AutoSize = false;

			if (AccessibleDescription != "rtext")
			{
				captionLabel.Top = base.Top - 4 - 5;
				captionLabel.Left = base.Left - 4 - lbWidth;
				captionLabel.Width = base.Width + 8 + lbWidth + 5;
				captionLabel.Height = base.Height + 8 + 10;
			}
			else
			{
				captionLabel.Top = base.Top - 3;
				captionLabel.Left = base.Left - 3;
				captionLabel.Width = base.Width + 6;
				captionLabel.Height = base.Height + 6;
			}

			captionLabel.ForeColor = Color.White;
			captionLabel.Text = " " + lbText;
			captionLabel.TextAlign = ContentAlignment.MiddleLeft;
			captionLabel.Font = base.Font;
			captionLabel.Visible = base.Visible;
			captionLabel.SendToBack();

			// The color is applied only once. The box's back color becomes the average of the
			// label color and two whites, so a channel of 0 becomes 170.
			if (lbBackColor != Color.White && !colorApplied)
			{
				colorApplied = true;
				captionLabel.BackColor = lbBackColor;

				if (AccessibleDescription != "rtext")
					BackColor = Color.FromArgb((int)(lbBackColor.R + 255 + 255) / 3, (int)(lbBackColor.G + 255 + 255) / 3, (int)(lbBackColor.B + 255 + 255) / 3);
			}
		}
	}
}
