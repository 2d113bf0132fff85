/*
 * Keeps a static tree of nodes keyed "ITEM::code" or "INSTA::number" in Nodes, and also lists item
 * nodes in Products. Register links an item or an instance to a parent instance and creates any
 * missing parent as a root node. Reset clears both collections and creates a fresh root instance.
 * IsAllowedFor first asks a validator with no ancestors and, only when the answer is Undetermined,
 * asks again with the keys of every ancestor.
 */
namespace Norletia {
    using System.Collections.Generic;
    
    
    internal class ItemNode {
        
        public string Key;
        
        public ItemNode Parent;
        
        public static Dictionary<string, ItemNode> Nodes = new Dictionary<string, ItemNode>();
        
        public static List<ItemNode> Products = new List<ItemNode>();
        
        internal static void Register(string itemCode, int instance) {
            // The constructor registers the node in Nodes itself, so the local variable is never
            // read.
            ItemNode node = new ItemNode(("ITEM::" + itemCode), ("INSTA::" + instance), true);
        }
        
        internal static void Register(int instance, int parentInstance) {
            ItemNode node = new ItemNode(("INSTA::" + instance), ("INSTA::" + parentInstance), false);
        }
        
        internal static void Reset(int rootInstance) {
            ItemNode.Nodes.Clear();
            ItemNode.Products.Clear();
            ItemNode node = new ItemNode(("INSTA::" + rootInstance), "", false);
        }
        
        internal ItemNode(string key, string _parentkey, bool addProd) {
            this.Key = key;
            // An empty parent key makes the node a root.
            if ((_parentkey != "")) {
                if ((ItemNode.Nodes.ContainsKey(_parentkey) == false)) {
                    // A missing parent is created as a root and registered by its own constructor;
                    // a later Register call for that key can give it a parent through the
                    // duplicate branch.
                    this.Parent = new ItemNode(_parentkey, "", false);
                }
                else {
                    this.Parent = ItemNode.Nodes[_parentkey];
                }
            }
            // On a duplicate key the first node stays registered and only its parent is updated.
            // For example, Register(5, 1) followed by Register(5, 2) moves INSTA::5 under
            // INSTA::2, and a repeated item is never added to Products twice.
            if ((ItemNode.Nodes.ContainsKey(this.Key) == false)) {
                ItemNode.Nodes.Add(this.Key, this);
                if (addProd) {
                    ItemNode.Products.Add(this);
                }
            }
            else {
                if ((_parentkey != "")) {
                    ItemNode.Nodes[this.Key].Parent = ItemNode.Nodes[_parentkey];
                }
            }
        }
        
        /// <summary>
        /// Keys are listed from the nearest parent up to the root.
        /// </summary>
        protected System.Collections.Generic.List<string> GetAncestorKeys() {
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            ItemNode node = this.Parent;
            for (; (node != null); node = node.Parent) {
                keys.Add(node.Key);
            }
            return keys;
        }
        
        internal bool IsAllowedFor(ItemValidatorBase validator, string itemName) {
            // Passing null asks the validator to decide from the node's own key alone.
            Ordering result = validator.ValidateItem(itemName, this.Key, null);
            if ((result != Ordering.Undetermined)) {
                return (result == Ordering.Allowed);
            }
            else {
                return (validator.ValidateItem(itemName, this.Key, this.GetAncestorKeys()) == Ordering.Allowed);
            }
        }
    }
}
