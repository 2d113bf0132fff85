/*
 * Clickable arrow on the table map that switches the map to another zone. The constructor sets the
 * default and primary images and four animation frames, then the visuals, then wires the click
 * handler. Outside edit mode, a click sets the map's current zone to SelectedArrow's value and
 * refreshes which tables are visible.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;


using System.Drawing.Drawing2D;

using FenviNia;

using Norletia;

using Polimnia;
using PolimniaRounded;

using Iris;

namespace Evsalio
{
	//------------------------------------------------------------------------
  
	internal class RestArrowControl : DraggableLabel
	{
		//------------------------------------------------------------------------
		private System.ComponentModel.IContainer components;
		//------------------------------------------------------------------------

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null) this.components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MenuComanda
			// 
			this.Click += new System.EventHandler(this.ClickButton);
			this.ResumeLayout(false);

		}

		internal InfoRecord     SelectedArrow           = null;        // Fuente registro sql para botones de la comanda

        internal RestArrowControl()
		{
			LoadArrows();
			InitializeVisuals();

			InitializeComponent();
		}

        //------------------------------------------------------------------------

        internal static ImageRef DefaultArrow = new ImageRef(0);
        internal static string ArrowKey = "REST_ARROW";

        /// <summary>
        /// Frames are appended, so calling this again adds four more.
        /// </summary>
        internal void LoadArrows()
        {
            CurrentRef = DefaultArrow;

            PrimaryRef = new ImageRef(ArrowKey);

            //............................................
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Arrow"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Arrow2"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Arrow3"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Arrow4"]);
        }

        //--------------------------------------------------------------------------

        private void ClickButton(object sender, EventArgs e)
        {
            // In edit mode, clicks do not navigate.
            if (IsEditMode)        return;

            // An arrow with no zone assigned does nothing.
            if (SelectedArrow.Value == "") return;

            TableMapForm.CurrentZone = SelectedArrow.Value;
            TableMapForm.Instance.RefreshTableVisibility();
        }
	}
}
