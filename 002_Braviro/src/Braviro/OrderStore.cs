using System;
using System.Data;
using System.Data.Common;

namespace Braviro {
    /// <summary>
    /// One row per order in SAORDENES_BRAVIRO, keyed by Pedido. Estado and PrevEstado are
    /// varchar(16), and every state constant fits; the longest has 15 characters.
    /// </summary>
    static class OrderStore {
        /// <summary>Número máximo de mesas</summary>
        internal const int MaxCorrelative = 11000;
        /// <summary>Número de mesas por área</summary>
        internal const int MinCorrelative = 100; //No debe ser un multiplo de 10K
        /// <summary>Número máximo de mesas por área</summary>
        internal const int CidModulo = 10000;
        /// <summary>Nombre de la tabla para Órdenes BRAVIRO</summary>
        internal const string TableName = "SAORDENES_BRAVIRO";
        /// <summary>Cuando la orden no pagada es recuperada (o ha sido creada por alguien pero no has introducido ítems)</summary>
        internal const string StateOpened = "ORD_OPENED";
        /// <summary>Cuando la orden no pagada es recuperada (o ha sido creada por alguien pero no has introducido ítems) y puede abrirse por alguien sin abrirla para hacer cambios</summary>
        internal const string StateOpenable = "ORD_OPENABLE";
        /// <summary>Cuando la orden no pagada es recuperada (o ha sido creada por alguien pero no has introducido ítems) y puede abrirse por alguien en modo hacer cambios</summary>
        internal const string StateInProgress = "ORD_ROADING";
        /// <summary>Cuando la orden no está siendo usada</summary>
        internal const string StateRecycle = "ORD_RECYCLE";
        /// <summary>Cuando es una orden maestra de archivo anterior</summary>
        internal const string StateSlave = "ORD_SLAVE";
        /// <summary>Cuando se envío para imprimir comandas y puede cerrarse por alguien sin poder abrirla para cambiar el pedido</summary>
        internal const string StateConfirmable = "ORD_CONFIRMABLE";

        /// <summary>
        /// Runs at every start-up. CREATE TABLE succeeds only the first time. Once the table exists
        /// it fails, and the ALTERs below bring older tables up to the current columns.
        /// </summary>
        internal static void CreateTable(DbConnection connection) {
            if (!FenviNia.AppHelpers.TryExecute(connection, "CREATE TABLE dbo." + OrderStore.TableName + " (Pedido INT, Master INT, Estado varchar(16), PrevEstado varchar(16), NumeroD varchar(20), CSeats varchar(250), CodeMesero varchar(10), NameMesero varchar(60), CodeCliente varchar(48), TipoCliente varchar(16), Total decimal(28, 4) NOT NULL DEFAULT 0, CID varchar(16) NOT NULL DEFAULT '', Owner varchar(36), " +
                        "NumItems INT NOT NULL DEFAULT 0, CreationTime INT NOT NULL DEFAULT 0, LastComandaTime INT NOT NULL DEFAULT 0, Nombre varchar(32), PosX INT, PosY INT, PosIndex INT, Mapa varchar(24), PRIMARY KEY (Pedido))")) {
                // Estás en el caso de que la tabla ya existía, en este caso siempre hacemos los ALTER por si se cae el script en medio
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ADD Nombre varchar(32), PosX INT, PosY INT, Mapa varchar(24);");
                // Runs even when the ADD above failed because Nombre already existed, so the
                // column ends as varchar(32) either way.
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ALTER COLUMN Nombre varchar(32);");
                // Each ADD is its own statement because one existing column fails the whole
                // statement. Columns added together succeed or fail together.
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ADD CSeats varchar(250);");
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ADD CodeCliente varchar(48), TipoCliente varchar(16);");
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ADD LastComandaTime INT NOT NULL DEFAULT 0;");
                // -1 is also the value SaveOrder reads as position index not set.
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ADD PosIndex INT  NOT NULL DEFAULT -1;");
                FenviNia.AppHelpers.TryExecute(connection, "ALTER TABLE dbo." + OrderStore.TableName + " ADD CID varchar(16) NOT NULL DEFAULT '';");
            }
        }

        internal static void DeleteOrder(DbConnection connection, int orderId) {
            FenviNia.SqlStatementBuilder.Create("SAORDENES_BRAVIRO").SetInt("Pedido", orderId).Execute(connection, FenviNia.Priority.c_delete_records);
        }

        internal static DataTable GetAllOrders(DbConnection connection) {
            // NOLOCK reads take no shared locks, so rows another station is still writing may be
            // seen.
            return FenviNia.AppHelpers.GetDataTable(connection, "SELECT * FROM SAORDENES_BRAVIRO s WITH (NOLOCK)");
        }

        internal static DataRow GetOrder(DbConnection connection, int orderId) {
            return FenviNia.AppHelpers.GetFirstRow(connection, "SELECT * FROM SAORDENES_BRAVIRO s WITH (NOLOCK) WHERE Pedido = " + orderId);
        }

        /// <summary>
        /// An empty PrevEstado sends the order to StateRecycle, and saving that state deletes the
        /// row. A NULL column also gives "" through ToString. A missing order is left alone.
        /// </summary>
        internal static void RestorePreviousState(DbConnection connection, int orderId) {
            DataRow row = OrderStore.GetOrder(connection, orderId);
            if (row != null) {
                string previousState = row["PrevEstado"].ToString();
                if (previousState == "")
                    previousState = OrderStore.StateRecycle; // Lo enviamos a estado reciclado para liberar el número de pedido
                OrderStore.UpdateOrderState(connection, orderId, previousState);
            }
        }

        /// <summary>Inserta una nueva Orden o modifica una existente en la base de datos</summary>
        /// <param name="connection">Conexión</param>
        /// <param name="orderId">Número de pedido</param>
        /// <param name="state">Estado</param>
        /// <param name="master">Master, indica que el pedido original tenía un número inferior, es el mismo timecode.</param>
        /// <param name="owner">Owner, en el caso de transferir la Orden</param>
        /// <param name="prevState">PrevEstado, en algunos estados es necesario revertirlo</param>
        /// <param name="total">Total</param>
        /// <param name="numItems">Número de artículos en la facturación, para saber el cambio de ítems entre versiones del pedido</param>
        /// <param name="seats">CSeats</param>
        /// <param name="creationTime">CreationTime, tiempo de creación del pedido</param>
        /// <param name="lastComandaTime">LastComandaTime, indica el último tiempo de impresión de comanda de un pedido</param>
        /// <param name="waiterCode">CodeMesero</param>
        /// <param name="waiterName">NameMesero</param>
        /// <param name="subtractTotal">Flag para indicar que el monto se debe restar, cuando estás cancelando</param>
        /// <param name="byMaster">Indica que el número de pedido se usa como Master</param>
        /// <param name="whereState">Estado que debe tener la orden para ser modificada</param>
        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevState, decimal total, int numItems, string seats, int creationTime, int lastComandaTime, string waiterCode, string waiterName, string clientCode, string clientType, bool subtractTotal, bool byMaster, string whereState) {
            // Forwards with queued false.
            SaveOrder(connection, orderId, state, master, owner, prevState, total, numItems, seats, creationTime, lastComandaTime, waiterCode, waiterName, clientCode, clientType, subtractTotal, byMaster, whereState, false);
        }

        /// <summary>
        /// Leaves name, position, map and document number unset.
        /// </summary>
        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevState, decimal total, int numItems, string seats, int creationTime, int lastComandaTime, string waiterCode, string waiterName, string clientCode, string clientType, bool subtractTotal, bool byMaster, string whereState, bool queued) {
            SaveOrder(connection, orderId, state, master, owner, prevState, total, numItems, seats, creationTime, lastComandaTime, waiterCode, waiterName, clientCode, clientType, subtractTotal, byMaster, whereState, "", -1, -1, -1, "", "", queued);
        }

        /// <summary>
        /// Only orders in StateInProgress count, so a NumeroD held by an order in any other state
        /// is reported as available.
        /// </summary>
        internal static bool IsNumberAvailable(DbConnection connection, string documentNumber) {
            FenviNia.SelectQueryBuilder query = new FenviNia.SelectQueryBuilder("SAORDENES_BRAVIRO");
            query.CountAll().Set("Estado", OrderStore.StateInProgress).Set("NumeroD", documentNumber);
            int count = FenviNia.SelectQueryBuilder.CountColumn.ReadInt(query.Fetch(connection, null, true));
            return (count == 0);
        }

        /// <summary>Inserta una nueva Orden o modifica una existente en la base de datos</summary>
        /// <param name="connection">Conexión</param>
        /// <param name="orderId">Número de pedido</param>
        /// <param name="state">Estado</param>
        /// <param name="master">Master, indica que el pedido original tenía un número inferior, es el mismo timecode.</param>
        /// <param name="owner">Owner, en el caso de transferir la Orden</param>
        /// <param name="prevState">PrevEstado, en algunos estados es necesario revertirlo</param>
        /// <param name="total">Total</param>
        /// <param name="numItems">Número de artículos en la facturación, para saber el cambio de ítems entre versiones del pedido</param>
        /// <param name="seats">CSeats</param>
        /// <param name="creationTime">CreationTime, tiempo de creación del pedido</param>
        /// <param name="lastComandaTime">LastComandaTime, indica el último tiempo de impresión de comanda de un pedido</param>
        /// <param name="waiterCode">CodeMesero</param>
        /// <param name="waiterName">NameMesero</param>
        /// <param name="clientCode">CodeCliente, código opcional del cliente</param>
        /// <param name="clientType">TipoCliente, captura el tipo de cliente</param>
        /// <param name="subtractTotal">Flag para indicar que el monto se debe restar, cuando estás cancelando</param>
        /// <param name="byMaster">Indica que el número de pedido se usa como Master</param>
        /// <param name="whereState">Estado que debe tener la orden para ser modificada</param>
        /// <param name="name">Nombre, nombre que se va a mostrar</param>
        /// <param name="posX">PosX, posición x</param>
        /// <param name="posY">PosY, posición y</param>
        /// <param name="posIndex">PosIndex, posición en la lista de tomas asignadas</param>
        /// <param name="map">Mapa, mapa o piso en el que fue creada la toma</param>
        /// <param name="documentNumber">NumeroD</param>
        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevState, decimal total, int numItems, string seats, int creationTime, int lastComandaTime, string waiterCode, string waiterName, string clientCode, string clientType, bool subtractTotal, bool byMaster, string whereState, string name, int posX, int posY, int posIndex, string map, string documentNumber) {
            SaveOrder(connection, orderId, state, master, owner, prevState, total, numItems, seats, creationTime, lastComandaTime, waiterCode, waiterName, clientCode, clientType, subtractTotal, byMaster, whereState, name, posX, posY, posIndex, map, documentNumber, false);
        }

        /// <summary>
        /// "" for a string and -1 for a number mean leave that column unchanged, so neither value
        /// can be written through here. orderId -1 addresses the row by documentNumber instead of
        /// Pedido. byMaster addresses every row whose Master equals orderId.
        /// </summary>
        internal static void SaveOrder(DbConnection connection, int orderId, string state, int master, string owner, string prevState, decimal total, int numItems, string seats, int creationTime, int lastComandaTime, string waiterCode, string waiterName, string clientCode, string clientType, bool subtractTotal, bool byMaster, string whereState, string name, int posX, int posY, int posIndex, string map, string documentNumber, bool queued) {
            String query;
            FenviNia.SqlStatementBuilder uf;
            // Recycling removes the rows instead of updating them, which frees the order number.
            // With byMaster every order of that master goes. With orderId -1 it falls through and
            // Estado is written as StateRecycle.
            if (state == OrderStore.StateRecycle && orderId != -1) {
                query = "DELETE FROM SAORDENES_BRAVIRO WHERE " + (byMaster ? "Master" : "Pedido") + " = " + orderId;
                if (queued)
                    FenviNia.PendingQueryCache.Enqueue(query, true);
                else
                    FenviNia.AppHelpers.ExecuteQuery(connection, query);
                return;
            }

            uf = OrderQuery();

            if (orderId != -1) {
                if (!byMaster) {
                    // Pedido is the primary key, and only this path passes it to
                    // UpsertInsertValue.
                    uf.UpsertInsertValue("Pedido", orderId + "");
                    uf.Set("Pedido", orderId);
                } else {
                    uf.Set("Master", orderId);
                }
            } else {
                uf.Set("NumeroD", documentNumber);
            }
            // whereState is the state the order must already have, per the parameter rule; state
            // below is the value written.
            if (whereState != "")
                uf.Set("Estado", whereState);
            if (name != "")
                uf.SetText("Nombre", name);
            // The literal text "NULL" clears NumeroD to SQL NULL instead of storing the word.
            if (documentNumber != "")
                if (documentNumber == "NULL")
                    uf.SetColumn("NumeroD", "NULL");
                else
                    uf.SetText("NumeroD", documentNumber);
            // posIndex wins: when it is set, PosX and PosY are not written. Otherwise both are
            // written as soon as one is set, so posX 120 and posY -1 store PosX 120 and PosY -1.
            if (posIndex != -1)
                uf.SetInt("PosIndex", posIndex);
            else if (posX != -1 || posY != -1) {
                uf.SetInt("PosX", posX);
                uf.SetInt("PosY", posY);
            }
            if (map != "")
                uf.SetText("Mapa", map);
            if (state != "")
                uf.SetText("Estado", state);
            if (master != -1)
                uf.SetInt("Master", master);
            if (owner != "")
                uf.SetText("Owner", owner);
            if (prevState != "")
                uf.SetText("PrevEstado", prevState);
            // Subtracting ignores the -1 sentinel and works on the stored value: total 25.5 writes
            // Total = Total-(25.5).
            if (!subtractTotal) {
                if (total != -1)
                    uf.SetDecimal("Total", total);
            } else
                uf.SetColumn("Total", "Total-(" + total.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");

            if (numItems != -1)
                uf.SetInt("NumItems", numItems);
            if (seats != "")
                uf.SetText("CSeats", seats);
            if (clientCode != "")
                uf.SetText("CodeCliente", clientCode);
            if (clientType != "")
                uf.SetText("TipoCliente", clientType);
            if (creationTime != -1)
                uf.SetInt("CreationTime", creationTime);
            // CID is rewritten on every save: two random letters A-Z, the time as MMddHHssmm
            // (seconds before minutes), then |orderId| mod 10000. Order 10234 saved in month 03,
            // day 15, at 14:05:37 gets two letters + "0315143705" + "234". The modulo keeps CID
            // within its 16 characters, but orders 234 and 10234 share the suffix.
            uf.SetText("CID", FenviNia.AppHelpers.RandomChars(2, 'A', 'Z') + DateTime.Now.ToString("MMddHHssmm") + (Math.Abs(orderId) % OrderStore.CidModulo));
            if (lastComandaTime != -1)
                uf.SetInt("LastComandaTime", lastComandaTime);
            if (waiterCode != "")
                uf.SetText("CodeMesero", waiterCode);
            if (waiterName != "")
                uf.SetText("NameMesero", waiterName);
            // Queued saves and saves addressed by NumeroD use c_update_records. Only a direct save
            // by Pedido or Master uses c_create_update_records.
            uf.Execute(connection, queued || orderId == -1 ? FenviNia.Priority.c_update_records : FenviNia.Priority.c_create_update_records, queued);

            // This cleanup covers the whole table, not only this order: any row whose NumeroD and
            // Estado are both NULL or '0' is removed.
            if (state == "" && orderId != -1) { // Elimina los pedidos por limpieza que pueden crearse por errores en el proceso, pues un pedido no puede aparecer sin un creationtime
                query = "DELETE FROM SAORDENES_BRAVIRO WHERE ISNULL(NumeroD, '0') = '0' AND ISNULL(Estado, '0') = '0'";
                if (queued)
                    FenviNia.PendingQueryCache.Enqueue(query, true);
                else
                    FenviNia.AppHelpers.ExecuteQuery(connection, query);
            }
        }

        /// <summary>
        /// Writes Estado and, as every save does, CID. StateRecycle deletes the order, and "" also
        /// runs the cleanup delete.
        /// </summary>
        internal static void UpdateOrderState(DbConnection connection, int orderId, string state) {
            SaveOrder(connection, orderId, state, -1, "", "", -1, -1, "", -1, -1, "", "", "", "", false, false, "");
        }

        internal static void ReassignOrderId(DbConnection connection, int orderId, int newOrderId) {
            FenviNia.SqlStatementBuilder uf = OrderQuery().SetInt("Pedido", newOrderId); // Reserva el nuevo número de pedido
            uf.Set("Pedido", orderId);
            uf.Execute(connection, FenviNia.Priority.c_update_records);
        }

        /// <summary>
        /// Moves every order of master to newMaster. Orders already under newMaster stay, so the
        /// two groups merge; SwapMasters keeps them apart.
        /// </summary>
        internal static void ReassignMaster(DbConnection connection, int master, int newMaster) {
            FenviNia.SqlStatementBuilder uf = FenviNia.SqlStatementBuilder.Create("SAORDENES_BRAVIRO").SetInt("Master", newMaster);
            uf.Set("Master", master);
            uf.Execute(connection, FenviNia.Priority.c_update_records);
        }

        internal static void SwapMasters(DbConnection connection, int firstMaster, int secondMaster) { // Intercambia pedidos de una factura con su master manteniendo la facturación
            // One UPDATE with CASE swaps both groups at once, with no temporary value: with 5 and
            // 9, rows under 5 move to 9 and rows under 9 move to 5. Equal arguments leave the rows
            // unchanged.
            FenviNia.AppHelpers.ExecuteQuery(connection, "UPDATE SAORDENES_BRAVIRO SET Master= (CASE Master WHEN " + firstMaster + " THEN " + secondMaster + " ELSE " + firstMaster + " END) WHERE Master = " + secondMaster + " OR Master = " + firstMaster);
        }

        internal static FenviNia.SqlStatementBuilder OrderQuery() {
            return FenviNia.SqlStatementBuilder.Create("SAORDENES_BRAVIRO");
        }

        /// <summary>
        /// Always queued, never run here. The row keeps 'VAR_CORREL' in NumeroD until a later write
        /// replaces it.
        /// </summary>
        internal static void MarkCorrelativeNumber(int orderId) {
            FenviNia.PendingQueryCache.Enqueue("UPDATE SAORDENES_BRAVIRO SET NumeroD= 'VAR_CORREL' WHERE Pedido = " + orderId, true);
        }
    }
}
