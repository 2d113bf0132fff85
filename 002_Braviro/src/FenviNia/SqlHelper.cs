/*
 * Thin factories that create SQL Server client connections, commands and data adapters from the
 * general System.Data.Common types. Each casts its arguments to the SqlClient types, so passing
 * objects of another provider raises InvalidCastException.
 */
using System.Data;

using System.Data.SqlClient;

using System.Data.SqlTypes;

using System.Data.Common;

namespace FenviNia
{
    internal static class SqlHelper
    {
        internal static System.Data.SqlClient.SqlConnection CreateConnection(string connectionString)
        {
            return new System.Data.SqlClient.SqlConnection(connectionString);
        }

        internal static System.Data.SqlClient.SqlCommand CreateCommand(string commandText, System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction)
        {
            // The transaction is attached to the command, so it must belong to the same
            // SqlConnection.
            return new System.Data.SqlClient.SqlCommand(commandText, (System.Data.SqlClient.SqlConnection)connection, (System.Data.SqlClient.SqlTransaction)transaction);
        }

        internal static System.Data.SqlClient.SqlCommand CreateCommand(string commandText, System.Data.Common.DbConnection connection)
        {
            return new System.Data.SqlClient.SqlCommand(commandText, (System.Data.SqlClient.SqlConnection)connection);
        }

        internal static System.Data.Common.DbDataAdapter CreateAdapter(System.Data.Common.DbCommand command)
        {
            return new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand)command);
        }

        /// <summary>
        /// Returns 0 for any exception, without reading it.
        /// </summary>
        internal static int GetErrorNumber(System.Data.Common.DbException exception)
        {
            return 0;
        }

        internal static void AddParameter(System.Data.Common.DbCommand command, string name, int type, int size, object value)
        {
            ((System.Data.SqlClient.SqlCommand)command).Parameters.Add("@" + name, (System.Data.SqlDbType)type, size).Value = value;
        }

        internal static int GetDatabaseType()
        {
            return 22;
        }
    }
}
