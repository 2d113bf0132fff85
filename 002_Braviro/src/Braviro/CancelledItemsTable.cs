/*
 * Records items cancelled from a table's order in a SQL Server table and reads them back for one
 * station. EnsureTable creates the table or adjusts an existing one. InsertCancelledItem and
 * FetchCancelledItems use the caller's connection and build their SQL by concatenating text,
 * passing string values through AppHelpers.QuoteSql.
 */
using System.Data.Common;
using FenviNia;
using System.Data;

namespace Braviro
{
    static class CancelledItemsTable
    {
        internal const string TableName = "SACANCELLEDITEMS_BRAVIRO";

        internal static void EnsureTable(DbConnection connection)
        {
           // If CREATE TABLE does not succeed, which TryExecute reports as false (for example when
           // the table is already there), ProdDesc is altered to varchar(60) so the table has the
           // wider column either way.
           if(!AppHelpers.TryExecute(connection, "CREATE TABLE dbo.SACANCELLEDITEMS_BRAVIRO (Code INT IDENTITY(1,1) PRIMARY KEY, ProdCode varchar(16), ProdDesc varchar(60), Mesa INT, Cantidad int, CodeMesero varchar(10), CodEsta varchar(10), NameMesero varchar(60),  Fecha datetime)"))
           {
               AppHelpers.TryExecute(connection, "ALTER TABLE dbo.SACANCELLEDITEMS_BRAVIRO ALTER COLUMN ProdDesc varchar(60);");
           }
        }

        internal static void InsertCancelledItem(DbConnection connection, string productCode, int table, decimal quantity, string waiterCode, string stationCode, string waiterName, string description)
        {
            // Fecha comes from the server's GETDATE() rather than from the caller. The numeric
            // values quantity and table go into the statement unquoted.
            AppHelpers.ExecuteQuery(connection, "INSERT INTO SACANCELLEDITEMS_BRAVIRO (ProdCode, ProdDesc, Cantidad, CodeMesero, CodEsta, NameMesero, Fecha, Mesa) VALUES (" + AppHelpers.QuoteSql(productCode) + ", " + AppHelpers.QuoteSql(description) + ", " + quantity + ", " + AppHelpers.QuoteSql(waiterCode) + ", " + AppHelpers.QuoteSql(stationCode) + ", " + AppHelpers.QuoteSql(waiterName) + ", GETDATE()," + table + ")");
        }

        internal static DataTable FetchCancelledItems(DbConnection connection, string stationCode, string fromDate)
        {
            // fromDate is compared as quoted text, so it must be in a form SQL Server can convert
            // to datetime. Only rows for this station at or after that moment are returned.
            return AppHelpers.GetDataTable(connection, "SELECT * FROM dbo.SACANCELLEDITEMS_BRAVIRO WHERE CodEsta=" + AppHelpers.QuoteSql(stationCode) + " AND Fecha >= " + AppHelpers.QuoteSql(fromDate));
        }
    }
}
