/*
 * User control with no behaviour of its own: double buffered, stretches its background image and
 * scales with the font.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Evsalio
{
	class MapControl : UserControl
	{
		private System.ComponentModel.IContainer components;

		public MapControl()
		{
			InitializeComponent();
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
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackgroundImageLayout = ImageLayout.Stretch;
			DoubleBuffered = true;
			Name = "MapControl";
			Size = new Size(308, 255);
			ResumeLayout(false);
		}
	}
}
