/*
 * Draws one tile as a user control. A full-size background label lies under the name, price,
 * units, Exis and back labels, and an optional picture sits in the centre. Each text property sets
 * its label and shows the label only when the text is not empty, so clearing a text hides its
 * label. Pressing on any child draws a single border, and releasing removes it, re-raises the
 * event as this control's MouseUp and, for the left button, raises Click.
 */
using Polimnia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Braviro
{
    public class TableButton : UserControl
    {
        private IContainer components;
        private TranslatedLabel labelPrice;
        private TranslatedLabel labelMain;
        private TranslatedLabel labelUnits;
        private TranslatedLabel labelBack;
        private System.Windows.Forms.PictureBox pictCenter;
        private TranslatedLabel labelName;
        private TranslatedLabel labelExis;
        internal bool IsActive;
        internal int Row;
        internal int Column;
        internal int Index;
        internal int Level;
        internal int Position;
        internal string Caption;
        internal string Subtitle;
        internal string Code;
        internal string Detail;
        internal string Extra;
        internal string Note;
        internal FenviNia.ServiceHandle Style;
        internal bool IsHighlighted;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.pictCenter = new PictureBox();
            this.labelExis = new TranslatedLabel();
            this.labelUnits = new TranslatedLabel();
            this.labelBack = new TranslatedLabel();
            this.labelName = new TranslatedLabel();
            this.labelPrice = new TranslatedLabel();
            this.labelMain = new TranslatedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictCenter)).BeginInit();
            this.SuspendLayout();
            this.pictCenter.Location = new System.Drawing.Point(37, 24);
            this.pictCenter.Name = "pictCenter";
            this.pictCenter.Size = new System.Drawing.Size(72, 72);
            this.pictCenter.TabIndex = 70;
            this.pictCenter.TabStop = false;
            this.pictCenter.Visible = false;
            this.pictCenter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.pictCenter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.labelExis.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.labelExis.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExis.ForeColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.labelExis.Location = new System.Drawing.Point(37, 61);
            this.labelExis.Margin = new System.Windows.Forms.Padding(0);
            this.labelExis.Name = "labelExis";
            this.labelExis.Size = new System.Drawing.Size(102, 20);
            this.labelExis.TabIndex = 68;
            this.labelExis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelExis.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.labelExis.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.labelUnits.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.labelUnits.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUnits.ForeColor = System.Drawing.Color.White;
            this.labelUnits.Location = new System.Drawing.Point(8, 61);
            this.labelUnits.Margin = new System.Windows.Forms.Padding(0);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(33, 20);
            this.labelUnits.TabIndex = 72;
            this.labelUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelUnits.Visible = false;
            this.labelUnits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.labelUnits.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.labelBack.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.labelBack.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBack.ForeColor = System.Drawing.Color.White;
            this.labelBack.Location = new System.Drawing.Point(73, 94);
            this.labelBack.Margin = new System.Windows.Forms.Padding(0);
            this.labelBack.Name = "labelBack";
            this.labelBack.Size = new System.Drawing.Size(68, 20);
            this.labelBack.TabIndex = 69;
            this.labelBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelBack.Visible = false;
            this.labelBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.labelBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.labelName.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.labelName.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelName.ForeColor = System.Drawing.Color.White;
            this.labelName.Location = new System.Drawing.Point(8, 9);
            this.labelName.Margin = new System.Windows.Forms.Padding(0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(131, 72);
            this.labelName.TabIndex = 68;
            this.labelName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.labelName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.labelPrice.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.labelPrice.Font = new System.Drawing.Font("Homizio", 24F, System.Drawing.FontStyle.Bold);
            this.labelPrice.ForeColor = System.Drawing.Color.White;
            this.labelPrice.Location = new System.Drawing.Point(11, 79);
            this.labelPrice.Margin = new System.Windows.Forms.Padding(0);
            this.labelPrice.Name = "labelPrice";
            this.labelPrice.Size = new System.Drawing.Size(135, 33);
            this.labelPrice.TabIndex = 68;
            this.labelPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelPrice.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.labelPrice.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.labelMain.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.labelMain.Font = new System.Drawing.Font("Homizio", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMain.ForeColor = System.Drawing.Color.White;
            this.labelMain.Location = new System.Drawing.Point(0, 0);
            this.labelMain.Margin = new System.Windows.Forms.Padding(0);
            this.labelMain.Name = "labelMain";
            this.labelMain.Size = new System.Drawing.Size(147, 120);
            this.labelMain.TabIndex = 71;
            this.labelMain.Click += new System.EventHandler(this.labelClick);
            this.labelMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMouseDown);
            this.labelMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelMouseUp);
            this.BackColor = System.Drawing.Color.FromArgb(41, 171, 226);
            this.Controls.Add(this.pictCenter);
            this.Controls.Add(this.labelUnits);
            this.Controls.Add(this.labelBack);
            this.Controls.Add(this.labelExis);
            this.Controls.Add(this.labelPrice);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelMain);
            this.Name = "BraviroButton";
            this.Size = new System.Drawing.Size(147, 120);
            ((System.ComponentModel.ISupportInitialize)(this.pictCenter)).EndInit();
            this.ResumeLayout(false);
        }
        public void ApplyColor(Color color)
        {
            // Every label and the control itself get one color so the tile reads as a single
            // block; the picture box keeps its own background.
            labelMain.BackColor = labelBack.BackColor = labelPrice.BackColor = labelName.BackColor = labelUnits.BackColor = labelExis.BackColor = BackColor = color;
        }
        public string PriceText
        {
            get
            {
                return labelPrice.Text;
            }
            set
            {
                labelPrice.Visible = (labelPrice.Text = value) != "";
            }
        }
        public string UnitsText
        {
            get
            {
                return labelUnits.Text;
            }
            set
            {
                // Only this setter turns null into an empty string, so a null hides the units
                // label.
                if (value == null)
                {
                    value = "";
                }
                labelUnits.Visible = (labelUnits.Text = value) != "";
            }
        }
        public string ExisText
        {
            get
            {
                return labelExis.Text;
            }
            set
            {
                labelExis.Visible = (labelExis.Text = value) != "";
            }
        }
        /// <summary>
        /// The name text moves to the bottom-right back label and the name label is hidden. The
        /// order matters: NameText is cleared only after BackText has copied it.
        /// </summary>
        public void ShowImage(Image i)
        {
            pictCenter.Image = i;
            pictCenter.Visible = true;
            BackText = NameText;
            NameText = "";
        }
        public string BackText
        {
            get
            {
                return labelBack.Text;
            }
            set
            {
                labelBack.Visible = (labelBack.Text = value) != "";
            }
        }
        public string NameText
        {
            get
            {
                return labelName.Text;
            }
            set
            {
                labelName.Visible = (labelName.Text = value) != "";
            }
        }
        internal int SelectedIndex = -1;
        /// <summary>
        /// The new modifier hides Control.Tag with a string field; code holding the object as a
        /// Control still reads the base Tag.
        /// </summary>
        internal new string Tag = "";
        public TableButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// OnClick gets null event data, so Click handlers must not read their EventArgs.
        /// </summary>
        public void RaiseClick()
        {
            OnClick(null);
        }
        public void RaiseMouseUp(MouseEventArgs e)
        {
            OnMouseUp(e);
        }
        private void labelMouseDown(object sender, MouseEventArgs e)
        {
            BorderStyle = BorderStyle.FixedSingle;
        }
        private void labelMouseUp(object sender, MouseEventArgs e)
        {
            BorderStyle = BorderStyle.None;
            // A mouse up that comes from a child is re-raised as this control's own MouseUp, so
            // listeners can subscribe only to the tile.
            if (sender != this)
            {
                RaiseMouseUp(e);
            }
            // Only a left-button release raises Click; other buttons reach listeners through
            // MouseUp alone.
            if (e.Button == MouseButtons.Left)
            {
                RaiseClick();
            }
        }
        private void labelMouseEnter(object sender, EventArgs e)
        {
        }
        private void labelClick(object sender, EventArgs e)
        {
        }
    }
}
