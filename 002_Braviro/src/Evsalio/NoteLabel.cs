/*
 * A bold, centered label on a light gray background with the accessible description "Note";
 * because AutoSize is on, the text sets the final size.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Evsalio
{
    class NoteLabel : Label
    {
        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Label1
            // 
            this.AccessibleDescription = "Note";
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Size = new System.Drawing.Size(100, 23);
            this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ResumeLayout(false);

        }

        internal NoteLabel()
        {
            InitializeComponent();
        }
    }
}
