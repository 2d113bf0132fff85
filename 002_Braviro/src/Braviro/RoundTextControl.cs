/*
 * An empty user control whose designer setup only names it, sets its size to 105 by 27 and scales
 * it by font.
 */
using System.Drawing;
using System.Windows.Forms;

using DorriNix;
using DorriNix.Welmevex;
using Norletia;

namespace Braviro {
    public class RoundTextControl : UserControl {
        private System.ComponentModel.IContainer components;
        public RoundTextControl() {
            InitializeComponent();
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BraviroRoundText";
            this.Size = new System.Drawing.Size(105, 27);
            this.ResumeLayout(false);
        }
    }
}
