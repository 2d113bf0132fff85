/*
 * Builds SELECT and DELETE statements for one table on top of the WHERE clause from
 * SqlWhereBuilder, and turns the rows read into RowReader objects described by a TableBuilder.
 * Callers start with the static Select(tableName), add columns with the instance Select overloads
 * or CountAll, then call Fetch, FetchAll or DeleteAll. QuotedNameParts separately removes
 * surrounding single quotes from a label.
 */
using System.Collections.Generic;
using FenviNia;

namespace FenviNia
{
    class QuotedNameParts
    {
        internal string Key, Label;

        /// <summary>
        /// The trailing and leading quotes are removed independently. "'abc'" and "'abc" both
        /// become "abc", "''" becomes "", and text shorter than two characters is returned
        /// unchanged.
        /// </summary>
        internal static string StripQuotes(string text)
        {
            if (text.Length >= 2)
            {
                if (text.Substring(text.Length - 1, 1) == "'")
                {
                    text = text.Remove(text.Length - 1);
                }
                if (text.Substring(0, 1) == "'")
                {
                    text = text.Remove(0, 1);
                }
            }
            return text;
        }

        internal QuotedNameParts(string key, string label)
        {
            this.Key = key;
            this.Label = StripQuotes(label);
        }
    }

    class SelectQueryBuilder : SqlWhereBuilder
    {
        bool isCount = false;
        List<string> fields = new List<string>();
        internal SelectQueryBuilder(string tableName)
            : base(tableName)
        {
            
        }

        internal static SelectQueryBuilder Select(string tableName)
        {
            return new SelectQueryBuilder(tableName);
        }

        internal SelectQueryBuilder Select(params QueryParameterBase[] parameters)
        {
            foreach (QueryParameterBase parameter in parameters)
            {
                this.fields.Add(parameter.columnName);
            }
            return this;
        }

        internal SelectQueryBuilder Select(TableBuilder table)
        {
            foreach (QueryParameterBase parameter in table.columns)
            {
                this.fields.Add(parameter.columnName);
            }
            return this;
        }

        internal SelectQueryBuilder CountAll()
        {
            // Fetch then reads the row with DefaultFields, whose CountColumn matches the "Count"
            // alias, instead of the caller's table.
            this.isCount = true;
            this.fields.Add("COUNT(*) as Count");
            return this;
        }

        string BuildSelect()
        {
            return "SELECT " + AppHelpers.JoinWith(this.fields, ", ") + " FROM " + this.TableName + " " + this.BuildWhereClause();
        }

        string BuildDelete()
        { 
            return "DELETE FROM " + this.TableName + " " + this.BuildWhereClause();
        }

        internal static TableBuilder DefaultFields = new TableBuilder();
        /// <summary>
        /// This column is registered on DefaultFields, the table definition Fetch uses after
        /// CountAll.
        /// </summary>
        internal static IntColumn CountColumn = new IntColumn(DefaultFields, "Count");

        internal RowReader Fetch(System.Data.Common.DbConnection connection, TableBuilder table)
        {
            return this.Fetch(connection, table, false);
        }

        internal void DeleteAll(System.Data.Common.DbConnection connection)
        {
            AppHelpers.ExecuteQuery(connection, this.BuildDelete()+" ");
        }

        internal RowReader Fetch(System.Data.Common.DbConnection connection, TableBuilder table, bool flag)
        {
            // Only the first row is used. When GetFirstRow gives null, Fetch returns null.
            System.Data.DataRow row = AppHelpers.GetFirstRow(connection, this.BuildSelect() + " ");
            if (row != null)
            {
                return this.Fetch(row, table, flag);
            }
            return null;
        }

        internal RowReader Fetch(System.Data.DataRow row, TableBuilder table, bool flag)
        {
            return new RowReader(this.isCount ? SelectQueryBuilder.DefaultFields : table, row, flag);
        }

        internal List<RowReader> FetchAll(System.Data.Common.DbConnection connection, TableBuilder table)
        {
            System.Data.DataTable data = AppHelpers.GetDataTable(connection, this.BuildSelect() + " ");
            List<RowReader> readers = new List<RowReader>();
            if (data != null)
            {
                foreach (System.Data.DataRow row in data.Rows)
                {
                    // FetchAll always reads with the given table, even after CountAll, and always
                    // passes false as the flag. A null DataTable yields an empty list.
                    readers.Add(new RowReader(table, row, false));
                }
            }
            return readers;
        }
    }
}
