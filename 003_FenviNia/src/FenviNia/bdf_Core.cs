using System;
using System.Collections.Generic;

namespace FenviNia
{
    // all specific columns extend this class
    abstract class Column
    {
        public void SetValue(RowBinding row, object val)
        {
            _cache.Add(row, val);
        }

        public void ClearValue(RowBinding row)
        {
            _cache.Remove(row);
        }

        public object GetValue(RowBinding row)
        {
            return GetValue(row, false);
        }

        public object GetValue(RowBinding row, bool optRemoveRow)
        {
            object res = _cache[row];
            if (row.deleteAfterRead)
            {
                if (optRemoveRow)
                    row.Unbind();
            }
            return res;
        }

        private Dictionary<RowBinding, object> _cache = new Dictionary<RowBinding, object>();

        internal string Name;   // a name for the field, used when building the sql statements
        internal DataType Type;       // the type of the item
        internal int Size;      // the total n of  digits in a numeric type
        internal int Scale; // the total n of decimal digits in a numeric type

        public Column Attach(SchemaBuilder mother, string id, DataType _l, int n1, int n2)
        {
            mother.columns.Add(this);
            Name = id;
            Type = _l;
            Size = n1;
            Scale = n2;
            // n1 is the string length for char types, or the total size for numeric types
            // n2 is the n of digits after the point
            return this;
        }
    }

    // column holding the name of a registered enum value
    class EnumColumn : Column
    {
        protected Type enumType;

        internal EnumColumn(SchemaBuilder mother, string id, int n, Type strenum_type)
        {
            mother.AddColumn(this, id, DataType.Varchar, n);
            enumType = strenum_type;
        }
        internal RegistryBase GetEnumValue(RowBinding row)
        {
            return RegistryBase.Find(enumType, (string)GetValue(row));
        }
    }

    class TypedEnumColumn<T> : EnumColumn where T : TypedRegistry<T>, new()
    {
        internal TypedEnumColumn(SchemaBuilder mother, string id, int n) : base(mother, id, n, typeof(T)) { }

        internal T GetTypedValue(RowBinding row)
        {
            return (T)(object)GetEnumValue(row);
        }
    }
}
