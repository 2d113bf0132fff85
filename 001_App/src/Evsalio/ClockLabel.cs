using System;
using System.Drawing;
using System.Windows.Forms;
using Cynero;
using Braviro;
using FenviNia;

namespace Evsalio
{
    class ItemState
    {
        internal int rowIndex = -1;
        internal string text = "";
        internal int columnIndex = -1;
        internal Documents.AliasEntry document;
        internal Braviro.MemberState menuNode;
        internal ZoneKind group;
    }

#if REPEAT_001
	/// <summary>
	/// Shows time and date, refreshed by a one-second timer started in the constructor. The text
	/// stays empty until the first tick.
	/// </summary>
	class ClockLabel : Label
	{
		private System.ComponentModel.IContainer components;
		private Timer clockTimer;

		public ClockLabel()
		{
			this.InitializeComponent();
			this.AutoSize = false;
			this.clockTimer.Start();
			this.Text = "";
		}

		private void OnClockTick(object sender, EventArgs e)
		{
			// 12-hour time with the culture's AM/PM marker, six spaces, then day/month/year.
			this.Text = System.DateTime.Now.ToString("hh:mm tt      dd/MM/yyyy");
			this.AutoSize = false;
		}

		private void OnLabelPaint(object sender, PaintEventArgs e)
		{
		}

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
			components = new System.ComponentModel.Container();
			clockTimer = new Timer(components);
			SuspendLayout();
			clockTimer.Interval = 1000;
			clockTimer.Tick += new EventHandler(OnClockTick);
			BackColor = Color.FromArgb(79, 79, 79);
			Font = new Font("Lucida Sans Unicode", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			ForeColor = Color.Yellow;
			Size = new Size(210, 24);
			TextAlign = ContentAlignment.MiddleCenter;
			Paint += new PaintEventHandler(OnLabelPaint);
			ResumeLayout(false);
		}
	}
#endif
}
