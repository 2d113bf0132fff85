/*
 * A static tree of product and instance nodes, keyed by "ITEM::" or "INSTA::" plus a code, that
 * ItemSelectionBase consults to inherit permissions. ResetTree empties the registry and adds a
 * root; the add methods link a child to a parent key, creating a placeholder parent when it is
 * missing. IsAllowed checks a node's own key first and only then passes its ancestor chain to
 * ResolveItem.
 */
using Evsalio;
using System.Collections.Generic;

namespace Norletia
{
    class ItemTreeNode
    {
        public string Key;
        public ItemTreeNode Parent;

        internal static void AddProductNode(string ca, int cb) // INSTA PROD
        {
            new ItemTreeNode(ItemSelectionBase.ItemPrefix + ca, ItemSelectionBase.InstancePrefix + cb, true);
        }
        internal static void AddInstanceNode(int cc, int cb) // INSTA PROM
        {
            new ItemTreeNode(ItemSelectionBase.InstancePrefix + cc, ItemSelectionBase.InstancePrefix + cb, false);
        }
        internal static void ResetTree(int cc) // INSTA INICIO
        {
            ItemTreeNode.Nodes.Clear();
            ItemTreeNode.Products.Clear();
            new ItemTreeNode(ItemSelectionBase.InstancePrefix + cc, "", false);
        }

        internal ItemTreeNode(string cd, string _parentkey, bool addProd)
        {
            Key = cd;
            // A placeholder parent registers itself in Nodes through this same constructor,
            // without a parent of its own.
            if (_parentkey != "")
            {
                if (!ItemTreeNode.Nodes.ContainsKey(_parentkey))
                {
                    Parent = new ItemTreeNode(_parentkey, "", false);
                }
                else
                {
                    Parent = ItemTreeNode.Nodes[_parentkey];
                }
            }

            // A repeated key leaves the first node registered and only re-points its Parent, so
            // the new object is discarded; Products gets a node only when its key is new.
            if (!ItemTreeNode.Nodes.ContainsKey(Key))
            {
                ItemTreeNode.Nodes.Add(Key, this);
                if (addProd)
                {
                    ItemTreeNode.Products.Add(this);
                }
            }
            else
            {
                if (_parentkey != "")
                    ItemTreeNode.Nodes[Key].Parent = ItemTreeNode.Nodes[_parentkey];// Se actualiza.
            }
        }

        protected List<string> GetAncestorKeys()
        {
            List<string> r = new List<string>(); ;
            // Nearest first: ITEM::5 under INSTA::2 under INSTA::1 gives ["INSTA::2", "INSTA::1"].
            for (ItemTreeNode k = Parent; k != null; k = k.Parent)
            {
                r.Add(k.Key);
            }
            return r;
        }

        internal bool IsAllowed(ItemSelectionBase _refVal, string dataNeeded)
        {
            ResolveResult v = _refVal.ResolveItem(dataNeeded, Key, null);
            if (v != ResolveResult.NOTEXIST)
                return v == ResolveResult.EXIST_VALID; // Si esta valido retorna true.
            return _refVal.ResolveItem(dataNeeded, Key, GetAncestorKeys()) == ResolveResult.EXIST_VALID;
        }

        public static Dictionary<string, ItemTreeNode> Nodes = new Dictionary<string, ItemTreeNode>();// item_dll; item_prod
        public static List<ItemTreeNode> Products = new List<ItemTreeNode>();
    }
}
