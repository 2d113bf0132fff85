/*
 * Collects WHERE conditions for one table; SqlStatementBuilder derives from it and appends the
 * clause to its UPDATE. Each Set overload formats the value and adds a "column = value" condition,
 * and AddCondition takes raw condition text. The conditions are joined with AND in the order they
 * were added.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace FenviNia
{
    internal class SqlWhereBuilder
    {
        internal string TableName;

        private readonly List<string> conditions;

        internal SqlWhereBuilder(string _tbl)
        {
            conditions = new List<string>();
            TableName = _tbl;
        }

        internal SqlWhereBuilder Set(string k, string k2)
        {
            // Strings go through AppHelpers.QuoteSql; numbers are written as is, and decimals use
            // the invariant culture.
            AddEquality(k, AppHelpers.QuoteSql(k2));
            return this;
        }

        internal SqlWhereBuilder Set(string k, int k2)
        {
            AddEquality(k, k2 + "");
            return this;
        }

        internal SqlWhereBuilder Set(string k, decimal k2)
        {
            AddEquality(k, k2.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }

        internal SqlWhereBuilder Set(StringColumn k, string k2)
        {
            return Set(k.columnName, k2);
        }

        internal SqlWhereBuilder Set(StringEnumField k, LookupItem k2)
        {
            return Set(k.columnName, k2.GetName());
        }

        internal SqlWhereBuilder Set(IntColumn k, int k2)
        {
            return Set(k.columnName, k2);
        }

        internal SqlWhereBuilder Set(DecimalColumn k, decimal k2)
        {
            return Set(k.columnName, k2);
        }

        internal SqlWhereBuilder AddEquality(string k, string k2)
        {
            conditions.Add(k + " = " + k2);
            return this;
        }

        internal SqlWhereBuilder AddCondition(string k)
        {
            conditions.Add(k);
            return this;
        }

        /// <summary>
        /// Returns "" with no conditions; otherwise, for example, Set("Qty", 3) then
        /// AddCondition("x &gt; 0") gives " WHERE Qty = 3 AND x &gt; 0", with a leading space so it
        /// can follow the SET list directly.
        /// </summary>
        protected string BuildWhereClause()
        {
            if (conditions.Count == 0)
            {
                return "";
            }

            return " WHERE " + AppHelpers.JoinWith(conditions, " AND ");
        }
    }
}
