/*
 * Creates SQL Server connection, command and adapter objects from general DbConnection and
 * DbCommand values by casting them to SqlClient types, so callers must pass SqlClient instances or
 * the casts throw InvalidCastException. It also adds named parameters and returns fixed values for
 * the error code and the timeout.
 */
namespace FenviNia {
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    
    
    internal static class SqlHelper {
        
        internal static System.Data.SqlClient.SqlConnection CreateConnection(string connectionString) {
            System.Data.SqlClient.SqlConnection connection;
            // The connection is only constructed here; callers open and dispose it.
            connection = new System.Data.SqlClient.SqlConnection(connectionString);
            return connection;
        }
        
        internal static System.Data.SqlClient.SqlCommand CreateCommand(string sql, System.Data.Common.DbConnection connection, System.Data.Common.DbTransaction transaction) {
            System.Data.SqlClient.SqlCommand command;
            // A null transaction casts to a null SqlTransaction, so the command runs without one.
            command = new System.Data.SqlClient.SqlCommand(sql, ((System.Data.SqlClient.SqlConnection)(connection)), ((System.Data.SqlClient.SqlTransaction)(transaction)));
            return command;
        }
        
        internal static System.Data.SqlClient.SqlCommand CreateCommand(string sql, System.Data.Common.DbConnection connection) {
            return new System.Data.SqlClient.SqlCommand(sql, ((System.Data.SqlClient.SqlConnection)(connection)));
        }
        
        internal static System.Data.Common.DbDataAdapter CreateAdapter(System.Data.Common.DbCommand command) {
            return new System.Data.SqlClient.SqlDataAdapter(((System.Data.SqlClient.SqlCommand)(command)));
        }
        
        /// <summary>
        /// Returns 0 for every exception and does not read it.
        /// </summary>
        internal static int GetErrorCode(System.Data.Common.DbException exception) {
            return 0;
        }
        
        internal static void AddParameter(System.Data.Common.DbCommand command, string name, int dbType, int size, object value) {
            // The name gets an @ prefix, so "Code" becomes "@Code"; dbType is cast to SqlDbType
            // and must be one of its numeric values.
            System.Data.SqlClient.SqlParameter parameter = ((System.Data.SqlClient.SqlCommand)(command)).Parameters.Add(("@" + name), ((System.Data.SqlDbType)(dbType)), size);
            parameter.Value = value;
        }
        
        internal static int GetTimeout() {
            return 22;
        }
    }
}
