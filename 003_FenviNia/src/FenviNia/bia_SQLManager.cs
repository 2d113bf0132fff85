using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;

namespace FenviNia
{
    class SchemaBuilder
    {
        internal List<Column> columns = new List<Column>();
        internal List<string> primaryKeyColumns = new List<string>();

        public void AddPrimaryKey(params Column[] pk)
        {
            foreach (Column k in pk) primaryKeyColumns.Add(k.Name);
        }

        public string CreateTableSql(string name, params Column[] pk)
        {
            AddPrimaryKey(pk);
            bool needAutoUID = (primaryKeyColumns.Count == 0);

            List<string> config = new List<string>();

            foreach (Column k in columns)
            {
                string s = k.Name + " " + GetSqlType(k.Type);

                if (k.Size + k.Scale != 0)
                {
                    string sMax = "";
                    if (k.Size == -1)
                        sMax = "MAX";
                    else
                        sMax = k.Size.ToString();

                    s += " (" + sMax;
                    if (k.Scale > 0)
                        s += ", " + k.Scale;
                    s += ")";
                }
                if (k.Type == DataType.Decimal || k.Type == DataType.Int)
                    s += " DEFAULT 0";
                config.Add(s);

            }
            if (needAutoUID)
            {
                config.Insert(0, "UID int IDENTITY(1,1)");
                primaryKeyColumns.Add("UID");
            }

            return "CREATE TABLE " + name + " (" + AppHelpers.JoinWith(config, ", ") + ", PRIMARY KEY(" + AppHelpers.JoinWith(primaryKeyColumns, ", ") + "))";
        }

        internal string GetSqlType(DataType type)
        {
            if (type == DataType.Varchar) return ("VARCHAR");
            if (type == DataType.Decimal) return ("DECIMAL");
            if (type == DataType.Int) return ("INT");
            if (type == DataType.DateTime) return ("DATETIME");

            AppHelpers.ReportMessage("", true);
            return "";
        }

        internal Column AddColumn(Column t, string id, DataType _l, int n1, int n2)
        {
            return t.Attach(this, id, _l, n1, n2);
        }
        internal Column AddColumn(Column t, string id, DataType _l, int n1)
        {
            return AddColumn(t, id, _l, n1, 0);
        }
        internal Column AddColumn(Column t, string id, DataType _l)
        {
            return AddColumn(t, id, _l, 0);
        }

    }

    class RowBinding
    {
        internal bool deleteAfterRead;
        internal RowBinding(SchemaBuilder mother, DataRow row) : this(mother, row, false) { }
        internal List<Column> boundColumns = new List<Column>();

        internal RowBinding(SchemaBuilder mother, DataRow row, bool deleteAfterRead)
        {
            this.deleteAfterRead = deleteAfterRead;
            
            foreach (Column k in mother.columns)
            {
                if (row.Table.Columns.Contains(k.Name))
                {
                    boundColumns.Add(k);
                    k.SetValue(this, row[k.Name]);
                }
            }
        }

        internal void Unbind()
        {
            foreach (Column k in boundColumns)
            {
                k.ClearValue(this);
            }
        }
    }

    class StringColumn : Column // for string value
    {

        internal StringColumn(SchemaBuilder mother, string id, int n) 
		{mother.AddColumn(this, id, DataType.Varchar, n);}

        public string GetString(RowBinding row)
        {
            if (AppHelpers.IsNullOrEmpty(GetValue(row, false)))
                return "";
            return (string)GetValue(row);
        }

    }

    class IntColumn : Column // for integer value
    {
        internal IntColumn(SchemaBuilder mother, string id) { mother.AddColumn(this, id, DataType.Int); }

        public int GetInt(RowBinding row)
        {
            object o = GetValue(row);
            if (o == null || o == DBNull.Value)
                return 0;
            return (int)(o);
        }
    }

    class DecimalColumn : Column // for decimal value
    {

        internal DecimalColumn(SchemaBuilder mother, string id, int n, int n2) { mother.AddColumn(this, id, DataType.Decimal, n, n2); }

        internal DecimalColumn(SchemaBuilder mother, string id) { mother.AddColumn(this, id, DataType.Decimal, 28, 4); }

        public decimal GetDecimal(RowBinding row)
        {
            object o = GetValue(row);
            if (o == DBNull.Value || o == null)
                return 0.00m;
            return (decimal)o;
        }

    }
    class DateColumn : Column // for date value
    {

        public DateColumn(SchemaBuilder mother, string id) { mother.AddColumn(this, id, DataType.DateTime); }

        public DateTime GetDate(RowBinding row)
        {
            return (DateTime)GetValue(row);
        }
    }

    class MaxStringColumn : StringColumn // for VARCHAR(MAX) value
    {
        public MaxStringColumn(SchemaBuilder mother, string id) : base(mother, id, -1) { }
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
