extern alias pos;
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using pos::Norletia;
using Xunit;
using AppHelpers = pos::FenviNia.AppHelpers;
using InvoicePrinter = pos::Documents.InvoicePrinter;
using ProductTile = pos::Braviro.ProductTile;
using SalesScreen = pos::Braviro.SalesScreen;

namespace Tests.Till
{
	// The till (Braviro.SalesScreen) behind its licence checks, on a station set up as the launcher's configuration
	// leaves it: Panamá, the TFHKA (PA) fiscal printer, station CAJA1, the till's mode, and a host database with two
	// salesmen (Ana, code ANA, PIN 1234, may configure), a category of dishes, products with their tax and a customer.
	internal static class Till
	{
		internal const int Standard = 0, Tables = 1, FastFood = 2;

		internal static DbConnection Station(string catalog, int mode)
		{
			Tests.Pos.Station.New();
			Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Info"));
			Directory.CreateDirectory("Info");
			// The map's pictures, beside the program as the build puts them beside Braviro.exe (ImageCache.LoadImages).
			string images = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Images");
			Directory.CreateDirectory(images);
			foreach (string image in Directory.GetFiles("Images"))
				File.Copy(image, Path.Combine(images, Path.GetFileName(image)), true);
			// A fresh station has no button layout an earlier station's till saved as it closed, nor the orders of its tables.
			File.Delete(Path.Combine("Info", "BraviroButton.info"));
			pos::Braviro.TableOrder.Orders.Clear();
			// Nor a close request of the customer's display left by an earlier till's exit.
			pos::Braviro.CustomerDisplayForm.closeRequested = false;
			MainForm.WriteConfigPair(MainForm.PrinterNameKey, "TFHKA (PA) 2.0");
			MainForm.WriteConfigPair(MainForm.PrinterPortKey, "COM3");
			MainForm.WriteConfigPair("configCountry", "Panamá");
			MainForm.WriteConfigPair("configMode", mode.ToString());
			MainForm.WriteConfigPair("useEsta", "CAJA1");
			MainForm.WriteConfigPair("useVend", "01");
			MainForm.WriteConfigPair("useClie", "CONTADO");
			MainForm.WriteConfigPair("maxMesas", "10");
			MainForm.WriteConfigPair("maxPedidos", "10");
			DbConnection db = Tests.Pos.Station.Database(catalog);
			foreach (string sql in new[] {
				"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('01', 'Ana', 1)",
				"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('02', 'Luis', 1)",
				"INSERT INTO SAESTA (CodEsta, Descrip) VALUES ('CAJA1', 'Caja')",
				"INSERT INTO SADEPO (CodUbic, Descrip) VALUES ('01', 'Principal')",
				"INSERT INTO SACLIE (FechaUV, CodClie, Descrip, ID3, Activo, TipoCli) VALUES (GETDATE(), 'CONTADO', 'Contado', '000', 1, 0)",
				"INSERT INTO SATARJ (CodTarj, Descrip, Activo) VALUES ('VISA', 'Visa', 1)",
				"INSERT INTO SATAXES (CodTaxs, Descrip, MtoTax, TipoIVA) VALUES ('ITBMS', 'ITBMS', 7, 1)",
				"INSERT INTO SAINSTA (CodInst, Descrip, InsPadre, TipoIns) VALUES (1, 'Platos', 0, 0)",
				"INSERT INTO SAPROD (CodProd, Descrip, Activo, CodInst, Precio1, Precio2, Precio3, Unidad) VALUES ('SOPA', 'Sopa', 1, 1, 5, 4.5, 5, 'UND')",
				"INSERT INTO SAPROD (CodProd, Descrip, Activo, CodInst, Precio1, Precio2, Precio3, Unidad) VALUES ('PAPAS', 'Papas Fritas', 1, 1, 2.5, 2.5, 2.5, 'UND')",
				"INSERT INTO SATAXPRD (CodProd, CodTaxs, Monto) VALUES ('SOPA', 'ITBMS', 7)",
				"INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('SOPA', '01', 40)",
				"INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('PAPAS', '01', 40)",
			})
				Assert.True(AppHelpers.ExecuteCommand(db, null, sql, false) && AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
			Tests.Pos.Station.User(db, ":ConfigApp:PermCanConfig:");
			// Behind the licence checks: what the data layer's licence machinery hands on (the station's machine code and
			// the database's code) and the station's record as ValidateLicense's success path leaves it.
			AppHelpers.PrimaryCode = "SFX0A1B2C3D4E5F";
			AppHelpers.SecondaryCode = catalog;
			MainForm.SetConfigFlag(catalog);
			MainForm.ActivateLicense(AppHelpers.PrimaryCode);
			return db;
		}

		// The till as the launcher's LANZAR opens it, going on behind OpenDatabaseConnection with the station's connection.
		internal static SalesScreen Open(DbConnection db, params Action<Form>[] answers)
		{
			SalesScreen till;
			Tests.Pos.Station.Collect();
			using (Tests.Pos.Dialogs.Answer(answers))
			{
				till = new SalesScreen(db);
				till.Show();
				Application.DoEvents();
			}
			// As the cashier waits for the till's products (the status bar's "En línea") and its customers: they load on
			// threads of their own (ProductCatalog; ShowProductSearch's PollAsyncLoad, while which the customer buttons refuse),
			// which a press on the till would otherwise race.
			pos::Documents.ReferenceData data = Forms.Field<pos::Documents.ReferenceData>(till, "ClientSource");
			for (DateTime end = DateTime.Now.AddSeconds(60); (data.Company != null && !data.Company.Items.LoadComplete || data.ActiveWorkflow.IsPaused) && DateTime.Now < end; System.Threading.Thread.Sleep(50))
				Application.DoEvents();
			return till;
		}

		// A press on one of the till's buttons (its key, as the till registers it), with the answers to the dialogs it opens.
		internal static void Press(SalesScreen till, string key, params Action<Form>[] answers)
		{
			ProductTile tile = (ProductTile)Call(till, "FindButton", key);
			Assert.True(tile != null, key);
			using (Tests.Pos.Dialogs.Answer(answers))
			{
				tile.RaiseClick();
				Application.DoEvents();
			}
			Settle();
		}

		// Waits for the invoice printer's thread to end (it writes the document's queued SQL, then lets messages show
		// again): messages stay deferred, as the tests read them.
		internal static void Settle()
		{
			for (DateTime end = DateTime.Now.AddSeconds(30); InvoicePrinter.isPrinting && DateTime.Now < end; System.Threading.Thread.Sleep(50))
				Application.DoEvents();
			AppHelpers.DeferMessages = true;
		}

		// The till's order lines as its grid shows them: description, quantity, price, discount, amount.
		internal static string[] Lines(SalesScreen till)
		{
			return Forms.Field<DataGridView>(till, "ItemsGrid").Rows.Cast<DataGridViewRow>().Select(row => string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Skip(1).Take(5).Select(cell => Convert.ToString(cell.Value)))).ToArray();
		}

		// A row of the station's database, read on a connection of its own (the till closes and reopens its own).
		internal static System.Data.DataRow Row(string sql)
		{
			using (DbConnection db = AppHelpers.GetSqlConnection())
				return AppHelpers.GetFirstRow(db, sql);
		}

		// The text of the PDF the stand-in printer wrote since the given time that shows the given text ("" if none comes).
		internal static string Printed(DateTime since, string text)
		{
			string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			for (int i = 0; i < 100; i++, System.Threading.Thread.Sleep(200))
				foreach (string pdf in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0])
					if (File.GetLastWriteTimeUtc(pdf) >= since)
						using (System.Diagnostics.Process pdftotext = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
						{
							string printed = pdftotext.StandardOutput.ReadToEnd();
							if (printed.Contains(text))
								return printed;
						}
			return "";
		}

		internal static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}
	}
}
