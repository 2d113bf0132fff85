extern alias pos;
using System;
using System.Data.Common;
using System.Windows.Forms;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using Dialogs = Tests.Pos.Dialogs;
using SalesScreen = pos::Braviro.SalesScreen;

namespace Tests.Till
{
	// The till's remaining ways to add dishes (job 9) and the bill split by diner (job 12, notes/jobs.md).
	public class DishTests
	{
		private static SalesScreen Standard(DbConnection db)
		{
			return Till.Open(db, Dialogs.Login("ANA", "1234"), Dialogs.Yes, Dialogs.Text("50"));
		}

		private static void Host(DbConnection db, params string[] sqls)
		{
			foreach (string sql in sqls)
				Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false) && AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
		}

		// Job 9: fries sold by the fraction (ExDecimal, with the station's balanDecs) take the quantity the cashier's price
		// buys (UnitsSelectionForm: 1.25 of 2.50 is 0.5); a dish with serial numbers (DEsSeri) takes those of the host's
		// SASERI that are in the station's depot, one unit each, and refuses one that is not.
		[Fact]
		public void DishesAreAddedByUnitsAndBySerialNumbers()
		{
			using (DbConnection db = Till.Station("till_dish_units", Till.Standard))
			{
				pos::Norletia.MainForm.WriteConfigPair("balanDecs", "X");
				pos::Norletia.MainForm.WriteConfigPair("useUbic", "01");
				Host(db, "UPDATE SAPROD SET ExDecimal = 1 WHERE CodProd = 'PAPAS'", "UPDATE SAPROD SET DEsSeri = 1 WHERE CodProd = 'SOPA'",
					"INSERT INTO SASERI (CodProd, NroSerial, CodUbic) VALUES ('SOPA', 'S1', '01')", "INSERT INTO SASERI (CodProd, NroSerial, CodUbic) VALUES ('SOPA', 'S2', '01')");
				using (SalesScreen till = Standard(db))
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
	}
}
