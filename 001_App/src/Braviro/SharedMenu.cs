/*
 * Builds an order command validator from CommonObject data. For each name returned by
 * LoadValidItems(null), it removes entries by that name and adds the records found for it, then
 * calls InitializeLists once after every name is loaded. GetItemNames returns a new list holding
 * the inherited validItems, so callers can change it without touching the validator's own list.
 */
namespace Braviro {
    using System;
    using System.Collections.Generic;
    using Cynero;
    
    
    internal class SharedMenu : Cynero.OrderCommandValidator {
        
        public SharedMenu() {
            CommonObject common = new CommonObject();
            System.Collections.Generic.List<string> list;
            System.Collections.IEnumerator enumerator;
            for (list = common.LoadValidItems(null) , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                System.String item = ((System.String)(enumerator.Current));
                {
                    this.RemoveByName(item);
                    this.AddRecords(common.FindRecordsByName("", item));
                }
            }
            this.InitializeLists();
        }
        
        internal System.Collections.Generic.List<string> GetItemNames() {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> list;
            System.Collections.IEnumerator enumerator;
            for (list = this.validItems , enumerator = list.GetEnumerator(); enumerator.MoveNext(); ) {
                string name = ((string)(enumerator.Current));
                names.Add(name);
            }
            return names;
        }
    }
}
