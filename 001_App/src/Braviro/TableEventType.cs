/*
 * Lists the journal's event kinds: a table assigned to a round, and an invoice completed.
 */
using FenviNia;
namespace Braviro
{
    internal class TableEventType : StringEnum<TableEventType>
    {
        internal static TableEventType FACTURA_COMPLETADA = StringEnum<TableEventType>.Create("FACTURA_COMPLETADA");
        internal static TableEventType MESA_ASIGNADA = StringEnum<TableEventType>.Create("MESA_ASIGNADA");
    }
}
