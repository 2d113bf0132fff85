/*
 * Turns a set of column objects into a SQL Server CREATE TABLE statement, and reads DataRow values
 * back through those same columns. Each column's constructor calls TableBuilder.AddColumn, which
 * attaches it to the builder's column list, so columns must be created on a builder before
 * BuildCreateTable or a RowReader use it. A RowReader copies the matching cells of one DataRow
 * into each column's cache, keyed by the reader. The typed Read methods then fetch and convert
 * those cached values, mapping DBNull to a default.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace FenviNia
{
    class TableBuilder
    {
        internal List<QueryParameterBase> columns = new List<QueryParameterBase>();
        /// <summary>
        /// Names of the primary key columns. AddKeyColumns only appends, so the list grows with
        /// every call.
        /// </summary>
        internal List<string> primaryKeyColumns = new List<string>();

        public void AddKeyColumns(params QueryParameterBase[] pk)
        {
            foreach (QueryParameterBase k in pk) primaryKeyColumns.Add(k.columnName);
        }

        /// <summary>
        /// Key columns passed here are appended first. When there are none, a UID IDENTITY(1,1)
        /// column is put first and made the key. Example: a StringColumn of 16 gives "X VARCHAR
        /// (16)", a default DecimalColumn gives "X DECIMAL (28, 4) DEFAULT 0", and an IntColumn,
        /// with sizes 0 and 0, gives "X INT DEFAULT 0".
        /// </summary>
        public string BuildCreateTable(string name, params QueryParameterBase[] pk)
        {
            AddKeyColumns(pk);
            bool needAutoUID = (primaryKeyColumns.Count == 0);

            List<string> config = new List<string>();

            foreach (QueryParameterBase k in columns)
            {
                string s = k.columnName + " " + GetSqlType(k.source);

                // A zero total means no size clause. A start index of -1 writes MAX, which is the
                // value MaxStringColumn passes.
                if (k.startIndex + k.endIndex != 0)
                {
                    string sMax = "";
                    if (k.startIndex == -1)
                        sMax = "MAX";
                    else
                        sMax = k.startIndex.ToString();

                    s += " (" + sMax;
                    if (k.endIndex > 0)
                        s += ", " + k.endIndex;
                    s += ")";
                }
                if (k.source == DataType.Decimal || k.source == DataType.Int)
                    s += " DEFAULT 0";
                config.Add(s);

            }
            // Inserting at index 0 places the identity column before all the others in the
            // statement.
            if (needAutoUID)
            {
                config.Insert(0, "UID int IDENTITY(1,1)");
                primaryKeyColumns.Add("UID");
            }

            return "CREATE TABLE " + name + " (" + AppHelpers.JoinWith(config, ", ") + ", PRIMARY KEY(" + AppHelpers.JoinWith(primaryKeyColumns, ", ") + "))";
        }

        /// <summary>
        /// Only four DataType values map to a SQL type. Any other value is reported through
        /// AppHelpers.ReportMessage and gives no type name.
        /// </summary>
        internal string GetSqlType(DataType type)
        {
            if (type == DataType.Varchar) return ("VARCHAR");
            if (type == DataType.Decimal) return ("DECIMAL");
            if (type == DataType.Int) return ("INT");
            if (type == DataType.DateTime) return ("DATETIME");

            AppHelpers.ReportMessage("", true);
            return "";
        }

        /// <summary>
        /// The shorter overloads fill the missing sizes with 0, which BuildCreateTable reads as no
        /// size clause.
        /// </summary>
        internal QueryParameterBase AddColumn(QueryParameterBase t, string id, DataType _l, int n1, int n2)
        {
            return t.Attach(this, id, _l, n1, n2);
        }
        internal QueryParameterBase AddColumn(QueryParameterBase t, string id, DataType _l, int n1)
        {
            return AddColumn(t, id, _l, n1, 0);
        }
        internal QueryParameterBase AddColumn(QueryParameterBase t, string id, DataType _l)
        {
            return AddColumn(t, id, _l, 0);
        }

    }

    class RowReader
    {
        internal bool deleteAfterRead;
        internal RowReader(TableBuilder mother, DataRow row) : this(mother, row, false) { }
        internal List<QueryParameterBase> loadedColumns = new List<QueryParameterBase>();

        /// <summary>
        /// Only columns whose names exist in the row's table are cached and listed in
        /// loadedColumns. Reading any other column with this reader throws KeyNotFoundException
        /// from the column's dictionary.
        /// </summary>
        internal RowReader(TableBuilder mother, DataRow row, bool deleteAfterRead)
        {
            this.deleteAfterRead = deleteAfterRead;
            
            foreach (QueryParameterBase k in mother.columns)
            {
                if (row.Table.Columns.Contains(k.columnName))
                {
                    loadedColumns.Add(k);
                    k.Set(this, row[k.columnName]);
                }
            }
        }

        /// <summary>
        /// Removes this reader's entries from the cache of every loaded column. Get calls it only
        /// when the reader was made with deleteAfterRead and the caller passes true.
        /// </summary>
        internal void Commit()
        {
            foreach (QueryParameterBase k in loadedColumns)
            {
                k.Unset(this);
            }
        }
    }

    class StringColumn : QueryParameterBase // for string value
    {

        internal StringColumn(TableBuilder mother, string id, int n) 
		{mother.AddColumn(this, id, DataType.Varchar, n);}

        /// <summary>
        /// The Read methods call Get without removal, so a reader's values stay cached until
        /// Commit.
        /// </summary>
        public string ReadString(RowReader row)
        {
            if (AppHelpers.IsNullOrEmpty(Get(row, false)))
                return "";
            return (string)Get(row);
        }

    }

    class IntColumn : QueryParameterBase // for integer value
    {
        internal IntColumn(TableBuilder mother, string id) { mother.AddColumn(this, id, DataType.Int); }

        /// <summary>
        /// The cast unboxes, so the cached value must be a boxed int. Null and DBNull give 0.
        /// </summary>
        public int ReadInt(RowReader row)
        {
            object o = Get(row);
            if (o == null || o == DBNull.Value)
                return 0;
            return (int)(o);
        }
    }

    class DecimalColumn : QueryParameterBase // for decimal value
    {

        internal DecimalColumn(TableBuilder mother, string id, int n, int n2) { mother.AddColumn(this, id, DataType.Decimal, n, n2); }

        internal DecimalColumn(TableBuilder mother, string id) { mother.AddColumn(this, id, DataType.Decimal, 28, 4); }

        public decimal ReadDecimal(RowReader row)
        {
            object o = Get(row);
            if (o == DBNull.Value || o == null)
                return 0.00m;
            return (decimal)o;
        }

    }
    class DateColumn : QueryParameterBase // for date value
    {

        public DateColumn(TableBuilder mother, string id) { mother.AddColumn(this, id, DataType.DateTime); }

        /// <summary>
        /// Null and DBNull give DateTime.MinValue rather than a nullable value.
        /// </summary>
        public DateTime ReadDate(RowReader row)
        {
            object o = Get(row);
            if (o == DBNull.Value || o == null)
                return DateTime.MinValue;
            return (DateTime)o;
        }
    }

    class MaxStringColumn : StringColumn // for VARCHAR(MAX) value
    {
        public MaxStringColumn(TableBuilder mother, string id) : base(mother, id, -1) { }
    }

    class Placeholder
    {
        public Placeholder() { }
    }

    // a name paired with a decimal value
    class NamedValue
    {
        internal string ParamName;
        internal decimal ParamValue;

        internal NamedValue(string k, decimal v)
        {
            ParamName = k;
            ParamValue = v;
        }
    }
}
