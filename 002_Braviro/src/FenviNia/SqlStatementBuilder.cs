using System;
using System.Collections.Generic;
using System.Data.Common;
using Documents;

namespace FenviNia
{
    internal class SqlStatementBuilder : SqlWhereBuilder
    {
        private readonly List<string> insertColumns = new List<string>();

        private readonly List<string> insertValues = new List<string>();

        private readonly List<string> updateAssignments = new List<string>();

        private readonly List<string> updateColumns = new List<string>();

        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        private void QueueStatement(string value, bool bx)
        {
            PendingQueryCache.Enqueue(value, bx);
        }

        internal SqlStatementBuilder(string _tbl) : base(_tbl)
        {
        }

        internal static SqlStatementBuilder Create(string k)
        {
            return new SqlStatementBuilder(k);
        }

        internal SqlStatementBuilder Set2(string k, string k2)
        {
            SetColumn(k, AppHelpers.QuoteSql(k2));
            return this;
        }

        internal SqlStatementBuilder SetParameter(string k, string k2)
        {
            SetColumn(k, "@" + k);
            parameters.Add(k, k2);
            return this;
        }

        internal SqlStatementBuilder Set6(IntColumn k, int k2)
        {
            return Set3(k.columnName, k2);
        }

        internal SqlStatementBuilder Set(DateColumn k, DateTime k2)
        {
            return Set(k.columnName, k2);
        }

        internal SqlStatementBuilder Set7(StringColumn k, string k2)
        {
            return Set2(k.columnName, k2);
        }

        internal SqlStatementBuilder SetParameter(MaxStringColumn k, string k2)
        {
            return SetParameter(k.columnName, k2);
        }

        internal SqlStatementBuilder Set8(StringEnumField k, LookupItem k2)
        {
            return Set2(k.columnName, k2.GetName());
        }

        internal SqlStatementBuilder Merge(SqlStatementBuilder k)
        {
            for (var i = 0; i < k.insertColumns.Count; i++)
            {
                UpsertInsertValue(k.insertColumns[i], k.insertValues[i]);
            }

            for (var j = 0; j < k.updateColumns.Count; j++)
            {
                UpsertUpdateValue(k.updateColumns[j], k.updateAssignments[j], true);
            }

            return this;
        }

        internal SqlStatementBuilder SetFromRecord(RowReader k)
        {
            foreach (var column in k.loadedColumns)
            {
                var obj = column.Get(k);
                var name = column.columnName;
                if (obj != DBNull.Value)
                {
                    if (column.source == DataType.DateTime)
                    {
                        Set(name, (DateTime) obj);
                    }

                    if (column.source == DataType.Decimal)
                    {
                        Set4(name, (decimal) obj);
                    }

                    if (column.source == DataType.Int)
                    {
                        Set3(name, (int) obj);
                    }

                    if (column.startIndex == -1)
                    {
                        SetParameter(name, (string) obj);
                    }
                    else if (column.source == DataType.Varchar)
                    {
                        Set2(name, (string) obj);
                    }
                }
            }

            return this;
        }

        internal SqlStatementBuilder Set5(DecimalColumn k, decimal k2)
        {
            return Set4(k.columnName, k2);
        }

        internal SqlStatementBuilder Set3(string k, int k2)
        {
            SetColumn(k, k2 + "");
            return this;
        }

        internal SqlStatementBuilder Set4(string k, decimal k2)
        {
            SetColumn(k, k2.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }

        internal SqlStatementBuilder Set(string k, DateTime k2)
        {
            Set2(k, k2.ToString("yyyy-MM-ddTHH:mm:ss"));
            return this;
        }

        internal SqlStatementBuilder SetColumn(string k, string k2)
        {
            UpsertInsertValue(k, k2);
            UpsertUpdateValue(k, k2, false);
            return this;
        }

        internal SqlStatementBuilder UpsertInsertValue(string k, string k2)
        {
            var num = insertColumns.IndexOf(k);
            if (num >= 0)
            {
                insertValues[num] = k2;
            }
            else
            {
                insertColumns.Add(k);
                insertValues.Add(k2);
            }

            return this;
        }

        internal SqlStatementBuilder UpsertUpdateValue(string k, string k2, bool flag)
        {
            var num = updateColumns.IndexOf(k);
            if (num >= 0)
            {
                updateAssignments[num] = k + " = " + k2;
            }
            else
            {
                updateColumns.Add(k);
                if (flag)
                {
                    updateAssignments.Add(k2);
                }
                else
                {
                    updateAssignments.Add(k + " = " + k2);
                }
            }

            return this;
        }

        private string BuildInsert()
        {
            return "INSERT INTO " + TableName + " (" + AppHelpers.JoinWith(insertColumns, ", ") + ") VALUES (" + AppHelpers.JoinWith(insertValues, ", ") + ")";
        }

        private string BuildUpdate()
        {
            return "UPDATE " + TableName + " SET " + AppHelpers.JoinWith(updateAssignments, ", ") + BuildWhereClause();
        }

        internal bool Execute(DbConnection k, Priority i2)
        {
            return Execute(k, i2, false);
        }

        internal bool Execute(DbConnection k, Priority i2, bool flag)
        {
            return Execute(k, null, i2, flag);
        }

        internal bool Execute(DbConnection k, DbTransaction k2, Priority i2, bool flag)
        {
            var flag2 = false;
            if (flag && parameters.Count > 0)
            {
                AppHelpers.ReportMessage("", true);
                return false;
            }

            if (i2 == Priority.Insert || i2 == Priority.Default)
            {
                var text = BuildInsert();
                if (!flag)
                {
                    if (k2 == null)
                    {
                        flag2 = AppHelpers.TryExecuteWithParams(k, text, parameters);
                    }
                    else
                    {
                        flag2 = AppHelpers.ExecuteCommand(k, k2, text, false);
                    }
                }
                else
                {
                    QueueStatement(text, true);
                }
            }

            if (!flag2 && (i2 == Priority.Update || i2 == Priority.Default))
            {
                var text = BuildUpdate();
                if (!flag)
                {
                    if (k2 == null)
                    {
                        AppHelpers.ExecuteWithParameters(k, text, parameters);
                    }
                    else
                    {
                        AppHelpers.ExecuteCommand(k, k2, text, true);
                    }
                }
                else
                {
                    QueueStatement(text, true);
                }

                flag2 = true;
            }

            return flag2;
        }
    }
}
