/*
 * A tree view that keeps its own list of selected nodes and draws them itself. A click inside a
 * node's selection bounds sets SelectedNode, then either replaces or extends SelectedNodes and
 * repaints. OnDrawNode highlights each listed node and leaves the others to default drawing. Both
 * paths share GetSelectionBounds, which widens a node's area to cover its Tag text, so clicking on
 * the tag also selects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace KControls
{
    class MultiSelectTreeView : TreeView
    {
        /// <summary>
        /// Kept in click order. Nodes are added without checking whether they are already listed.
        /// </summary>
        internal List<TreeNode> SelectedNodes = new List<TreeNode>();

        public MultiSelectTreeView()
        {
            this.InitializeTree();
   
        }

        private void InitializeTree()
        {
            this.SuspendLayout();
            // OwnerDrawText makes the control raise DrawNode for each node's text, which
            // OnDrawNode handles.
            DrawMode = TreeViewDrawMode.OwnerDrawText;
            DrawNode += new DrawTreeNodeEventHandler(OnDrawNode);
            MouseDown += new MouseEventHandler(OnMouseDown);
            ResumeLayout(false);

        }

        // Draws a node
        private void OnDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (this.SelectedNodes.IndexOf(e.Node) >= 0)
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), this.GetSelectionBounds(e.Node));
                e.Graphics.DrawString(
                    e.Node.Text,
                    this.Font,
                    new SolidBrush(SystemColors.HighlightText),
                    Rectangle.Inflate(e.Bounds, 0, 0));
            }
            else
            {
                // Unselected nodes fall back to the standard look.
                e.DrawDefault = true;
            }

            // The dotted focus rectangle is drawn whether or not the node is selected. It is
            // shrunk by one pixel so its right and bottom edges stay inside the bounds.
            if ((e.State & TreeNodeStates.Focused) != 0)
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    Rectangle bounds = this.GetSelectionBounds(e.Node);
                    bounds.Size = new Size(bounds.Width - 1, bounds.Height - 1);
                    e.Graphics.DrawRectangle(pen, bounds);
                }
            }
        }

   

        // Handles the mouse down event.
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node = this.GetNodeAt(e.X, e.Y);
            if (node == null) return;
            if (this.GetSelectionBounds(node).Contains(e.X, e.Y))
            {
                SelectedNode = node;
                // The list is kept only when Shift alone is held. Shift with Ctrl, or no modifier,
                // clears it first.
                if (ModifierKeys != Keys.Shift)
                {
                    this.SelectedNodes.Clear();
                }
                this.SelectedNodes.Add(node);
                // Repaints at once so OnDrawNode shows the new list.
                this.Refresh();
            }
        }
        // Returns the selection bounds of a node, which is different from the node bounds since a node can have a tag.
        private Rectangle GetSelectionBounds(TreeNode node)
        {
            Rectangle bounds = node.Bounds;
            if (node.Tag != null)
            {
                Graphics graphics = this.CreateGraphics();
                int tagWidth = (int)graphics.MeasureString(node.Tag.ToString(), this.Font).Width + 6;
                // Example: a tag 40 px wide gives tagWidth 46. Offsetting by 23 and then inflating
                // by 23 on each side keeps the left edge and widens the rectangle by 46 px to the
                // right. With an odd width such as 47 it widens by 46.
                bounds.Offset(tagWidth / 2, 0);
                bounds = Rectangle.Inflate(bounds, tagWidth / 2, 0);
                graphics.Dispose();
            }
            return bounds;
        }
    }
}
