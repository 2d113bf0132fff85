/*
 * Keeps a journal of table rounds in SALOG_BRAVIRO. Each table and round has one assignment row
 * that stays MESA_OPENED until it is closed, and each completed invoice adds a FACTURA_COMPLETADA
 * row. GenerarEx narrows a query either to a table's open assignment row or to every open row that
 * shares a round id, so linked tables with one ID_Ronda change together. SaveRow starts each new
 * round: it first marks the table's leftover open row as MESA_ERROR and then numbers the round
 * from today's closed rounds. The other methods close, relink, swap or total those open rows.
 */
using Evsalio;
using FenviNia;
using System;
using System.Data.Common;
namespace Braviro
{
    internal class TableJournal
    {
        internal const string TableName = "SALOG_BRAVIRO";
        internal static readonly FenviNia.Schema TableDefinition = new FenviNia.Schema();
        internal static readonly FenviNia.du CodJornada = new FenviNia.du(TableDefinition, "CodJornada", 8);
        internal static readonly FenviNia.dv NumMesa = new FenviNia.dv(TableDefinition, "NumMesa");
        internal static readonly FenviNia.dv NumRonda = new FenviNia.dv(TableDefinition, "NumRonda");
        internal static readonly FenviNia.du ID_Ronda = new FenviNia.du(TableDefinition, "ID_Ronda", 36);
        internal static readonly FenviNia.dv NumFact = new FenviNia.dv(TableDefinition, "NumFact");
        internal static readonly FenviNia.du NumeroD = new FenviNia.du(TableDefinition, "NumeroD", 60);
        internal static readonly TableEventColumn Type = new TableEventColumn(TableDefinition, "Type");
        internal static readonly FenviNia.dx TimeStarted = new FenviNia.dx(TableDefinition, "TimeStarted");
        internal static readonly FenviNia.dx TimeCompleted = new FenviNia.dx(TableDefinition, "TimeCompleted");
        internal static readonly TableStateColumn MesaState = new TableStateColumn(TableDefinition, "MesaState");
        internal static readonly TableRoleColumn MesaType = new TableRoleColumn(TableDefinition, "MesaType");
        internal static readonly FenviNia.du CodeMesero = new FenviNia.du(TableDefinition, "CodeMesero", 10);
        internal static readonly FenviNia.du NameMesero = new FenviNia.du(TableDefinition, "NameMesero", 60);
        internal static readonly FenviNia.dw MtoTotal = new FenviNia.dw(TableDefinition, "MtoTotal");
        internal static readonly FenviNia.dv CantComensales = new FenviNia.dv(TableDefinition, "CantComensales");
        internal static readonly FenviNia.dv CantItems = new FenviNia.dv(TableDefinition, "CantItems");
        internal static readonly FenviNia.dv CantPlatos = new FenviNia.dv(TableDefinition, "CantPlatos");
        internal static readonly FenviNia.dv CantFacturas = new FenviNia.dv(TableDefinition, "CantFacturas");
        internal static readonly FenviNia.du Ambiente = new FenviNia.du(TableDefinition, "Ambiente", 60);
        /// <summary>
        /// Static initialisers run in text order, so this must stay below the field definitions it
        /// reads. Only seven of the fields are passed.
        /// </summary>
        internal static string TableSchemaSql = TableDefinition.btw(TableName, new FenviNia.RecordField[] { CodJornada, NumMesa, NumRonda, ID_Ronda, NumFact, Type, TimeStarted });
        internal static void UpgradeSchema(System.Data.Common.DbConnection conn)
        {
            // When the first command fails, both ALTER statements are attempted and their results
            // are ignored.
            if (!FenviNia.AppHelpers.TryExecuteCommand(conn, TableSchemaSql))
            {
                _ = FenviNia.AppHelpers.TryExecuteCommand(conn, "ALTER TABLE dbo.SALOG_BRAVIRO ADD Ambiente varchar(60);");
                _ = FenviNia.AppHelpers.TryExecuteCommand(conn, "ALTER TABLE dbo.SALOG_BRAVIRO ALTER COLUMN NumeroD varchar(60);");
            }
        }
        internal static FenviNia.SqlRecordWriter NewTableWriter()
        {
            return FenviNia.SqlRecordWriter.Create("SALOG_BRAVIRO");
        }
        /// <summary>
        /// The yyyyMMdd string is the CodJornada value, so ConteoFacturas counts only rounds of the
        /// current local day.
        /// </summary>
        private static string CreateId()
        {
            return DateTime.Now.ToString("yyyyMMdd");
        }
        private static string CreateId(int nroMesa, int nroRonda)
        {
            // Gives the day string, the table and the round joined by dashes, followed by 16
            // characters from GenerateRandomString; table 5, round 3 gives the day string,
            // "-5-3-", then the characters.
            return CreateId() + "-" + nroMesa + "-" + nroRonda + "-" + FenviNia.AppHelpers.GenerateRandomString(16, 'A', 'Z');
        }
        internal static void OpenTable(System.Data.Common.DbConnection conn, int nroMesa, bool crearNroDos)
        {
            string nroDos = "";
            if (crearNroDos)
            {
                // With crearNroDos the update targets every open row sharing the table's round id;
                // a table without an open row returns before updating anything.
                nroDos = CreateId(conn, nroMesa);
                if (nroDos == "")
                {
                    return;
                }
            }
            FenviNia.SqlRecordWriter newRecord = NewTableWriter();
            // A leftover open row is flagged MESA_ERROR rather than closed, so ConteoFacturas,
            // which counts only MESA_CLOSED rows, skips it.
            _ = newRecord.SetValue(MesaState, TableState.MESA_ERROR).AddCondition(MesaState, TableState.MESA_OPENED);
            if (crearNroDos)
            {
                GenerarEx(newRecord, nroDos);
            }
            else
            {
                GenerarEx(newRecord, nroMesa);
            }
            newRecord.Save(conn, FenviNia.AccessMode.Update);
        }
        private static void GenerarEx(FenviNia.SqlQueryBase query, int nroMesa)
        {
            _ = query.AddCondition(NumMesa, nroMesa);
            GenerarEx(query);
        }
        private static void GenerarEx(FenviNia.SqlQueryBase query, string nroDos)
        {
            _ = query.AddCondition(ID_Ronda, nroDos);
            GenerarEx(query);
        }
        private static void GenerarEx(FenviNia.SqlQueryBase query)
        {
            // Both other overloads end here, so every query they build matches only open
            // MESA_ASIGNADA rows and never invoice rows or closed rounds.
            _ = query.AddCondition(MesaState, TableState.MESA_OPENED).AddCondition(Type, TableEventType.MESA_ASIGNADA);
        }
        private static string CreateId(System.Data.Common.DbConnection conn, int NumeroMesaCreando)
        {
            FenviNia.SelectQuery query = FenviNia.SelectQuery.Create(TableName).AddColumns(new FenviNia.RecordField[] { ID_Ronda });
            GenerarEx(query, NumeroMesaCreando);
            FenviNia.ColumnKey row = query.Fetch(conn, TableDefinition, true);
            // Returns an empty string when the table has no open assignment row.
            return row == null ? "" : ID_Ronda.buh(row);
        }
        private static FenviNia.ColumnKey ReadRow(System.Data.Common.DbConnection conn, int NumeroMesaCreando)
        {
            FenviNia.SelectQuery query = FenviNia.SelectQuery.Create(TableName).AddColumns(TableDefinition);
            GenerarEx(query, NumeroMesaCreando);
            return query.Fetch(conn, TableDefinition);
        }
        private static FenviNia.ColumnKey ReadRow(System.Data.Common.DbConnection conn, int NumeroMesaCreando, params FenviNia.RecordField[] extraColumns)
        {
            // Extra fields are added after the fixed identity, waiter and total columns, as
            // LinkTables does with MesaType; an empty array reads only the fixed set.
            FenviNia.SelectQuery query = FenviNia.SelectQuery.Create(TableName).AddColumns(new FenviNia.RecordField[] { CodJornada, ID_Ronda, CodeMesero, NameMesero, MtoTotal, CantComensales, CantFacturas, CantItems, CantPlatos }).AddColumns(extraColumns);
            GenerarEx(query, NumeroMesaCreando);
            return query.Fetch(conn, TableDefinition);
        }
        /// <summary>
        /// Closes the table's open row, stamping TimeCompleted and Ambiente. With returnRow the
        /// caller receives the row and must call bug() on it, as LinkTables does; otherwise bug()
        /// is called here and null returned.
        /// </summary>
        internal static FenviNia.ColumnKey ReserveTableRow(System.Data.Common.DbConnection conn, int NumeroMesaCreando, bool returnRow, bool useMasterRound)
        {
            FenviNia.ColumnKey row = null;
            row = ReadRow(conn, NumeroMesaCreando);
            if (row != null)
            {
                FenviNia.SqlRecordWriter column = NewTableWriter();
                _ = column.SetValue(MesaState, TableState.MESA_CLOSED).SetValue(TimeCompleted, DateTime.Now).SetValue(Ambiente, RestaurantMapForm.lastOrderState);
                // For a master row with useMasterRound, every table of the round closes through
                // the shared ID_Ronda; otherwise only this table's row closes.
                if (MesaType.GetEnumValue(row) == TableRole.MESA_MASTER && useMasterRound)
                {
                    GenerarEx(column, ID_Ronda.buh(row));
                }
                else
                {
                    GenerarEx(column, NumeroMesaCreando);
                }
                column.Save(conn, FenviNia.AccessMode.Update);
            }
            if (returnRow)
            {
                return row;
            }
            if (row != null)
            {
                row.bug();
            }
            return null;
        }
        private static int ConteoFacturas(System.Data.Common.DbConnection conn, int NumeroMesaCreando)
        {
            FenviNia.SelectQuery query = FenviNia.SelectQuery.Create(TableName).CountAll();
            // Counts today's closed assignment rows for the table; rows marked MESA_ERROR are not
            // counted.
            _ = query.AddCondition(CodJornada, CreateId()).AddCondition(NumMesa, NumeroMesaCreando).AddCondition(Type, TableEventType.MESA_ASIGNADA).AddCondition(MesaState, TableState.MESA_CLOSED);
            return FenviNia.SelectQuery.CountField.bui(query.Fetch(conn, TableDefinition, true));
        }
        internal static FenviNia.SqlRecordWriter PrepareRow(FenviNia.SqlRecordWriter before, System.Data.Common.DbConnection cn, int nroMesa, bool segundaCopiaCondicion)
        {
            OpenTable(cn, nroMesa, false);
            // Example: two closed rounds today for table 7 make this round 3. OpenTable runs first
            // so a leftover open row becomes an error row instead of a second open row.
            int num = ConteoFacturas(cn, nroMesa) + 1;
            // Only this flag gives the row a fresh round id; otherwise any ID_Ronda already set on
            // before is kept, which is how linked and moved rows stay in their round.
            if (segundaCopiaCondicion)
            {
                _ = before.SetValue(ID_Ronda, CreateId(nroMesa, num));
            }
            return before.SetValue(NumMesa, nroMesa).SetValue(NumRonda, num).SetValue(Type, TableEventType.MESA_ASIGNADA).SetValue(MesaState, TableState.MESA_OPENED).SetValue(NumFact, 0).SetValue(TimeStarted, DateTime.Now);
        }
        internal static void SaveRow(System.Data.Common.DbConnection conn, int nroMesa, FenviNia.SqlRecordWriter Condiciones, FenviNia.SqlRecordWriter Calculadores, bool segundaCopiaCondicion)
        {
            // Condiciones is copied first, PrepareRow then sets its values, and Calculadores is
            // copied last, so Calculadores values such as RecordInvoice's TimeStarted are applied
            // after PrepareRow's defaults.
            FenviNia.SqlRecordWriter column = NewTableWriter();
            if (Condiciones != null)
            {
                column.CopyFrom(Condiciones);
            }
            _ = PrepareRow(column, conn, nroMesa, segundaCopiaCondicion);
            if (Calculadores != null)
            {
                column.CopyFrom(Calculadores);
            }
            column.Save(conn, FenviNia.AccessMode.Insert);
        }
        internal static void RecordInvoice(System.Data.Common.DbConnection cn, int NroMasterCreando, System.DateTime StartTime, string codigoMesero, string nombreMesero)
        {
            // Starts a master round: a fresh round id, today's CodJornada, the given start time
            // and waiter.
            SaveRow(cn, NroMasterCreando, null, NewTableWriter().SetValue(TimeStarted, StartTime).SetValue(CodJornada, CreateId()).SetValue(MesaType, TableRole.MESA_MASTER).SetValue(CodeMesero, codigoMesero).SetValue(NameMesero, nombreMesero), true);
        }
        /// <summary>
        /// Joins table pInitialRoundPosition to nroMesa's open round as a slave. If that table has
        /// an open row, that row is overwritten with nroMesa's values. Otherwise a new row is
        /// inserted that keeps nroMesa's round id.
        /// </summary>
        internal static void CloseTable(System.Data.Common.DbConnection conn, int nroMesa, int pInitialRoundPosition)
        {
            FenviNia.ColumnKey row = ReadRow(conn, pInitialRoundPosition);
            FenviNia.ColumnKey row2 = ReadRow(conn, nroMesa, new FenviNia.RecordField[0]);
            if (row2 != null)
            {
                if (row != null)
                {
                    FenviNia.SqlRecordWriter column = NewTableWriter();
                    _ = column.SetFromRecord(row2).SetValue(MesaType, TableRole.MESA_SLAVE);
                    // When the target is a master, every table of its round is rewritten through
                    // its round id, so the whole group moves into nroMesa's round.
                    if (MesaType.GetEnumValue(row) == TableRole.MESA_MASTER)
                    {
                        GenerarEx(column, ID_Ronda.buh(row));
                    }
                    else
                    {
                        GenerarEx(column, pInitialRoundPosition);
                    }
                    column.Save(conn, FenviNia.AccessMode.Update);
                    row.bug();
                }
                else
                {
                    SaveRow(conn, pInitialRoundPosition, NewTableWriter().SetFromRecord(row2), NewTableWriter().SetValue(MesaType, TableRole.MESA_SLAVE), false);
                }
                row2.bug();
            }
            else if (row != null)
            {
                row.bug();
            }
        }
        internal static void LinkTables(System.Data.Common.DbConnection conn, int nroMesa, int pUnionMaster)
        {
            // Passing MesaType as an extra field lets the role checks below read it.
            FenviNia.ColumnKey row = ReadRow(conn, nroMesa, MesaType);
            FenviNia.ColumnKey row2 = ReadRow(conn, pUnionMaster, MesaType);
            int master = -1;
            // When both tables share one round, the master role is swapped: if pUnionMaster is
            // master, nroMesa becomes master, and the reverse. If both are masters, the second
            // check wins and pUnionMaster stays master.
            if (row2 != null && row != null && ID_Ronda.buh(row2) == ID_Ronda.buh(row))
            {
                string text = ID_Ronda.buh(row2);
                if (MesaType.GetEnumValue(row2) == TableRole.MESA_MASTER)
                {
                    master = nroMesa;
                }
                if (MesaType.GetEnumValue(row) == TableRole.MESA_MASTER)
                {
                    master = pUnionMaster;
                }
                if (master != -1)
                {
                    // First every row of the round becomes a slave, then only the chosen table is
                    // set back to master.
                    FenviNia.SqlRecordWriter column = NewTableWriter().SetValue(MesaType, TableRole.MESA_SLAVE);
                    GenerarEx(column, text);
                    column.Save(conn, FenviNia.AccessMode.Update);
                    column = NewTableWriter().SetValue(MesaType, TableRole.MESA_MASTER);
                    GenerarEx(column, master);
                    column.Save(conn, FenviNia.AccessMode.Update);
                }
            }
            row?.bug();
            row2?.bug();
            if (master != -1)
            {
                return;
            }
            // Otherwise the two open rounds are exchanged: nroMesa's data moves to pUnionMaster
            // and pUnionMaster's data moves to nroMesa. Both rows are closed before either insert,
            // because SaveRow first turns a still-open row of its table into MESA_ERROR, and a row
            // closed afterwards would no longer be found. When only one table has an open row,
            // that round simply moves to the other table.
            FenviNia.ColumnKey row3 = ReserveTableRow(conn, nroMesa, true, false);
            FenviNia.ColumnKey row4 = ReserveTableRow(conn, pUnionMaster, true, false);
            if (row3 != null)
            {
                SaveRow(conn, pUnionMaster, NewTableWriter().SetFromRecord(row3), null, false);
                row3.bug();
            }
            if (row4 != null)
            {
                SaveRow(conn, nroMesa, NewTableWriter().SetFromRecord(row4), null, false);
                row4.bug();
            }
        }
        internal static void AddRoundTotals(System.Data.Common.DbConnection conn, int nroMesa, string pCodigoMesero, string pNombreMesero, string pNumeroDocumento, decimal pMontoTotal, int pCantComensales, int pCantItems, int pCantPlatos, bool actualizarStatus)
        {
            FenviNia.ColumnKey row = ReadRow(conn, nroMesa);
            if (row == null)
            {
                return;
            }
            FenviNia.SqlRecordWriter column = NewTableWriter();
            // Example: a round at MtoTotal 50 with one invoice, given 30, becomes 80 with
            // CantFacturas 2. Every open row sharing the round id receives these same values
            // computed from this table's row.
            int numFacturas = CantFacturas.bui(row) + 1;
            _ = column.SetValue(MtoTotal, MtoTotal.buj(row) + pMontoTotal).SetValue(CantItems, CantItems.bui(row) + pCantItems).SetValue(CantPlatos, CantPlatos.bui(row) + pCantPlatos).SetValue(CantFacturas, numFacturas).SetValue(TimeCompleted, DateTime.Now).SetValue(Ambiente, RestaurantMapForm.lastOrderState);
            // The diner count is written only when it does not shrink, so the highest count
            // reported is kept.
            if (pCantComensales >= CantComensales.bui(row))
            {
                _ = column.SetValue(CantComensales, pCantComensales);
            }
            if (actualizarStatus)
            {
                _ = column.SetValue(MesaState, TableState.MESA_CLOSED);
            }
            GenerarEx(column, ID_Ronda.buh(row));
            column.Save(conn, FenviNia.AccessMode.Update, true);
            FenviNia.SqlRecordWriter column2 = NewTableWriter();
            // The invoice row copies the open row but carries only this invoice's amounts, blank
            // state and role, the FACTURA_COMPLETADA type and the invoice's sequence number in
            // NumFact.
            _ = column2.SetFromRecord(row).SetValue(MtoTotal, pMontoTotal).SetValue(CantItems, pCantItems).SetValue(CantPlatos, pCantPlatos).SetValue(TimeCompleted, DateTime.Now).SetValue(Ambiente, RestaurantMapForm.lastOrderState).SetValue(CantComensales, pCantComensales).SetField(MesaState.FieldName, "NULL").SetField(MesaType.FieldName, "NULL").SetValue(Type, TableEventType.FACTURA_COMPLETADA).SetValue(CodeMesero, pCodigoMesero).SetValue(NameMesero, pNombreMesero).SetValue(NumeroD, pNumeroDocumento).SetValue(NumFact, numFacturas);
            column2.Save(conn, FenviNia.AccessMode.Insert, true);
            row.bug();
        }
    }
}
