using System;
using System.Collections.Generic;

namespace FenviNia
{
    // all specific columns extend this class
    abstract class QueryParameterBase
    {
        public void Set(RowReader row, object val)
        {
            _cache.Add(row, val);
        }

        public void Unset(RowReader row)
        {
            _cache.Remove(row);
        }

        public object Get(RowReader row)
        {
            return Get(row, false);
        }

        public object Get(RowReader row, bool optRemoveRow)
        {
            object res = _cache[row];
            if (row.deleteAfterRead)
            {
                if (optRemoveRow)
                    row.Commit();
            }
            return res;
        }

        private Dictionary<RowReader, object> _cache = new Dictionary<RowReader, object>();

        internal string columnName;   // a name for the field, used when building the sql statements
        internal DataType source;      // the type of the item
        internal int startIndex;     // the total n of  digits in a numeric type
        internal int endIndex; // the total n of decimal digits in a numeric type

        public QueryParameterBase Attach(TableBuilder mother, string id, DataType _l, int n1, int n2)
        {
            mother.columns.Add(this);
            columnName = id;
            source = _l;
            startIndex = n1;
            endIndex = n2;
            // n1 is the string length for char types, or the total size for numeric types
            // n2 is the n of digits after the point
            return this;
        }
    }

    // column holding the name of a registered enum value
    class StringEnumField : QueryParameterBase
    {
        protected Type enumType;

        internal StringEnumField(TableBuilder mother, string id, int n, Type strenum_type)
        {
            mother.AddColumn(this, id, DataType.Varchar, n);
            enumType = strenum_type;
        }
        internal LookupItem GetItem(RowReader row)
        {
            return LookupItem.Find(enumType, (string)Get(row));
        }
    }

    class EnumField<T> : StringEnumField where T : TypedLookupItem<T>, new()
    {
        internal EnumField(TableBuilder mother, string id, int n) : base(mother, id, n, typeof(T)) { }

        internal T GetEnum(RowReader row)
        {
            return (T)(object)GetItem(row);
        }
    }
}
