/*
 * Drives the data layer's statements against the SQL Server at TestDatabase.Server, covering
 * connecting, reading typed rows, DDL, duplicate keys, transactions, parameters and single T-SQL
 * constructs. The HostDatabase fixture runs once for the class: it drops the catalog from master,
 * then reconnects and seeds it. Every test then opens its own connection to that shared catalog.
 * Several tests and theory rows change the seeded rows or create tables, so their expected values
 * hold only for one pass over a freshly seeded catalog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using FenviNia;
using Xunit;

namespace Tests.SqlServer
{
	// The statements the code sends, by kind, through the installer's data layer (FenviNia.AppHelpers and SqlFactory)
	// against the SQL Server stand-in that .ci/run starts, with the types the code unboxes.
	public class SqlServerStandInTests : IClassFixture<SqlServerStandInTests.HostDatabase>
	{
		// A fresh host database for this run, with a few rows a user would have entered.
		public sealed class HostDatabase
		{
			/// <summary>
			/// Name of the catalog the fixture drops and seeds; Open connects to it.
			/// </summary>
			internal const string Catalog = "standin_tests";

			/// <summary>
			/// The seed statements run in order. The ALTERs add DirDomicilio, CarnetDescuento and
			/// BraviroSeat before the UPDATEs and queries that use them. The 'Ö' invoice dated 2000
			/// is the row the theory's DELETE removes. Of the two cash-close rows, the later one
			/// (OPEN, fund 75, given in yyyymmdd form) is what the TOP 1 … ORDER BY Number DESC
			/// query reads.
			/// </summary>
			public HostDatabase()
			{
				AppHelpers.DeferMessages = true;
				// The drop is sent over a master connection because the catalog being dropped
				// cannot be the current one. IF EXISTS lets the first run pass when there is
				// nothing to drop.
				DbConnection master = AppHelpers.OpenConnection(ConnectionString("master"));
				Assert.True(master != null, AppHelpers.LastConnectionError);
				// TryExecute reports success as a bool, so the drop is asserted directly.
				Assert.True(AppHelpers.TryExecute(master, "DROP DATABASE IF EXISTS " + Catalog));
				AppHelpers.CloseConnection(master);
				using (DbConnection c = Open())
					foreach (string sql in new[] {
						"INSERT INTO SAINSTA (CodInst, Descrip, InsPadre, TipoIns) VALUES (7, 'Bebidas', 0, 2)",
						"INSERT INTO SAPROD (CodProd, Descrip, Activo, CodInst, Precio1, Unidad) VALUES ('CAFE1', 'Café Con Leche', 1, 7, 2.5, 'TAZA')",
						"INSERT INTO SADEPO (CodUbic, Descrip) VALUES ('01', 'Principal')",
						"INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('CAFE1', '01', 4)",
						"INSERT INTO SAVEND (CodVend, Descrip, Activo) VALUES ('01', 'Ana', 1)",
						"INSERT INTO SAEMEC (CodMeca, Periodo) VALUES ('01', '202405')",
						"INSERT INTO SACLIE (FechaUV, CodClie, Descrip, ID3, Activo, TipoCli)VALUES (GETDATE(), 'CONTADO', 'Contado', '000', 1, 0)",
						"ALTER TABLE dbo.SACLIE ADD DirDomicilio varchar(480)",
						"ALTER TABLE dbo.SACLIE ADD CarnetDescuento smallint NOT NULL DEFAULT 0;",
						"UPDATE SACLIE SET FechaE = DATEADD(DAY, DATEDIFF(DAY, 0, GETDATE()), 0), Direc1 = 'Av. 1 ', Direc2 = 'Local 2' WHERE CodClie = 'CONTADO'",
						"INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, CodEsta, Signo, FechaT, FechaV, FechaE, Monto, MtoTotal) VALUES ('00000', '00000001', 'A', 'CAJA1', 1, GETDATE(), GETDATE(), GETDATE(), 10, 11.5)",
						"INSERT INTO SAFACT (CodSucu, NumeroD, TipoFac, FechaE) VALUES ('00000', '00000002', 'Ö', '2000-01-01T00:00:00')",
						"ALTER TABLE dbo.SAITEMFAC ADD BraviroSeat varchar(10)",
						"INSERT INTO SAITEMFAC (CodSucu, NumeroD, TipoFac, NroLinea, CodItem, Cantidad, EsServ, EsUnid, FechaL) VALUES ('00000', '00000001', 'A', 1, 'CAFE1', 2, 0, '1', '1899-12-30T10:11:12')",
						"UPDATE SAITEMFAC SET BraviroSeat = 3 WHERE NumeroD = '00000001'",
						"CREATE TABLE dbo.SAPRINTED_CYNERO (NroUnico varchar(10) PRIMARY KEY )",
						"CREATE TABLE dbo.SAORDENES_BRAVIRO (Pedido INT, Master INT, Estado varchar(16), CodeCliente varchar(48), Total decimal(28, 4) NOT NULL DEFAULT 0, PRIMARY KEY (Pedido))",
						"INSERT INTO SAORDENES_BRAVIRO (Pedido, Master, Estado, Total) VALUES (12, 3, 'ABIERTA', 20)",
						"CREATE TABLE dbo.SACIERRESDECAJA_BRAVIRO (Number INT IDENTITY(1, 1) PRIMARY KEY, CodeEsta varchar(10), FechaCierre datetime, TotFondo decimal(28, 4) NOT NULL DEFAULT 0, State varchar(10))",
						"INSERT INTO SACIERRESDECAJA_BRAVIRO (CodeEsta, FechaCierre, State, TotFondo) VALUES ('CAJA1', '2024-05-01T10:11:12', 'CLOSED', 50)",
						"INSERT INTO SACIERRESDECAJA_BRAVIRO (CodeEsta, FechaCierre, State, TotFondo) VALUES ('CAJA1', '20240502 08:09:10', 'OPEN', 75)",
						"CREATE TABLE dbo.SATALIA_USERS ( CodVend varchar(10) PRIMARY KEY, Code varchar(32), AltCode varchar(16), Config varchar(512), Password varchar(128), State INT DEFAULT 0 )",
						"INSERT INTO SATALIA_USERS (CodVend, Code, Config) VALUES ('01', 'X','X')",
						"CREATE TABLE SACOMUNES_BRAVIRO (FileName VARCHAR (156), ID_Update VARCHAR (36), FileText VARCHAR (MAX), PRIMARY KEY(FileName))",
					})
					{
						// ExecuteCommand returns true even when the server refuses a statement
						// (see the duplicate-key test), so a failure shows only in LastError,
						// checked next.
						Assert.True(AppHelpers.ExecuteCommand(c, null, sql, false));
						Assert.True(AppHelpers.LastError == "", AppHelpers.LastError + ": " + sql);
					}
			}
		}

		/// <summary>
		/// A null password falls back to TestDatabase.Password; only the login-failure check passes
		/// another one.
		/// </summary>
		private static string ConnectionString(string catalog, string password = null)
		{
			return "Data Source=" + TestDatabase.Server + ";Persist Security Info=true;Initial Catalog=" + catalog + ";User Id=" + TestDatabase.User + ";Password=" + (password ?? TestDatabase.Password) + ";";
		}

		/// <summary>
		/// OpenConnection returns null on failure, so the assert message carries the server's
		/// reason from LastConnectionError.
		/// </summary>
		private static DbConnection Open()
		{
			DbConnection c = AppHelpers.OpenConnection(ConnectionString(HostDatabase.Catalog));
			Assert.True(c != null, AppHelpers.LastConnectionError);
			return c;
		}

		[Fact]
		public void ConnectsAndReadsTypedRows()
		{
			// A bad password gives a null connection rather than an exception, and the server's
			// text is kept in LastConnectionError.
			Assert.Null(AppHelpers.OpenConnection(ConnectionString(HostDatabase.Catalog, "wrong")));
			Assert.Contains("Login failed", AppHelpers.LastConnectionError);
			using (DbConnection c = Open())
			{
				// The seed never writes SACORRELSIS, so this value is one the catalog holds
				// without it.
				Assert.Equal(8, (int)AppHelpers.GetFirstRow(c, "SELECT  s.ValueInt FROM SACORRELSIS s  WITH (NOLOCK) WHERE FieldName = 'LenCorrel'")["ValueInt"]);
				// Each cast checks the CLR type the column unboxes to: Signo and EsCorrel as
				// short, MtoTotal as decimal, NroUnico as int, even though the insert never gives
				// NroUnico.
				DataRow invoice = AppHelpers.GetFirstRow(c, "SELECT s.Signo, s.EsCorrel, s.Monto, s.MtoTotal, s.NumeroD, s.FechaE, s.NroUnico FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac = 'A'");
				Assert.Equal((short)1, (short)invoice["Signo"]);
				Assert.Equal((short)0, (short)invoice["EsCorrel"]);
				Assert.Equal(11.5m, (decimal)invoice["MtoTotal"]);
				Assert.Equal("00000001", (string)invoice["NumeroD"]);
				// FechaE was seeded with GETDATE(), so only its date part is compared with today.
				Assert.Equal(DateTime.Today, ((DateTime)invoice["FechaE"]).Date);
				Assert.IsType<int>(invoice["NroUnico"]);
				DataRow item = AppHelpers.GetFirstRow(c, "SELECT s.FechaL, s.EsUnid FROM SAITEMFAC s WITH (NOLOCK) WHERE s.NumeroD = '00000001'");
				// The 1899-12-30 date with a time of day comes back unchanged. EsUnid, inserted as
				// the string '1', comes back as a short.
				Assert.Equal(new DateTime(1899, 12, 30, 10, 11, 12), (DateTime)item["FechaL"]);
				Assert.Equal((short)1, (short)item["EsUnid"]);
			}
		}

		[Fact]
		public void DdlFailsOnTheSecondRunAndTheConnectionGoesOn()
		{
			// The create, duplicate create, ALTER ADD of an existing column, and SELECT naming an
			// undeclared alias s each return false without closing the connection; the INSERT
			// afterwards proves it still works.
			using (DbConnection c = Open())
			{
				string create = "CREATE TABLE dbo.SACANCELLEDITEMS_BRAVIRO (Code INT IDENTITY(1,1) PRIMARY KEY, ProdCode varchar(16), ProdDesc varchar(60), Mesa INT, Cantidad int, CodeMesero varchar(10), CodEsta varchar(10), NameMesero varchar(60), Fecha datetime)";
				Assert.True(AppHelpers.TryExecute(c, create));
				Assert.False(AppHelpers.TryExecute(c, create));
				Assert.False(AppHelpers.TryExecute(c, "ALTER TABLE dbo.SACANCELLEDITEMS_BRAVIRO ADD Mesa INT"));
				Assert.True(AppHelpers.TryExecute(c, "ALTER TABLE dbo.SACANCELLEDITEMS_BRAVIRO ALTER COLUMN ProdDesc varchar(60);"));
				Assert.False(AppHelpers.TryExecute(c, "SELECT TOP 1 s.CancelTips FROM SAFACT WITH (NOLOCK)"));
				Assert.True(AppHelpers.TryExecute(c, "INSERT INTO SACANCELLEDITEMS_BRAVIRO (ProdCode, ProdDesc, Cantidad, CodeMesero, CodEsta, NameMesero, Fecha, Mesa) VALUES ('CAFE1', 'Café', 1, '01', 'CAJA1', 'Ana', GETDATE(),4)"));
				// 'caja1' matches the stored 'CAJA1', so comparisons are case-insensitive.
				// Columns[2] being ProdDesc shows SELECT * keeps the declared column order, and
				// the identity Code starts at 1.
				DataTable rows = AppHelpers.GetDataTable(c, "SELECT * FROM dbo.SACANCELLEDITEMS_BRAVIRO WHERE CodEsta='caja1' AND Fecha >= '20000101'");
				Assert.Equal("ProdDesc", rows.Columns[2].ColumnName);
				Assert.Equal(1, (int)rows.Rows[0]["Code"]);
			}
		}

		[Fact]
		public void DuplicateInsertIsRefusedAndTheConnectionGoesOn()
		{
			// Keys compare case-insensitively: 'te1' collides with 'TE1'. The second insert still
			// returns true and only LastError holds the duplicate-key text.
			using (DbConnection c = Open())
			{
				Assert.True(AppHelpers.ExecuteCommand(c, null, "INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('TE1', '03', 0)", false));
				Assert.Equal("", AppHelpers.LastError);
				Assert.True(AppHelpers.ExecuteCommand(c, null, "INSERT INTO SAEXIS (CodProd, CodUbic, Existen) VALUES ('te1', '03', 0)", false));
				Assert.Contains("duplicate key", AppHelpers.LastError);
				// CantCom was not given on insert and ends at −2 after subtracting 2, so it
				// started at 0. Existen goes from 0 to −1.5 through the procedure's third
				// argument.
				Assert.True(AppHelpers.ExecuteCommand(c, null, "UPDATE SAEXIS set CantCom=(CantCom-2) WHERE CodProd='TE1' AND CodUbic='03'", false));
				Assert.Equal("", AppHelpers.LastError);
				Assert.True(AppHelpers.ExecuteCommand(c, null, "EXEC TR_ADM_UPDATE_EXISTENCIAS 'TE1', '03',-1.5,0,'2024-05-01'", false));
				Assert.Equal("", AppHelpers.LastError);
				DataRow stock = AppHelpers.GetFirstRow(c, "SELECT s.Existen, s.CantCom FROM SAEXIS s WITH (NOLOCK) WHERE s.CodProd = 'TE1'");
				Assert.Equal(-1.5m, (decimal)stock["Existen"]);
				Assert.Equal(-2m, (decimal)stock["CantCom"]);
			}
		}

		[Fact]
		public void CorrelativeTransactionHoldsTheRowAndCommits()
		{
			// The ROWLOCK, XLOCK read holds PrxPedido inside the transaction. The refused
			// duplicate insert leaves LastError set but does not end the transaction, so the
			// update and commit still go through.
			using (DbConnection c = Open())
			{
				string select = "SELECT * FROM SACORRELSIS s WITH (ROWLOCK, XLOCK) WHERE FieldName = 'PrxPedido'";
				DbTransaction t = c.BeginTransaction();
				int number = (int)AppHelpers.GetFirstRowInTransaction(c, t, select)["ValueInt"];
				Assert.True(AppHelpers.ExecuteCommand(c, t, "INSERT INTO SACORRELSIS (CodSucu, FieldName, ValueInt) VALUES ('00000', 'PrxPedido', 1)", false));
				Assert.NotEqual("", AppHelpers.LastError);
				Assert.True(AppHelpers.ExecuteCommand(c, t, "UPDATE SACORRELSIS SET ValueInt=" + (number + 1) + " WHERE FieldName = 'PrxPedido'", false));
				Assert.Equal("", AppHelpers.LastError);
				t.Commit();
				// Second transaction, rolled back. With number = 1, the committed value is 2, the
				// rolled-back write is 6, and the final read gives 2.
				t = c.BeginTransaction();
				Assert.True(AppHelpers.ExecuteCommand(c, t, "UPDATE SACORRELSIS SET ValueInt=" + (number + 5) + " WHERE FieldName = 'PrxPedido'", false));
				t.Rollback();
				Assert.Equal(number + 1, (int)AppHelpers.GetFirstRow(c, select)["ValueInt"]);
			}
		}

		[Fact]
		public void ParameterTextGoesAsIs()
		{
			// The value mixes a quote, CRLF, 9000 characters (longer than an 8000-character
			// varchar, which the VARCHAR(MAX) column accepts), a non-ASCII letter and the literal
			// text "@FileText". It must come back unchanged, with no quoting or parameter
			// substitution inside it.
			string text = "línea 'uno'\r\n" + new string('x', 9000) + " Ö @FileText";
			using (DbConnection c = Open())
			{
				AppHelpers.ExecuteWithParameters(c, "INSERT INTO SACOMUNES_BRAVIRO (FileName, ID_Update, FileText) VALUES ('menu.txt', '1', @FileText)", new Dictionary<string, string> { { "FileText", text } });
				// The key is read back as 'MENU.TXT' against the stored 'menu.txt', which again
				// relies on case-insensitive matching.
				Assert.Equal(text, (string)AppHelpers.GetFirstRow(c, "SELECT * FROM SACOMUNES_BRAVIRO s WITH (NOLOCK) WHERE s.FileName = 'MENU.TXT'")["FileText"]);
			}
		}

		// One statement for each T-SQL construct the code uses: a statement the code sends (setup, may be null) and a query
		// whose column must come back with the type the code unboxes and the value.
		[Theory]
		[InlineData(null, "SELECT s.CodInst, s.Descrip, s.InsPadre, s.TipoIns FROM SAINSTA s WITH (NOLOCK) ORDER BY s.InsPadre", "TipoIns", typeof(short), "2")]
		[InlineData(null, "SELECT TOP 1 convert(varchar(19), FechaCierre, 120) AS StrDate FROM SACIERRESDECAJA_BRAVIRO s WITH (NOLOCK) WHERE CodeEsta='CAJA1' ORDER BY Number DESC", "StrDate", typeof(string), "2024-05-02 08:09:10")]
		[InlineData(null, "SELECT TOP 1 * FROM SACIERRESDECAJA_BRAVIRO s WITH (NOLOCK) WHERE CodeEsta='CAJA1' AND State='OPEN'", "TotFondo", typeof(decimal), "75.0000")]
		[InlineData(null, "SELECT TOP (1) NumeroD FROM SAFACT WHERE TipoFac = 'A' ORDER BY FechaV DESC", "NumeroD", typeof(string), "00000001")]
		[InlineData(null, "SELECT s.CodUbic, (SELECT TOP 1 x.Descrip FROM SADEPO x WITH (NOLOCK) WHERE x.CodUbic = s.CodUbic) as NameUbic, s.Existen FROM SAEXIS s WITH (NOLOCK) WHERE s.CodProd = 'CAFE1'", "NameUbic", typeof(string), "Principal")]
		[InlineData(null, "SELECT ISNULL(SUM((s.MtoTotal)*s.Signo),0) AS Total FROM SAFACT s  WITH (NOLOCK) WHERE   CONVERT(date, getdate()) = CAST(s.FechaE As Date) AND s.TipoFac in ('A','B') AND s.CodEsta='CAJA1'", "Total", typeof(decimal), "11.5000")]
		[InlineData(null, "SELECT COUNT(s.Monto) FROM SAFACT s WITH (NOLOCK) WHERE (s.TipoFac = 'A' OR s.TipoFac = 'B') AND s.CodEsta='caja1' AND s.FechaE >= '20000101'", "Column1", typeof(int), "1")]
		[InlineData(null, "SELECT s.CodClie as Code, s.Descrip as Name, s.DiasCred, (s.Direc1 + s.Direc2) as Direc, s.DirDomicilio, s.CarnetDescuento, s.TipoCli FROM SACLIE s WITH (NOLOCK) WHERE s.Activo = 1 AND ISNULL(s.FechaE, 0)!=0 AND DATEDIFF(DAY, s.FechaE, GETDATE()) = 0 ", "Direc", typeof(string), "Av. 1 Local 2")]
		[InlineData(null, "SELECT s.TipoCli as Tipo, ISNULL(s.Clase,''), '00' as DV FROM SACLIE s WITH (NOLOCK) WHERE s.Activo = 1 AND s.CodClie = 'contado'", "Tipo", typeof(short), "0")]
		[InlineData(null, "SELECT s.NumeroD, DATEDIFF(DAY, CAST(s.FechaT As Date), CAST(s.FechaV As Date)) AS FechaCred FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac in ('A','B') AND (('CAJA1'='(Todas)') OR (CHARINDEX(s.CodEsta,'caja1,CAJA2') > 0 )) AND NOT (s.NroUnico IN (SELECT x.NroUnico FROM SAPRINTED_CYNERO x WITH (NOLOCK)))", "FechaCred", typeof(int), "0")]
		[InlineData(null, "SELECT TOP 15 s.CodInst as Code FROM SAPROD s WHERE s.Activo = 1 AND s.Descrip LIKE '%cafe con%' COLLATE Latin1_General_CI_AI", "Code", typeof(int), "7")]
		[InlineData("UPDATE SAEMEC SET MtoVentas=ROUND(MtoVentas+1.255,2), CntVentas=CntVentas+1 WHERE (Periodo='202405') AND (SAEMEC.CodMeca = '01')", "SELECT s.MtoVentas FROM SAEMEC s", "MtoVentas", typeof(decimal), "1.2600")]
		[InlineData("UPDATE SAORDENES_BRAVIRO SET Master= (CASE Master WHEN 3 THEN 7 ELSE 3 END) WHERE Master = 3 OR Master = 7", "SELECT * FROM SAORDENES_BRAVIRO s WITH (NOLOCK) WHERE Pedido = 12", "Master", typeof(int), "7")]
		[InlineData(null, "SELECT ('' + s.Pedido) as Numero, s.CodeCliente as CodClie FROM SAORDENES_BRAVIRO s WITH (NOLOCK) WHERE s.Estado = 'abierta'", "Numero", typeof(int), "12")]
		[InlineData("CREATE UNIQUE INDEX [ESSERVINDEX] ON [dbo].[SAITEMFAC] ([CodItem] ASC, [EsServ] ASC, [NumeroD] ASC, [TipoFac] ASC, [NroLinea] ASC, [NroLineaC] ASC)", "SELECT s.NroLinea FROM SAITEMFAC s WITH (NOLOCK) WHERE s.CodItem = 'cafe1'", "NroLinea", typeof(int), "1")]
		[InlineData("update saprod set existen=isnull((select sum(existen) from saexis WITH (NOLOCK) where saexis.codprod=saprod.codprod),0)", "SELECT s.Existen FROM dbo.SAPROD s WHERE s.CodProd = 'CAFE1'", "Existen", typeof(decimal), "4.0000")]
		[InlineData("ALTER TABLE dbo.SAORDENES_BRAVIRO ADD Nombre varchar(32), PosX INT, PosY INT, Mapa varchar(24);", "SELECT s.Pedido, s.PosX FROM SAORDENES_BRAVIRO s WHERE Pedido = 12", "PosX", typeof(int), "")]
		[InlineData("ALTER TABLE dbo.SAITEMFAC ALTER COLUMN BraviroSeat varchar(24)", "SELECT s.BraviroSeat FROM SAITEMFAC s WHERE s.NumeroD = '00000001' AND BraviroSeat != 5", "BraviroSeat", typeof(string), "3")]
		[InlineData("EXEC TR_ADM_UPDATE_EXISTENCIAS 'CAFE2', '02',2,1,'2024-05-01'", "SELECT s.CodProd, (s.Existen) as Existen, (s.ExUnidad) as ExUnidad FROM SAEXIS s WITH (NOLOCK) WHERE s.CodUbic = '02' AND s.CodProd IN ('CAFE2','X')", "ExUnidad", typeof(decimal), "2.0000")]
		[InlineData(null, "SELECT * FROM SATALIA_USERS s WITH (NOLOCK) INNER JOIN SAVEND u ON s.CodVend = u.CodVend ", "CodVend1", typeof(string), "01")]
		[InlineData("DELETE FROM SAFACT WHERE Convert(date, fechae) < Convert(date, getdate()) AND TipoFac = 'Ö'", "SELECT COUNT(*) as Count FROM SAFACT s WHERE s.TipoFac = 'Ö'", "Count", typeof(int), "0")]
		public void ConstructComesBackAsSqlServerSendsIt(string statement, string query, string column, Type type, string expected)
		{
			// Rows share the seeded catalog. For example, MtoVentas 0 + 1.255 rounds to 1.26 and
			// prints as "1.2600" at scale 4; ('' + Pedido) comes back as int 12; the unnamed COUNT
			// column is named Column1; a repeated CodVend in the join becomes CodVend1.
			using (DbConnection c = Open())
			{
				if (statement != null)
				{
					// The setup statement's success is judged by LastError as well, because
					// ExecuteCommand's return does not show a refusal.
					Assert.True(AppHelpers.ExecuteCommand(c, null, statement, false));
					Assert.Equal("", AppHelpers.LastError);
				}
				DataTable table = AppHelpers.GetDataTable(c, query);
				// The collection indexer finds a column by name, so comparing ColumnName as well
				// pins the exact name and casing the code reads.
				Assert.Equal(column, table.Columns[column].ColumnName);
				Assert.Equal(type, table.Columns[column].DataType);
				// Invariant culture keeps '.' as the decimal separator and the column's scale, as
				// in "75.0000". A NULL value such as the newly added PosX converts to "".
				Assert.Equal(expected, Convert.ToString(table.Rows[0][column], CultureInfo.InvariantCulture));
			}
		}
	}
}
