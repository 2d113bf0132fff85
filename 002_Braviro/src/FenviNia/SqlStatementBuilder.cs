/*
 * Builds matching INSERT and UPDATE statements for one table from the same column values, with the
 * WHERE clause supplied by the base class. Each Set call records the column once for the insert
 * list and once as an "col = value" assignment; repeat calls replace the earlier value. Execute
 * either runs the statements now, directly or inside a given transaction, or hands their SQL text
 * to PendingQueryCache. Values are formatted into the SQL text, except columns set through
 * SetParameter, which stay as named parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Documents;

namespace FenviNia
{
    internal class SqlStatementBuilder : SqlWhereBuilder
    {
        /// <summary>
        /// insertColumns and insertValues are parallel lists, and the same index pairs a column
        /// with its value.
        /// </summary>
        private readonly List<string> insertColumns = new List<string>();

        private readonly List<string> insertValues = new List<string>();

        private readonly List<string> updateAssignments = new List<string>();

        /// <summary>
        /// updateColumns and updateAssignments are parallel lists; each assignment is the complete
        /// "col = value" text.
        /// </summary>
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

        internal SqlStatementBuilder SetText(string column, string value)
        {
            SetColumn(column, AppHelpers.QuoteSql(value));
            return this;
        }

        internal SqlStatementBuilder SetParameter(string column, string value)
        {
            // Dictionary.Add throws if the same column is given a parameter twice on one builder;
            // Merge uses the indexer instead.
            SetColumn(column, "@" + column);
            parameters.Add(column, value);
            return this;
        }

        internal SqlStatementBuilder SetInt(IntColumn column, int value)
        {
            return SetInt(column.columnName, value);
        }

        internal SqlStatementBuilder SetDate(DateColumn column, DateTime value)
        {
            return SetDate(column.columnName, value);
        }

        internal SqlStatementBuilder SetText(StringColumn column, string value)
        {
            return SetText(column.columnName, value);
        }

        internal SqlStatementBuilder SetParameter(MaxStringColumn column, string value)
        {
            return SetParameter(column.columnName, value);
        }

        internal SqlStatementBuilder SetText(StringEnumField column, LookupItem value)
        {
            return SetText(column.columnName, value.GetName());
        }

        /// <summary>
        /// Copies k's columns over this builder's. Update assignments are taken already formatted
        /// (flag true), so they are not wrapped a second time. Parameters with the same name are
        /// overwritten.
        /// </summary>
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

            foreach (var parameter in k.parameters)
            {
                parameters[parameter.Key] = parameter.Value;
            }

            return this;
        }

        /// <summary>
        /// Only non-null values are copied. A column whose startIndex is -1 is bound as a parameter
        /// through a string cast; other Varchar columns are inlined as quoted text.
        /// </summary>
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
                        SetDate(name, (DateTime) obj);
                    }

                    if (column.source == DataType.Decimal)
                    {
                        SetDecimal(name, (decimal) obj);
                    }

                    if (column.source == DataType.Int)
                    {
                        SetInt(name, (int) obj);
                    }

                    if (column.startIndex == -1)
                    {
                        SetParameter(name, (string) obj);
                    }
                    else if (column.source == DataType.Varchar)
                    {
                        SetText(name, (string) obj);
                    }
                }
            }

            return this;
        }

        internal SqlStatementBuilder SetDecimal(DecimalColumn column, decimal value)
        {
            return SetDecimal(column.columnName, value);
        }

        internal SqlStatementBuilder SetInt(string column, int value)
        {
            SetColumn(column, value + "");
            return this;
        }

        internal SqlStatementBuilder SetDecimal(string column, decimal value)
        {
            // The invariant culture keeps "." as the decimal separator whatever the machine's
            // locale.
            SetColumn(column, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }

        internal SqlStatementBuilder SetDate(string column, DateTime value)
        {
            // Dates are written as quoted text in a yyyy-MM-ddTHH:mm:ss pattern.
            SetText(column, value.ToString("yyyy-MM-ddTHH:mm:ss"));
            return this;
        }

        /// <summary>
        /// For example, SetInt("Qty", 5) adds Qty with "5" to the insert lists and "Qty = 5" to the
        /// update lists.
        /// </summary>
        internal SqlStatementBuilder SetColumn(string column, string value)
        {
            UpsertInsertValue(column, value);
            UpsertUpdateValue(column, value, false);
            return this;
        }

        internal SqlStatementBuilder UpsertInsertValue(string column, string value)
        {
            var num = insertColumns.IndexOf(column);
            if (num >= 0)
            {
                insertValues[num] = value;
            }
            else
            {
                insertColumns.Add(column);
                insertValues.Add(value);
            }

            return this;
        }

        /// <summary>
        /// flag true stores k2 as the whole assignment; false builds "k = k2". An existing column
        /// keeps its position and gets the new text.
        /// </summary>
        internal SqlStatementBuilder UpsertUpdateValue(string k, string k2, bool flag)
        {
            var num = updateColumns.IndexOf(k);
            if (num >= 0)
            {
                updateAssignments[num] = flag ? k2 : k + " = " + k2;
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
            // With no conditions the WHERE text is empty and the UPDATE has no WHERE clause.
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

        /// <summary>
        /// i2 chooses the statements: Insert, Update, or Default, which tries the insert and falls
        /// back to the update if it fails. flag true queues the SQL instead of running it.
        /// </summary>
        internal bool Execute(DbConnection k, DbTransaction k2, Priority i2, bool flag)
        {
            var flag2 = false;
            // Queued statements keep only SQL text, so a builder holding parameters is refused in
            // queue mode.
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
                        flag2 = AppHelpers.ExecuteCommand(k, k2, text, false, parameters);
                    }
                }
                else
                {
                    // In queue mode flag2 stays false, so with Default the update is queued too.
                    QueueStatement(text, true);
                }
            }

            if (!flag2 && (i2 == Priority.Update || i2 == Priority.Default))
            {
                var text = BuildUpdate();
                var updated = true;
                if (!flag)
                {
                    if (k2 == null)
                    {
                        // Without a transaction, the update's outcome is not checked and updated
                        // stays true.
                        AppHelpers.ExecuteWithParameters(k, text, parameters);
                    }
                    else
                    {
                        updated = AppHelpers.ExecuteCommand(k, k2, text, true, parameters);
                    }
                }
                else
                {
                    QueueStatement(text, true);
                }

                // Traced: queue mode returns false for Insert and true for Update or Default. A
                // direct Default call returns true if the insert succeeds, and otherwise returns
                // the update's result.
                flag2 = updated;
            }

            return flag2;
        }
    }
}
