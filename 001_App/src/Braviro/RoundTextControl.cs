/*
 * A Windows Forms user control that only sets its layout defaults. Dispose frees the component
 * container, when one exists, before the base cleanup.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.ComponentModel;

namespace Braviro
{
    public class RoundTextControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        public RoundTextControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Scales by font from a 6x13 base. The default size is 105x27, and Name stays
        /// "BraviroRoundText".
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // BraviroRoundText
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BraviroRoundText";
            this.Size = new System.Drawing.Size(105, 27);
            this.ResumeLayout(false);

        }
    }
}
