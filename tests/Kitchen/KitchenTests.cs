extern alias pos;
extern alias kitchen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using pos::Documents;
using Tests.Pos;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using CatalogLoader = pos::Braviro.CatalogLoader;
using DraggableTable = kitchen::Evsalio.DraggableTable;
using MainForm = kitchen::Braviro.MainForm;
using DocumentFactory = pos::Braviro.DocumentFactory;
using ItemSelectionBase = pos::Norletia.ItemSelectionBase;
using ItemTreeNode = pos::Norletia.ItemTreeNode;
using OrderGridRows = pos::Braviro.OrderGridRows;
using OrderTicketPrinter = pos::Cynero.OrderTicketPrinter;
using PosMainForm = pos::Norletia.MainForm;
using ProductTile = pos::Braviro.ProductTile;
using RestaurantMapForm = kitchen::Evsalio.RestaurantMapForm;
using SalesScreen = pos::Braviro.SalesScreen;
using SharedComanObject = pos::Braviro.SharedComanObject;
using TableMapForm = kitchen::Braviro.TableMapForm;

namespace Tests.Kitchen
{
	// The kitchen order monitor (P3): the orders the till sends as 'Ö' documents, on the order map and in the monitor
	// window, against the SQL Server stand-in.
	public class KitchenTests : IDisposable
	{
		// The monitor's session leaves its kitchen printers in the process: the till's tests after them show every line.
		public void Dispose()
		{
			OrderGridRows.FilterTags.Clear();
		}

		// A station past the data layer's licence check whose till sends its orders to the monitor (sendPegasus) and whose
		// routing sends coffee to the kitchen printer COCINA, saved as the launcher's kitchen-printer editor saves it (in the
		// Info folder beside the program); the host database with the till's columns (SalesScreen.Setup.cs EnsureSchema), the
		// salesman 01, the customer CONTADO and the coffee CAFE1; the till's reference data as it loads it.
		private static ReferenceData Behind(DbConnection db)
		{
			foreach (string sql in new[] {
				"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('01', 'Ana', 1)",
				"INSERT INTO SACLIE (CodClie, Descrip, ID3, Activo) VALUES ('CONTADO', 'Contado', '000', 1)",
				"INSERT INTO SAINSTA (CodInst, Descrip) VALUES (1, 'Bebidas')",
				"INSERT INTO SAPROD (CodProd, Descrip, CodInst, Activo, Precio1, Precio2, Precio3) VALUES ('CAFE1', 'Cafe', 1, 1, 2.5, 2.5, 2.5)",
				"INSERT INTO SACORRELSIS (CodSucu, FieldName, ValueInt) VALUES ('00000', 'PrxVisor', 1)",
			})
				Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false) && AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
			SalesScreen till = (SalesScreen)FormatterServices.GetUninitializedObject(typeof(SalesScreen));
			typeof(SalesScreen).GetField("Connection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(till, db);
			typeof(SalesScreen).GetMethod("EnsureSchema", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(till, new object[] { db });
			PosMainForm.WriteConfigPair("sendPegasus", "X");
			PosMainForm.WriteConfigPair("useVend", "01");
			PosMainForm.WriteConfigPair("useClie", "CONTADO");
			PosMainForm.WriteConfigPair("configMode", "1");
			PosMainForm.WriteConfigPair("maxMesas", "10");
			PosMainForm.WriteConfigPair("maxPedidos", "10");
			Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Info"));
			SharedComanObject routing = new SharedComanObject();
			routing.SaveSelection("COCINA");
			routing.FindValidItem("COCINA").Value = ItemSelectionBase.ItemPrefix + "CAFE1" + ItemSelectionBase.CodeSeparator;
			routing.Handler.SaveDownloadInfo();

			ReferenceData data = new ReferenceData(true);
			data.LoadReferenceTables(db);
			new DocumentProcessor(data, db, false, "", PosMainForm.GetPriceLevel());
			data.ActiveWorkflow = new CustomerCache(data);
			SalesScreen.LoadSessionData(data, db, false);
			data.Terminal = new AliasEntry(data, "01");
			return data;
		}

		// The till sends a table's coffee to the kitchen (Cynero/OrderTicketPrinter.cs DispatchOrder with sendPegasus set).
		private static void Send(ReferenceData data, int table)
		{
			ItemTreeNode.ResetTree(0);
			ItemTreeNode.AddProductNode("CAFE1", 0);

			OrderDocument order = DocumentFactory.CreateDocument(data, data.Terminal, table, null);
			order.SeatNames = new List<string> { "SSO" };
			new DocumentLine(order, "CAFE1").Initialize(data.Company.Items.GetProduct("CAFE1", true), "", 1m, 0m, 0m, true, 1, "ST_NEW", ItemStatus.NotRead, null, "", false, false, "01", "", true, false, "", null, -1, false, false);
			new OrderTicketPrinter(order, new CatalogLoader()).DispatchOrder(order.Lines, false);
		}

		// The kitchen document of a table's order.
		private static DataRow Sent(DbConnection db, int table)
		{
			return AppHelpers.GetFirstRow(db, "SELECT NumeroD, TipoFac FROM SAFACT WHERE Notas1 = '" + table + ";1'");
		}

		private static List<DraggableTable> Tiles(RestaurantMapForm map)
		{
			return Forms.Field<Control>(map, "mapControl").Controls.OfType<DraggableTable>().ToList();
		}

		// The window's timers run for a second, as while the cook looks at it (a tile takes its order's key on its first
		// blink).
		private static void Pump()
		{
			for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; System.Threading.Thread.Sleep(20))
				Application.DoEvents();
		}

		// The monitor as its Main opens it, behind the data layer's licence check: the licence's expiry notice of its
		// session (LoadSession) is closed, then its windows are answered in order. The windows shown modally stay
		// undisposed once closed: they are disposed here (their tiles' timers stop).
		private static void Monitor(params Action<Form>[] answers)
		{
			List<Form> shown = new List<Form>();
			using (Dialogs.Answer(new Action<Form>[] { notice => notice.Close() }.Concat(answers.Select(answer => (Action<Form>)(form => { shown.Add(form); answer(form); }))).ToArray()))
				new MainForm(AppHelpers.GetSqlConnection());
			shown.ForEach(form => form.Dispose());
		}

		// A button of the monitor window, by its key.
		private static ProductTile Button(string key)
		{
			return ((Dictionary<string, ProductTile>)typeof(TableMapForm).GetField("buttonsByKey", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))[key];
		}

		// A key on a window, as its KeyUp handler takes it.
		private static void Key(Form form, Keys key)
		{
			form.GetType().GetMethod(form is RestaurantMapForm ? "RestaurantMapForm_KeyUp" : "MainForm_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, new KeyEventArgs(key) });
			Application.DoEvents();
		}

		// The order the till sends shows on the monitor's order map as a tile, with the alarm for an order that arrives while
		// the map is open; C marks the selected order done ('Ö' → 'Ä'), D recalls it, and its digit opens it.
		[Fact]
		public void AnOrderFromTheTillShowsWithTheAlarmAndTheKeysMarkItDoneRecallAndOpenIt()
		{
			Station.New();
			using (DbConnection db = Station.Database("kitchen_tests_map"))
			{
				ReferenceData data = Behind(db);
				Send(data, 1);
				List<string> shown = null;
				Monitor(monitor => { }, map => { shown = Tiles((RestaurantMapForm)map).Select(tile => tile.tableZone).ToList(); map.Close(); });
				Assert.Equal(new[] { (string)Sent(db, 1)["NumeroD"] }, shown);
				// The map as the monitor shows it, on the kitchen printers of the monitor's session.
				using (RestaurantMapForm map = new RestaurantMapForm(data, new CatalogLoader()))
				{
					map.Show();
					Application.DoEvents();
					Assert.Equal(new[] { (string)Sent(db, 1)["NumeroD"] }, Tiles(map).Select(tile => tile.tableZone));
					Assert.False(Forms.Field<bool>(RestaurantMapForm.player.Ctlcontrols, "Playing"));

					Send(data, 2);
					map.GetType().GetMethod("refreshTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, new object[] { null, null });
					Assert.True(Forms.Field<bool>(RestaurantMapForm.player.Ctlcontrols, "Playing"));
					Assert.Equal(2, Tiles(map).Count);

					Pump();
					Key(map, Keys.C);
					Assert.Equal("Ä", Sent(db, 2)["TipoFac"]);
					Assert.Equal(new[] { (string)Sent(db, 1)["NumeroD"] }, Tiles(map).Select(tile => tile.tableZone));
					Key(map, Keys.D);
					Assert.Equal("Ö", Sent(db, 2)["TipoFac"]);
					Assert.Equal(2, Tiles(map).Count);

					int first = Tiles(map).Single(tile => tile.tableNumber == 1).columnIndex;
					Key(map, Keys.D1);
					Assert.False(map.Visible);
					object selection = typeof(RestaurantMapForm).GetField("selectionResult", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
					Assert.Equal(first, Forms.Field<int>(selection, "rowIndex"));
				}
			}
		}

		// A fast-food till's order ("PEDIDO 1") shows on a fast-food station's monitor as its order's tile, which opens it
		// with the coffee.
		[Fact]
		public void AFastFoodOrderShowsOnTheMonitorAndOpens()
		{
			Station.New();
			using (DbConnection db = Station.Database("kitchen_tests_fast_food"))
			{
				ReferenceData data = Behind(db);
				PosMainForm.WriteConfigPair("configMode", "2");
				Send(data, 1);
				string state = null;
				int lines = 0;
				Monitor(monitor =>
				{
					ProductTile tile = Button("MESA::1");
					state = tile.Description;
					tile.RaiseClick();
					lines = Forms.Field<OrderDocument>(monitor, "document").GetPrinterLines().Count;
					monitor.Close();
				});
				Assert.Equal("ORD_OPENABLE", state);
				Assert.Equal(1, lines);
			}
		}

		private static ItemStatus Status(Form monitor)
		{
			return Forms.Field<OrderDocument>(monitor, "document").Lines[0].Status;
		}

		// In the monitor window, the status button and keys set the preparation status of the order's kitchen items
		// (SetItemsStatus → SaveDocument), and the order opened again from the map reads it back.
		[Fact]
		public void TheStatusButtonAndKeysSetThePreparationStatusOfTheOrdersItems()
		{
			Station.New();
			List<ItemStatus> read = new List<ItemStatus>();
			IDisposable window = null;
			using (DbConnection db = Station.Database("kitchen_tests_status"))
			{
				Send(Behind(db), 1);
				AppHelpers.DeferMessages = true;
				Action<Form> open = map => Key(map, Keys.D1);
				// The monitor window opens on its map; once the first order is open, its buttons and keys are answered.
				Monitor(map => { window = Dialogs.Answer(Statuses(read)); open(map); }, open, open);
			}
			window.Dispose();
			Assert.Equal(new[] { ItemStatus.NotRead, ItemStatus.Preparing, ItemStatus.ReadyToDispatch }, read);
		}

		// The status button Preparación, then the key B (to dispatch), each saving the order and opening the map again.
		private static Action<Form> Statuses(List<ItemStatus> read)
		{
			return monitor =>
			{
				read.Add(Status(monitor));
				Button("CESTADO::PREPARING").RaiseClick();
				read.Add(Status(monitor));
				Key(monitor, Keys.B);
				read.Add(Status(monitor));
				monitor.GetType().GetMethod("ExitButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(monitor, new object[] { null, null });
			};
		}
	}
}
