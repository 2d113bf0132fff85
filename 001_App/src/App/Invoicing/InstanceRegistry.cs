/*
 * Tariff pairs a TableStyle with a tariff code and an amount, and TableAssignment pairs a label
 * with a table number. InstanceRegistry<D> gives each constructed instance a sequential Index
 * within a list shared by all instances of D, so Get(index) maps an index back to its object.
 * TableStyle uses this so its five static styles receive indexes 0 to 4 in declaration order,
 * Standard first and Plain last.
 */
namespace App.Invoicing {
    using FenviNia;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    
    
    internal class Tariff {
        
        internal decimal Amount;
        
        internal TableStyle Style;
        
        internal string TarCode;
        
        internal Tariff(TableStyle _style, string _tarcode, decimal amount) {
            this.Style = _style;
            this.Amount = amount;
            this.TarCode = _tarcode;
        }
    }
    
    
    internal class InstanceRegistry<D> {
        
        /// <summary>
        /// Each closed type InstanceRegistry&lt;D&gt; has its own copy of this static field, so the
        /// dictionary only ever holds the key typeof(D).
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type, InstanceList> registries = new System.Collections.Generic.Dictionary<System.Type, InstanceList>();
        
        internal int Index = -1;

        public InstanceRegistry() {
            InstanceList list = InstanceRegistry<D>.GetInstanceList();
            // Index is the list count before adding, so the first instance gets 0, the second 1,
            // and so on.
            this.Index = list.Instances.Count;
            list.Instances.Add(this);
        }
        
        private static InstanceList GetInstanceList() {
            InstanceList list = null;
            System.Type type = typeof(D);
            if (InstanceRegistry<D>.registries.ContainsKey(type)) {
                list = InstanceRegistry<D>.registries[type];
            }
            else {
                list = new InstanceList();
                InstanceRegistry<D>.registries.Add(type, list);
            }
            return list;
        }
        
        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException; the cast to D succeeds
        /// because only D instances register under typeof(D).
        /// </summary>
        internal static D Get(int index) {
            return ((D)(InstanceRegistry<D>.GetInstanceList().Instances[index]));
        }
    }
    
    
    internal class TableStyle : InstanceRegistry<TableStyle> {
        
        internal static TableStyle Standard = new TableStyle();
        
        internal static TableStyle Compact = new TableStyle();
        
        internal static TableStyle Wide = new TableStyle();
        
        internal static TableStyle Bordered = new TableStyle();
        
        internal static TableStyle Plain = new TableStyle();
    }
    
    
    internal class InstanceList {
        
        internal System.Collections.Generic.List<object> Instances = new System.Collections.Generic.List<object>();
    }

    internal class TableAssignment {
        
        internal int TableNumber = -1;
        
        internal string Label = "";
        
        internal TableAssignment(string _corSaint, int _numMesa) {
            this.Label = _corSaint;
            this.TableNumber = _numMesa;
        }
    }
}
