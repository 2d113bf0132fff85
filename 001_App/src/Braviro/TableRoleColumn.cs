/*
 * Stores TableRole values in a 24-wide enum schema field.
 */
using FenviNia;
namespace Braviro
{
    internal class TableRoleColumn : FenviNia.EnumField<TableRole>
    {
        public TableRoleColumn(Schema s, string n) : base(s, n, 24)
        {
        }
    }
}
