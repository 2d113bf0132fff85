/*
 * Node of a category tree that holds its id, parent code, alias and title, plus child nodes and
 * invoice lines appended in arrival order. AddChild only appends to Children; it does not set
 * Parent or ParentCode on the child.
 */
using System.Collections.Generic;
using Norletia;

namespace Documents {
    internal class CategoryNode {
        internal int Id;
        internal int ParentCode;
        internal string Alias;
        internal string Title;
        internal CategoryNode Parent;
        internal List<CategoryNode> Children = new List<CategoryNode>();
        internal List<InvoiceLine> Items = new List<InvoiceLine>();
        /// <summary>
        /// The argument order is id, alias, parent code, title, which differs from the field order.
        /// </summary>
        internal CategoryNode(int k, string _alias, int _code_parent, string n) {
             
            Id = k;
            ParentCode = _code_parent;
            Alias = _alias;
            Title = n;
        }
        internal void AddChild(CategoryNode k) {
            Children.Add(k);
        }

        internal void AddItem(InvoiceLine k) {
            Items.Add(k);
        }
    }
}
