/*
 * Two static descriptors, for SAPLATOS_BRAVIRO and SATIPOPLATOS_BRAVIRO, each pairing a schema
 * with typed fields, a statement the schema builds at type initialisation, and helpers that run
 * that statement, empty the table or insert one row through SqlRecordWriter.
 */
using FenviNia;
using System.Data.Common;

namespace Norletia
{
    class PlatoItemTable
    {
        internal const string TableName = "SAPLATOS_BRAVIRO";

        internal static Schema schema = new Schema();
        internal static StringField productCodeField = new StringField(PlatoItemTable.schema, "CodProd", 15);
        internal static IntField platoCodeField = new IntField(PlatoItemTable.schema, "CodPlato");
        /// <summary>
        /// Static initialisers run in textual order, so the schema and both fields exist before
        /// BuildSql runs; only productCodeField is passed to it.
        /// </summary>
        internal static string saveStatement = PlatoItemTable.schema.BuildSql("SAPLATOS_BRAVIRO", new RecordField[] { PlatoItemTable.productCodeField });

        internal static void ExecuteSave(DbConnection connection)
        {
            AppHelpers.TryExecuteCommand(connection, PlatoItemTable.saveStatement);
        }

        internal static SqlRecordWriter BeginWrite()
        {
            return SqlRecordWriter.Create("SAPLATOS_BRAVIRO");
        }

        internal static void ClearTable(DbConnection connection)
        {
            // Removes every row, through ExecuteCommand where ExecuteSave uses TryExecuteCommand.
            AppHelpers.ExecuteCommand(connection, "DELETE FROM SAPLATOS_BRAVIRO");
        }

        internal static void InsertRecord(DbConnection connection, string productCode, int platoCode)
        {
            // Sets both columns on a fresh writer and saves in Insert mode, so each call adds one
            // row.
            PlatoItemTable.BeginWrite().SetValue(PlatoItemTable.productCodeField, productCode).SetValue(PlatoItemTable.platoCodeField, platoCode).Save(connection, AccessMode.Insert);
        }
    }
    class DishTypeTable
    {
        internal const string TableName = "SATIPOPLATOS_BRAVIRO";
        
        internal static Schema schema = new Schema();
        internal static IntField codeField = new IntField(DishTypeTable.schema, "CodPlato");
        internal static StringField descriptionField = new StringField(DishTypeTable.schema, "Descrip", 312);
        /// <summary>
        /// Same ordering as PlatoItemTable: schema and codeField are initialised first, and only
        /// codeField goes to BuildSql.
        /// </summary>
        internal static string saveStatement = DishTypeTable.schema.BuildSql("SATIPOPLATOS_BRAVIRO", new RecordField[] { DishTypeTable.codeField });
        
        internal static void ExecuteSave(DbConnection connection)
        {
            AppHelpers.TryExecuteCommand(connection, DishTypeTable.saveStatement);
        }
        
        internal static SqlRecordWriter BeginWrite()
        {
            return SqlRecordWriter.Create("SATIPOPLATOS_BRAVIRO");
        }
        
        internal static void ClearTable(DbConnection connection)
        {
            AppHelpers.ExecuteCommand(connection, "DELETE FROM SATIPOPLATOS_BRAVIRO");
        }
        
        internal static void InsertRecord(DbConnection connection, int code, string description)
        {
            // Descrip is declared with length 312; the description is passed as given.
            DishTypeTable.BeginWrite().SetValue(DishTypeTable.codeField, code).SetValue(DishTypeTable.descriptionField, description).Save(connection, AccessMode.Insert);
        }
    }
}
