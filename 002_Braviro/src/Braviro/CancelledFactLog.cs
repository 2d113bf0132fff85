/*
 * Logs cancelled bills (table number, waiter, station and total) in a SQL Server table and reads
 * them back for one station from a given date onward. CreateTable goes through TryExecute, while
 * InsertCancelled uses ExecuteQuery.
 */
using System.Data;
using System.Data.Common;
using FenviNia;

namespace Braviro
{
	internal static class CancelledFactLog
	{
		internal const string LogTable = "SACANCELLEDFACTS_BRAVIRO";
		
		internal static void CreateTable(DbConnection connection)
		{
			AppHelpers.TryExecute(connection, "CREATE TABLE dbo.SACANCELLEDFACTS_BRAVIRO (Code INT IDENTITY(1,1) PRIMARY KEY, Mesa INT, CodeMesero varchar(10), CodEsta varchar(10), NameMesero varchar(60), Total decimal(28, 4) NOT NULL DEFAULT 0, Fecha datetime)");
		}
		
		internal static void InsertCancelled(DbConnection connection, int tableNumber, string waiterCode, string stationCode, string waiterName, decimal total)
		{
			DbConnection dbConnection = connection;
			// Fecha is set by the server through GETDATE(), not by the caller. Total and table
			// number are concatenated into the SQL text unquoted.
			AppHelpers.ExecuteQuery(dbConnection, "INSERT INTO SACANCELLEDFACTS_BRAVIRO (CodeMesero, CodEsta, NameMesero, Total, Fecha, Mesa) VALUES (" + AppHelpers.QuoteSql(waiterCode) + ", " + AppHelpers.QuoteSql(stationCode) + ", " + AppHelpers.QuoteSql(waiterName) + ", " + total + ", GETDATE()," + tableNumber + ")");
		}
		
		internal static DataTable LoadCancelled(DbConnection connection, string stationCode, string fromDate)
		{
			// fromDate is compared as a quoted string, so it must be in a format SQL Server
			// converts to datetime. NOLOCK lets the read see uncommitted rows.
			return AppHelpers.GetDataTable(connection, "SELECT * FROM dbo.SACANCELLEDFACTS_BRAVIRO WITH (NOLOCK) WHERE CodEsta=" + AppHelpers.QuoteSql(stationCode) + " AND Fecha >= " + AppHelpers.QuoteSql(fromDate));
		}
	}
}
