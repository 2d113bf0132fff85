/*
 * Keeps text files in the SACOMUNES_BRAVIRO table, one row per file name with its text and an
 * update id. The static constructor defines the columns and the create-table query that
 * RunSchemaQuery runs. UploadFile reads a local file and passes it to StoreFile, which writes the
 * row and returns the id read back through LoadFile. ExportFile writes the stored text back to the
 * local path, and an absent row yields an empty string.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

using FenviNia;
using Documents;
using Braviro;

namespace Norletia
{
    internal class AppStorage
    {
        internal const string TableName = "SACOMUNES_BRAVIRO";

        internal static TableBuilder Store; 

        internal static StringColumn FileNameColumn;

        internal static StringColumn IdColumn;

        internal static MaxStringColumn TextColumn;

        internal static string CreateTableQuery;

        internal static void RunSchemaQuery(DbConnection connection)
        {
            FenviNia.AppHelpers.TryExecute(connection, AppStorage.CreateTableQuery);
        }

        internal static SqlStatementBuilder GetTableSet()
        {
            return SqlStatementBuilder.Create("SACOMUNES_BRAVIRO");
        }

        /// <summary>
        /// A 17-character prefix, two random groups of three between 'A' and 'Z' and a 12-digit
        /// minute timestamp make 35 characters, within the 36-character ID_Update column.
        /// </summary>
        private static string NewUpdateId()
        {
            return "TALIAINFOBLOB1_5_" + FenviNia.AppHelpers.RandomChars(3, 'A', 'Z') + DateTime.Now.ToString("yyyyMMddHHmm") + FenviNia.AppHelpers.RandomChars(3, 'A', 'Z');
        }

        internal static string UploadFile(DbConnection connection, string fileName)
        {
            return AppStorage.StoreFile(connection, fileName, System.IO.File.ReadAllText(FenviNia.RecordFileBase.GetFilePath(fileName)));
        }

        /// <summary>
        /// The return value is whatever id LoadFile then finds for this file name.
        /// </summary>
        internal static string StoreFile(DbConnection connection, string fileName, string text)
        {
            ((SqlStatementBuilder)AppStorage.GetTableSet().SetText(AppStorage.FileNameColumn, fileName).SetText(AppStorage.IdColumn, AppStorage.NewUpdateId()).SetParameter(AppStorage.TextColumn, text).Set(AppStorage.FileNameColumn, fileName)).Execute(connection, Priority.Default);
            return AppStorage.LoadFile(connection, fileName);
        }

        /// <summary>
        /// Returns an empty string when no row matches the file name.
        /// </summary>
        internal static string LoadFile(DbConnection connection, string fileName)
        {
            SelectQueryBuilder query = SelectQueryBuilder.Select("SACOMUNES_BRAVIRO");
            query.Select(new QueryParameterBase[]
            {
                AppStorage.IdColumn
            }).Set(AppStorage.FileNameColumn, fileName);
            FenviNia.RowReader row = query.Fetch(connection, AppStorage.Store, true);
            if (row == null)
            {
                return "";
            }
            return AppStorage.IdColumn.ReadString(row);
        }

        internal static void ExportFile(DbConnection connection, string fileName)
        {
            System.IO.File.WriteAllText(FenviNia.RecordFileBase.GetFilePath(fileName), AppStorage.FetchFileText(connection, fileName));
        }

        internal static string FetchFileText(DbConnection connection, string fileName)
        {
            SelectQueryBuilder query = SelectQueryBuilder.Select("SACOMUNES_BRAVIRO");
            query.Select(new QueryParameterBase[]
            {
                AppStorage.TextColumn
            }).Set(AppStorage.FileNameColumn, fileName);
            FenviNia.RowReader row = query.Fetch(connection, AppStorage.Store, true);
            if (row == null)
            {
                return "";
            }
            return AppStorage.TextColumn.ReadString(row);
        }

        /// <summary>
        /// Registers the columns on Store with fixed widths (156 for file name, 36 for id,
        /// unbounded text) before building the create-table query.
        /// </summary>
        static AppStorage()
        {
            AppStorage.Store = new TableBuilder();
            AppStorage.FileNameColumn = new StringColumn(AppStorage.Store, "FileName", 156);
            AppStorage.IdColumn = new StringColumn(AppStorage.Store, "ID_Update", 36);
            AppStorage.TextColumn = new MaxStringColumn(AppStorage.Store, "FileText");
            AppStorage.CreateTableQuery = AppStorage.Store.BuildCreateTable("SACOMUNES_BRAVIRO", new QueryParameterBase[]
            {
                AppStorage.FileNameColumn
            });
        }
    }
}
