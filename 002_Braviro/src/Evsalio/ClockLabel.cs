/*
 * Shows the current time and date in a label. A one-second timer, started in the constructor,
 * rewrites Text on each tick in 12-hour time followed by day/month/year, so the label stays blank
 * until the first tick.
 */
using System;

using System.Windows.Forms;
using System.Data.SqlClient;
using Iris;

namespace Evsalio
{
    class ClockLabel : System.Windows.Forms.Label
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer;

        public ClockLabel()
        {
            InitializeComponent();

            this.AutoSize = false;
            timer.Start();
            this.Text = "";
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            this.Text = DateTime.Now.ToString("hh:mm tt      dd/MM/yyyy");
            this.AutoSize = false;
        }

        private void Clock_Paint(object sender, PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ClockLabel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(79, 79, 79);
            this.Font = new System.Drawing.Font("Lucida Sans Unicode", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Yellow;
            this.Size = new System.Drawing.Size(210, 24);
            this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Clock_Paint);
            this.ResumeLayout(false);

        }

    }

}
