/*
 * Keeps per-station cash drawer sessions in the table SACIERRESDECAJA_BRAVIRO. OpenDrawer inserts
 * a row in state OPEN with the opening fund, setting both timestamps to the current time.
 * CloseDrawer later writes the totals, the closing time and state CLOSED onto the station's open
 * row. Three readers take the station from the useEsta setting, while GetOpenCashierWithDate and
 * CloseDrawer's update use the station passed in. All statements are built as SQL text, with
 * string values passed through QuoteSql.
 */
namespace Cynero
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.IO;

	static class CashDrawerData
	{
		internal const string TableName = "SACIERRESDECAJA_BRAVIRO"; internal const string StateOpen = "OPEN"; internal const string StateClosed = "CLOSED";
		 /// <summary>
		 /// Builds one decimal(28, 4) column defaulting to 0 for each name in ColumnNames. Each
		 /// column ends in ", ", so the list joins straight onto State. When CREATE fails, as it
		 /// does for an existing table, the later columns are added one at a time with ALTER TABLE,
		 /// each tried regardless of the others' results.
		 /// </summary>
		 internal static void CreateTable(DbConnection connection) {
			string text = "";
			foreach( string column in ColumnNames) {
				text = text + column + " decimal(28, 4) NOT NULL DEFAULT 0, ";
			}
			if(!FenviNia.AppHelpers.TryExecute(connection, "CREATE TABLE dbo.SACIERRESDECAJA_BRAVIRO (Number INT IDENTITY(1, 1) PRIMARY KEY, CodeMesero varchar(10), CodeEsta varchar(10), FechaApertura datetime, FechaCierre datetime, " +
					text + "State varchar(10), CantMesas INT)")) {
				FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD CantMesas INT;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotCredito decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotDebito decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotCheque decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotFondo decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotAbonoE decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotAbonoT decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotAbonoC decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotTurnoAbono decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotTurnoContado decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotTurnoCredito decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotUsedAbono decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotNumUsedAbono decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotNumCortesia decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotNumEgresos decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotIngreso decimal(28, 4) NOT NULL DEFAULT 0;");
                FenviNia.AppHelpers.TryExecute( connection, "ALTER TABLE dbo.SACIERRESDECAJA_BRAVIRO ADD TotAbonoTotal decimal(28, 4) NOT NULL DEFAULT 0;");
			}
		} 
		/// <summary>
		/// Returns FechaCierre of the station's newest row by Number, open or closed. It uses style
		/// 120 (yyyy-mm-dd hh:mi:ss) with the dashes removed, giving yyyymmdd hh:mi:ss. With no row
		/// it returns a fixed fallback stamp in the same form. Because OpenDrawer sets FechaCierre
		/// at opening, an open newest row yields its opening time.
		/// </summary>
		internal static string GetLastCloseDate(DbConnection connection) {
			string text = Norletia.MainForm.ReadConfigValue("useEsta");
			DataRow dataRow = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT TOP 1 convert(varchar(19), FechaCierre, 120) AS StrDate FROM SACIERRESDECAJA_BRAVIRO s  WITH (NOLOCK) WHERE CodeEsta=" +
				FenviNia.AppHelpers.QuoteSql(text) + " ORDER BY Number DESC");
			if(dataRow == null) {
				return "20000101 00:00:00.000";
			}
			return ((string)dataRow["StrDate"]).Replace("-", "");
		}
		/// <summary>
		/// Runs the same query and conversion as GetLastCloseDate.
		/// </summary>
		internal static string GetLastCloseStamp(DbConnection connection) {
			string text = Norletia.MainForm.ReadConfigValue("useEsta");
			DataRow dataRow = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT TOP 1 convert(varchar(19), FechaCierre, 120) AS StrDate FROM SACIERRESDECAJA_BRAVIRO s  WITH (NOLOCK) WHERE CodeEsta=" +
				FenviNia.AppHelpers.QuoteSql(text) + " ORDER BY Number DESC");
			if(dataRow == null) {
				return "20000101 00:00:00.000";
			}
			return ((string)dataRow["StrDate"]).Replace("-", "");
		}
		/// <summary>
		/// Returns the fund of the station's newest OPEN row, or 0 when the station has no open
		/// row.
		/// </summary>
		internal static decimal GetOpeningFund(DbConnection connection) {
			string text = Norletia.MainForm.ReadConfigValue("useEsta");
			DataRow dataRow = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT TOP 1 TotFondo FROM SACIERRESDECAJA_BRAVIRO s  WITH (NOLOCK) WHERE CodeEsta=" +
				FenviNia.AppHelpers.QuoteSql(text) + " AND State=" + FenviNia.AppHelpers.QuoteSql("OPEN") + " ORDER BY Number DESC");
			if(dataRow == null) {
				return 0m;
			}
			return (decimal)dataRow["TotFondo"];
		}
		/// <summary>
		/// Does the same lookup as GetOpenCashierWithDate and discards the opening time.
		/// </summary>
		internal static string GetOpenCashier(DbConnection connection, string station) {
			DateTime dateTime = DateTime.MinValue;
			return CashDrawerData.GetOpenCashierWithDate(connection, station, out dateTime);
		}
		/// <summary>
		/// Returns the cashier code and opening time of an OPEN row for the given station. With
		/// none, it returns an empty string and DateTime.MinValue.
		/// </summary>
		internal static string GetOpenCashierWithDate(DbConnection connection, string station, out DateTime openedAt) {
			DataRow dataRow = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT TOP 1 * FROM SACIERRESDECAJA_BRAVIRO s  WITH (NOLOCK) WHERE CodeEsta=" + 
				FenviNia.AppHelpers.QuoteSql(station) + " AND State=" + FenviNia.AppHelpers.QuoteSql("OPEN"));
			if(dataRow == null) {
				openedAt = DateTime.MinValue;
				return "";
			}
			openedAt = (DateTime)dataRow["FechaApertura"];
			return dataRow["CodeMesero"].ToString();
		}
		/// <summary>
		/// Both dates start as the current server time; closing overwrites FechaCierre.
		/// </summary>
		internal static void OpenDrawer(DbConnection connection, string cashier, string station, decimal fund) {
			FenviNia.AppHelpers.ExecuteQuery(connection, string.Concat( new string[] { "INSERT INTO SACIERRESDECAJA_BRAVIRO (CodeMesero, CodeEsta, FechaApertura, FechaCierre, State, TotFondo) VALUES (", 
				FenviNia.AppHelpers.QuoteSql(cashier), ", ", FenviNia.AppHelpers.QuoteSql(station), ", GETDATE(), GETDATE(), ", FenviNia.AppHelpers.QuoteSql("OPEN"), ", ", fund.ToString(), ")" } ));
		}
		/// <summary>
		/// Closes every OPEN row of the station. With a totals map, each key becomes a column
		/// assignment, so keys must be column names. {TotGaveta: 150, TotCorte: 20} gives
		/// "TotGaveta=150, TotCorte=20, ".
		/// </summary>
		internal static void CloseDrawer(DbConnection connection, string station, Dictionary<string, decimal> totals) {
            string text = "";
			if (totals != null) {
                foreach (string text2 in totals.Keys) {
                    text = text + text2 + "=" + totals[text2].ToString() + ", ";
                }
            }
			else {
				// Without totals, it queries tips, the shift total and counts of type A and B
				// documents for the useEsta station since GetLastCloseDate. When the open row is
				// the station's newest, that means since the drawer was opened.
				string text3 = Norletia.MainForm.ReadConfigValue("useEsta");
				string text4 = CashDrawerData.GetLastCloseDate(connection);
				decimal num = (decimal)FenviNia.AppHelpers.GetFirstRow( connection, FenviNia.SqlQueries.MtoTotalSum(text3, text4))[0];
				decimal num2 = (decimal)FenviNia.AppHelpers.GetFirstRow( connection, FenviNia.SqlQueries.CancelTipsTotal(text3, text4))[0];
				int num3 = (int)FenviNia.AppHelpers.GetFirstRow( connection, FenviNia.SqlQueries.CountByTypeRange("A", text3, text4))[0];
				int num4 = (int)FenviNia.AppHelpers.GetFirstRow( connection, FenviNia.SqlQueries.CountByTypeRange("B", text3, text4))[0];
				text = string.Concat( new string[] { "TotPropinas =", num2.ToString(), ", TotTurno=", num.ToString(), ", TotFacturas=", num3.ToString(), ", TotNotasCred=", num4.ToString(), ", " } );
			}
			// In table mode, CantMesas counts the table markers in the rest info file. It stays 0
			// outside table mode or when the file is missing.
			int num5 = 0;
			if (Norletia.MainForm.IsTableMode()) {
				string text5 = "Info\\BraviroRest.info";
				if (File.Exists(text5)) {
					num5 = FenviNia.AppHelpers.CountOccurrences(File.ReadAllText(text5), "***REST_TABLE**");
				}
			}
			// The collected assignments, each ending in ", ", sit between FechaCierre and State =
			// 'CLOSED' in the SET list.
			FenviNia.AppHelpers.ExecuteQuery(connection, string.Concat( new string[] { "UPDATE SACIERRESDECAJA_BRAVIRO SET CantMesas = ", num5.ToString(), ",  FechaCierre = GETDATE(), ", text, "State = 'CLOSED' WHERE CodeEsta = ", FenviNia.AppHelpers.QuoteSql(station), " AND  State = ", FenviNia.AppHelpers.QuoteSql("OPEN") } ));
		}
		/// <summary>
		/// Holds the columns CreateTable creates. As a static field initializer, it is set before
		/// CreateTable can read it.
		/// </summary>
		internal static List<string> ColumnNames = new List<string>(new string[]{ "NumCent1", "NumCent5", "NumCent10", "NumCent25", "NumCent50", "NumCent100", "NumBillete1", "NumBillete5", "NumBillete10", "NumBillete20", "NumBillete50", "NumBillete100",
			"TotEfectivo",
			"TotClave", "TotVisaMstr",
			"TotValEgreso", "TotPropinas", "TotGaveta", "TotTurno", "DifGavetaTurno", "TotCorte",  "TotFacturas", "TotNotasCred", "TotCredito", "TotDebito", "TotCheque", "TotFondo", "TotAbonoE", "TotAbonoT", "TotAbonoC", "TotTurnoAbono", "TotTurnoContado",   "TotTurnoCredito","TotUsedAbono", "TotIngreso",  "TotAbonoTotal", "TotNumUsedAbono", "TotNumCortesia", "TotNumEgresos"});
	} 

	
}
