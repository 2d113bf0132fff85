using System.Data.Common;
using FenviNia;

namespace Norletia
{
    /// <summary>
    /// Guarda u obtiene la descripción de cada plato en la tabla 'SATIPOPLATOS_BRAVIRO', cuya descripción puede
    /// traer un padding a la izquierda con espacios.
    /// </summary>
    internal class PlatoTypeTable
    {
        internal const string TableName = "SATIPOPLATOS_BRAVIRO";
        internal static TableBuilder Schema;

        internal static IntColumn CodPlatoColumn; // código del plato
        internal static StringColumn DescripColumn; // Descripcion con el padding left que pone por defecto
        internal static string SaveCommand;

        /// <summary>
        /// Built once per process, with CodPlato passed in the key column list. Descriptions take
        /// up to 312 characters, padding included.
        /// </summary>
        static PlatoTypeTable()
        {
            Schema = new TableBuilder();
            CodPlatoColumn = new IntColumn(Schema, "CodPlato");
            DescripColumn = new StringColumn(Schema, "Descrip", 312);
            SaveCommand = Schema.BuildCreateTable(TableName, new QueryParameterBase[] { CodPlatoColumn });
        }

        internal static void ExecuteSave(DbConnection connection)
        {
            AppHelpers.TryExecute(connection, PlatoTypeTable.SaveCommand);
        }

        internal static SqlStatementBuilder CreateQuery()
        {
            return SqlStatementBuilder.Create(PlatoTypeTable.TableName);
        }

        /// <summary>
        /// Removes every row before a reload.
        /// </summary>
        internal static void DeleteAll(DbConnection connection)
        {
            AppHelpers.ExecuteQuery(connection, "DELETE FROM " + TableName);
        }

        /// <summary>
        /// Stores the description as given, so any left padding is kept.
        /// </summary>
        internal static void Insert(DbConnection connection, int idPlato, string descripPlato)
        {
            CreateQuery().SetInt(CodPlatoColumn, idPlato).SetText(DescripColumn, descripPlato).Execute(connection, Priority.Normal);
        }
    }
}
