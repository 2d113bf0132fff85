/*
 * Marks a table in a linked round as the group's master or as a slave.
 */
using FenviNia;
namespace Braviro
{
    internal class TableRole : StringEnum<TableRole>
    {
        internal static TableRole MESA_MASTER = StringEnum<TableRole>.Create("MESA_MASTER");
        internal static TableRole MESA_SLAVE = StringEnum<TableRole>.Create("MESA_SLAVE");
    }
}
