/*
 * A flat button whose painting is done by RoundedShapePainter.PaintRoundedFrame. The four Rect
 * flags are plain settable properties. Each instance keeps its own map of buttons to ButtonState.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PolimniaRounded
{
	class RoundedButton : System.Windows.Forms.Button
	{
		Dictionary<RoundedButton, ButtonState> states = new Dictionary<RoundedButton, ButtonState>();
		private bool rectTop;
		private bool rectLeft;
		private bool rectRight;
		private bool rectBottom;

		public RoundedButton()
		{
			base.Paint += new PaintEventHandler(RoundedShapePainter.PaintRoundedFrame);
			base.FlatStyle = FlatStyle.Flat;
			base.VisibleChanged += new EventHandler(HandleVisibleChanged);
		}

		public bool RectTop { get => rectTop; set => rectTop = value; }
		public bool RectLeft { get => rectLeft; set => rectLeft = value; }
		public bool RectRight { get => rectRight; set => rectRight = value; }
		public bool RectBottom { get => rectBottom; set => rectBottom = value; }

		void HandleVisibleChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The first state registered for a button is kept, and later calls for the same button are
		/// ignored.
		/// </summary>
		internal void AddState(RoundedButton button, ButtonState state)
		{
			if (!states.ContainsKey(button))
				states.Add(button, state);
		}
	}
}
