extern alias pos;
using System;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using Dialogs = Tests.Pos.Dialogs;
using SalesScreen = pos::Braviro.SalesScreen;

namespace Tests.Till
{
	// The till's remaining ways to add dishes and the bill split by diner.
	public class DishTests : IDisposable
	{
		private readonly System.Collections.Generic.List<Form> maps = new System.Collections.Generic.List<Form>();

		// The editors' Info files the till exported from this test's database are removed, so no other test's till reads
		// them; the table maps the till opened, closed but not disposed, are disposed so their refresh timers stop.
		public void Dispose()
		{
			foreach (string file in new[] { "BraviroAdic", "BraviroCombos", "BraviroPromo", "BraviroDesc" })
				System.IO.File.Delete(pos::FenviNia.RecordFileBase.GetFilePath(file));
			maps.ForEach(map => map.Dispose());
		}

		private static void Host(DbConnection db, params string[] sqls)
		{
			foreach (string sql in sqls)
				Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false) && AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
		}

		// An entry of a launcher editor's store as the editor leaves it (AddEntry, its products ticked, GUARDAR): kept in
		// SACOMUNES_BRAVIRO, the station's Info file removed so the till reads it from there.
		private static void Entry(pos::Braviro.BraviroObject store, string file, string entry, string[] settings, params string[] products)
		{
			store.SaveSelection(entry);
			for (int i = 0; i < settings.Length; i += 2)
				store.Add(settings[i], entry, settings[i + 1]);
			foreach (string product in products)
				store.FindValidItem(entry).Value += "ITEM::" + product + ";CODE;;";
			store.Handler.SaveDownloadInfo();
			System.IO.File.Delete(pos::FenviNia.RecordFileBase.GetFilePath(file));
		}

		// Fries sold by the fraction (ExDecimal, with the station's balanDecs) take the quantity the cashier's price buys
		// (UnitsSelectionForm: 1.25 of 2.50 is 0.5); a dish with serial numbers (DEsSeri) takes those of the host's SASERI
		// that are in the station's depot, one unit each, and refuses one that is not.
		[Fact]
		public void DishesAreAddedByUnitsAndBySerialNumbers()
		{
			using (DbConnection db = Till.Station("till_dish_units", Till.Standard))
			{
				pos::Norletia.MainForm.WriteConfigPair("balanDecs", "X");
				pos::Norletia.MainForm.WriteConfigPair("useUbic", "01");
				Host(db, "UPDATE SAPROD SET ExDecimal = 1 WHERE CodProd = 'PAPAS'", "UPDATE SAPROD SET DEsSeri = 1 WHERE CodProd = 'SOPA'",
					"INSERT INTO SASERI (CodProd, NroSerial, CodUbic) VALUES ('SOPA', 'S1', '01')", "INSERT INTO SASERI (CodProd, NroSerial, CodUbic) VALUES ('SOPA', 'S2', '01')");
				using (SalesScreen till = OrderTests.Standard(db))
				{
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::PAPAS", units =>
					{
						Forms.Field<TextBox>(units, "txtPrice").Text = "1.25";
						Till.Call(units, "btnOK_Click", null, null);
					});
					Till.Press(till, "PROD::SOPA", serials =>
					{
						foreach (string serial in new[] { "S1", "S9", "S2" })
						{
							Forms.Field<TextBox>(serials, "txtInput").Text = serial;
							Till.Call(serials, "eco_OnOK", null, null);
						}
						Till.Call(serials, "eco_OnCancel", null, null);
					});
					Assert.Equal("Serial S9 no disponible", AppHelpers.PendingMessage);
					Assert.Equal(new[] { "PAPAS\nPapas Fritas [UND] | 0.5000 | 2.50 | 0 | 1.25", "SOPA\nSopa [UND] | 2 | 5.00 | 0 | 10.00" }, Till.Lines(till));
				}
			}
		}

		// A dish made of parts (DEsComp, the host's SAPART): a part the catalogue does not hold is passed over, and the parts
		// after it still make up the dish.
		[Fact]
		public void ADishMadeOfPartsKeepsThePartsAfterOneTheCatalogueLacks()
		{
			using (DbConnection db = Till.Station("till_dish_parts", Till.Standard))
			{
				Host(db, "UPDATE SAPROD SET DEsComp = 1 WHERE CodProd = 'SOPA'", "INSERT INTO SAPART (CodProd, CodAlte, Cantidad) VALUES ('SOPA', 'AGOTADO', 1)",
					"INSERT INTO SAPART (CodProd, CodAlte, Cantidad) VALUES ('SOPA', 'PAPAS', 2)");
				using (SalesScreen till = OrderTests.Standard(db))
				{
					pos::Documents.InvoiceLine soup = Forms.Field<pos::Documents.ReferenceData>(till, "ClientSource").Company.Items.GetProduct("SOPA", false);
					Assert.Equal(new[] { "PAPAS 2" }, soup.Bindings.Select(part => part.Product.ProductCode + " " + part.Quantity.ToString("0.##")));
				}
			}
		}

		// A weighed dish (EsPesa): the fries take the weight of the scale the till opened (its settings: the stand-in scale
		// on /dev/ttyUSB0, stubs/Scale) as their quantity.
		[Fact]
		public void AWeighedDishTakesTheScalesWeight()
		{
			System.IO.File.WriteAllText("/tmp/serial-stand-in/weight.txt", "0.750");
			using (DbConnection db = Till.Station("serial_weighed_dish", Till.Standard))
			{
				foreach (string[] setting in new[] { new[] { "balanCom", "/dev/ttyUSB0" }, new[] { "balanConfigActivationByte", "5" }, new[] { "balanConfigFirstByte", "2" }, new[] { "balanConfigLastByte", "3" }, new[] { "balanConfigBytesLen", "6" }, new[] { "balanConfigBytesLenDecimals", "3" } })
					pos::Norletia.MainForm.WriteConfigPair(setting[0], setting[1]);
				Host(db, "UPDATE SAPROD SET EsPesa = 1 WHERE CodProd = 'PAPAS'");
				using (SalesScreen till = OrderTests.Standard(db))
				{
					// Till.Open shows the till again after its modal run, whose close (HandleFormClosed) closed the scale's port: it
					// opens again as the till's InitializeScreen opens it.
					Assert.True(pos::Braviro.WeightSelectForm.OpenPort());
					Till.Press(till, "FOLDER::1");
					string weight = null;
					Till.Press(till, "PROD::PAPAS", Dialogs.Weight(shown => weight = shown));
					// As the till's exit (HandleFormClosed) does.
					pos::Braviro.WeightSelectForm.ClosePort();
					Assert.Equal("0.75", weight);
					Assert.Equal(new[] { "PAPAS\nPapas Fritas [UND] | 0.75 | 2.50 | 0 | 1.88" }, Till.Lines(till));
				}
			}
		}

		// The line's options (ShowLineOptions): the soup offers its side dish (the group Guarniciones, one of its products)
		// and then its combo (Menu, a drink of its products): each choice is a line of the soup's, included in its price.
		[Fact]
		public void ADishTakesItsSideDishAndItsCombo()
		{
			using (DbConnection db = Till.Station("till_dish_options", Till.Standard))
			{
				pos::Norletia.MainForm.EnsureDatabaseSchema(db);
				var sides = new pos::Braviro.AdicGroupObject();
				sides.Add("ADICITEMOBJ", "VALUE", "ITEM::PAPAS", "Guarniciones", "Papas Fritas");
				Entry(sides, "BraviroAdic", "Guarniciones", new[] { "CONTORNO", "Contorno", "MAXITEMS", "1" }, "SOPA");
				Entry(new pos::Braviro.ComboDetails(), "BraviroCombos", "Menu**,**Bebida", new[] { "CONTORNO", "", "MAXITEMS", "1" }, "PAPAS");
				Entry(new pos::Braviro.ComboMembers(), "BraviroCombos", "Menu**,**Bebida", new string[0], "SOPA");
				using (SalesScreen till = OrderTests.Standard(db))
				{
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::SOPA");
					Till.Press(till, "PROD::PAPAS");
					Till.Press(till, "PROD::PAPAS");
					pos::Documents.OrderDocument sale = Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale");
					Assert.Equal(new[] { "Contorno", "COMBO::Menu**,**Bebida" }, sale.Lines[0].ChildLines.Select(line => line.GroupKey));
					Assert.Equal("PAPAS\nPapas Fritas [UND] | 1 | 0 | 0 | 0", Till.Lines(till)[2]);
					Assert.Equal("5.35", Forms.Field<Control>(till, "TotalBox").Text);
				}
			}
		}

		// Promotions: the promotion Almuerzo (the soup and the fries at 20% off, PROMO) adds both dishes at its price; the
		// fries' discount, two for one (quantity 1, promotion 2), doubles the fries and halves their price. A line of the
		// promotion taken out by the till itself (as a redeemed reward is, RemoveItem) takes the promotion's other line along.
		[Fact]
		public void PromotionsAndDiscountsSetTheDishesPrices()
		{
			using (DbConnection db = Till.Station("till_dish_promo", Till.Standard))
			{
				pos::Norletia.MainForm.EnsureDatabaseSchema(db);
				string[] today = { "DAYS", DateTime.Today.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture), "HOUR_START", "0000", "HOUR_END", "2359", "WEEKDAYS", "0;1;2;3;4;5;6;", "PRICE", "0" };
				Entry(new pos::Braviro.PromoObject(), "BraviroPromo", "Almuerzo", today.Concat(new[] { "PERCENT", "20", "CANTIDAD", "0", "PROMOCION", "0" }).ToArray(), "SOPA", "PAPAS");
				Entry(new pos::Braviro.DiscountObject(), "BraviroDesc", "DosPorUno", today.Concat(new[] { "PERCENT", "0", "CANTIDAD", "1", "PROMOCION", "2" }).ToArray(), "PAPAS");
				using (SalesScreen till = OrderTests.Standard(db))
				{
					Till.Press(till, "OpenPromo::0");
					Till.Press(till, "PROMO::Almuerzo");
					Till.Press(till, "FOLDER::1");
					Till.Press(till, "PROD::PAPAS");
					Assert.Equal(new[] { "SOPA\nSopa [UND]\nAlmuerzo | 1 | 5.00 | 20.0 | 4.00", "PAPAS\nPapas Fritas [UND]\nAlmuerzo | 1 | 2.50 | 20.0 | 2.00", "PAPAS\nPapas Fritas [UND] | 2 | 2.50 | 50.0 | 2.50" }, Till.Lines(till));
					Assert.Equal("8.78", Forms.Field<Control>(till, "TotalBox").Text);
					Till.Call(till, "RemoveItem", Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").Lines[0]);
					Assert.Equal(new[] { "PAPAS\nPapas Fritas [UND] | 2 | 2.50 | 50.0 | 2.50" }, Till.Lines(till));
				}
			}
		}

		// Table 1's bill is split by diner: the order's one diner takes the soup and the fries, and a new diner (NUEVO
		// COMENSAL, the cell its grid selects) is given the selected fries; sent to the kitchen (COMANDAR), the table is
		// invoiced from the map (FACTURAR) by diner: the first's soup (5.35) is paid with 10 and printed alone, and the table
		// is reopened with the second diner's fries.
		[Fact]
		public void TheBillIsSplitByDiner()
		{
			using (DbConnection db = TableMapTests.Station("till_dish_diners"))
			using (SalesScreen till = TableMapTests.Open(db, map => TableMapTests.Click(1)))
			{
				Till.Call(till, "PressButtonByName", "SEAT::1");
				Till.Press(till, "FOLDER::1");
				Till.Press(till, "PROD::SOPA");
				Till.Press(till, "PROD::PAPAS");
				OrderTests.Select(till, 1);
				Till.Call(till, "OnClearClick", null, null);
				// The till is no longer shown (TableMapTests.Open), so its seat grid raises no SelectionChanged.
				Till.Call(till, "HandleSelectionChanged", null, EventArgs.Empty);
				Assert.Equal(new[] { 1, 2 }, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").Lines.Select(line => line.LineKind));
				using (Dialogs.Answer(map => { maps.Add(map); Till.Call(map, "InvoiceButton_Click", Forms.Field<object>(map, "InvoiceButton"), null); TableMapTests.Click(1); }))
					Till.Call(till, "OnPayClick", null, null);
				Till.Press(till, "FACT::1");
				Assert.Equal(1, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").SeatIndex);
				foreach (string key in new[] { "Payment0", "NumericBase1", "NumericBase0" })
					Till.Press(till, key);
				string change = null;
				Till.Press(till, "NumericBaseDollar", summary => { change = summary.Controls["txtChange"].Text; summary.Close(); });
				Assert.Equal("4.65", change);
				string journal = System.IO.File.ReadAllText(System.IO.Path.Combine(Environment.GetEnvironmentVariable("FISCAL_JOURNAL_DIR"), "TFHKA-PA.txt"));
				Assert.Contains("ITEM !000000050000001000SOPA Sopa [UND]", journal);
				Assert.DoesNotContain("PAPAS", journal);
				Assert.Equal("Comensal 1", (string)Till.Row("SELECT Notas3 FROM SAFACT WHERE TipoFac = 'A'")[0]);
				Assert.Equal(1, Forms.Field<pos::Documents.OrderDocument>(till, "CurrentSale").TableId);
				Assert.Equal(new[] { "PAPAS\nPapas Fritas [UND] | 1.0000 | 2.5 | 0 | 2.50" }, Till.Lines(till));
			}
		}
	}
}
