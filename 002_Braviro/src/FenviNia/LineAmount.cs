/*
 * Pairs a name with a decimal amount, both set once by the constructor.
 */
namespace FenviNia
{
    internal class LineAmount
    {
        internal string Name;
        internal decimal Amount;
        internal LineAmount(string _label, decimal _value)
        {
            Name = _label;
            Amount = _value;
        }
    }
}
