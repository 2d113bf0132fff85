namespace FenviNia
{
    /// <summary>
    /// Sirve para simular una instancia de referencia dentro de C#, ya que los tipos por valor hacen la mecánica de
    /// copiado por valor y se pierde la referencia original (usando o no el keyword "ref").
    /// </summary>
    internal class ValueBinding
    {
        /// <summary>
        /// The same holder object the entity keeps in _values, so writes through Target reach the
        /// entity's field.
        /// </summary>
        internal ValueHolderBase Target;

        private ValueBinding(ValueHolderBase _reference)
        {
            Target = _reference;
        }

        /// <summary>
        /// Sets the value first, then returns the binding to that same holder.
        /// </summary>
        internal static ValueBinding Bind(StringHolder k, string value)
        {
            ValueBinding rv = new ValueBinding(k);
            k.Value = value;
            return rv;
        }

        internal static ValueBinding Bind(DecimalHolder k, decimal value)
        {
            ValueBinding rv = new ValueBinding(k);
            k.Value = value;
            return rv;
        }

        internal static ValueBinding Bind(IntHolder k, int val)
        {
            ValueBinding rv = new ValueBinding(k);
            k.Value = val;
            return rv;
        }
    }

    /// <summary>
    /// relleno para el parámetro genérico de los campos que no lo necesitan
    /// </summary>
    internal class Record : TypedLookupItem<Record>
    {
    }
}
