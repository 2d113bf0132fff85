/*
 * Creates, reads and rewrites rows of the SAORDENES_BRAVIRO order table. Most writes go through
 * the widest SaveOrder overload. The shorter overloads and SetState fill the parameters they do
 * not use with "" or -1, which that method reads as "leave this column alone". SaveOrder builds
 * one SqlRecordWriter from StartQuery whose conditions pick rows by Pedido, by Master for child
 * rows, or by NumeroD. A StateRecycle state turns the save into a delete, an empty state adds a
 * cleanup delete after the write, and queue sends statements to PendingSqlCache instead of running
 * them at once.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data.Common;
using Norletia;
using FenviNia;
using System.IO;

namespace Braviro
{
    /// <summary>
    /// Static helpers over SAORDENES_BRAVIRO. Pedido is the primary key; child rows point at their
    /// parent through Master.
    /// </summary>
    internal static class OrderStore
    {
        internal const int Capacity = 11000;
        internal const int BatchSize = 100;
        internal const int IdModulus = 10000;

        //-------------------------------------------------
        // FUNCIONES DE TABLAS
        //-------------------------------------------------

        internal const string TableName = "SAORDENES_BRAVIRO";

        internal const string StateOpened = "ORD_OPENED"; // Orden abierta (SELECT)

        internal const string StateOpenable = "ORD_OPENABLE"; // Igual que cerrada, pero el cajero puede abrirlas

        /// <summary>
        /// IsRoadingFree counts rows in this state to decide whether a NumeroD is still being
        /// generated.
        /// </summary>
        internal const string StateRoading = "ORD_ROADING"; // Generando


        /// <summary>
        /// SaveOrder deletes rather than writes when given this state with a real id, and
        /// RestorePreviousState falls back to it when no previous state is stored.
        /// </summary>
        internal const string StateRecycle = "ORD_RECYCLE"; // Se abrió en otro lado

        internal const string StateSlave = "ORD_SLAVE"; // Esto es una comanda (hija)

        internal const string StateConfirmable = "ORD_CONFIRMABLE"; // Alguien abrió la orden para comenzar a procesarla

        /// <summary>
        /// CREATE TABLE is tried first; when it fails the table is taken as existing, and each
        /// later column group is added by its own ALTER, so a column that is already there makes
        /// only its own statement fail.
        /// </summary>
        internal static void CreateTable(DbConnection connection)
        {
            if (!AppHelpers.TryExecuteCommand(connection, "CREATE TABLE dbo.SAORDENES_BRAVIRO (Pedido INT, Master INT, Estado varchar(16), PrevEstado varchar(16), NumeroD varchar(20), CSeats varchar(250), CodeMesero varchar(10), NameMesero varchar(60), CodeCliente varchar(48), TipoCliente varchar(16), Total decimal(28, 4) NOT NULL DEFAULT 0, CID varchar(16) NOT NULL DEFAULT '', Owner varchar(36), NumItems INT NOT NULL DEFAULT 0, CreationTime INT NOT NULL DEFAULT 0, LastComandaTime INT NOT NULL DEFAULT 0, Nombre varchar(16), PosX INT, PosY INT, PosIndex INT, Mapa varchar(24), PRIMARY KEY (Pedido))")) // ignoramos si en creacion tiramos exception porque se supone ya existe la tabla
            {
                // intentamos agregar estos campos por si la tabla vieja no los tiene
                AppHelpers.TryExecuteCommand(connection, "ALTER TABLE dbo.SAORDENES_BRAVIRO ADD Nombre varchar(16), PosX INT, PosY INT, Mapa varchar(24);");

                AppHelpers.TryExecuteCommand(connection, "ALTER TABLE dbo.SAORDENES_BRAVIRO ADD CSeats varchar(250);");
                AppHelpers.TryExecuteCommand(connection, "ALTER TABLE dbo.SAORDENES_BRAVIRO ADD CodeCliente varchar(48), TipoCliente varchar(16);");

                AppHelpers.TryExecuteCommand(connection, "ALTER TABLE dbo.SAORDENES_BRAVIRO ADD LastComandaTime INT NOT NULL DEFAULT 0;");
                
                // On an existing table PosIndex gets default -1, the value SaveOrder treats as not
                // set, while a freshly created table declares PosIndex with no default.
                AppHelpers.TryExecuteCommand(connection, "ALTER TABLE dbo.SAORDENES_BRAVIRO ADD PosIndex INT  NOT NULL DEFAULT -1;");

                AppHelpers.TryExecuteCommand(connection, "ALTER TABLE dbo.SAORDENES_BRAVIRO ADD CID varchar(16) NOT NULL DEFAULT '';");
            }
        }

        
        /// <summary>
        /// Matches on Pedido only, so child rows whose Master is orderId stay in place, unlike a
        /// StateRecycle save with slave set.
        /// </summary>
        internal static void DeleteOrder(DbConnection connection, int orderId)
        {
            SqlRecordWriter.Create(TableName).SetValue("Pedido", orderId).Save(connection, AccessMode.Delete);
        }

        // recarga la tabla

        internal static DataTable GetAllOrders(DbConnection connection)
        {
            // NOLOCK reads do not wait for other writers' locks, so rows still being changed in
            // another open transaction can be returned.
            return AppHelpers.QueryTable(connection, "SELECT * FROM " + TableName + " s WITH (NOLOCK)");
        }

        // recarga una orden

        internal static DataRow GetOrder(DbConnection connection, int orderId)
        {
            // RestorePreviousState treats a null result as no such order.
            return AppHelpers.GetFirstRow(connection, "SELECT * FROM " + TableName + " s WITH (NOLOCK) WHERE Pedido = " + orderId);
        }

        // refresca estado

        internal static void RestorePreviousState(DbConnection connection, int orderId)
        {
            DataRow row = GetOrder(connection, orderId);
            if (row != null)
            {
                String prev = row["PrevEstado"].ToString();
                // An empty PrevEstado, which is also what a NULL column gives through ToString,
                // maps to StateRecycle, so SetState then deletes the order: for order 42 with
                // nothing stored the call runs DELETE FROM SAORDENES_BRAVIRO WHERE Pedido = 42.
                if (prev == "")
                {
                    prev = StateRecycle;
                }

                SetState(connection, orderId, prev);
            }
        }

        // sobrecarga para actualizar estado

        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevEstado, decimal total, int numItems, string csits, int creationTime, int LastComandaTime, string code, string name, string code2, string name2, bool incrementing, bool slave, string requiredEstado)
        {
            // Same as the queued overload with queue false, so statements run on connection at
            // once.
            SaveOrder(connection, orderId, state, master, owner, prevEstado, total, numItems, csits, creationTime, LastComandaTime, code, name, code2, name2, incrementing, slave, requiredEstado, false);
        }

        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevEstado, decimal total, int numItems, string csits, int creationTime, int LastComandaTime, string code, string name, string code2, string name2, bool incrementing, bool slave, string requiredEstado, bool queue)
        {
            // Fills the layout and NumeroD parameters with their not-set values: empty strings for
            // Nombre, Mapa and NumeroD, and -1 for PosX, PosY and PosIndex.
            SaveOrder(connection, orderId, state, master, owner, prevEstado, total, numItems, csits, creationTime, LastComandaTime, code, name, code2, name2, incrementing, slave, requiredEstado, "", -1, -1, -1, "", "", queue);
        }

        internal static bool IsRoadingFree(DbConnection connection, string numeroD)
        {
            SelectQuery query = new SelectQuery(TableName);
            // True only when the count of rows in StateRoading carrying this NumeroD comes back 0.
            query.CountAll().AddCondition("Estado", StateRoading).AddCondition("NumeroD", numeroD);

            return (SelectQuery.CountField.ReadInt(query.Fetch(connection, null, true)) == 0);
        }


        // update table

        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevEstado, decimal total, int numItems, string csits, int creationTime, int LastComandaTime, string code, string name, string code2, string name2, bool incrementing, bool slave, string requiredEstado, string nombre, int posX, int posY, int index, string mapa, string numeroD, bool queue)
        {
            SqlRecordWriter writer;

            // Recycle with a real id is a delete, not a write: with slave false it removes the row
            // whose Pedido is orderId, with slave true every child whose Master is orderId. With
            // orderId -1 the Recycle state falls through and is written like any other state.
            if (state == StateRecycle && orderId != -1)
            {
                string orderUpdate = "DELETE FROM " + TableName + " WHERE " + (slave ? "Master" : "Pedido") + " = " + orderId;

                // Queued statements go to PendingSqlCache instead of running on connection now.
                if (queue)
                {
                    PendingSqlCache.Enqueue(orderUpdate, true);
                }
                else
                {
                    AppHelpers.ExecuteCommand(connection, orderUpdate);
                }

            }
            else
            {
                writer = StartQuery();
                // si viene numero de pedido
                if (orderId != -1)
                {
                    // For a master row the writer matches on Pedido and is also given it through
                    // SetInsertValue; for a slave save every child with Master equal to orderId is
                    // matched, so one call updates all of them.
                    if (slave == false)
                    {
                        writer.SetInsertValue("Pedido", "" + orderId); // no actualizar a la fuerza con vkritico
                        writer.AddCondition("Pedido", orderId);
                    }
                    else
                    {
                        writer.AddCondition("Master", orderId);
                    }
                }
                else
                {
                    // orderId -1 matches rows by NumeroD instead, and the save below then always
                    // runs as Update, never Upsert.
                    writer.AddCondition("NumeroD", numeroD);  // este update es exclusivo para orderParken
                }

                // A non-empty requiredEstado adds Estado to the match, so the write only reaches
                // rows still in that state.
                if (requiredEstado != "")
                {
                    writer.AddCondition("Estado", requiredEstado);
                }

                // From here on each column is written only when its argument differs from its
                // not-set value, "" for strings and -1 for numbers; every other column keeps what
                // the row already holds.
                if (nombre != "")
                {
                    writer.SetValue("Nombre", nombre);
                }

                if (numeroD != "")
                {
                    // The literal text "NULL" is written as SQL NULL through SetField rather than
                    // stored as a four-letter string.
                    if (numeroD == "NULL")
                    {
                        writer.SetField("NumeroD", "NULL");
                    }
                    else
                    {
                        writer.SetValue("NumeroD", numeroD);
                    }
                }

                // PosIndex wins over coordinates; when index is -1 and either coordinate is set
                // both are written, so posX 10 with posY -1 stores PosY -1.
                if (index != -1)
                {
                    writer.SetValue("PosIndex", index);
                }
                else if (posX != -1 || posY != -1)
                {
                    writer.SetValue("PosX", posX);
                    writer.SetValue("PosY", posY);
                }

                if (mapa != "")
                {
                    writer.SetValue("Mapa", mapa);
                }

                if (state != "")
                {
                    writer.SetValue("Estado", state);
                }

                if (master != -1)
                {
                    writer.SetValue("Master", master);
                }

                if (owner != "")
                {
                    writer.SetValue("Owner", owner);
                }

                if (prevEstado != "")
                {
                    writer.SetValue("PrevEstado", prevEstado);
                }

                // Without incrementing, total -1 leaves Total alone. With incrementing the amount
                // is subtracted in SQL: total 12.5 gives Total-(12.5), formatted with
                // InvariantCulture so the separator is always a dot, and -1 is not a sentinel on
                // this path.
                if (!incrementing)
                {
                    if (total != -1)
                    {
                        writer.SetValue("Total", total);
                    }
                }
                else
                {
                    writer.SetField("Total", "Total-(" + total.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
                }

                if (numItems != -1)
                {
                    writer.SetValue("NumItems", numItems);
                }

                if (csits != "")
                {
                    writer.SetValue("CSeats", csits);
                }

                if (code2 != "")
                {
                    writer.SetValue("CodeCliente", code2);
                }

                if (name2 != "")
                {
                    writer.SetValue("TipoCliente", name2);
                }

                if (creationTime != -1)
                {
                    writer.SetValue("CreationTime", creationTime);
                }

                // CID is rewritten on every save: two random letters A to Z, the current time
                // formatted as MMddHHssmm, then Abs(orderId) % 10000, so Pedido 123456 ends in
                // 3456 and orderId -1 ends in 1.
                writer.SetValue("CID", "" + AppHelpers.GenerateRandomString(2, 'A', 'Z') + DateTime.Now.ToString("MMddHHssmm") + (Math.Abs(orderId) % 10000));

                if (LastComandaTime != -1)
                {
                    writer.SetValue("LastComandaTime", LastComandaTime);
                }

                if (code != "")
                {
                    writer.SetValue("CodeMesero", code);
                }

                if (name != "")
                {
                    writer.SetValue("NameMesero", name);
                }

                // Queued saves and saves by NumeroD use Update; a direct save by Pedido or Master
                // uses Upsert.
                writer.Save(connection, (queue || (orderId == -1)) ? AccessMode.Update : AccessMode.Upsert, queue);

                // si no hay estado solo eliminamos el registro (sin confirmar como en if, sino con ISNULL en el estado)
                if (state == "" && orderId != -1)
                {
                    // The cleanup is not limited to this order: it removes every row whose NumeroD
                    // and Estado are both NULL or '0'.
                    string orderUpdate = "DELETE FROM " + TableName + " WHERE ISNULL(NumeroD, '0') = '0' AND ISNULL(Estado, '0') = '0'";
                    if (queue)
                    {
                        PendingSqlCache.Enqueue(orderUpdate, true);
                    }
                    else
                    {
                        AppHelpers.ExecuteCommand(connection, orderUpdate);
                    }
                }
            }
        }

        // sobrecarga para operar por num_doc y update

        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevEstado, decimal total, int numItems, string csits, int creationTime, int LastComandaTime, string code, string name, string code2, string name2, bool incrementing, bool slave, string requiredEstado, string nombre, int posX, int cordY, int index, string mapa, string numeroD)
        {
            // Runs immediately with queue false; cordY is passed on as posY.
            SaveOrder(connection, orderId, state, master, owner, prevEstado, total, numItems, csits, creationTime, LastComandaTime, code, name, code2, name2, incrementing, slave, requiredEstado, nombre, posX, cordY, index, mapa, numeroD, false);
        }

        // función para actualizar estado
        internal static void SetState(DbConnection connection, int orderId, string state)
        {
            // Only Estado and CID are written, and with no requiredEstado the change applies
            // whatever the current state; StateRecycle deletes the order, and "" also triggers the
            // cleanup delete.
            SaveOrder(connection, orderId, state, -1, "", "", -1, -1, "", -1, -1, "", "", "", "", false, false, "");
        }

        // asigna un pedido a otro master

        internal static void RenumberOrder(DbConnection connection, int orderId, int newOrderId)
        {
            // Changes the key of one row; rows whose Master still holds the old number are not
            // touched, which is what ReassignMaster is for.
            SqlRecordWriter writer = StartQuery().SetValue("Pedido", newOrderId);
            writer.AddCondition("Pedido", orderId);
            writer.Save(connection, AccessMode.Update);
        }

        // asigna todos los pedidos de un master a otro

        internal static void ReassignMaster(DbConnection connection, int master, int newMaster)
        {
            // Moves every child of master to newMaster in one UPDATE; their own Pedido keys stay
            // the same.
            SqlRecordWriter writer = SqlRecordWriter.Create("SAORDENES_BRAVIRO").SetValue("Master", newMaster);
            writer.AddCondition("Master", master);
            writer.Save(connection, AccessMode.Update);
        }

        // reemplaza master letiendo como prioridad el que sea otro master (el master debe ser el IdGlobal del master master)

        internal static void SwapMasters(DbConnection connection, int master, int otherMaster)
        {
            // Both groups change in one statement, so neither set is mixed into the other midway:
            // with master 5 and otherMaster 9, rows with Master 5 become 9 and rows with Master 9
            // become 5.
            AppHelpers.ExecuteCommand(connection, "UPDATE SAORDENES_BRAVIRO SET Master= (CASE Master WHEN " + master + " THEN " + otherMaster + " ELSE " + master + " END) WHERE Master = " + otherMaster + " OR Master = " + master);
        }

        // retorna el enfocador de ordenes 

        internal static SqlRecordWriter StartQuery()
        {
            // Each save builds its match conditions and column values on the writer returned here
            // for this table.
            return SqlRecordWriter.Create("SAORDENES_BRAVIRO");
        }

        internal static void ResetCorrelative(int orderId)
        {
            // Always queued through PendingSqlCache, which is why no connection is taken; NumeroD
            // gets the fixed marker text VAR_CORREL.
            PendingSqlCache.Enqueue("UPDATE SAORDENES_BRAVIRO SET NumeroD= '" + "VAR_CORREL" + "' WHERE Pedido = " + orderId, true);
        }

    }
}
