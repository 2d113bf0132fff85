/*
 * Builds a menu tree in which every node keeps a flat list of all nodes added beneath it, so
 * FindByKey searches a whole subtree without recursion. AddChild links child and parent, then
 * registers the child with the node and each of its ancestors.
 */
using System;
using FenviNia;
using System.Collections.Generic;
using System.Windows.Forms;
using KEvents;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Braviro
{
    class MenuNode
    {
        internal List<MenuNode> children = new List<MenuNode>();

        internal MenuNode parent;
        /// <summary>
        /// Filled only through RegisterNode; a node never appears in its own list.
        /// </summary>
        private List<MenuNode> descendants = new List<MenuNode>();
        internal string key;
        internal string title;
        internal int selectedIndex = -1;
        internal bool isChecked;
        internal int sortOrder;
        internal int timeout = 900000;
        internal Color color;
        internal Image icon;
        internal EntityBase action;
        internal string tooltip;
        internal string description;
        internal bool isVisible = true;
        internal EventHandler ClickHandler;
        internal PaintEventHandler PaintHandler;

        internal MenuNode() { }

        internal MenuNode(string key, string title)
        {
            this.key = key;
            this.title = title;
        }

        internal MenuNode AddChild(string key, string title)
        {
            MenuNode child = new MenuNode(key, title);
            child.parent = this;
            this.children.Add(child);
            this.RegisterNode(child);
            return child;
        }

        /// <summary>
        /// Climbs the parent chain, so adding a grandchild appends it to the child's, the node's
        /// and the root's descendants.
        /// </summary>
        internal void RegisterNode(MenuNode node)
        {
            this.descendants.Add(node);
            if (this.parent != null)
            {
                this.parent.RegisterNode(node);
            }
        }

        internal static string keyToFind = "";
        // Metodo auxiliar para busqueda de control braviro segun su referencia (UId)
        internal MenuNode FindByKey(string key)
        {
            // MatchesKey reads this shared static, so the search returns the first descendant in
            // registration order with that key, or null.
            keyToFind = key;
            return this.descendants.Find(new Predicate<MenuNode>(MatchesKey));
        }
        internal static bool MatchesKey(MenuNode node)
        {
            return node.key == keyToFind;
        }
    }
}
