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
			CommonHelpers.TryExecuteNonQuery(connection, "CREATE TABLE dbo.SACANCELLEDFACTS_BRAVIRO (Code INT IDENTITY(1,1) PRIMARY KEY, Mesa INT, CodeMesero varchar(10), CodEsta varchar(10), NameMesero varchar(60), Total decimal(28, 4) NOT NULL DEFAULT 0, Fecha datetime)");
		}
		
		internal static void InsertCancelled(DbConnection connection, int tableNumber, string waiterCode, string stationCode, string waiterName, decimal total)
		{
			DbConnection dbConnection = connection;
			CommonHelpers.ExecuteNonQuery(dbConnection, "INSERT INTO SACANCELLEDFACTS_BRAVIRO (CodeMesero, CodEsta, NameMesero, Total, Fecha, Mesa) VALUES (" + CommonHelpers.ToSqlLiteral(waiterCode) + ", " + CommonHelpers.ToSqlLiteral(stationCode) + ", " + CommonHelpers.ToSqlLiteral(waiterName) + ", " + total + ", GETDATE()," + tableNumber + ")");
		}
		
		internal static DataTable LoadCancelled(DbConnection connection, string stationCode, string fromDate)
		{
			return CommonHelpers.QueryTable(connection, "SELECT * FROM dbo.SACANCELLEDFACTS_BRAVIRO WITH (NOLOCK) WHERE CodEsta=" + CommonHelpers.ToSqlLiteral(stationCode) + " AND Fecha >= " + CommonHelpers.ToSqlLiteral(fromDate));
		}
	}
}
