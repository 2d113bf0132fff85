/*
 * Stores TableEventType values in a 24-wide enum schema field.
 */
using FenviNia;
namespace Braviro
{
    internal class TableEventColumn : FenviNia.EnumField<TableEventType>
    {
        public TableEventColumn(Schema s, string n) : base(s, n, 24)
        {
        }
    }
}
