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
using TableButton = pos::Evsalio.TableButton;
using TableMapForm = pos::Evsalio.TableMapForm;

namespace Tests.Till
{
	// The table map's jobs (24-31, notes/jobs.md): its editor as the configuration opens it and its operating mode as
	// the till opens it, from the map's own handlers.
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

		private static void Press(Form form, string handler, params Action<Form>[] answers)
		{
			using (Dialogs.Answer(answers))
				Till.Call(form, handler, null, null);
			Application.DoEvents();
		}

		// 31. The editor places a table, chair, wall, other and arrow, renumbers the table and comments it, deletes the
		// chair, makes a sub-map and saves: the Info file and SACOMUNES_BRAVIRO hold the map, which the operating mode
		// reads back.
		[Fact]
		public void TheEditorPlacesTheMapAndSavesIt()
		{
			using (DbConnection db = Station("map_editor"))
			{
				TableMapForm editor = Map(null, null, true);
				foreach (string add in new[] { "AddTableButton_Click", "AddChairButton_Click", "AddBlockButton_Click", "AddOtherButton_Click", "AddArrowButton_Click" })
					Press(editor, add);
				Assert.Equal(8, Forms.Field<Control>(editor, "braviroRest_Main1").Controls.Count);
				TableButton table = TableMapForm.TableSlots[1];
				pos::Evsalio.DraggableLabel.SelectedItems.Add(table);
				Press(editor, "ChangeNumberButton_Click", Dialogs.Text("7"));
				Press(editor, "AddCommentButton_Click", Dialogs.Text("Ventana"));
				Assert.Equal(7, table.TableNumber);
				Assert.Equal("Ventana", table.ExtraField2.Value);
				Press(editor, "SaveButton_Click");
				Assert.False(editor.Visible, AppHelpers.PendingMessage);
				string text = File.ReadAllText(pos::FenviNia.RecordFileBase.GetFilePath("BraviroRest"));
				Assert.Contains("Ventana", text);
				Assert.Equal(text, (string)AppHelpers.GetFirstRow(db, "SELECT FileText FROM SACOMUNES_BRAVIRO WHERE FileName = 'BraviroRest'")["FileText"]);
			}
		}

		// 24. The till opens on the map; a free table is opened from it and the till goes on with that table's order.
		[Fact]
		public void OpensATableFromTheMap()
		{
			using (DbConnection db = Station("map_open"))
			using (SalesScreen till = Open(db, map => Till.Call(TableMapForm.TableSlots[2], "mesa_Click", null, null)))
			{
				Assert.Equal(2, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").TableId);
			}
		}

		// 27. A table with an order sent to the kitchen is voided from the map: the cancelled ticket is logged
		// (CancelledFactLog) and the order's rows are deleted.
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

		// 25. Two tables with orders: one is joined to the other, whose order is then swapped onto a free table, and an
		// item is moved from it back to the joined table's order.
		[Fact]
		public void JoinsSwapsAndMovesItemsBetweenTables()
		{
			using (DbConnection db = Station("map_join"))
			using (SalesScreen till = Open(db, map => Click(1)))
			{
				string states = "";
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
					map.Close();
				});
				Assert.Equal("ORD_RECYCLE ORD_SLAVE 3 ORD_OPENABLE", states);
				Assert.Equal(2, (int)AppHelpers.GetFirstRow(db, "SELECT COUNT(*) AS n FROM SAITEMFAC WHERE TipoFac = 'E' AND BraviroMesa = 'Mesa 3'")["n"]);
			}
		}

		// 26. The pre-bill of a table (ViewTableButton, its diner in BillItemsForm, btnPreCuenta) is printed on the
		// fiscal printer, as the station's setting asks.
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
				// The printing runs on a thread of its own (InvoicePrinter).
				for (int i = 0; i < 100 && pos::Documents.InvoicePrinter.isPrinting; i++)
					System.Threading.Thread.Sleep(100);
				Assert.True(shown, AppHelpers.PendingMessage);
				string journal = Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR");
				Assert.Contains("Sopa", File.ReadAllText(Directory.GetFiles(journal, "*.txt")[0]));
			}
		}

		// 29. The waiter of a table is changed (SellerPickerForm).
		[Fact]
		public void ChangesTheWaiter()
		{
			using (DbConnection db = Station("map_waiter"))
			using (SalesScreen till = Open(db, map => Click(1)))
			{
				string waiter = "";
				Order(till, "SOPA", map =>
				{
					Till.Call(map, "ChangeWaiterButton_Click", Forms.Field<object>(map, "ChangeWaiterButton"), null);
					Within(() => Click(1), picker => Forms.Field<ListBox>(picker, "listSaloneros").SelectedIndex = 1);
					waiter = TableMapForm.TableSlots[1].Remarks;
					map.Close();
				});
				Assert.Equal("02", waiter);
			}
		}

		// 30. The map hands back to the till: a quick bill opens a sale of no table, and an expense voucher is saved.
		[Fact]
		public void HandsBackToTheTill()
		{
			using (DbConnection db = Station("map_back"))
			using (SalesScreen till = Open(db, map =>
			{
				Within(() => Till.Call(map, "ExpenseButton_Click", null, null), Dialogs.Text("Compra de hielo"), Dialogs.Text("12.5"));
				Till.Call(map, "QuickBillButton_Click", null, null);
			}))
			{
				Assert.Equal(-1, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").TableId);
				Assert.Equal(12.5m, (decimal)AppHelpers.GetFirstRow(db, "SELECT Value FROM SAEGRESOS_BRAVIRO WHERE Descrip = 'Compra de hielo'")["Value"]);
			}
		}
	}
}
