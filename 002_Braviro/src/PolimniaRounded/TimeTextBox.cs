/*
 * A borderless time box with an "00:00" mask that accepts only digits. When touch input is on, a
 * click opens a four-digit numeric pad.
 */
using System;
using System.Windows.Forms;

namespace PolimniaRounded
{
	class TimeTextBox : System.Windows.Forms.MaskedTextBox
	{
		void OnTouchClick(object sender, EventArgs e)
		{
			// The colon is removed before editing, and the result is left-padded with zeros, so an
			// entry of 930 shows as 09:30.
			if (CaretTextBox.inputActive)
				this.Text = Eco.InputBoxForm.ShowNumericInput("Hora", 4, false, this.Text.Replace(":", "")).PadLeft(4, '0');
		}

		public TimeTextBox()
		{
			base.BorderStyle = BorderStyle.None;
			this.ValidatingType = typeof(DateTime);
			this.Mask = "00:00";
			this.Text = "0000";
			this.Click += new EventHandler(OnTouchClick);
			this.KeyPress += new KeyPressEventHandler(FilterKey);
		}

		void FilterKey(object sender, KeyPressEventArgs e)
		{
			FenviNia.AppHelpers.RestrictToDigits(e);
		}
	}
}
