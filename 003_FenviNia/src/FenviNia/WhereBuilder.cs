/*
 * Collects equality conditions as SQL text and joins them into one WHERE clause; NameValuePair
 * holds a key and a value with surrounding single quotes stripped. The typed Where overloads take
 * the column name from a column object and delegate to the string, int or decimal forms, which all
 * end in AddCondition.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace FenviNia
{
    class NameValuePair
    {
        internal string Key;
        internal string Value;

        /// <summary>
        /// Removes at most one trailing and then one leading quote, each independently, and only
        /// for strings of two or more characters: 'abc' becomes abc, ''' becomes ', and a lone '
        /// stays as it is.
        /// </summary>
        internal static string StripQuotes(string s)
        {
            if (s.Length >= 2)
            {
                if (s.Substring(s.Length - 1, 1) == "'")
                    s = s.Remove(s.Length - 1);
                if (s.Substring(0, 1) == "'")
                    s = s.Remove(0, 1);
            }
            return s;
        }

        internal NameValuePair(string pname, string pvalue)
        {
            Key = pname;
            Value = StripQuotes(pvalue);
        }

    }

    class WhereBuilder
    {
        internal string TableName;
        List<string> _filters = new List<string>();

        internal WhereBuilder(string t)
        {
            TableName = t;
        }

        internal WhereBuilder Where(string _key, string _val)
        {
            AddCondition(_key, AppHelpers.QuoteSql(_val));
            return this;
        }
        internal WhereBuilder Where(string _key, int _val)
        {
            AddCondition(_key, _val.ToString());
            return this;
        }
        internal WhereBuilder Where(string _key, decimal _val)
        {
            // Invariant culture keeps the decimal point, so 1.5 is written 1.5 in every locale.
            AddCondition(_key, _val.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }
        internal WhereBuilder Where(StringColumn _k, string _val)
        {
            return Where(_k.columnName, _val);
        }
        internal WhereBuilder Where(StringEnumField _k, LookupItem _val)
        {
            return Where(_k.columnName, _val.GetName());
        }
        internal WhereBuilder Where(IntColumn _k, int _val)
        {
            return Where(_k.columnName, _val);
        }

        internal WhereBuilder Where(DecimalColumn _k, decimal _val)
        {
            return Where(_k.columnName, _val);
        }
        internal WhereBuilder AddCondition(string _key, string _val)
        {
            _filters.Add(_key + " = " + _val);
            return this;
        }
        internal WhereBuilder AddRaw(string _aString)
        {
            // The text is appended as given, with no quoting.
            _filters.Add(_aString);
            return this;
        }

        protected string BuildWhereClause()
        {
            if (_filters.Count == 0)
                return "";
            return " WHERE " + AppHelpers.JoinWith(_filters, " AND ");
        }
    }
}
