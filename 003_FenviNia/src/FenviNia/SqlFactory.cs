/*
 * Creates SQL Server connections, commands, adapters and parameters behind the provider-neutral
 * ADO.NET base types, so the rest of the code works with DbConnection and DbCommand.
 */
using System.Data.Common;
using System.Data;

namespace FenviNia
{
    static class SqlFactory
    {
        internal static System.Data.SqlClient.SqlConnection CreateConnection(string connStr)
        {
            return new System.Data.SqlClient.SqlConnection(connStr);
        }
        internal static System.Data.SqlClient.SqlCommand CreateCommand(string sql, DbConnection c, DbTransaction t)
        {
            // Each cast throws InvalidCastException if an object from another provider is passed.
            return new System.Data.SqlClient.SqlCommand(sql, (System.Data.SqlClient.SqlConnection)(c), (System.Data.SqlClient.SqlTransaction)(t));
        }
        internal static System.Data.SqlClient.SqlCommand CreateCommand(string sql, DbConnection c)
        {
            return new System.Data.SqlClient.SqlCommand(sql, (System.Data.SqlClient.SqlConnection)(c));
        }
        internal static DbDataAdapter CreateAdapter(DbCommand c)
        {
            return new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand)(c));
        }
        internal static int GetErrorNumber(DbException e)
        {
            // Returns 0 for any DbException that is not a SqlException.
            return (e is System.Data.SqlClient.SqlException) ? ((System.Data.SqlClient.SqlException)e).Number : 0;
        }
        /// <summary>
        /// The name gets an @ prefix, so pass it bare; the int type is cast straight to SqlDbType.
        /// </summary>
        internal static void AddParameter(DbCommand c, string info, int type, int size, object value)
        {
            ((System.Data.SqlClient.SqlCommand)(c)).Parameters.Add("@"+info, (System.Data.SqlDbType)(type), size).Value = value;
        }

        internal static int GetLimit()
        {
            return (22);
        }
    }
}
