using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace FenviNia
{
    class SelectBuilder : WhereBuilder
    {
        internal static SchemaBuilder DefaultSchema = new SchemaBuilder();
        internal static IntColumn CountColumn = new IntColumn(DefaultSchema, "Count");
        bool _countOnly;

        List<string> _visible = new List<string>();

        internal SelectBuilder(string t) : base(t) { }

        internal static SelectBuilder Create(string table)
        {
            return new SelectBuilder(table);
        }

        internal SelectBuilder SelectColumns(params Column[] visibleCols)
        {
            foreach (Column k in visibleCols)
                _visible.Add(k.Name);
            return this;
        }
        internal SelectBuilder SelectAllColumns(SchemaBuilder mother)
        {
            foreach (Column k in mother.columns)
                _visible.Add(k.Name);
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
            return "DELETE FROM " + TableName + " " + BuildWhereClause();
        }

        internal RowBinding FetchOne(DbConnection conn, SchemaBuilder mother)
        {
            return FetchOne(conn, mother, false);
        }

        internal void Delete(DbConnection conn)
        {
            AppHelpers.ExecuteQuery(conn, BuildDelete() + " ");
        }

        internal RowBinding FetchOne(DbConnection conn, SchemaBuilder mother, bool _deleteAfterRead)
        {
            DataRow r = AppHelpers.GetFirstRow(conn, BuildSelect() + " ");
            if (r != null)
                return CreateRow(r, mother, _deleteAfterRead);
            return null;
        }

        internal RowBinding CreateRow(DataRow row, SchemaBuilder mother, bool _deleteAfterRead)
        {
            return new RowBinding(_countOnly ? DefaultSchema : mother, row, _deleteAfterRead);
        }

        internal List<RowBinding> FetchAll(DbConnection conn, SchemaBuilder mother)
        {
            DataTable t = AppHelpers.GetDataTable(conn, BuildSelect() + " ");
            List<RowBinding> res = new List<RowBinding>();

            if (t != null)
            {
                foreach (DataRow r in t.Rows)
                    res.Add(new RowBinding(mother, r));
            }
            return res;
        }
    }
}
