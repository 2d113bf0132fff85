using System.Data.Common;
using FenviNia;

namespace Norletia
{
    /// <summary>
    /// Guarda u obtiene los códigos de productos de cada plato en la tabla 'SAPLATOS_BRAVIRO'; la tabla no tiene
    /// constraints que validen que el código esté en la tabla SAPLATOS.
    /// </summary>
    internal class PlatoTable
    {
        internal const string TableName = "SAPLATOS_BRAVIRO";
        internal static TableBuilder Schema;

        internal static StringColumn CodProdColumn; // codigoProducto
        internal static IntColumn CodPlatoColumn; // código del plato
        internal static string SaveCommand;

        /// <summary>
        /// Built once per process, with CodProd passed in the key column list of the create
        /// statement.
        /// </summary>
        static PlatoTable()
        {
            Schema = new TableBuilder();
            CodProdColumn = new StringColumn(Schema, "CodProd", 15);
            CodPlatoColumn = new IntColumn(Schema, "CodPlato");
            SaveCommand = Schema.BuildCreateTable(TableName, new QueryParameterBase[] { CodProdColumn });
        }

        /// <summary>
        /// Runs the create statement through TryExecute.
        /// </summary>
        internal static void ExecuteSave(DbConnection connection)
        {
            AppHelpers.TryExecute(connection, PlatoTable.SaveCommand);
        }

        internal static SqlStatementBuilder CreateQuery()
        {
            return SqlStatementBuilder.Create(PlatoTable.TableName);
        }

        /// <summary>
        /// Removes every row. Nothing else is cleared.
        /// </summary>
        internal static void DeleteAll(DbConnection connection)
        {
            AppHelpers.ExecuteQuery(connection, "DELETE FROM " + TableName);
        }

        /// <summary>
        /// One row per call. Nothing checks for an existing code, and nothing checks it against
        /// SAPLATOS.
        /// </summary>
        internal static void Insert(DbConnection connection, string codigoP, int idPlato)
        {
            CreateQuery().SetText(CodProdColumn, codigoP).SetInt(CodPlatoColumn, idPlato).Execute(connection, Priority.Normal);
        }
    }
}
