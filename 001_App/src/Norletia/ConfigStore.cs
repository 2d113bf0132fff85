/*
 * Describes the SACONFIG_TALIAWEB table with its Tipo, Ind and Value columns, and reads and writes
 * configuration rows there. RunConfigSql runs the statement that ConfigTable.btw builds from the
 * table name and the Tipo and Ind columns, using TryExecuteCommand. DeleteByType removes every row
 * of a type, and SaveConfig inserts one row per call.
 */
namespace Norletia {
    using FenviNia;
    using System.Data.Common;
    
    
    internal class ConfigStore {
        
        internal const string SACONFIG_TALIAWEB = "SACONFIG_TALIAWEB";
        
        internal static Schema ConfigTable = new Schema();
        
        internal static du TypeColumn = new du(ConfigTable, "Tipo", 15);
        
        internal static IntField IndexColumn = new IntField(ConfigTable, "Ind");
        
        internal static du ValueColumn = new du(ConfigTable, "Value", 0x100);
        
        /// <summary>
        /// Static initializers run in textual order, so this must stay below the column fields;
        /// moved above them, it would receive null columns.
        /// </summary>
        internal static string ConfigSql = ConfigTable.btw("SACONFIG_TALIAWEB", new RecordField[] { TypeColumn, IndexColumn });
        
        internal static void RunConfigSql(System.Data.Common.DbConnection connection) {
            AppHelpers.TryExecuteCommand(connection, ConfigSql);
        }
        
        internal static SqlRecordWriter GetConfigTable() {
            return FenviNia.SqlRecordWriter.Create("SACONFIG_TALIAWEB");
        }
        
        internal static void DeleteByType(System.Data.Common.DbConnection connection, string type) {
            // The type is embedded through AppHelpers.SqlQuote rather than passed as a command
            // parameter.
            AppHelpers.ExecuteCommand(connection, ("DELETE FROM SACONFIG_TALIAWEB WHERE Tipo = " + AppHelpers.SqlQuote(type)));
        }
        
        internal static void SaveConfig(System.Data.Common.DbConnection connection, string type, int index, string value) {
            // Always uses Insert mode and removes no existing rows for the type or index.
            GetConfigTable().SetValue(ConfigStore.TypeColumn, type).SetValue(ConfigStore.IndexColumn, index).SetValue(ConfigStore.ValueColumn, value).Save(connection, FenviNia.AccessMode.Insert);
        }
    }
}
