extern alias pos;
using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using Dialogs = Tests.Pos.Dialogs;
using FiscalItem = pos::Evsalio.FiscalItem;
using SalesScreen = pos::Braviro.SalesScreen;
using TableMapForm = pos::Evsalio.TableMapForm;

namespace Tests.Till
{
	// The table map: its editor as the configuration opens it and its operating mode as the till opens it, from the map's
	// own handlers.
	public class TableMapTests
	{
		// The map as OpenMap shows it (its result reset), shown without blocking so the test can press its buttons.
		private static TableMapForm Map(object data, object catalog, bool editing)
		{
			typeof(TableMapForm).GetField("result", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new FiscalItem());
			TableMapForm map = (TableMapForm)Activator.CreateInstance(typeof(TableMapForm), BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { data, catalog, editing }, null);
			map.Show();
			Application.DoEvents();
			return map;
		}

		// The station's map as the editor leaves it (31): tables 1 to 3, saved, on the database as the launcher's settings
		// load leaves it for the configuration (LoadSettings).
		internal static DbConnection Station(string catalog)
		{
			DbConnection db = Till.Station(catalog, Till.Tables);
			pos::Norletia.MainForm.EnsureDatabaseSchema(db);
			File.Delete(pos::FenviNia.RecordFileBase.GetFilePath("BraviroRest"));
			TableMapForm editor = Map(null, null, true);
			for (int i = 0; i < 3; i++)
				Press(editor, "AddTableButton_Click");
			Press(editor, "SaveButton_Click");
			return db;
		}

		// The till in table mode as the launcher opens it: single-user, its login (Ana) and a new cashier shift; the till
		// shows itself modally and, as it loads, opens the map (OpenMap(..., false)) that the answers work. The till's
		// window is closed to hand back to the test once its order is open (it is not shown again: that would load it,
		// and open the map, once more).
		internal static SalesScreen Open(DbConnection db, params Action<Form>[] map)
		{
			Action<Form>[] answers = new Action<Form>[] { Dialogs.Login("ANA", "1234"), Dialogs.Yes, Dialogs.Text("50"), till => till.Close() };
			Array.Resize(ref answers, 4 + map.Length);
			map.CopyTo(answers, 4);
			SalesScreen opened;
			using (Dialogs.Answer(answers))
				opened = new SalesScreen(db);
			Application.DoEvents();
			return opened;
		}

		// The till takes the open table's diners (two) and a dish (its search box) and sends the order to the kitchen
		// (COMANDAR, OnPayClick); the map comes back and the answers work it.
		private static void Order(SalesScreen till, string product, params Action<Form>[] map)
		{
			Till.Call(till, "PressButtonByName", "SEAT::2");
			Forms.Field<pos::Braviro.LabelTextControl>(till, "InputBox2").ValueText = product;
			Till.Call(till, "OnSearchEnter", null, null);
			using (Dialogs.Answer(map))
				Till.Call(till, "OnPayClick", null, null);
			Application.DoEvents();
			// What the map printed prints on a thread of its own (InvoicePrinter).
			for (int i = 0; i < 100 && pos::Documents.InvoicePrinter.isPrinting; i++)
				System.Threading.Thread.Sleep(100);
		}

		// A table of the map as its click opens or picks it (HandleTableClick).
		internal static void Click(int table)
		{
			Till.Call(TableMapForm.TableSlots[table], "mesa_Click", null, null);
		}

		// Works the map from inside its answer: the dialogs a handler opens there are answered by a second timer (the
		// first is busy answering the map), which passes over the windows already open (the map, the till).
		private static void Within(Action work, params Action<Form>[] answers)
		{
			int open = 0;
			foreach (Form form in Application.OpenForms)
				if (form.Modal && form.Visible) open++;
			Action<Form>[] all = new Action<Form>[answers.Length + open];
			for (int i = 0; i < open; i++)
				all[i] = form => { };
			answers.CopyTo(all, open);
			using (Dialogs.Answer(all))
				work();
		}

		// The customer picker (SelectClientForm) takes a new customer by name and tax id.
		private static readonly Action<Form> Customer = form =>
		{
			Forms.Field<TextBox>(form, "txtCustomerName").Text = "Marta Diaz";
			Forms.Field<TextBox>(form, "txtCustomerRuc").Text = "8-123-456";
			Till.Call(form, "BtnOk_Click", null, null);
		};

		private static void Press(Form form, string handler, params Action<Form>[] answers)
		{
			using (Dialogs.Answer(answers))
				Till.Call(form, handler, null, null);
			Application.DoEvents();
		}

		// On the station's map (three tables) the editor places a chair, wall, other and arrow, renumbers a table and
		// comments it, deletes the chair, makes a sub-map (SubMapEditorForm) and places a table there, and saves: the
		// Info file and SACOMUNES_BRAVIRO hold the map, which the till's map reads back.
		[Fact]
		public void TheEditorPlacesTheMapAndSavesIt()
		{
			using (DbConnection db = Station("map_editor"))
			{
				TableMapForm editor = Map(null, null, true);
				foreach (string add in new[] { "AddChairButton_Click", "AddBlockButton_Click", "AddOtherButton_Click", "AddArrowButton_Click" })
					Press(editor, add);
				Control plan = Forms.Field<Control>(editor, "braviroRest_Main1");
				Assert.Equal(7, plan.Controls.Count);
				pos::Evsalio.DraggableLabel.SelectedItems.Add(TableMapForm.TableSlots[1]);
				Press(editor, "ChangeNumberButton_Click", Dialogs.Text("7"));
				Press(editor, "AddCommentButton_Click", Dialogs.Text("Ventana"));
				pos::Evsalio.DraggableLabel.SelectedItems.Clear();
				pos::Evsalio.DraggableLabel.SelectedItems.Add(System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<pos::Evsalio.RestChair>(plan.Controls)));
				Press(editor, "DeleteButton_Click");
				Press(editor, "ConfigureSubmapButton_Click", sub =>
				{
					Within(() => Till.Call(sub, "btnNewSubMap_Click", null, null), Dialogs.Text("Terraza"));
					Till.Call(sub, "btnShowSubMap_Click", null, null);
				});
				Press(editor, "AddTableButton_Click");
				Press(editor, "SaveButton_Click");
				Assert.False(editor.Visible, AppHelpers.PendingMessage);
				string text = File.ReadAllText(pos::FenviNia.RecordFileBase.GetFilePath("BraviroRest"));
				Assert.Equal(text, (string)AppHelpers.GetFirstRow(db, "SELECT FileText FROM SACOMUNES_BRAVIRO WHERE FileName = 'BraviroRest'")["FileText"]);
				Assert.DoesNotContain("REST_CHAIR", text);
				Assert.Contains("REST_ARROW", text);
				string read = "";
				Open(db, map =>
				{
					read = TableMapForm.TableSlots[7].ExtraField2.Value + " " + TableMapForm.TableSlots[1].Caption.Trim() + " " + ((TableMapForm)map).ZoneNames.Count;
					Till.Call(map, "QuickBillButton_Click", null, null);
				}).Dispose();
				Assert.Equal("Ventana TERRAZA 2", read);
			}
		}

		// The till opens on the map; a single table (an account by name) is placed on it, then a free table is opened and the
		// till goes on with that table's order. The map's pictures are found beside the program from any working folder.
		[Fact]
		public void OpensATableFromTheMap()
		{
			string single = "";
			using (DbConnection db = Station("map_open"))
			using (SalesScreen till = Open(db, map =>
			{
				Till.Call(map, "SingleTableButton_Click", null, null);
				Within(() => Till.Call(map, "braviroRest_Main1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 300, 200, 0)), Dialogs.Text("Barra"));
				single = TableMapForm.TableSlots[10000].DisplayName + " " + TableMapForm.TableSlots[10000].OrderState;
				Click(2);
			}))
			{
				Assert.Equal("Barra ORD_OPENABLE", single);
				Assert.Equal(2, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").TableId);
			}
			pos::FenviNia.ImageCache.Images.Clear();
			string folder = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.GetTempPath();
			try { pos::FenviNia.ImageCache.LoadImages(); } finally { Environment.CurrentDirectory = folder; }
			Assert.NotEmpty(pos::FenviNia.ImageCache.Images);
		}

		// A table with an order sent to the kitchen is voided from the map: the cancelled ticket is logged (CancelledFactLog)
		// and the order's rows are deleted.
		[Fact]
		public void VoidsATable()
		{
			using (DbConnection db = Station("map_void"))
			using (SalesScreen till = Open(db, map => Till.Call(TableMapForm.TableSlots[1], "mesa_Click", null, null)))
			{
				string states = "";
				Order(till, "SOPA", map =>
				{
					states = TableMapForm.TableSlots[1].OrderState;
					Till.Call(map, "VoidTableButton_Click", null, null);
					Till.Call(TableMapForm.TableSlots[1], "mesa_Click", null, null);
					states += " " + TableMapForm.TableSlots[1].OrderState;
					map.Close();
				});
				Assert.Equal("ORD_OPENABLE ORD_RECYCLE", states);
				Assert.Equal(1, (int)AppHelpers.GetFirstRow(db, "SELECT COUNT(*) AS n FROM SACANCELLEDFACTS_BRAVIRO WHERE Mesa = 1")["n"]);
				Assert.Null(AppHelpers.GetFirstRow(db, "SELECT NumeroD FROM SAFACT WHERE TipoFac = 'E'"));
			}
		}

		// Two tables with orders: one is joined to the other, whose order is then swapped onto a free table; an item is moved
		// from it to another table, whose order is then transferred back to it.
		[Fact]
		public void JoinsSwapsAndMovesItemsBetweenTables()
		{
			using (DbConnection db = Station("map_join"))
			using (SalesScreen till = Open(db, map => Click(1)))
			{
				string states = "", moved = "";
				Order(till, "SOPA", map => Click(2));
				Order(till, "PAPAS", map =>
				{
					Till.Call(map, "JoinTablesButton_Click", Forms.Field<object>(map, "JoinTablesButton"), null);
					Click(2);
					Click(1);
					Till.Call(map, "ChangeTableButton_Click", null, null);
					Click(1);
					Click(3);
					states = TableMapForm.TableSlots[1].OrderState + " " + TableMapForm.TableSlots[2].OrderState + " " + TableMapForm.TableSlots[2].JoinedTableNumber + " " + TableMapForm.TableSlots[3].OrderState;
					Till.Call(map, "MoveItemButton_Click", null, null);
					Within(() => Click(3), bill =>
					{
						DataGridView grid = Forms.Field<DataGridView>(bill, "BillGrid");
						grid.ClearSelection();
						grid.Rows[1].Selected = true;
						Till.Call(bill, "btMoveItem_Click", null, null);
					});
					Click(1);
					moved = (string)Till.Row("SELECT BraviroMesa FROM SAITEMFAC WHERE TipoFac = 'E' AND CodItem = 'PAPAS'")["BraviroMesa"];
					Till.Call(map, "JoinTablesButton_Click", Forms.Field<object>(map, "TransferTablesButton"), null);
					Click(1);
					Click(3);
					states += " " + TableMapForm.TableSlots[1].OrderState;
					map.Close();
				});
				Assert.Equal("ORD_RECYCLE ORD_SLAVE 3 ORD_OPENABLE ORD_RECYCLE", states);
				Assert.Equal("Mesa 1", moved);
				Assert.Equal("Mesa 3", (string)AppHelpers.GetFirstRow(db, "SELECT BraviroMesa FROM SAITEMFAC WHERE TipoFac = 'E' AND CodItem = 'PAPAS'")["BraviroMesa"]);
			}
		}

		// The pre-bill of a table (ViewTableButton, its diner in BillItemsForm, btnPreCuenta) is printed on the fiscal
		// printer, as the station's setting asks.
		[Fact]
		public void PrintsThePreBill()
		{
			using (DbConnection db = Station("map_prebill"))
			using (SalesScreen till = Open(db, map => Click(1)))
			{
				pos::Norletia.MainForm.WriteConfigPair("usePreCuentaFiscal", "X");
				bool shown = false;
				Order(till, "SOPA", map =>
				{
					Till.Call(map, "ViewTableButton_Click", Forms.Field<object>(map, "ViewTableButton"), null);
					Within(() => Click(1), bill =>
					{
						shown = Forms.Field<Control>(bill, "btnPreCuenta").Visible;
						Till.Call(bill, "btnPreCuenta_Click", null, null);
						bill.Close();
					});
					map.Close();
				});
				Assert.True(shown, AppHelpers.PendingMessage);
				string journal = Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR");
				Assert.Contains("Sopa", File.ReadAllText(Directory.GetFiles(journal, "*.txt")[0]));
			}
		}

		// The waiter of a table is changed (SellerPickerForm), which leaves the order's customer as it was, and a message for
		// the table goes to the kitchen (KitchenMessageForm) on the kitchen printer of the station's routing, the stand-in
		// CUPS queue "Cocina" (a PDF).
		[Fact]
		public void ChangesTheWaiterAndMessagesTheKitchen()
		{
			DateTime since = DateTime.UtcNow.AddSeconds(-1);
			using (DbConnection db = Station("map_waiter"))
			{
				pos::Cynero.WaiterOrderCatalog routing = new pos::Cynero.WaiterOrderCatalog();
				routing.FindValidItem("Cocina").Value = "ITEM::SOPA;CODE;;";
				routing.Add(pos::Cynero.WaiterOrderCatalog.OrderCopiesKey, "Cocina", "0");
				routing.Save();
				string waiter = "", before = "", after = "";
				Func<string> customer = () => Till.Row("SELECT CodeCliente FROM SAORDENES_BRAVIRO WHERE Pedido = 1")["CodeCliente"].ToString();
				using (SalesScreen till = Open(db, map => Click(1)))
					Order(till, "SOPA", map =>
					{
						before = customer();
						Till.Call(map, "ChangeWaiterButton_Click", Forms.Field<object>(map, "ChangeWaiterButton"), null);
						Within(() => Click(1), picker => Forms.Field<ListBox>(picker, "listSaloneros").SelectedIndex = 1);
						waiter = TableMapForm.TableSlots[1].Remarks;
						after = customer();
						Till.Call(map, "MessageKitchenButton_Click", null, null);
						Within(() => Click(1), message =>
						{
							Forms.Field<TextBox>(message, "txtInput").Text = "Sin sal, por favor";
							Till.Call(message, "sendButton_Click", null, null);
						});
						map.Close();
					});
				Assert.Equal("02", waiter);
				Assert.Equal(before, after);
				string printed = Till.Printed(since, "Sin sal");
				Assert.Contains("MENSAJE DE SALA", printed);
				Assert.Contains("MESA: 1", printed);
			}
		}

		// The map hands back to the till: a credit note asks the invoice to return (one the host does not hold brings the map
		// back); an expense voucher is saved; a quick bill opens a sale of no table.
		[Fact]
		public void HandsBackToTheTill()
		{
			int maps = 0;
			using (DbConnection db = Station("map_back"))
			using (SalesScreen till = Open(db, map =>
			{
				maps++;
				Till.Call(map, "CreditNoteButton_Click", null, null);
			}, Dialogs.Text("F0099"), map =>
			{
				maps++;
				Within(() => Till.Call(map, "ExpenseButton_Click", null, null), Dialogs.Text("Compra de hielo"), Dialogs.Text("12.5"));
				Till.Call(map, "QuickBillButton_Click", null, null);
			}))
			{
				Assert.Equal(2, maps);
				Assert.Equal(-1, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").TableId);
				Assert.Equal(12.5m, (decimal)AppHelpers.GetFirstRow(db, "SELECT Value FROM SAEGRESOS_BRAVIRO WHERE Descrip = 'Compra de hielo'")["Value"]);
			}
		}

		// The station's map with the delivery map the editor made its first.
		private static DbConnection DeliveryStation(string catalog)
		{
			DbConnection db = Station(catalog);
			TableMapForm editor = Map(null, null, true);
			Press(editor, "ConfigureSubmapButton_Click", sub =>
			{
				Within(() => Till.Call(sub, "btnNewSubMap_Click", Forms.Field<object>(sub, "btnNewSubMapDelivery"), null), Dialogs.Text("Domicilio"));
				Till.Call(sub, "btnChangeMainMap", null, null);
				Till.Call(sub, "btnShowSubMap_Click", null, null);
			});
			Press(editor, "AddBlockButton_Click");
			Press(editor, "SaveButton_Click");
			return db;
		}

		// The map follows what other stations do to its orders (its refresh timer): a delivery order sent to the kitchen is
		// invoiced elsewhere (on its way), and its delivery is confirmed from the map.
		[Fact]
		public void ConfirmsADeliveryOnItsWay()
		{
			using (DbConnection db = DeliveryStation("map_roading"))
			using (SalesScreen till = Open(db, map => Within(() => Till.Call(map, "TempDeliveryButton_Click", null, null), Customer)))
			{
				string states = "";
				Order(till, "SOPA", map =>
				{
					states = TableMapForm.TableSlots[10000].OrderState;
					using (DbConnection other = AppHelpers.GetSqlConnection())
						AppHelpers.ExecuteWithParameters(other, "UPDATE SAORDENES_BRAVIRO SET Estado = @Estado WHERE Pedido = 10000", new System.Collections.Generic.Dictionary<string, string> { { "Estado", "ORD_ROADING" } });
					Till.Call(map, "braviroRest_FastTimer_Tick", null, null);
					states += " " + TableMapForm.TableSlots[10000].OrderState;
					Till.Call(map, "MarkPaidButton_Click", null, null);
					Click(10000);
					states += " " + TableMapForm.TableSlots[10000].OrderState;
					map.Close();
				});
				Assert.Equal("ORD_OPENABLE ORD_ROADING ORD_RECYCLE", states);
				Assert.Null(AppHelpers.GetFirstRow(db, "SELECT Estado FROM SAORDENES_BRAVIRO WHERE Pedido = 10000 AND Estado = 'ORD_ROADING'"));
			}
		}

		// On the delivery map the editor made the map's first, a delivery order for a new customer, which the till opens.
		[Fact]
		public void OpensADeliveryOrder()
		{
			using (DbConnection db = DeliveryStation("map_delivery"))
			{
				using (SalesScreen till = Open(db, map => Within(() => Till.Call(map, "TempDeliveryButton_Click", null, null), Customer)))
				{
					pos::Documents.OrderDocument sale = Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale");
					Assert.Equal(10000, sale.TableId);
					Assert.Equal("DOMICILIO", sale.SpecialTableName);
				}
			}
		}

		// A free table is reserved for a new customer, a day and time (ReservationTimeForm) and four guests.
		[Fact]
		public void ReservesATable()
		{
			using (DbConnection db = Station("map_reserve"))
			using (SalesScreen till = Open(db, map =>
			{
				Till.Call(map, "ReserveButton_Click", Forms.Field<object>(map, "ReserveButton"), null);
				Within(() => Click(2), Customer, time => Till.Call(time, "btnOk_Click", null, null), Dialogs.Text("4"));
				Till.Call(map, "QuickBillButton_Click", null, null);
			}))
			{
				Assert.Equal(4, Convert.ToInt32(AppHelpers.GetFirstRow(db, "SELECT * FROM SARESERVADOC_BRAVIRO WHERE MesaIndex = 2")["CantComensales"]));
			}
		}

		// In Colombia with the cashier confirming the waiters' tables (restCaja): a table another station posted is confirmed
		// from the map, and an open table is handed to the till to invoice.
		[Fact]
		public void ConfirmsATableAndHandsOneToInvoice()
		{
			using (DbConnection db = Station("map_colombia"))
			{
				pos::Norletia.MainForm.WriteConfigPair("configCountry", "Colombia");
				pos::Norletia.MainForm.WriteConfigPair("restCaja", "X");
				string states = "";
				using (SalesScreen till = Open(db, map => Click(1)))
				{
					Order(till, "SOPA", map => Click(2));
					Order(till, "PAPAS", map =>
					{
						using (DbConnection other = AppHelpers.GetSqlConnection())
							AppHelpers.ExecuteWithParameters(other, "UPDATE SAORDENES_BRAVIRO SET Estado = @Estado WHERE Pedido = 1", new System.Collections.Generic.Dictionary<string, string> { { "Estado", "ORD_CONFIRMABLE" } });
						Till.Call(map, "braviroRest_FastTimer_Tick", null, null);
						Till.Call(map, "ConfirmTableButton_Click", Forms.Field<object>(map, "ConfirmTableButton"), null);
						Click(1);
						states = TableMapForm.TableSlots[1].OrderState;
						Till.Call(map, "InvoiceButton_Click", Forms.Field<object>(map, "InvoiceButton"), null);
						Click(2);
					});
					Assert.Equal("ORD_RECYCLE", states);
					pos::Documents.OrderDocument sale = Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale");
					Assert.Equal(2, sale.TableId);
					Assert.Equal(pos::Evsalio.ZoneKind.Invoice, sale.Format);
				}
			}
		}
	}
}
