/*
 * Keeps an in-memory table of restaurant orders keyed by order number, held in the static Orders
 * dictionary that every method here reads or rebuilds. LoadOrders rebuilds it from the order store
 * in two passes: first one TableOrder per row, then each master's OrderGroup from the slaves that
 * point to it. RefreshOrders instead rebuilds it from pending sale documents. CreateWithInfo adds
 * a placeholder for a number not yet present, ReleaseGroup writes every member of a group back as
 * opened, and FindReservation searches the reservations list that LoadOrders fills on request.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
// ========================================
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using FenviNia;

using Documents;

using Polimnia;
using Norletia;
using Evsalio;
using PolimniaRounded;

namespace Braviro
{
	/// <summary>
	/// Plain hour and minute pair; the constructor only stores the two values, with no range
	/// checks.
	/// </summary>
	internal class TimeSlot
	{
		internal int Hour;
		internal int Minute;

		internal TimeSlot(int hour, int minute)
		{
			Hour = hour;			
			Minute = minute;
		}
	}
	//------------------------------------------------------------------------------------------------------------
	internal class TableOrder
	{
		/// <summary>
		/// Only stores each argument; number becomes OrderId, and seatStates and group may be null,
		/// since CreateWithInfo passes both as null.
		/// </summary>
		internal TableOrder(int number, string name, string state, int master, string discountNumber, decimal total, string seats, int numItems, int creationTime, int lastComandaTime, string waiterCode, string waiterName, string clientCode, string clientType, OrderGroup group, int posX, int posY, int posIndex, string map, List<string> seatStates, string cid)
		{
			Name				= name;
			DiscountNumber		= discountNumber;
			Total				= total;
			State				= state;
			MasterId			= master;
			SeatList			= seats;
			NumItems			= numItems;
			CreationTime		= creationTime;
			LastComandaTime		= lastComandaTime;
			WaiterCode			= waiterCode;
			Cid					= cid;
			WaiterName			= waiterName;
			ClientCode			= clientCode;
			ClientType			= clientType;
			Group				= group;
			OrderId				= number;
			PosX				= posX;
			PosY				= posY;
			PosIndex			= posIndex;
			Map					= map;
			SeatStates			= seatStates;
		}
	    /// <summary>
	    /// Same as CreateWithInfo, using the terminal's own alias entry as the waiter.
	    /// </summary>
	    internal static TableOrder GetOrCreate(ReferenceData reference, int number)
	    {
	        return CreateWithInfo(reference, number, reference.Terminal);
	    }

	    /// <summary>
	    /// Returns the existing order untouched, or first adds a placeholder with state
	    /// ORD_RECYCLE, master set to its own number, LastComandaTime -1, waiter from the entry's
	    /// Key and Alias, client from the current customer, map from the current zone, and no group
	    /// or seat states. A later call with a different entry keeps the first waiter.
	    /// </summary>
	    internal static TableOrder CreateWithInfo(ReferenceData reference, int number, AliasEntry entry)
	    {
	        if (!Orders.ContainsKey(number))
	        {
	            Orders.Add(number, new TableOrder(number, "", "ORD_RECYCLE", number, "", 0, "", 0, 0, -1, entry.Key, entry.Alias, reference.CurrentCustomer.CustomerCode, "", null, 0, 0, -1, TableMapForm.CurrentZone, null, ""));

	        }

	        return Orders[number];
	    }

        internal const int MasterNone      = -3;
        internal const int PositionNone    = -2;

        internal string  State;
        internal int     MasterId;
        internal int     OrderId;
        internal bool    IsPending;
        internal static bool IsLoaded;
        internal string  DiscountNumber;
        internal decimal Total;
        internal string  SeatList;
        internal int     NumItems;
        internal int     CreationTime;
        internal int     LastComandaTime;
        internal string  WaiterCode;
        internal string  WaiterName;
        internal string  Cid;
        internal string  ClientCode;
        internal string  ClientType;
        internal string  Name;
        internal int     PosX;
        internal int     PosY;
        internal int     PosIndex;
        internal string  Map;
        internal List<string> SeatStates;

        internal OrderGroup      Group;

        /// <summary>
        /// Writes each order in the group back as ORD_OPENED over one connection. The group must
        /// not be null, and every id in Group.OrderIds must already be in Orders, because its
        /// current state is read from there. Returns false only when no connection is available.
        /// </summary>
        internal static bool ReleaseGroup(TableOrder order)
        {
            // A null state is replaced before the loop, so this order passes the recycle state if
            // it is in its own group.
            if (order.State == null)    order.State = "ORD_RECYCLE";

            DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection == null)  return false;

            // ScratchText is the same value LoadOrders compares with the Owner column before it
            // rolls an ORD_OPENED row back to PrevEstado.
            foreach (int orderId in order.Group.OrderIds)    OrderStore.SaveOrder(connection, orderId, "ORD_OPENED", -1, AppHelpers.ScratchText, Orders[orderId].State, -1, -1, "", -1, -1, "", "", "", "", false, false, "", false);
            
            connection.Close();

            return true;
        }

        /// <summary>
        /// Shared by every method in the class. LoadOrders and CreateWithInfo use Add, so a
        /// duplicate order number during one load throws; RefreshOrders overwrites by index
        /// instead.
        /// </summary>
        internal static Dictionary<int, TableOrder> Orders = new Dictionary<int, TableOrder>();

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------
        internal static void LoadOrders(ReferenceData reference, bool loadReservations)
        {
            // Clearing happens first, so a failed connection leaves Orders empty rather than
            // stale.
            Orders.Clear();

            DbConnection    connection = AppHelpers.GetSqlConnection();
            if (connection == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Reservations are reloaded only when asked; otherwise FindReservation keeps using the
            // list from an earlier load.
            if (loadReservations)         reservations = EntityBase<ReservationDocument>.LoadAll(connection);

            DataTable       table = OrderStore.GetAllOrders(connection);

            int          number, numItems;
            string          state, owner, seats, waiterCode, map;
            string          name, waiterName;

            int posX, posY, posIndex, creationTime, lastComandaTime;
            decimal total;
            string discountNumber;
            int master;
            OrderGroup group;
            List<string> seatStates;

            foreach (DataRow row in table.Rows)
            {
                number = (int)row["Pedido"];
                // Numbers above the configured maximum are dropped unless they are 10000 or more.
                // With a maximum of 50, orders 12 and 10003 are kept and order 60 is skipped.
                if (number > MainForm.GetMaxOrders() && number < 10000)     continue;

                state = row["Estado"].ToString();
                owner = row["Owner"].ToString();

                // A row left opened under ScratchText is rolled back in the store, and its
                // previous state is used for this load.
                if (state == "ORD_OPENED"  &&  owner == AppHelpers.ScratchText)
                {
                    //...........................................
                    OrderStore.RestorePreviousState(connection, number);
                    state = row["PrevEstado"].ToString();
                }

                if (state == "")           state = "ORD_RECYCLE";

                name = "";
                posX = -1;
                posY = -1;
                posIndex = -1;
                map = "";

                // Only numbers from 10000 up carry a name and a map position. A null PosIndex
                // becomes -1, and then PosX and PosY are read; a set PosIndex leaves X and Y at
                // -1.
                if (number >= 10000)
                {
                    map = row["Mapa"].ToString();
                    if (map != "")
                    {
                        if (AppHelpers.IsNullOrEmpty(row["PosIndex"]))      posIndex = -1;
                        else                                                  posIndex = (int)row["PosIndex"];

                        if (posIndex == -1)
                        {
                            posX = (int)row["PosX"];
                            posY = (int)row["PosY"];
                        }
                    }
                    name = row["Nombre"].ToString();
                    if (name == "")        name = "Sin Nombre";
                }
                else name = "";

                seats = row["CSeats"].ToString();
                waiterCode = row["CodeMesero"].ToString();
                waiterName = row["NameMesero"].ToString();
                creationTime = (int)row["CreationTime"];
                lastComandaTime = (int)row["LastComandaTime"];
                numItems = (int)row["NumItems"];
                total = (decimal)row["Total"];
                discountNumber = row["NumeroD"].ToString();
                master = -1;

                if (state == "") state = "ORD_RECYCLE";

                group = new OrderGroup();
                seatStates = new List<string>();

                // Seat states are split from the colon-separated seat list only for these three
                // states, so "A:B::C" gives three entries; any other state gets an empty list.
                if(state == "ORD_OPENABLE" || state == "ORD_ROADING" || state == "ORD_CONFIRMABLE") seatStates.AddRange(AppHelpers.SplitNonEmpty(seats, ":"));

                // Master is read only for slaves; every other order keeps -1.
                if (state == "ORD_SLAVE")  master = (int)row["Master"];

                // Each order gets its own empty group here, and the second pass fills it.
                Orders.Add(number, new TableOrder(number, name, state, master, discountNumber, total, seats, numItems, creationTime, lastComandaTime, waiterCode, waiterName, row["CodeCliente"].ToString(), row["TipoCliente"].ToString(), group, posX, posY, posIndex, map, seatStates, row["CID"].ToString()));
            }
            // A second pass is needed because a slave's master may come later in the table, and
            // groups can only be filled once every row is in Orders. For master 5 with slaves 6
            // and 7 (Master = 5), order 5's group becomes [5, 6, 7]. The inner scan makes this
            // quadratic in the number of orders.
            foreach (DataRow orderRow in table.Rows)
            {
                number = (int)orderRow["Pedido"];
                if (number > MainForm.GetMaxOrders() && number < 10000)     continue;

                // The first pass used the same skip rule, so the lookup below finds the row.
                if (!Orders.ContainsKey(number))            continue;

                group = Orders[number].Group;

                //...................................
                group.OrderIds.Add(number);
                //...................................

                foreach (KeyValuePair<int, TableOrder> entry in Orders)
                if (entry.Value.MasterId == number && entry.Value.State == "ORD_SLAVE") group.OrderIds.Add(entry.Key);
            }

            connection.Close();
        }

        //--------------------------------------------------------------------------
        // The kitchen monitor's orders: the 'Ö' documents the till sends (sendPegasus), by order number; Notas1 holds
        // "order;seats" (a fast-food till's "<nameMesas> order", no seats) and Notas2 the time it was sent (0 once its
        // items are ready to dispatch).
        //--------------------------------------------------------------------------
        internal static void RefreshOrders(ReferenceData reference, bool loadReservations)
        {
            // Replaces whatever LoadOrders built with one pending entry per readable document.
            Orders.Clear();

            DbConnection    connection = AppHelpers.GetSqlConnection();
            if (connection == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            DbCommand       command = connection.CreateCommand();
            // The document type is passed as a parameter rather than written into the SQL text.
            command.CommandText = "SELECT NumeroD, Notas1, Notas2, CodVend, CodClie, MtoTotal FROM SAFACT WHERE TipoFac = @tipo";
            DbParameter     parameter = command.CreateParameter();
            parameter.ParameterName = "@tipo";
            parameter.Value = OrderDocument.ViewerCodeOe;
            command.Parameters.Add(parameter);
            DataTable       table = new DataTable();
            using (DbDataReader reader = command.ExecuteReader())   table.Load(reader);

            int             number, seats, sent;
            string[]        notes;
            List<string>    seatStates;

            foreach (DataRow row in table.Rows)
            {
                notes = AppHelpers.SplitNonEmpty(row["Notas1"].ToString(), ";");
                // A note with no semicolon is read as text followed by the order number, with no
                // seats: "MESA 12" becomes ["12", "0"].
                if (notes.Length == 1)    notes = new string[] { notes[0].Substring(notes[0].LastIndexOf(' ') + 1), "0" };
                // Rows whose number or seat count is not an integer are skipped; "12;4" gives
                // order 12 with four seats.
                if (notes.Length < 2 || !int.TryParse(notes[0], out number) || !int.TryParse(notes[1], out seats))    continue;
                // An unparsable send time leaves sent at 0.
                int.TryParse(row["Notas2"].ToString(), out sent);

                seatStates = new List<string>();
                // One occupied code is added per seat, so zero seats gives an empty list.
                for (int seat = 0; seat < seats; seat++)    seatStates.Add(OrderDocument.SeatOccupiedCode);

                // Indexing rather than Add lets a later document for the same order number replace
                // an earlier one. The seat count is stored as NumItems, the send time as
                // CreationTime, and NumeroD fills both DiscountNumber and Cid.
                Orders[number] = new TableOrder(number, "", "ORD_OPENABLE", -1, row["NumeroD"].ToString(), (decimal)row["MtoTotal"], "", seats, sent, -1, row["CodVend"].ToString(), "", row["CodClie"].ToString(), "", new OrderGroup(), 0, 0, -1, "", seatStates, row["NumeroD"].ToString());
                Orders[number].IsPending = true;
            }

            connection.Close();
        }

        //--------------------------------------------------------------------------
        //--------------------------------------------------------------------------

        private static ReservationState        reservationState            = new ReservationState();
        private static ReservationDocument     reservationDocument         = new ReservationDocument();

        /// <summary>
        /// Filled by LoadOrders when reservations are requested, and read by FindReservation.
        /// </summary>
        internal static List<ReservationDocument> reservations        = new List<ReservationDocument>();

        //--------------------------------------------------------------------------

        internal static ReservationDocument FindReservation(int tableIndex)
        {
            // Returns the first active reservation for the table whose start-to-end window
            // contains now, marking it IsActive. Failing that, it returns the last active one in
            // the list that has not ended and starts within the alert lead time, or null.
            ReservationDocument upcoming = null;

            foreach (ReservationDocument reservation in reservations)
            {
                if (reservation.State.Value == ReservationState.Active && reservation.TableIndex.Value == tableIndex)
                {
                    if (DateTime.Now >= reservation.StartDate.Value  &&  DateTime.Now <= reservation.EndDate.Value)
                    {
                        reservation.IsActive = true;
                        return reservation;
                    }
                    // reservaAlert holds hours then minutes, split into two-character chunks; the
                    // default 0100 looks one hour ahead. With that default at 20:00, a reservation
                    // from 20:45 to 22:00 is upcoming, but one starting at 21:30 is not. A
                    // non-numeric chunk makes int.Parse throw.
                    string alert = MainForm.GetStringSetting("reservaAlert", "0100");
                    List<string> parts = AppHelpers.SplitIntoChunks(alert, 2);

                    if (reservation.EndDate.Value > DateTime.Now)
                    {
                        // A later match in the list replaces an earlier one.
                        if (reservation.StartDate.Value < DateTime.Now.AddHours(int.Parse(parts[0])).AddMinutes(int.Parse(parts[1])))      upcoming = reservation;
                    }
                }
            }
            return upcoming;
        }
    }
    //------------------------------------------------------------------------------------------------------------
    internal class OrderGroup : ServiceHandle
    {
        /// <summary>
        /// Order numbers of a master and its slaves, filled by the second pass of LoadOrders.
        /// </summary>
        internal List<int> OrderIds     = new List<int>();
    }
}
