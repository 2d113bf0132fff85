/*
 * Defines the SACONFIG_TALIAWEB table with columns Tipo, Ind and Value. It can create the table,
 * save one value per type and index, and delete all values of a type.
 */
using FenviNia;
using System.Data.Common;
using Norletia;

namespace Norletia
{
    class ConfigTable
    {
        internal static TableBuilder ConfigFields = new TableBuilder();
        internal static StringColumn TypeColumn = new StringColumn(ConfigFields, "Tipo", 15);
        internal static IntColumn IndexColumn = new IntColumn(ConfigFields, "Ind");
        internal static StringColumn ValueColumn = new StringColumn(ConfigFields, "Value", 256);
        /// <summary>
        /// The CREATE TABLE text is built once when the class is first used, with TypeColumn and
        /// IndexColumn passed to BuildCreateTable after the table name.
        /// </summary>
        internal static string ConfigSchema = ConfigFields.BuildCreateTable("SACONFIG_TALIAWEB", TypeColumn, IndexColumn);
        internal const string ConfigTableName = "SACONFIG_TALIAWEB";


        internal static void RunConfigScript(DbConnection connection)
        {
            // TryExecute is used so that a failing CREATE TABLE, such as when the table already
            // exists, does not stop the caller.
            AppHelpers.TryExecute(connection, ConfigSchema);
        }

        internal static SqlStatementBuilder GetConfigTable()
        {
            return SqlStatementBuilder.Create(ConfigTableName);
        }

        internal static void DeleteByType(DbConnection connection, string type)
        {
            // Removes every row whose Tipo matches, whatever its Ind.
            AppHelpers.ExecuteQuery(connection, "DELETE FROM "+ConfigTableName+" WHERE Tipo = "+AppHelpers.QuoteSql(type));
        }

        internal static void SaveConfig(DbConnection connection, string type, int index, string value)
        {
            // Writes one row built from type, index and value through SqlStatementBuilder with
            // Priority.Normal.
            GetConfigTable().SetText(TypeColumn, type).SetInt(IndexColumn, index).SetText(ValueColumn, value).Execute(connection, Priority.Normal);
        }
    }
}
