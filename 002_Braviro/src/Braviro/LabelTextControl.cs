/*
 * Shows a caption beside an editable text box as one fixed-size WinForms control. Four inner
 * controls are layered: a dark full-width backing label, the caption label, a light strip label,
 * and the text box on top. The public properties pass straight through to these inner controls,
 * and the color setters paint two controls at once so each pair stays one color. Resizing widens
 * the backing label and adjusts the box and strip by fixed offsets.
 */
using Polimnia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Braviro
{
    public class LabelTextControl : UserControl
    {
        private IContainer components;

        private TextBox valueText;

        private TranslatedLabel labelBaseText;

        private TranslatedLabel textLabel;

        private TranslatedLabel labelBack;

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
            this.valueText = new TextBox();
            this.labelBaseText = new TranslatedLabel();
            this.textLabel = new TranslatedLabel();
            this.labelBack = new TranslatedLabel();
            this.SuspendLayout();
            // 
            // valueText
            // 
            this.valueText.BackColor = Color.FromArgb(200, 200, 200);
            this.valueText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.valueText.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Bold);
            this.valueText.Location = new System.Drawing.Point(76, 7);
            this.valueText.Name = "valueText";
            this.valueText.Size = new System.Drawing.Size(74, 19);
            this.valueText.TabIndex = 66;
            // 
            // labelBaseText
            // 
            this.labelBaseText.BackColor = Color.FromArgb(200, 200, 200);
            this.labelBaseText.Font = new System.Drawing.Font("Homizio", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelBaseText.ForeColor = System.Drawing.Color.White;
            this.labelBaseText.Location = new System.Drawing.Point(68, 7);
            this.labelBaseText.Name = "labelBaseText";
            this.labelBaseText.Size = new System.Drawing.Size(89, 19);
            this.labelBaseText.TabIndex = 68;
            this.labelBaseText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textLabel
            // 
            this.textLabel.BackColor = Color.FromArgb(90, 90, 90);
            this.textLabel.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textLabel.ForeColor = System.Drawing.Color.White;
            this.textLabel.Location = new System.Drawing.Point(6, 0);
            this.textLabel.Margin = new System.Windows.Forms.Padding(0);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(130, 32);
            this.textLabel.TabIndex = 67;
            this.textLabel.Text = "Código:";
            this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBack
            // 
            this.labelBack.BackColor = Color.FromArgb(90, 90, 90);
            this.labelBack.Font = new System.Drawing.Font("Homizio", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBack.ForeColor = System.Drawing.Color.White;
            this.labelBack.Location = new System.Drawing.Point(0, 0);
            this.labelBack.Margin = new System.Windows.Forms.Padding(0);
            this.labelBack.Name = "labelBack";
            this.labelBack.Size = new System.Drawing.Size(168, 32);
            this.labelBack.TabIndex = 67;
            this.labelBack.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LabelTextControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.valueText);
            this.Controls.Add(this.labelBaseText);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.labelBack);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(168, 32);
            this.Name = "BraviroLabelText";
            this.Size = new System.Drawing.Size(168, 32);
            this.Resize += new System.EventHandler(this.LabelTextControl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public LabelTextControl()
        {
            this.InitializeComponent();
        }

        public string ValueText
        {
            get
            {
                return this.valueText.Text;
            }

            set
            {
                this.valueText.Text = value;
                // Moves the caret to the end of the new text, so further typing appends.
                this.valueText.SelectionStart = this.valueText.Text.Length;
            }
        }

        public string LabelText
        {
            get
            {
                return this.textLabel.Text;
            }

            set
            {
                this.textLabel.Text = value;
            }
        }

        public Color LabelBackColor
        {
            get
            {
                return this.textLabel.BackColor;
            }

            set
            {
                // The caption sits over the backing label, so both get the color; the getter reads
                // only the caption.
                this.labelBack.BackColor = this.textLabel.BackColor = value;
            }
        }

        public bool TextReadOnly
        {
            get
            {
                return this.valueText.ReadOnly;
            }

            set
            {
                this.valueText.ReadOnly = value;
            }
        }

        public Color TextBackColor
        {
            get
            {
                return this.valueText.BackColor;
            }

            set
            {
                // The strip starts 8 pixels left of the box and frames it, so both share one
                // color.
                this.valueText.BackColor = this.labelBaseText.BackColor = value;
            }
        }

        public TextBox GetValueBox()
        {
            return this.valueText;
        }

        public void FocusValue()
        {
            this.valueText.Focus();
        }

        public bool HasValueFocus()
        {
            return this.valueText.ContainsFocus;
        }

        internal void AddTextChangedHandler(EventHandler handler)
        {
            // Fires on every change to the box, whether from typing or from the ValueText setter.
            this.valueText.TextChanged += new System.EventHandler(handler.Invoke);
        }

        private void LabelTextControl_Resize(object sender, EventArgs e)
        {
            this.labelBack.Width = this.Width;
            // The offsets reproduce the design sizes: at width 168 the box is 74 and the strip 89.
            // At width 150 they become 56 and 71.
            this.valueText.Width = this.Width - 94;
            this.labelBaseText.Width = this.Width - 79;
        }
    }
}
