/*
 * A Windows Forms panel carrying an item's code, description and display flags, with a static
 * registry of every panel built. Each constructor call adds the new panel to Instances, and the
 * host subclass's Detach clears its child controls and removes it again. UpdateDisplay rebuilds
 * Caption before repainting so the paint sees the new text.
 */
using Evsalio;
using FenviNia;
using Documents;
using System.Collections.Generic;
using System.Windows.Forms;
using Braviro;

namespace Braviro
{
    class ItemPanel : Panel
    {
        /// <summary>
        /// Shared across all panels; a panel stays listed until something removes it, such as
        /// ItemPanelHost.Detach.
        /// </summary>
        internal static List<ItemPanel> Instances = new List<ItemPanel>();

        internal List<ProductTile> Children;
        internal bool IsSelected;
        internal ItemCursor Owner;
        internal List<string> Keys;

        internal string Caption = "";

        public ItemPanel()
        {
            Instances.Add(this);
        }

        string _code;
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        string _entrada;
        public string Entrada
        {
            get { return _entrada; }
            set { _entrada = value; }
        }

        bool _showCode;
        public bool ShowCode
        {
            get { return _showCode; }
            set { _showCode = value; }
        }

        bool _showMonto;
        public bool ShowMonto
        {
            get { return _showMonto; }
            set { _showMonto = value; }
        }

        internal void UpdateCaption()
        {
            // Caption is the output of AppHelpers.RandomLetters(36) with TableMapForm.CurrentZone
            // appended, reread on each call.
            Caption = AppHelpers.RandomLetters(36) + TableMapForm.CurrentZone;
        }

        internal void UpdateDisplay()
        {
            UpdateCaption();
            this.Refresh();
        }
    }

    class ItemPanelHost : ItemPanel
    {
        internal ItemPanelHost()
        { }

        internal void Detach()
        {
            this.Controls.Clear();
            Instances.Remove(this);
        }
    }
}
