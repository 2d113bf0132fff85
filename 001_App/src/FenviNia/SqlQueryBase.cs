/*
 * Holds a table name and a list of equality or free-form conditions that subclasses turn into a
 * WHERE clause. Each AddCondition overload renders its value as SQL text and returns the same
 * object, so calls can be chained.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace FenviNia
{
    class SqlQueryBase
    {
        internal string TableName;

        /// <summary>
        /// Each entry is a finished condition; BuildWhereClause joins them with AND in the order
        /// they were added.
        /// </summary>
        private List<string> wheres = new List<string>();
        internal SqlQueryBase(string _statementFor)
        {
            this.TableName = _statementFor;
        }

        /// <summary>
        /// Strings go through AppHelpers.SqlQuote, while the int and decimal overloads write their
        /// numbers bare.
        /// </summary>
        internal SqlQueryBase AddCondition(string _key, string _value)
        {
            this.AddComparison(_key, AppHelpers.SqlQuote(_value));
            return this;
        }

        internal SqlQueryBase AddCondition(string _key, int _value)
        {
            this.AddComparison(_key, _value.ToString());
            return this;
        }
        internal SqlQueryBase AddCondition(string _key, decimal _value)
        {
            // Invariant culture keeps a dot as the decimal separator whatever the machine's
            // regional settings, so 1.5 never renders as 1,5.
            this.AddComparison(_key, _value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }
        internal SqlQueryBase AddCondition(StringField _field, string _value)
        {
            return AddCondition(_field.FieldName, _value);
        }

        internal SqlQueryBase AddCondition(EnumBinding _field, RegistryEntry _value)
        {
            return AddCondition(_field.FieldName, _value.GetName());
        }

        internal SqlQueryBase AddCondition(IntField _field, int _value)
        {
            return AddCondition(_field.FieldName, _value);
        }

        internal SqlQueryBase AddCondition(DecimalField _field, decimal _value)
        {
            return AddCondition(_field.FieldName, _value);
        }
        /// <summary>
        /// Adds the value text unchanged, so callers must pass text that is already quoted or
        /// numeric.
        /// </summary>
        internal SqlQueryBase AddComparison(string _key, string _value)
        {
            this.wheres.Add(_key + " = " + _value);
            return this;
        }

        /// <summary>
        /// Takes a complete condition as is, for tests other than plain equality.
        /// </summary>
        internal SqlQueryBase AddCondition(string _query)
        {
            this.wheres.Add(_query);
            return this;
        }


        /// <summary>
        /// Returns empty text when no condition was added, so a statement built from it has no
        /// WHERE. AddCondition("Id", 5) followed by AddCondition("Activo", 1) gives " WHERE Id = 5
        /// AND Activo = 1".
        /// </summary>
        protected string BuildWhereClause()
        {
            if (wheres.Count == 0)
                return "";
            return " WHERE " + AppHelpers.JoinStrings(wheres, " AND ");
        }

    }
}
