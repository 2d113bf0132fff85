/*
 * Pairs a text label with a decimal amount, both set by the constructor.
 */
namespace FenviNia {
    
    
    internal class NamedAmount {
        
        internal string Label;
        
        internal decimal Amount;
        
        internal NamedAmount(string label, decimal amount) {
            this.Label = label;
            this.Amount = amount;
        }
    }
}
