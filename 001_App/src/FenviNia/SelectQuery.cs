/*
 * Builds SELECT and DELETE statements for one table, takes the WHERE clause from the inherited
 * BuildWhereClause, and turns result rows into DataRecord objects. The column methods return the
 * same instance, so calls chain: Create, then AddColumns or CountAll, then Fetch, FetchAll or
 * Delete. CountAll marks the query so that a single-row Fetch reads its row with the one-field
 * count schema instead of the caller's.
 */
namespace FenviNia {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    
    
    internal class SelectQuery : SqlQueryBase {
        
        /// <summary>
        /// CountField is declared against this schema under the name Count, which matches the alias
        /// that CountAll adds.
        /// </summary>
        internal static Schema TableDefinition = new Schema();
        
        internal static IntField CountField = new IntField(SelectQuery.TableDefinition, "Count");
        
        private bool isCount = false;

        private System.Collections.Generic.List<string> columns = new System.Collections.Generic.List<string>();
        
        internal SelectQuery(string tableName) : 
                base(tableName) {
        }
        
        internal static SelectQuery Create(string tableName) {
            return new SelectQuery(tableName);
        }
        
        /// <summary>
        /// Field names are appended in call order, and repeated calls keep adding names, including
        /// duplicates.
        /// </summary>
        internal FenviNia.SelectQuery AddColumns(params RecordField[] fields) {
            foreach (RecordField field in fields) {
                this.columns.Add(field.FieldName);
            }
            return this;
        }
        
        /// <summary>
        /// Adds the FieldName of every field in the schema's btt collection, in that collection's
        /// order.
        /// </summary>
        internal FenviNia.SelectQuery AddColumns(Schema schema) {
            foreach (RecordField field in schema.btt) {
                this.columns.Add(field.FieldName);
            }
            return this;
        }
        
        /// <summary>
        /// The count column is appended, so any columns added earlier stay in the SELECT list.
        /// </summary>
        internal FenviNia.SelectQuery CountAll() {
            this.isCount = true;
            this.columns.Add("COUNT(*) as Count");
            return this;
        }
        
        /// <summary>
        /// The statement is SELECT, the comma-joined columns, FROM, the table name and the where
        /// clause, followed by a trailing space.
        /// </summary>
        private string BuildSelectSql() {
            return ((("SELECT " + AppHelpers.JoinStrings(this.columns, ", "))
                        + (" FROM " + (this.TableName + (" " + this.BuildWhereClause()))))
                        + " ");
        }
        
        /// <summary>
        /// Uses the same where clause as the SELECT and ignores the column list and the count flag.
        /// </summary>
        private string BuildDeleteSql() {
            return ((("DELETE FROM " + this.TableName)
                        + (" " + this.BuildWhereClause()))
                        + " ");
        }
        
        internal DataRecord Fetch(System.Data.Common.DbConnection connection, Schema schema) {
            return this.Fetch(connection, schema, false);
        }
        
        internal void Delete(System.Data.Common.DbConnection connection) {
            AppHelpers.ExecuteCommand(connection, this.BuildDeleteSql());
        }
        
        /// <summary>
        /// Only the first row is read; null is returned when there is none, and flag passes through
        /// unchanged to DataRecord.
        /// </summary>
        internal DataRecord Fetch(System.Data.Common.DbConnection connection, Schema schema, bool flag) {
            System.Data.DataRow row = AppHelpers.GetFirstRow(connection, this.BuildSelectSql());
            if ((row != null)) {
                return this.Fetch(row, schema, flag);
            }
            return null;
        }
        
        /// <summary>
        /// After CountAll the schema argument is ignored in favor of the count definition.
        /// </summary>
        internal DataRecord Fetch(System.Data.DataRow row, Schema schema, bool flag) {
            return new DataRecord((this.isCount ? SelectQuery.TableDefinition : schema), row, flag);
        }
        
        /// <summary>
        /// Always maps rows with the given schema, even after CountAll, and returns an empty list,
        /// never null, when the query yields no table or no rows.
        /// </summary>
        internal System.Collections.Generic.List<DataRecord> FetchAll(System.Data.Common.DbConnection connection, Schema schema) {
            System.Data.DataTable table = AppHelpers.QueryTable(connection, this.BuildSelectSql());
            System.Collections.Generic.List<DataRecord> records = new System.Collections.Generic.List<DataRecord>();
            if ((table != null)) {
                System.Data.DataRow row;
                System.Collections.IEnumerator enumerator = table.Rows.GetEnumerator();
                try {
                    for (
                    ; enumerator.MoveNext(); ) {
                        {
                            row = ((System.Data.DataRow)(enumerator.Current));
                            records.Add(new DataRecord(schema, row, false));
                        }
                    }
                }
                finally {
                    System.IDisposable disposable = (enumerator as System.IDisposable);
                    if ((disposable != null)) {
                        disposable.Dispose();
                    }
                }
            }
            return records;
        }
    }
}
