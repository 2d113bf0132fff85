/*
 * Builds SELECT and DELETE statements for one table on top of the conditions kept by WhereBuilder,
 * runs them through AppHelpers and wraps the returned DataRows in RowReader objects. Callers chain
 * SelectColumns, SelectAllColumns or CountAll with Where calls, then call FetchOne, FetchAll or
 * Delete; each call rebuilds the SQL text from the current state.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace FenviNia
{
    class SelectBuilder : WhereBuilder
    {
        /// <summary>
        /// Shared schema with a single Count column; CreateRow reads count queries against it
        /// because that result has none of the caller's table columns.
        /// </summary>
        internal static TableBuilder DefaultSchema = new TableBuilder();
        internal static IntColumn CountColumn = new IntColumn(DefaultSchema, "Count");
        bool _countOnly;

        /// <summary>
        /// Column expressions in call order; duplicates are kept and appear twice in the SELECT
        /// list.
        /// </summary>
        List<string> _visible = new List<string>();

        internal SelectBuilder(string t) : base(t) { }

        internal static SelectBuilder Create(string table)
        {
            return new SelectBuilder(table);
        }

        internal SelectBuilder SelectColumns(params QueryParameterBase[] visibleCols)
        {
            foreach (QueryParameterBase k in visibleCols)
                _visible.Add(k.columnName);
            return this;
        }
        internal SelectBuilder SelectAllColumns(TableBuilder mother)
        {
            foreach (QueryParameterBase k in mother.columns)
                _visible.Add(k.columnName);
            return this;
        }

        internal SelectBuilder CountAll()
        {
            _countOnly = true;
            _visible.Add("COUNT(*) as Count");
            return this;
        }

        string BuildSelect()
        {
            return "SELECT " + AppHelpers.JoinWith(_visible, ", ") + " FROM " + TableName + " " + BuildWhereClause();
        }

        string BuildDelete()
        {
            // Without any Where condition BuildWhereClause is empty, so the DELETE covers every
            // row of the table.
            return "DELETE FROM " + TableName + " " + BuildWhereClause();
        }

        internal RowReader FetchOne(DbConnection conn, TableBuilder mother)
        {
            return FetchOne(conn, mother, false);
        }

        internal void Delete(DbConnection conn)
        {
            AppHelpers.ExecuteQuery(conn, BuildDelete() + " ");
        }

        internal RowReader FetchOne(DbConnection conn, TableBuilder mother, bool _deleteAfterRead)
        {
            DataRow r = AppHelpers.GetFirstRow(conn, BuildSelect() + " ");
            // When AppHelpers.GetFirstRow yields null, so does this method, rather than an empty
            // RowReader.
            if (r != null)
                return CreateRow(r, mother, _deleteAfterRead);
            return null;
        }

        internal RowReader CreateRow(DataRow row, TableBuilder mother, bool _deleteAfterRead)
        {
            return new RowReader(_countOnly ? DefaultSchema : mother, row, _deleteAfterRead);
        }

        internal List<RowReader> FetchAll(DbConnection conn, TableBuilder mother)
        {
            DataTable t = AppHelpers.GetDataTable(conn, BuildSelect() + " ");
            List<RowReader> res = new List<RowReader>();

            if (t != null)
            {
                foreach (DataRow r in t.Rows)
                    res.Add(new RowReader(mother, r));
            }
            return res;
        }
    }
}
