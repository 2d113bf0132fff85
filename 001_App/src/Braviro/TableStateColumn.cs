/*
 * Stores TableState values in a 24-wide enum schema field.
 */
using FenviNia;
namespace Braviro
{
    internal class TableStateColumn : FenviNia.EnumField<TableState>
    {
        public TableStateColumn(Schema s, string n) : base(s, n, 24)
        {
        }
    }
}
