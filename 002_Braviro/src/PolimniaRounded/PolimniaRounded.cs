/*
 * Gives controls rounded outlines by clipping their Region from a Paint handler. RoundedLabel
 * hooks PaintRoundedFrame. ControlHalo is a RoundedLabel that, once given a target, frames it 4 px
 * on each side with an inner label 2 px on each side in the target's back color, following the
 * target's moves, resizes and visibility. PaintRoundedFrame builds a path of corner arcs, or
 * square corners from RoundedButton's Rect flags, sets it as the Region, and draws a grey border
 * for bordered RoundedButton and TranslatedRoundedControl controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Polimnia;

namespace PolimniaRounded
{
    class RoundedLabel : System.Windows.Forms.Label
    {
        public RoundedLabel()
            : base()
        {
            // The shape is rebuilt on every paint, so it follows size changes.
            this.Paint += new PaintEventHandler(RoundedShapePainter.PaintRoundedFrame);
        }
    }

    class ControlHalo : RoundedLabel
    {
        /// <summary>
        /// The inner label is created in the constructor but only added to the parent on the first
        /// layout that finds a Parent; haloAdded keeps it from being added twice.
        /// </summary>
        private RoundedLabel halo = null;
        private Control target = null;
        private bool haloAdded = false;

        /// <summary>
        /// Each assignment hooks the target's Resize, LocationChanged and VisibleChanged events,
        /// and this label's LocationChanged, and then lays out at once.
        /// </summary>
        public Control ZControl
        {
            get
            {
                return target;
            }
            set
            {
                target = value;
                target.Resize += new EventHandler(Target_LayoutChanged);
                target.LocationChanged += new EventHandler(Target_LayoutChanged);
                this.LocationChanged += new EventHandler(Target_LayoutChanged);
                target.VisibleChanged += new EventHandler(Target_VisibleChanged);
                Target_LayoutChanged(null, null);
            }
        }

        private void Target_VisibleChanged(object sender, EventArgs e)
        {
            // The frame and the inner label show and hide together with the target.
            this.Visible = halo.Visible = target.Visible;
        }

        /// <summary>
        /// Example: a target at (100,50) sized 200x30 puts this frame at (96,46) sized 208x38 and
        /// the inner label at (98,48) sized 204x34. Bringing frame, inner label and target to front
        /// in that order leaves the target on top.
        /// </summary>
        private void Target_LayoutChanged(object sender, EventArgs e)
        {
            this.AutoSize = false;
            this.Text = "";
            this.Top = target.Top - 4;
            this.Left = target.Left - 4;
            this.Width = target.Width + 8;
            this.Height = target.Height + 8;
            this.halo.BackColor = target.BackColor;
            this.halo.Top = target.Top - 2;
            this.halo.Left = target.Left - 2;
            this.halo.Width = target.Width + 4;
            this.halo.Height = target.Height + 4;
            if ((!this.haloAdded) && (this.Parent != null))
            {
                this.Parent.Controls.Add((Control)this.halo);
                this.haloAdded = true;
            }
            this.BringToFront();
            this.halo.BringToFront();
            target.BringToFront();
        }

        public ControlHalo()
            : base()
        {
            this.Text = "";
            this.AutoSize = false;
            halo = new RoundedLabel();

            halo.AutoSize = false;
            halo.Text = "";
        }
    }

    static class RoundedShapePainter
    {
        /// <summary>
        /// Corners are square only for RoundedButton controls and their subclasses, through the
        /// Rect flags. The flags combine: RectTop squares both top corners and RectLeft both left
        /// ones.
        /// </summary>
        internal static void PaintRoundedFrame(object sender, PaintEventArgs e)
        {
            bool squareTopLeft = false;
            bool squareBottomLeft = false;
            bool squareTopRight = false;
            bool squareBottomRight = false;
            Control control = (Control)sender;
            if (control is RoundedButton)
            {
                RoundedButton rounded = (RoundedButton)control;
                if (rounded.RectTop == true)
                {
                    squareTopLeft = (squareTopRight = true);
                }
                if (rounded.RectBottom == true)
                {
                    squareBottomLeft = (squareBottomRight = true);
                }
                if (rounded.RectLeft == true)
                {
                    squareTopLeft = (squareBottomLeft = true);
                }
                if (rounded.RectRight == true)
                {
                    squareTopRight = (squareBottomRight = true);
                }
            }
            // The radius is used as the size of each arc's bounding box, so the visible curve
            // radius is half of it: 5 px normally and 20 px for "round".
            float radius = 10f;
            if (control.AccessibleDescription == "round")
            {
                radius = 40f;
            }
            SizeF cornerSize = new SizeF(radius, radius);
            RectangleF corner = new RectangleF(new PointF(0f, 0f), cornerSize);
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            // An "ellipse" description gives a circle only at exactly 100x100 or 60x60; any other
            // size falls through to the rounded rectangle.
            if (control.AccessibleDescription == "ellipse" && control.Width == 100 && control.Height == 100)
            {
                path.AddEllipse(0, 0, 100, 100);
            }
            else if (control.AccessibleDescription == "ellipse" && control.Width == 60 && control.Height == 60)
            {
                path.AddEllipse(0, 0, 60, 60);
            }
            else
            {
                // The corners are traced clockwise: the arc box starts at the top left, then moves
                // X right, Y down and X back. For a 120x40 control with radius 10 the boxes sit at
                // (0,0), (110,0), (110,30) and (0,30). A square corner adds a zero-length line at
                // the exact corner point instead of an arc.
                if (squareTopLeft == true)
                {
                    Point topLeft = new Point((int)corner.X, (int)corner.Y);
                    path.AddLine(topLeft, topLeft);
                }
                else
                {
                    path.AddArc(corner, 180, 90);
                }
                corner.X = control.Width - radius;
                if (squareTopRight == true)
                {
                    Point topRight = new Point((int)(corner.X + radius), (int)corner.Y);
                    path.AddLine(topRight, topRight);
                }
                else
                {
                    path.AddArc(corner, 270, 90);
                }
                corner.Y = control.Height - radius;
                if (squareBottomRight == true)
                {
                    Point bottomRight = new Point((int)(corner.X + radius), (int)(corner.Y + radius));
                    path.AddLine(bottomRight, bottomRight);
                }
                else
                {
                    path.AddArc(corner, 0, 90);
                }
                corner.X = 0;
                if (squareBottomLeft == true)
                {
                    Point bottomLeft = new Point((int)corner.X, (int)(corner.Y + radius));
                    path.AddLine(bottomLeft, bottomLeft);
                }
                else
                {
                    path.AddArc(corner, 90, 90);
                }
            }
            path.CloseFigure();
            // Drawing outside this region is clipped, so the rounded corners show through to the
            // parent.
            control.Region = new Region(path);
            // This check compares exact types, unlike the one above, so subclasses other than
            // TranslatedRoundedControl get no border.
            if (control.GetType() == typeof(RoundedButton) || control.GetType() == typeof(TranslatedRoundedControl))
            {
                RoundedButton button = (RoundedButton)(object)control;
                // The border uses a fixed 10 px arc box whatever the shape radius is, and a pen 2
                // px wider than FlatAppearance.BorderSize.
                if (button.FlatAppearance.BorderSize >= 1)
                {
                    int borderRadius = 10;
                    Size arcSize = new Size(borderRadius, borderRadius);
                    Rectangle arc = new Rectangle(new Point(0, 0), arcSize);
                    Color borderColor = Color.FromArgb(198, 198, 198);
                    if (squareTopLeft != true)
                    {
                        e.Graphics.DrawArc(new Pen(borderColor, button.FlatAppearance.BorderSize + 2f), arc, 180, 90);
                    }
                    arc.X = control.Width - borderRadius;
                    if (squareTopRight != true)
                    {
                        e.Graphics.DrawArc(new Pen(borderColor, button.FlatAppearance.BorderSize + 2f), arc, 270, 90);
                    }
                    arc.Y = control.Height - borderRadius;
                    if (squareBottomRight != true)
                    {
                        e.Graphics.DrawArc(new Pen(borderColor, button.FlatAppearance.BorderSize + 2f), arc, 0, 90);
                    }
                    arc.X = 0;
                    if (squareBottomLeft != true)
                    {
                        e.Graphics.DrawArc(new Pen(borderColor, button.FlatAppearance.BorderSize + 2f), arc, 90, 90);
                    }
                    e.Graphics.DrawRectangle(new Pen(borderColor, button.FlatAppearance.BorderSize + 2f), 0, 0, control.Width, control.Height);
                }
            }
        }
    }
}
