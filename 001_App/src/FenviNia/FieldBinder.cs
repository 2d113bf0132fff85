/*
 * Each Bind overload stores the value on the given parameter and returns a new binder whose
 * reference is that parameter; the private constructor leaves these overloads as the only way to
 * get one.
 */
using System.Data.Common;

namespace FenviNia
{
    class FieldBinder
    {
        internal ParamBase reference;

        private FieldBinder(ParamBase _reference)
        {
            this.reference = _reference;
        }

        internal static FieldBinder Bind(StringParam param, string value)
        {
            FieldBinder binder = new FieldBinder(param);
            param.Value = value;
            return binder;
        }

        internal static FieldBinder Bind(DecimalParam param, decimal value)
        {
            FieldBinder binder = new FieldBinder(param);
            param.Value = value;
            return binder;
        }

        internal static FieldBinder Bind(IntParam param, int value)
        {
            FieldBinder binder = new FieldBinder(param);
            param.Value = value;
            return binder;
        }
    }
}
