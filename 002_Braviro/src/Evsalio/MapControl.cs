/*
 * A rubber-band selector for child controls that works only while DraggableLabel.IsEditMode is on.
 * MouseDown records the start point and clears DraggableLabel.SelectedItems. Each MouseMove erases
 * the previous dashed frame by drawing it again, then draws the new one. MouseUp erases the last
 * frame and adds to SelectedItems each child whose bounds lie wholly inside the dragged rectangle.
 * The two selection points are shared across these handlers, and an X of -1 marks that no frame is
 * on screen.
 */
namespace Evsalio
{
    using FenviNia;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class MapControl : UserControl
    {
        /// <summary>
        /// True from an edit-mode mouse down until the next mouse up; MouseMove and MouseUp do
        /// nothing otherwise.
        /// </summary>
        private bool isSelecting;
        private IContainer components;
        private Point selectionStart = new Point();
        private Point selectionEnd = new Point();

        public MapControl()
        {
            this.InitializeComponent();
        }

        private void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!DraggableLabel.IsEditMode)
            {
                return;
            }
            this.isSelecting = true;
            this.selectionStart.X = e.X;
            this.selectionStart.Y = e.Y;
            // Marks that no frame is drawn yet, so the first MouseMove has nothing to erase.
            this.selectionEnd.X = -1;
            this.selectionEnd.Y = -1;
            DraggableLabel.SelectedItems.Clear();
            this.Refresh();
        }

        private void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.isSelecting)
            {
                this.isSelecting = false;
                if (this.selectionEnd.X != -1)
                {
                    Point point = new Point(e.X, e.Y);
                    // A reversible frame drawn a second time at the same place restores the
                    // pixels, which removes the last frame.
                    this.DrawSelectionFrame(this.selectionStart, this.selectionEnd);
                    // Client coordinates are used here because they are compared with child
                    // Bounds.
                    Rectangle rectangle = this.GetSelectionRectangle(this.selectionStart, point, false);
                    foreach (Control control in this.Controls)
                    {
                        // A child that only partly overlaps the rectangle is not selected.
                        if (rectangle.Contains(control.Bounds))
                        {
                            DraggableLabel.SelectedItems.Add((DraggableLabel)control);
                        }
                    }
                    this.Refresh();
                }
                this.selectionEnd.X = -1;
                this.selectionEnd.Y = -1;
                this.selectionStart.X = -1;
                this.selectionStart.Y = -1;
            }
        }

        private void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            if (this.isSelecting)
            {
                if (this.selectionEnd.X != -1)
                {
                    this.DrawSelectionFrame(this.selectionStart, this.selectionEnd);
                }
                this.selectionEnd = p;
                this.DrawSelectionFrame(this.selectionStart, p);
            }
        }

        private void DrawSelectionFrame(Point start, Point end)
        {
            // DrawReversibleFrame works in screen coordinates, so the points are converted first.
            ControlPaint.DrawReversibleFrame(this.GetSelectionRectangle(start, end, true), Color.White, FrameStyle.Dashed);
        }

        internal Rectangle GetSelectionRectangle(Point start, Point end, bool toScreen)
        {
            Rectangle rectangle = new Rectangle();
            if (toScreen)
            {
                start = base.PointToScreen(start);
                end = base.PointToScreen(end);
            }
            // Normalises a drag in any direction; for example, start (50,40) and end (20,70) give
            // X=20, Width=30, Y=40, Height=30.
            if (start.X < end.X)
            {
                rectangle.X = start.X;
                rectangle.Width = end.X - start.X;
            }
            else
            {
                rectangle.X = end.X;
                rectangle.Width = start.X - end.X;
            }
            if (start.Y < end.Y)
            {
                rectangle.Y = start.Y;
                rectangle.Height = end.Y - start.Y;
            }
            else
            {
                rectangle.Y = end.Y;
                rectangle.Height = start.Y - end.Y;
            }
            return rectangle;
        }

        private void MapControl_Load(object sender, EventArgs e)
        {
            // With an empty cache, no background image is set.
            if (ImageCache.Images.Count != 0)
            {
                this.BackgroundImage = ImageCache.Images["UG_REST_BackGround"];
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.DoubleBuffered = true;
            this.Name = "MapControl";
            this.Size = new Size(0x134, 0xff);
            this.Load += new EventHandler(this.MapControl_Load);
            this.MouseMove += new MouseEventHandler(this.MapControl_MouseMove);
            this.MouseDown += new MouseEventHandler(this.MapControl_MouseDown);
            this.MouseUp += new MouseEventHandler(this.MapControl_MouseUp);
            base.ResumeLayout(false);
        }
    }
}
