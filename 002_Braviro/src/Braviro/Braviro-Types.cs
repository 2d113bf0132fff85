/*
 * Defines the named values stored in the log's event-type, table-role and table-state columns.
 * Each value set is paired with an EnumField column class that fixes the column width at 24, so
 * any of these columns can be added to a TableBuilder schema by passing only the table and the
 * column name.
 */
using FenviNia;
namespace Braviro
{
class EventKind : TypedLookupItem<EventKind>
{
	internal static EventKind InvoiceCompleted = TypedLookupItem<EventKind>.CreateNamed("FACTURA_COMPLETADA");
	internal static EventKind TableAssigned = TypedLookupItem<EventKind>.CreateNamed("MESA_ASIGNADA");
}
class EventTypeColumn : EnumField<EventKind>
{
	public EventTypeColumn(TableBuilder table, string name) : base(table, name, 24)
	{
	}
}
class TableRole : TypedLookupItem<TableRole>
{
	internal static TableRole Master = TypedLookupItem<TableRole>.CreateNamed("MESA_MASTER");
	internal static TableRole Slave = TypedLookupItem<TableRole>.CreateNamed("MESA_SLAVE");
}
class TableRoleColumn : EnumField<TableRole>
{
	public TableRoleColumn(TableBuilder table, string name) : base(table, name, 24)
	{
	}
}
class TableState : TypedLookupItem<TableState>
{
	internal static TableState Opened = TypedLookupItem<TableState>.CreateNamed("MESA_OPENED");
	internal static TableState Closed = TypedLookupItem<TableState>.CreateNamed("MESA_CLOSED");
	internal static TableState Error = TypedLookupItem<TableState>.CreateNamed("MESA_ERROR");
	internal static TableState Unset = TypedLookupItem<TableState>.CreateNamed("MESA_NULL");
}
class TableStateColumn : EnumField<TableState>
{
	public TableStateColumn(TableBuilder table, string name) : base(table, name, 24)
	{
	}
}
}
