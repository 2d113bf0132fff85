/*
 * Keeps the SALOG_BRAVIRO table through FenviNia query builders. Every filter here matches only
 * assignment rows still in the Opened state, which makes the table's current round the working
 * record. Opening a round first flags any leftover open row of the table as Error, then numbers
 * the round from today's closed rounds and inserts a master row. Joining tables copies a round
 * into another table as slave, and a conflict either moves the master role or swaps the two
 * tables' rounds. Invoice totals are added to every open row that shares the round id.
 */
using System.Data.Common;
using FenviNia;
using System;
namespace Braviro
{
/// <summary>
/// Column definitions for the SALOG_BRAVIRO log. Each round of a table has a MESA_ASIGNADA row, and
/// each invoice adds a FACTURA_COMPLETADA row.
/// </summary>
class LogSchema
{
	internal const string TableName = "SALOG_BRAVIRO";
	/// <summary>
	/// Every column below is constructed against Schema, and static initializers run in declaration
	/// order, so Schema must stay declared first.
	/// </summary>
	internal static TableBuilder Schema = new TableBuilder();
	internal static StringColumn JornadaCode = new StringColumn(Schema, "CodJornada", 8);
	internal static IntColumn TableNumber = new IntColumn(Schema, "NumMesa");
	internal static IntColumn RoundNumber = new IntColumn(Schema, "NumRonda");
	internal static StringColumn RoundId = new StringColumn(Schema, "ID_Ronda", 36);
	internal static IntColumn InvoiceNumber = new IntColumn(Schema, "NumFact");
	internal static StringColumn DocumentNumber = new StringColumn(Schema, "NumeroD", 60);
	internal static EventTypeColumn EventColumn = new EventTypeColumn(Schema, "Type");
	internal static DateColumn StartedAt = new DateColumn(Schema, "TimeStarted");
	internal static DateColumn CompletedAt = new DateColumn(Schema, "TimeCompleted");
	internal static TableStateColumn StateColumn = new TableStateColumn(Schema, "MesaState");
	internal static TableRoleColumn RoleColumn = new TableRoleColumn(Schema, "MesaType");
	internal static StringColumn WaiterCode = new StringColumn(Schema, "CodeMesero", 10);
	internal static StringColumn WaiterName = new StringColumn(Schema, "NameMesero", 60);
	internal static DecimalColumn TotalAmount = new DecimalColumn(Schema, "MtoTotal");
	internal static IntColumn GuestCount = new IntColumn(Schema, "CantComensales");
	internal static IntColumn ItemCount = new IntColumn(Schema, "CantItems");
	internal static IntColumn DishCount = new IntColumn(Schema, "CantPlatos");
	internal static IntColumn InvoiceCount = new IntColumn(Schema, "CantFacturas");
	internal static StringColumn EnvironmentName = new StringColumn(Schema, "Ambiente", 60);
	/// <summary>
	/// Holds SQL text rather than a name, since EnsureSchema executes it; it has to come after all
	/// the column fields so that they exist when the builder reads them.
	/// </summary>
	internal static string PrimaryKeyName = Schema.BuildCreateTable("SALOG_BRAVIRO", new QueryParameterBase[] { JornadaCode, TableNumber, RoundNumber, RoundId, InvoiceNumber, EventColumn, StartedAt });
	internal static void EnsureSchema(DbConnection connection)
	{
		// If the create statement fails, two ALTERs run to add Ambiente and widen NumeroD to 60;
		// their own results are not checked.
		if (!AppHelpers.TryExecute(connection, LogSchema.PrimaryKeyName)) {
			AppHelpers.TryExecute(connection, "ALTER TABLE dbo.SALOG_BRAVIRO ADD Ambiente varchar(60);");
			AppHelpers.TryExecute(connection, "ALTER TABLE dbo.SALOG_BRAVIRO ALTER COLUMN NumeroD varchar(60);");
		}
	}
	internal static SqlStatementBuilder BeginLog()
	{
		return SqlStatementBuilder.Create("SALOG_BRAVIRO");
	}
	/// <summary>
	/// Gives the local date as eight yyyyMMdd characters, which fills the 8-character CodJornada
	/// column.
	/// </summary>
	private static string TodayCode()
	{
		return DateTime.Now.ToString("yyyyMMdd");
	}
	/// <summary>
	/// Gives date, table, round and 16 random capital letters joined by dashes: 8 + 3 + 16 = 27
	/// characters plus the digits of table and round, so it fits the 36-character ID_Ronda column
	/// while those digits total at most 9.
	/// </summary>
	private static string NewRoundId(int table, int round)
	{
		return TodayCode() + "-" + table.ToString() + "-" + round.ToString() + "-" + AppHelpers.RandomChars(16, 'A', 'Z');
	}
	/// <summary>
	/// Despite its name, this opens nothing: it turns matching Opened assignment rows into Error,
	/// either for one table or for the table's whole round. With byRound and no open round found,
	/// nothing is written.
	/// </summary>
	internal static void StartRound(DbConnection connection, int table, bool byRound)
	{
		string roundId = "";
		if (byRound) {
			roundId = FindOpenRoundId(connection, table);
			if (roundId == "") {
				return;
			}
		}

		SqlStatementBuilder statement = BeginLog();
		// SetText is the new value; Set adds the WHERE condition, so only rows that are currently
		// Opened change.
		statement.SetText(LogSchema.StateColumn, TableState.Error).Set(LogSchema.StateColumn, TableState.Opened);
		if (byRound) {
			FilterByRound(statement, roundId);
		} else {
			FilterByTable(statement, table);
		}

		statement.Execute(connection, Priority.Update);
	}
	private static void FilterByTable(SqlWhereBuilder filter, int table)
	{
		filter.Set(TableNumber, table);
		FilterOpenAssigned(filter);
	}
	private static void FilterByRound(SqlWhereBuilder filter, string roundId)
	{
		filter.Set(RoundId, roundId);
		FilterOpenAssigned(filter);
	}
	/// <summary>
	/// All shared filters add Opened plus MESA_ASIGNADA, so invoice rows and closed rounds are
	/// never matched.
	/// </summary>
	private static void FilterOpenAssigned(SqlWhereBuilder filter)
	{
		filter.Set(LogSchema.StateColumn, TableState.Opened).Set(LogSchema.EventColumn, EventKind.TableAssigned);
	}
	/// <summary>
	/// Returns "" when the table has no open assignment row, and StartRound treats that as nothing
	/// to do.
	/// </summary>
	private static string FindOpenRoundId(DbConnection connection, int table)
	{
		SelectQueryBuilder query = SelectQueryBuilder.Select("SALOG_BRAVIRO").Select(new QueryParameterBase[] { RoundId });
		FilterByTable(query, table);
		RowReader row = query.Fetch(connection, Schema, true);
		if (row == null) {
			return "";
		}
		return RoundId.ReadString(row);
	}
	/// <summary>
	/// Returns the table's open assignment row with all columns, or null; the callers in this class
	/// call Commit on it once they are done.
	/// </summary>
	private static RowReader LoadOpenRow(DbConnection connection, int table)
	{
		SelectQueryBuilder query = SelectQueryBuilder.Select("SALOG_BRAVIRO").Select(Schema);
		FilterByTable(query, table);
		return query.Fetch(connection, Schema);
	}
	/// <summary>
	/// Selects only the round-wide columns (day, round id, waiter, totals and counts) so that
	/// SetFromRecord can copy them onto another table's row; extraColumns lets ResolveConflict also
	/// read the role.
	/// </summary>
	private static RowReader LoadRoundSummary(DbConnection connection, int table, params QueryParameterBase[] extraColumns)
	{
		SelectQueryBuilder query = SelectQueryBuilder.Select("SALOG_BRAVIRO").Select(new QueryParameterBase[] { LogSchema.JornadaCode, LogSchema.RoundId, LogSchema.WaiterCode, LogSchema.WaiterName, LogSchema.TotalAmount, LogSchema.GuestCount, LogSchema.InvoiceCount, LogSchema.ItemCount, LogSchema.DishCount }).Select(extraColumns);
		FilterByTable(query, table);
		return query.Fetch(connection, Schema);
	}
	/// <summary>
	/// Closes the table's open round by stamping Closed, the completion time and the current zone.
	/// With keepRow the loaded row is returned uncommitted and the caller must commit it; otherwise
	/// it is committed here and null is returned.
	/// </summary>
	internal static RowReader LoadRound(DbConnection connection, int table, bool keepRow, bool byRound)
	{
		RowReader row = null;
		row = LoadOpenRow(connection, table);
		if (row != null) {
			SqlStatementBuilder statement = BeginLog();
			statement.SetText(LogSchema.StateColumn, TableState.Closed).SetDate(LogSchema.CompletedAt, DateTime.Now).SetText(LogSchema.EnvironmentName, Evsalio.TableMapForm.CurrentZone);
			// A master closed by round also closes every slave row that shares its round id; a
			// slave, or a call without byRound, closes only this table's row.
			if (LogSchema.RoleColumn.GetEnum(row) == TableRole.Master && byRound != false) {
				FilterByRound(statement, RoundId.ReadString(row));
			} else {
				FilterByTable(statement, table);
			}

			statement.Execute(connection, Priority.Update);
		}

		if (keepRow) {
			return row;
		}

		if (row != null) {
			row.Commit();
		}
		return null;
	}
	/// <summary>
	/// Counts only today's assignment rows in the Closed state, so rows flagged as Error are not
	/// counted. For example, two closed rounds today give 2, and the next round becomes 3.
	/// </summary>
	private static int CountClosedRounds(DbConnection connection, int table)
	{
		SelectQueryBuilder query = SelectQueryBuilder.Select("SALOG_BRAVIRO").CountAll();
		query.Set(LogSchema.JornadaCode, LogSchema.TodayCode()).Set(LogSchema.TableNumber, table).Set(LogSchema.EventColumn, EventKind.TableAssigned).Set(LogSchema.StateColumn, TableState.Closed);
		return SelectQueryBuilder.CountColumn.ReadInt(query.Fetch(connection, LogSchema.Schema, true));
	}
	/// <summary>
	/// Fills the fields that make a row an open round: table, round number, event, Opened state,
	/// NumFact 0 and the start time.
	/// </summary>
	internal static SqlStatementBuilder AddRoundFields(SqlStatementBuilder statement, DbConnection connection, int table, bool withRoundId)
	{
		// Runs before the count, so any open row the table still has becomes Error and will not
		// sit beside the new one.
		StartRound(connection, table, false);

		int round = LogSchema.CountClosedRounds(connection, table) + 1;
		if (withRoundId) {
			statement.SetText(LogSchema.RoundId, LogSchema.NewRoundId(table, round));
		}

		return statement.SetInt(LogSchema.TableNumber, table).SetInt(LogSchema.RoundNumber, round).SetText(LogSchema.EventColumn, EventKind.TableAssigned).SetText(LogSchema.StateColumn, TableState.Opened).SetInt(LogSchema.InvoiceNumber, 0).SetDate(StartedAt, DateTime.Now);
	}
	/// <summary>
	/// Merges before first, then the round fields, then after. Callers put copied record data in
	/// before and role or start data in after.
	/// </summary>
	internal static void WriteRound(DbConnection connection, int table, SqlStatementBuilder before, SqlStatementBuilder after, bool withRoundId)
	{
		SqlStatementBuilder statement = LogSchema.BeginLog();
		if (before != null) {
			statement.Merge(before);
		}
		LogSchema.AddRoundFields(statement, connection, table, withRoundId);
		if (after != null) {
			statement.Merge(after);
		}
		statement.Execute(connection, Priority.Insert);
	}
	/// <summary>
	/// Inserts a new Master round with its own generated round id, stamping today's code and the
	/// waiter.
	/// </summary>
	internal static void LogRoundOpened(DbConnection connection, int table, DateTime startedAt, string waiterCode, string waiterName)
	{
		LogSchema.WriteRound(connection, table, null, LogSchema.BeginLog().SetDate(StartedAt, startedAt).SetText(JornadaCode, LogSchema.TodayCode()).SetText(LogSchema.RoleColumn, TableRole.Master).SetText(LogSchema.WaiterCode, waiterCode).SetText(LogSchema.WaiterName, waiterName), true);
	}
	/// <summary>
	/// Joins targetTable to sourceTable's round by copying the source summary, including its round
	/// id, onto the target as Slave. If the source has no open round, nothing is written and only
	/// the target reader is committed.
	/// </summary>
	internal static void CloseTable(DbConnection connection, int sourceTable, int targetTable)
	{
		RowReader target = LogSchema.LoadOpenRow(connection, targetTable);
		RowReader source = LogSchema.LoadRoundSummary(connection, sourceTable);
		if (source != null) {
			if (target != null) {
				SqlStatementBuilder statement = BeginLog();
				statement.SetFromRecord(source).SetText(LogSchema.RoleColumn, TableRole.Slave);
				// When the target is itself a master, every row of its round is moved into the
				// source's round, not just the target's own row.
				if (LogSchema.RoleColumn.GetEnum(target) == TableRole.Master) {
					FilterByRound(statement, RoundId.ReadString(target));
				} else {
					FilterByTable(statement, targetTable);
				}
				statement.Execute(connection, Priority.Update);
				target.Commit();
			} else {
				// The target has no open row, so one is inserted without a new round id; ID_Ronda
				// comes from the copied source record.
				LogSchema.WriteRound(connection, targetTable, LogSchema.BeginLog().SetFromRecord(source), LogSchema.BeginLog().SetText(LogSchema.RoleColumn, TableRole.Slave), false);
			}

			source.Commit();
		} else if (target != null) {
			target.Commit();
		}
	}
	/// <summary>
	/// If both tables are open in the same round, the master role is moved to the other table.
	/// Otherwise both rounds are closed and each is reopened on the other table.
	/// </summary>
	internal static void ResolveConflict(DbConnection connection, int firstTable, int secondTable)
	{
		RowReader first;
		RowReader second;
		first = LogSchema.LoadRoundSummary(connection, firstTable, LogSchema.RoleColumn);
		second = LogSchema.LoadRoundSummary(connection, secondTable, LogSchema.RoleColumn);

		int masterTable = -1;
		// When both rows are masters, the second test runs last, so secondTable becomes master.
		if (second != null && first != null && LogSchema.RoundId.ReadString(second) == LogSchema.RoundId.ReadString(first)) {
			string roundId = LogSchema.RoundId.ReadString(second);
			if (LogSchema.RoleColumn.GetEnum(second) == TableRole.Master) {
				masterTable = firstTable;
			}
			if (LogSchema.RoleColumn.GetEnum(first) == TableRole.Master) {
				masterTable = secondTable;
			}

			// All rows of the round are demoted first and then the chosen table is promoted,
			// leaving exactly that table's open row as Master.
			if (masterTable != -1) {
				SqlStatementBuilder update = LogSchema.BeginLog().SetText(LogSchema.RoleColumn, TableRole.Slave);
				FilterByRound(update, roundId);
				update.Execute(connection, Priority.Update);
				update = LogSchema.BeginLog().SetText(LogSchema.RoleColumn, TableRole.Master);
				FilterByTable(update, masterTable);
				update.Execute(connection, Priority.Update);
			}
		}

		if (first != null) {
			first.Commit();
		}
		if (second != null) {
			second.Commit();
		}
		if (masterTable != -1) {
			return;
		}

		// Both rounds are closed before either is rewritten; otherwise the second LoadRound would
		// close the row just written for secondTable. For example, if table 3 holds round A and
		// table 7 holds round B, table 7 is reopened with A's data and table 3 with B's.
		first = LogSchema.LoadRound(connection, firstTable, true, false);
		second = LogSchema.LoadRound(connection, secondTable, true, false);
		
		if (first != null) {
			WriteRound(connection, secondTable, LogSchema.BeginLog().SetFromRecord(first), null, false);
			first.Commit();
		}

		if (second != null) {
			WriteRound(connection, firstTable, LogSchema.BeginLog().SetFromRecord(second), null, false);
			second.Commit();
		}
	}
	/// <summary>
	/// Does nothing when the table has no open round. closeTable also closes every row of the
	/// round.
	/// </summary>
	internal static void RecordRoundTotals(DbConnection connection, int table, string waiterCode, string waiterName, string documentNumber, decimal amount, int guests, int items, int dishes, bool closeTable)
	{
		RowReader row = LogSchema.LoadOpenRow(connection, table);
		if (row == null) {
			return;
		}

		SqlStatementBuilder update = BeginLog();
		// The running totals come from this table's row. For example, a stored MtoTotal of 100
		// with an invoice of 40 is written as 140, and CantFacturas goes from 2 to 3.
		int invoiceCount = LogSchema.InvoiceCount.ReadInt(row) + 1;
		update.SetDecimal(TotalAmount, LogSchema.TotalAmount.ReadDecimal(row) + amount).SetInt(ItemCount, LogSchema.ItemCount.ReadInt(row) + items).SetInt(DishCount, LogSchema.DishCount.ReadInt(row) + dishes).SetInt(InvoiceCount, invoiceCount).SetDate(CompletedAt, DateTime.Now).SetText(EnvironmentName, Evsalio.TableMapForm.CurrentZone);
		// Guests only ever raise the stored count: 4 guests against a stored 6 leave 6.
		if (guests >= LogSchema.GuestCount.ReadInt(row)) {
			update.SetInt(LogSchema.GuestCount, guests);
		}
		if (closeTable) {
			update.SetText(LogSchema.StateColumn, TableState.Closed);
		}

		// Filtering by round id writes the same totals to the master and all its slaves.
		FilterByRound(update, RoundId.ReadString(row));
		update.Execute(connection, Priority.Update, true);

		// The invoice row copies the round row but keeps this invoice's own amounts. MesaState and
		// MesaType are set to SQL NULL, and NumFact takes the new count (3 in the example above),
		// while the assignment row keeps 0.
		SqlStatementBuilder insert = BeginLog().SetFromRecord(row).SetDecimal(LogSchema.TotalAmount, amount).SetInt(LogSchema.ItemCount, items).SetInt(DishCount, dishes).SetDate(CompletedAt, DateTime.Now).SetText(LogSchema.EnvironmentName, Evsalio.TableMapForm.CurrentZone).SetInt(LogSchema.GuestCount, guests).SetColumn(LogSchema.StateColumn.columnName, "NULL").SetColumn(LogSchema.RoleColumn.columnName, "NULL").SetText(LogSchema.EventColumn, EventKind.InvoiceCompleted).SetText(LogSchema.WaiterCode, waiterCode).SetText(LogSchema.WaiterName, waiterName).SetText(LogSchema.DocumentNumber, documentNumber).SetInt(LogSchema.InvoiceNumber, invoiceCount);
		insert.Execute(connection, Priority.Insert, true);

		row.Commit();
	}
}
}
