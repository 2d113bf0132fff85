/*
 * Holds one category of the catalog tree: its codes, its links to parent and child categories, and
 * the stock items filed under it. ProductCatalog builds and fills these nodes.
 */
using System.Collections.Generic;


namespace App.Invoicing
{
    class CategoryNode
    {
        internal int Code;
        internal int ParentCode;
        internal string Alias;
        internal string Name;
        internal CategoryNode Parent;
        internal List<CategoryNode> Children = new List<CategoryNode>();
        internal List<StockItem> Products = new List<StockItem>();

        /// <summary>
        /// The second argument goes to Alias and the fourth to Name, so ProductCatalog's
        /// description ends up in Alias.
        /// </summary>
        internal CategoryNode(int code, string _alias, int _code_parent, string name)
        {
            Code = code;
            ParentCode = _code_parent;
            Alias = _alias;
            Name = name;
        }
        internal void AddChild(CategoryNode child)
        {
            Children.Add(child);
        }
        internal void AddProduct(StockItem product)
        {
            Products.Add(product);
        }
    }
}
