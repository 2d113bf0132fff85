/*
 * A flat, white combo box. Each time it gets a parent, a ControlHalo with the parent's back color
 * is added to that parent and pointed at this box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PolimniaRounded
{
	class FlatComboBox : System.Windows.Forms.ComboBox
	{
		ControlHalo halo = new ControlHalo();

		public FlatComboBox()
		{
			base.FlatStyle = FlatStyle.Flat;
			base.BackColor = Color.White;
			base.ForeColor = Color.Black;
			base.ParentChanged += new EventHandler(AttachHalo);
		}

		void AttachHalo(object sender, EventArgs e)
		{
			if (this.Parent == null) return;
			halo.BackColor = this.Parent.BackColor;
			base.Parent.Controls.Add(halo);
			halo.ZControl = this;
		}
	}
}
