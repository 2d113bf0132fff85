/*
 * Declares the expense table schema as column objects registered on one shared TableBuilder and
 * builds SQL from them. Static fields initialise in textual order, so every column exists on
 * Schema before CreateTableSql is built. The total query sums positive values for one station
 * after a given time. The count query reuses the same text with COUNT in place of SUM, so both
 * always share one filter. InsertExpense writes one row stamped with the current local time.
 */
using System;
using FenviNia;
using System.IO;
using Norletia;
using System.Data.Common;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Norletia {
    internal class ExpenseTable {
        internal const string TableName = @"SAEGRESOS_BRAVIRO";

        internal static FenviNia.TableBuilder Schema = new TableBuilder();
        internal static FenviNia.StringColumn CodeColumn = new StringColumn(Schema, "CodEsta", 10);
        internal static FenviNia.StringColumn SellerColumn = new StringColumn(Schema, "CodVend", 10);
        internal static FenviNia.DateColumn TimeColumn = new DateColumn(Schema, "TimeEmision");
        internal static FenviNia.StringColumn DescriptionColumn = new StringColumn(Schema, "Descrip", 128);
        internal static FenviNia.DecimalColumn ValueColumn = new DecimalColumn(Schema, "Value", 28, 4);
        /// <summary>
        /// Must stay below the column fields it reads, because static initialisers run in textual
        /// order.
        /// </summary>
        internal static string CreateTableSql = Schema.BuildCreateTable(TableName, CodeColumn, TimeColumn, DescriptionColumn);

        internal static void CreateTable (DbConnection k) {
            AppHelpers.TryExecute(k, CreateTableSql);
        }

        internal static FenviNia.SqlStatementBuilder NewQuery() {
            return FenviNia.SqlStatementBuilder.Create(TableName);
        }

        internal static string BuildTotalSql(string codeStation, string dt) {
            // ISNULL makes an empty match return 0 instead of NULL. Only values above 0 are
            // included, and the time comparison is strictly after dt. Both arguments are embedded
            // through QuoteSql.
            return @"SELECT ISNULL(SUM(s.Value),0) FROM  " + TableName + @"  s WITH (NOLOCK) WHERE s.Value > 0 AND s.CodEsta=" + AppHelpers.QuoteSql(codeStation) + " AND s.TimeEmision > " + AppHelpers.QuoteSql(dt);
        }

        internal static string BuildCountSql(string codeStation, string dt) {
            // Relies on the exact text "SUM(s.Value)" in BuildTotalSql. Changing that text there
            // would leave the SUM in place and return a sum instead of a count.
            return BuildTotalSql(codeStation, dt).Replace("SUM(s.Value)", "COUNT(s.Value)");
        }

        internal static void InsertExpense(DbConnection db, string codeStat, string codeVendor, string descrip, decimal val) {
            // The timestamp comes from the local clock at insert time, not from the caller, and
            // the statement runs with the default Priority.
            NewQuery().
               SetText(CodeColumn, codeStat).
               SetText(SellerColumn, codeVendor).
               SetDate(TimeColumn, DateTime.Now).
               SetText(DescriptionColumn, descrip).
               SetDecimal(ValueColumn, val).
               Execute(db, default(Priority))
            ;
        }
    }
}
