/*
 * Defines the values MesaState can hold in the journal: opened, closed, error and null, stored
 * through TableStateColumn.
 */
using FenviNia;
namespace Braviro
{
    internal class TableState : StringEnum<TableState>
    {
        internal static TableState MESA_OPENED = StringEnum<TableState>.Create("MESA_OPENED");
        internal static TableState MESA_CLOSED = StringEnum<TableState>.Create("MESA_CLOSED");
        internal static TableState MESA_ERROR = StringEnum<TableState>.Create("MESA_ERROR");
        internal static TableState MESA_NULL = StringEnum<TableState>.Create("MESA_NULL");
    }
}
