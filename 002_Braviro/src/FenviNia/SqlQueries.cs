/*
 * Builds SQL text for the sales tables and issues the next document correlative. Most members only
 * return strings for callers to run, with text values wrapped by AppHelpers.QuoteSql;
 * NextCorrelative and HasCancelTips run commands themselves. Totals over SAFACT multiply each
 * amount by Signo and take only TipoFac A and B. The static constructor fills ClientTypes and
 * DocumentCodes as parallel lists, and SelectedIndex picks which pair GetDocumentType and
 * NextCorrelative use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace FenviNia
{
    static class SqlQueries
    {
		/// <summary>
		/// Compared in NextCorrelative so that this mixed-case code gets a series prefix, as the
		/// all-uppercase codes do.
		/// </summary>
		internal const string PosInvoiceType = "FactPV";
        #region textos_sql
        /// <summary>Captura información de impuesto a productos</summary>
		internal const string TaxProductQuery = "SELECT s.CodProd as Code, s.Monto as Tax FROM SATAXPRD s WITH (NOLOCK)";
        /// <summary>Captura información de impuesto a servicios</summary>
		internal const string TaxServiceQuery = "SELECT s.CodServ as Code, s.Monto as Tax FROM SATAXSRV s WITH (NOLOCK)";
        /// <summary>Captura los agentes de venta</summary>
		internal const string SellersQuery = "SELECT s.CodVend, s.Descrip FROM SAVEND s WITH (NOLOCK) WHERE s.Activo = 1";
        #endregion
        /// <summary>
        /// Index into ClientTypes and DocumentCodes. It stays -1 until it is set, and while it is
        /// -1 GetDocumentType throws.
        /// </summary>
        internal static int SelectedIndex = -1;
        internal static List<List<string>> ClientTypes, DocumentCodes;
        internal static string GetDocumentType(string code) {
            // Maps a code to the label at the same position. With SelectedIndex 0, "FACTGOB" sits
            // at index 2 and gives "Sector Gobierno". A code that is not in the list makes IndexOf
            // return -1, and the lookup throws.
            return ClientTypes[SelectedIndex][DocumentCodes[SelectedIndex].IndexOf(code)];
        }
        /// <summary>
        /// ROWLOCK with XLOCK takes an exclusive lock on the matched row. Inside a transaction the
        /// lock holds until commit or rollback, so two callers that read the same correlative wait
        /// on each other.
        /// </summary>
        internal static string CorrelativeQuery(string fieldName, bool previous) { return "SELECT * FROM SACORRELSIS s WITH (ROWLOCK, XLOCK) WHERE FieldName = " + AppHelpers.QuoteSql(fieldName); }
        internal static string CancelTipsTotal(string station, string since) {
            return TotalByFieldRange(station, "CancelTips", since);
        }
        internal static string MtoTotalSum(string station, string since) {
            return TotalByFieldRange(station, "MtoTotal", since);
        }
        internal static string MontoSum(string station, string since) {
            return TotalByFieldRange(station, "Monto", since);
        }
        internal static string TotalByField(string station, string field) {
            // Limited to rows whose FechaE falls on the server's current date. Signo makes rows
            // with a negative sign subtract, and ISNULL returns 0 when no row matches.
            return "SELECT ISNULL(SUM((s." + field + ")*s.Signo),0) AS Total FROM SAFACT s  WITH (NOLOCK) WHERE   CONVERT(date, getdate()) = CAST(s.FechaE As Date) AND s.TipoFac in ('A','B') AND s.CodEsta=" + AppHelpers.QuoteSql(station);
        }
        internal static string TotalByFieldRange(string station, string field, string since) {
            // An empty since falls back to today only. Otherwise since is a quoted literal
            // compared with FechaE, so every row from that moment on counts, with no upper bound.
            if (since == "") return TotalByField(station, field);
            return "SELECT ISNULL(SUM((((s." + field + "))*s.Signo)),0) AS Total FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac in ('A','B') AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string CancelledTotalRange(string station, string field, string since) {
            // field is appended to Cancel to form the column name, so "E" sums CancelE. The rows
            // come from SAACXC with TipoCxC '50' rather than from SAFACT, and Signo is not
            // applied.
            return "SELECT ISNULL(SUM(Cancel" + field + "), 0) AS Total FROM SAACXC s WHERE s.TipoCxC = '50' AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string CreditTotal(string station, string since) {
            return "SELECT ISNULL(SUM(s.Monto), 0) AS Total FROM SAACXC s WHERE s.TipoCxC = '50' AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string CountByTypeRange(string invoiceType, string station, string since) {
            // COUNT of Monto counts only rows whose Monto is not NULL.
            return "SELECT COUNT(s.Monto) FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac = " + AppHelpers.QuoteSql(invoiceType) + " AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string CountRange(string station, string since) {
            return "SELECT COUNT(s.Monto) FROM SAFACT s WITH (NOLOCK) WHERE (s.TipoFac = 'A' OR s.TipoFac = 'B') AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string CancelledCount(string station, string since) {
            return "SELECT COUNT(s.CancelA) FROM SAFACT s WITH (NOLOCK) WHERE s.CancelA > 0 AND s.TipoFac = 'A' AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string CourtesyCount(string station, string since) {
            return "SELECT COUNT(s.Cortesia) FROM SAFACT s WITH (NOLOCK) WHERE s.Cortesia > 0 AND s.TipoFac = 'A' AND s.CodEsta=" + AppHelpers.QuoteSql(station) + " AND s.FechaE >= " + AppHelpers.QuoteSql(since);
        }

        internal static string TodayNetTotal(string station) {
            return NetTotalSince(station, "getdate()");
        }

        internal static string NetTotalSince(string station, string date) {
            // The net amount is Monto minus both discounts, and each row is signed by Signo.
            return DailyTotalQuery(station, "s.Monto-(s.Descto1+s.Descto2)", date);
        }
        internal static string TodayTotal(string station) {
            return TotalSince(station, "getdate()");
        }

        internal static string TotalSince(string station, string date) {
            return DailyTotalQuery(station, "s.MtoTotal", date);
        }
        internal static string DailyTotalQuery(string station, string expression, string date) {
            // date is pasted in unquoted as a SQL expression, as the Today methods do with
            // getdate(). A literal date must therefore arrive already quoted.
            return "SELECT ISNULL(SUM((" + expression + ")*s.Signo),0) AS Total FROM SAFACT s WITH (NOLOCK) WHERE CONVERT(date, " + date + ") = CAST(s.FechaE As Date) AND s.TipoFac in ('A','B') AND s.CodEsta=" + AppHelpers.QuoteSql(station);
        }

        internal static bool HasCancelTips(DbConnection connection) { return AppHelpers.TryExecute(connection, "SELECT TOP 1 s.CancelTips FROM SAFACT WITH (NOLOCK)"); }

        internal static string InvoiceListQuery(bool topOnly, bool withTips, bool withCourtesy) {
            AppHelpers.SetInvariantCulture();
            // Optional column groups are empty strings when they are not requested, so the result
            // has fewer columns rather than placeholder values. FechaCred is the number of days
            // from FechaT to FechaV.
            string top = topOnly ? "TOP 1" : "",
			esta = Norletia.MainForm.ReadConfigValue("useEsta"),
            tips = withTips ? "s.CancelTips, " : "",
            cortesiaBraviroFields = withCourtesy ? "s.Cortesia, s.BraviroDocID, s.BraviroUsaCarnet, " : "";
            // With useEsta "(Todas)" every station matches. Otherwise CHARINDEX matches any
            // CodEsta contained in the setting, so "01,02" covers stations 01 and 02. Only
            // documents dated today by FechaT and not yet in SAPRINTED_CYNERO are listed.
            return "SELECT " + top + "  s.NroUnico, s.Signo, s.FechaI, s.FechaE, s.FechaT, s.Factor, s.EsCorrel, s.TGravable, s.TExento, s.CostoPrd, s.CostoSrv, s.Contado, s.Credito, s.TotalPrd, s.TotalSrv, s.CodUbic, s.CodUsua, s.CodSucu, s.CodClie, s.Descrip, s.ID3, s.NumeroD, s.Monto,  s.TipoFac, s.Descto1, s.DesctoP, s.MtoTax, s.MtoTotal, s.CancelE, s.Cambio, s.CancelT, s.Notas1, s.Notas2, s.Notas3, s.CancelC, s.CancelA, " + cortesiaBraviroFields + tips + " s.Direc1, s.Direc2, s.Direc3, ISNULL(s.Telef,'') AS Telef, ISNULL(s.OrdenC,'') AS OrdenC, s.FechaV, DATEDIFF(DAY, CAST(s.FechaT As Date), CAST(s.FechaV As Date)) AS FechaCred,  s.CodVend, s.CodEsta, ISNULL(s.NumeroR,'') as NumeroR FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac in ('A','B') AND ((" + AppHelpers.QuoteSql(esta) + "='(Todas)') OR (CHARINDEX(s.CodEsta," + AppHelpers.QuoteSql(esta) + ") > 0 ) OR (s.CodEsta=" + AppHelpers.QuoteSql(esta) + ")) AND ((CAST(s.FechaT As Date) = CAST(GETDATE() As Date))) AND NOT (s.NroUnico IN (SELECT x.NroUnico FROM SAPRINTED_CYNERO x WITH (NOLOCK)))";
        }

        /// <summary>Query para saber el tipo y el check sobre un cliente para una factura</summary>
        internal static string ClientQuery(string clientCode) { return "SELECT s.TipoCli as Tipo, ISNULL(s.Clase,''), '00' as DV FROM SACLIE s WITH (NOLOCK) WHERE s.Activo = 1 AND s.CodClie = " + AppHelpers.QuoteSql(clientCode); }

        /// <summary>
        /// withUnits adds UnitName and PackName from SAPROD, each empty when the product row is
        /// absent. withTax adds MtoTax and PriceO, with no placeholder columns when it is off. Only
        /// rows with NroLineaC 0 are returned, in NroLinea order.
        /// </summary>
        internal static string InvoiceItemsQuery(string documentKey, bool withBraviro, bool withTax, bool withUnits, string extraFilter) {
            // documentKey is NumeroD followed by TipoFac: "00001234" and "A" give "00001234A".
            // Without withBraviro the same column names come back as empty strings, so readers see
            // one shape either way. extraFilter is appended as raw SQL inside the WHERE clause and
            // must begin with AND when not empty.
            return "SELECT s.CodSucu, s.Refere, " + (withUnits ? "ISNULL((SELECT n.unidad from SAPROD n where n.codprod = s.CodItem), '') as UnitName, ISNULL((SELECT n.UndEmpaq from SAPROD n where n.codprod = s.CodItem), '') as PackName," : "") + "  s.OTipo, s.ONumero, s.DEsSeri, s.Signo, s.CodUbic, s.FechaE, s.FechaV, s.FechaL, s.CantMayor, s.NumeroD, s.TipoFac," + (withBraviro ? " s.BraviroSeat, s.BraviroItemState, s.BraviroItemCState, s.BraviroCPrinter, s.BraviroUUID, s.BraviroComment, s.BraviroMesa, s.BraviroDocID," : " '' as BraviroDocID, '' as BraviroSeat, '' as BraviroItemState, '' as BraviroItemCState, '' as BraviroCPrinter, '' as BraviroUUID, '' as BraviroComment, '' as BraviroMesa,") + " s.ExistAnt, s.ExistAntU, s.EsUnid, s.Costo, s.NroLinea, s.CodVend, s.CodItem, s.Descrip1, s.Descrip2, s.Descrip3, s.Descrip4, s.Descrip5, s.Descrip6, s.Descrip7, s.Descrip8, s.Descrip9, s.Precio, s.Cantidad,  s.Descto,  s.TotalItem, s.EsServ, s.EsServ, s.EsExento," + (withTax ? " s.MtoTax, s.PriceO," : "") + " s.NroLineaC, s.UsaServ, s.CodMeca, s.DEsComp, s.DEsLote, s.NroUnicoL, s.NroLote FROM SAITEMFAC s WITH (NOLOCK) WHERE (s.NroLineaC = 0 ) AND (s.NumeroD+s.TipoFac = " + AppHelpers.QuoteSql(documentKey) + ") " + extraFilter + " ORDER BY s.NroLinea";
        }

        /// <summary>
        /// Devuelve los seriales asociados a los productos de une factura
        /// </summary>
        internal static string SerialsQuery(string documentNumber, string invoiceType) { return "SELECT p.CodItem, p.NroLinea, p.NroSerial, p.CodUbic FROM SASEPRFAC p WITH (NOLOCK) WHERE p.NumeroD=" + AppHelpers.QuoteSql(documentNumber) + " AND p.TipoFac = " + AppHelpers.QuoteSql(invoiceType) + " ORDER BY p.NroLinea DESC"; }

        /// <summary>
        /// Devuelve el total de los pedidos cancelados desde Braviro a partir de la fecha indicada
        /// </summary>
        internal static string CancelledFactsTotal(string station, string since) {
            // Sums Total over SACANCELLEDFACTS_BRAVIRO from since onward, and returns 0 when no
            // row matches.
            return "SELECT isnull(sum(s.Total),0) FROM SACANCELLEDFACTS_BRAVIRO s WITH (NOLOCK) WHERE s.Fecha >= " + AppHelpers.QuoteSql(since);
        }

        /// <summary>
        /// Reads the correlative row for fieldName under lock, checks its range in some cases,
        /// writes ValueInt back as the number used plus one, and returns the prefix plus the
        /// zero-padded number. It must run inside transaction so that the lock from
        /// CorrelativeQuery lasts until the increment is committed. An empty return means the
        /// UPDATE failed.
        /// </summary>
        internal static string NextCorrelative(DbConnection connection, DbTransaction transaction, string fieldName) {
            DataRow correlative = AppHelpers.GetFirstRowInTransaction(connection, transaction, CorrelativeQuery(fieldName, false));
            string type = fieldName.Replace("Prx", "");
            int number = (int)correlative["ValueInt"];
            DataRow series = null;

            // Mixed-case types other than FactPV, such as "Fact", leave series null, so the bare
            // number is returned.
            if (type == type.ToUpper() || type == SqlQueries.PosInvoiceType) // Tipos de facturas(Reales) tienen mayúscula
            {
                // Outside the Dominican Republic the prefix row is named Prev plus the type, with
                // PrevFact rewritten to PreFac. "FactPV" therefore reads PreFacPV, while "FACT"
                // reads PrevFACT because Replace is case-sensitive.
                if (Norletia.Country.GetCurrentCountry() == Norletia.Country.DominicanRepublic) {
                    series = correlative;
                    // Range checks run only for the first client-type list, and they skip its
                    // first code, FACTCFI.
                    if (SelectedIndex == 0 && type != DocumentCodes[SelectedIndex][0])
                    {
                        int minimum = 0, maximum = 0;
                        // If Desde or Hasta cannot be read, a message is shown and both stay 0, so
                        // any positive number counts as over the maximum.
                        try {
                            minimum = (int)correlative["Desde"];
                            maximum = (int)correlative["Hasta"];
                        } catch { AppHelpers.ShowOrDeferMessage("No se pudo encontrar rango de facturas", true); }
                        // A stored value below Desde is raised to Desde, and the increment then
                        // starts from Desde.
                        if (number < minimum)
                            number = minimum;
                        string description = "";
                        if (type != "NCG")
                            description = "facturas tipo " + GetDocumentType(type);
                        else
                            description = "notas de crédito";
                        // With Hasta 1000, the number 1001 shows an error. Within the last 50, a
                        // warning shows when the distance to Hasta is a multiple of 10 (960, 970,
                        // 980, 990, 1000) and on each number from 996 to 1000, so 961 shows
                        // nothing.
                        if (number > maximum)
                            AppHelpers.ShowOrDeferMessage("El número de " + description + " ha sobrepasado el máximo", true);
                        else if (number + 50 > maximum && ((maximum - number) % 10 == 0 || number + 5 > maximum))
                            AppHelpers.ShowOrDeferMessage("Advertencia: El número de " + description + " está cerca del máximo", false);
                    }
                } else
                    series = AppHelpers.GetFirstRowInTransaction(connection, transaction, CorrelativeQuery(("Prev" + type).Replace("PrevFact", "PreFac"), true));
            }
            // Writes number + 1 in the same transaction, using the number after any raise to
            // Desde.
            if (!AppHelpers.ExecuteCommand(connection, transaction, "UPDATE SACORRELSIS SET ValueInt=" + (number + 1) + " WHERE FieldName = " + AppHelpers.QuoteSql(fieldName), false))
                return "";
            // In the Dominican Republic the prefix is the Prefijo column of the correlative row;
            // elsewhere it is ValueStr of the Prev row. The number is left-padded with zeros to
            // the width Documents.OrderDocument.DefaultKey, so a prefix "B01" and the number 42
            // with width 8 give "B0100000042".
            return (series == null ? "" : series[Norletia.Country.GetCurrentCountry() == Norletia.Country.DominicanRepublic ? "Prefijo" : "ValueStr"].ToString()) + number.ToString().PadLeft(Documents.OrderDocument.DefaultKey, '0');
        }

        /// <summary>
        /// Index 0 pairs four client labels with four document codes, and index 1 pairs Factura and
        /// Boleta with Fact and FactPV. The entries must stay aligned by position.
        /// </summary>
        static SqlQueries() {
            ClientTypes = new List<List<string>>();
            List<string> cfill = new List<string>();
            cfill.Add("Consumidor Final");
            cfill.Add("Contribuyente Fiscal");
            cfill.Add("Sector Gobierno");
            cfill.Add("Regimen Especial");
            ClientTypes.Add(cfill);
            cfill = new List<string>();
            cfill.Add("Factura");
            cfill.Add("Boleta");
            ClientTypes.Add(cfill);

            DocumentCodes = new List<List<string>>();
            cfill = new List<string>();
            cfill.Add("FACTCFI");
            cfill.Add("FACT");
            cfill.Add("FACTGOB");
            cfill.Add("FACTESP");
            DocumentCodes.Add(cfill);
            cfill = new List<string>();
            cfill.Add("Fact");
            cfill.Add("FactPV");
            DocumentCodes.Add(cfill);
        }
    }
}
