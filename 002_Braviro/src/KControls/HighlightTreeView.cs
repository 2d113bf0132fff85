/*
 * A tree view that keeps its own list of highlighted nodes: a plain click replaces the list and a
 * Shift click extends it. The mouse handler updates the list and repaints. The owner-draw handler
 * paints listed nodes in highlight colours over bounds widened to fit the node's Tag text, and
 * leaves every other node to default drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace KControls
{
    class HighlightTreeView : TreeView
    {
        internal List<TreeNode> selectedNodes = new List<TreeNode>();

        public HighlightTreeView()
        {
            InitializeTree();
        }

        private void InitializeTree()
        {
            this.SuspendLayout();
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            DrawNode += new DrawTreeNodeEventHandler(OnDrawNode);
            this.MouseDown += new MouseEventHandler(OnMouseDown);
            this.ResumeLayout(false);
        }

        private void OnDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Shift-clicking a node already in the list adds it again; drawing only tests whether
            // it is present.
            if (selectedNodes.IndexOf(e.Node) >= 0)
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), GetNodeBounds(e.Node));
                e.Graphics.DrawString(e.Node.Text, this.Font, new SolidBrush(SystemColors.HighlightText), Rectangle.Inflate(e.Bounds, 0, 0));
            }
            else
            {
                e.DrawDefault = true;
            }

            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                using (Pen focusPen = new Pen(Color.Black))
                {
                    focusPen.DashStyle = DashStyle.Dot;
                    Rectangle focusBounds = GetNodeBounds(e.Node);
                    // The frame is one pixel smaller because DrawRectangle covers width plus one
                    // pixel, which keeps the dotted frame inside the bounds.
                    focusBounds.Size = new Size(focusBounds.Width - 1, focusBounds.Height - 1);
                    e.Graphics.DrawRectangle(focusPen, focusBounds);
                }
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            TreeNode clickedNode = GetNodeAt(e.X, e.Y);
            if (clickedNode == null)
            {
                return;
            }

            if (GetNodeBounds(clickedNode).Contains(e.X, e.Y))
            {
                SelectedNode = clickedNode;
                // Only Shift on its own keeps the list; Shift with Ctrl or any other modifier
                // clears it.
                if (Control.ModifierKeys != Keys.Shift)
                {
                    selectedNodes.Clear();
                }
                selectedNodes.Add(clickedNode);
                this.Refresh();
            }
        }

        private Rectangle GetNodeBounds(TreeNode node)
        {
            Rectangle bounds = node.Bounds;
            if (node.Tag != null)
            {
                Graphics g = this.CreateGraphics();
                int tagWidth = (int)g.MeasureString(node.Tag.ToString(), this.Font).Width + 6;
                // Offsetting and then inflating by half keeps the left edge and widens to the
                // right. A Tag measuring 40 gives 46, so the shift is 23 and the inflate is 23 on
                // each side, and the right edge moves 46.
                bounds.Offset(tagWidth / 2, 0);
                bounds = Rectangle.Inflate(bounds, tagWidth / 2, 0);
                g.Dispose();
            }
            return bounds;
        }
    }
}
