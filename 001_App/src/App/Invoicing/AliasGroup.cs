/*
 * Groups invoice lines under one alias string; the constructor sets the alias and the item list
 * starts empty.
 */
namespace App.Invoicing {
    
    
    internal class AliasGroup {
        
        internal string Alias = "";
        
        internal System.Collections.Generic.List<InvoiceLine> Items = new System.Collections.Generic.List<InvoiceLine>();
        
        public AliasGroup(string _aliasItem) {
            this.Alias = _aliasItem;
        }
    }
}
