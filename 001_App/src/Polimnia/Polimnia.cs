/*
 * Gives WinForms controls a designer-editable list of translated texts and picks strings by the
 * active language. In FenviNia it keeps a per-type registry of named entries that string-backed
 * enums are built on, and binds record fields to a schema with cached values per ColumnKey. It
 * also assembles SQL text for invoice totals, counts, item and serial lists, and document
 * correlatives. StringEnum subclasses register through Create and are found again through Lookup,
 * while EnumField resolves a stored string through the same registry. Most SqlQueries methods only
 * return query text, while HasCancelTips and NextCorrelative run commands themselves,
 * NextCorrelative advancing SACORRELSIS inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data.Common;
using FenviNia;

namespace Polimnia
{
    // Controles

    internal class TranslatedPanel : Panel, ControlTranslator
    {

        /// <summary>
        /// Created with the control and never replaced, so the designer edits this instance in
        /// place and the property needs no setter.
        /// </summary>
        private StringCollection textTranslated = new StringCollection();

        /// <summary>
        /// Content visibility makes the designer serialize the strings into the existing collection
        /// instead of assigning a new one, which a get-only property could not accept.
        /// </summary>
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection TextTranslated
        {
            get
            {
                return textTranslated;
            }
        }

        /// <summary>
        /// Of the five wrappers in this file only TranslatedRoundedList reports true here.
        /// </summary>
        public bool isList
        {
            get
            {
                return false;
            }
        }

    }

    /// <summary>
    /// Same translated-text contract as TranslatedPanel, on the rounded caption label.
    /// </summary>
    internal class TranslatedRoundedControl : PolimniaRounded.CaptionLabel, ControlTranslator
    {

        private StringCollection textTranslated = new StringCollection();

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection TextTranslated
        {
            get
            {
                return textTranslated;
            }
        }

        public bool isList
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Same translated-text contract as TranslatedPanel, on the rounded button.
    /// </summary>
    internal class TranslatedRoundedFrame : PolimniaRounded.RoundedButton, ControlTranslator
    {

        private StringCollection textTranslated = new StringCollection();

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection TextTranslated
        {
            get
            {
                return textTranslated;
            }
        }

        public bool isList
        {
            get
            {
                return false;
            }
        }

    }

    /// <summary>
    /// Same translated-text contract as TranslatedPanel, on a standard CheckBox.
    /// </summary>
    internal class TranslatedCheckBox : CheckBox, ControlTranslator
    {

        private StringCollection textTranslated = new StringCollection();

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection TextTranslated
        {
            get
            {
                return textTranslated;
            }
        }

        public bool isList
        {
            get
            {
                return false;
            }
        }     
    }
    
    /// <summary>
    /// The combo box wrapper, the one whose isList returns true.
    /// </summary>
    internal class TranslatedRoundedList : PolimniaRounded.FlatComboBox, ControlTranslator
    { 

        private StringCollection textTranslated = new StringCollection();

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor,System.Drawing"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringCollection TextTranslated
        {
            get
            {
                return textTranslated;
            }
        }

        public bool isList
        {
            get
            {
                return true;
            }
        } 
    }

    // Utils

    internal static class Localization
    {
        // caches

        internal static int LanguageIndex = 0;

        /// <summary>
        /// Forwards with designOnly false.
        /// </summary>
        internal static void ApplyLayout(Control.ControlCollection controls)
        {
            ApplyLayout(controls, false);
        }

        internal static void ApplyLayout(Control.ControlCollection controls, bool designOnly)
        {
        }

        // traduce un texto

        internal static string PickByLanguage(string text0, string text1)
        {
            // LanguageIndex 0 picks text0 and 1 picks text1; any other value, negative included,
            // gives an empty string.
            if (LanguageIndex == 0)
            {
                return text0;
            }
            else if (LanguageIndex == 1)
            {
                return text1;
            }
            return "";

        }

        // cache 2

        internal static int UnsetIndex = -1;
    }
} // ns

namespace FenviNia
{
    /// <summary>
    /// Each registered instance sits in one static registry, grouped first by the Type passed to
    /// Register and then by name, and keeps its own name for GetName.
    /// </summary>
    internal class RegistryEntry
    {
        // enumerado real

        private string name;

        internal string GetName()
        {
            return name;
        }

        protected RegistryEntry()
        {
        }

        /// <summary>
        /// The inner dictionary for a type is created on its first registration. Reusing a name for
        /// the same type makes Dictionary.Add throw ArgumentException, and since name is assigned
        /// before the Add, that instance still reports the name.
        /// </summary>
        protected void Register(Type type, String entryName)
        {
            Dictionary<String, RegistryEntry> entries;

            if (registry.ContainsKey(type))
            {
                entries = registry[type];
            }
            else
            {
                entries = new Dictionary<String, RegistryEntry>();
                registry.Add(type, entries);
            }

            name = entryName;
            entries.Add(entryName, this);
        }

        internal static RegistryEntry Find(Type type, string entryName)
        {
            // Throws KeyNotFoundException when the type has never registered anything or the name
            // is unknown for it; there is no fallback value.
            return registry[type][entryName];
        }

        // DATA
        private static Dictionary<Type, Dictionary<String, RegistryEntry>> registry = new Dictionary<Type, Dictionary<String, RegistryEntry>>();
    }

    /// <summary>
    /// T names the subclass itself, so Create and Lookup work in terms of the concrete enum type;
    /// the new() constraint requires T to have a public parameterless constructor.
    /// </summary>
    internal class StringEnum<T> : RegistryEntry where T : StringEnum<T>, new()
    {
        // creacion

        protected static T Create(string entryName)
        {
            // Builds and registers in one step under typeof(T), so each call adds one entry and a
            // repeated name throws.
            T entry = new T();
            entry.Register(typeof(T), entryName);
            return entry;
        }

        protected StringEnum()
        {
        }

        // invocacion

        internal static T Lookup(string entryName)
        {
            // Find throws on an unknown name; the cast back to T holds for entries registered
            // through Create, which are T instances.
            Object entry = RegistryEntry.Find(typeof(T), entryName);
            return (T)entry;
        }
    }


    /// <summary>
    /// Field metadata plus a cache of values keyed by ColumnKey; Bind fills FieldName, FieldType,
    /// Position and Width.
    /// </summary>
    internal abstract class RecordField
    {

        internal string FieldName = null;

        internal Priority FieldType = 0;

        internal int Position;

        internal int Width;

        // CACHE

        public void SetValue(ColumnKey key, Object value)
        {

            // Uses Add, so setting a key that already holds a value throws; call RemoveValue first
            // to replace it.
            values.Add(key, value);
        }

        public void RemoveValue(ColumnKey key)
        {

            // Removing a key that is absent does nothing.
            values.Remove(key);
        }

        public Object GetValue(ColumnKey key)
        {

            return GetValue(key, false);
        }

        public Object GetValue(ColumnKey key, bool refresh)
        {

            // The cached value is read before any refresh, so a refresh never changes what this
            // call returns; Refresh runs only when the key says it needs one and refresh is true,
            // and a missing key throws KeyNotFoundException.
            Object value = values[key];

            if (key.NeedsRefresh == true)
            {

                if (refresh == true)
                {

                    key.Refresh();
                }
            }

            return value;
        }

        private Dictionary<ColumnKey, Object> values = new Dictionary<ColumnKey, Object>();

        public RecordField Bind(Schema schema, string fieldName, Priority fieldType, int position, int width)
        {

            // Adds this field to schema.Fields, sets its metadata and returns this so a field
            // declaration can be chained.
            schema.Fields.Add(this);

            FieldName = fieldName;
            FieldType = fieldType;
            Position = position;
            Width = width;

            return this;
        }
    }

    internal class EnumBinding : RecordField
    {

        protected Type enumType = null;

        internal EnumBinding(Schema schema, string fieldName, int position, Type _strenum_type)
        {
            // Registers through schema.AddField with field type 0 and remembers which registry
            // type the stored strings name.
            schema.AddField(this, fieldName, 0, position);
            enumType = _strenum_type;
        }

        internal RegistryEntry GetEntry(ColumnKey key)
        {

            // The value under key must be the string name of an entry registered for enumType; an
            // unknown name throws from RegistryEntry.Find.
            return RegistryEntry.Find(enumType, (string)GetValue(key));
        }
    }

    internal class EnumField<T> : EnumBinding where T : StringEnum<T>, new()
    {

        internal EnumField(Schema schema, string fieldName, int position)
            : base(schema, fieldName, position, typeof(T))
        {
        }

        internal T GetEnumValue(ColumnKey key)
        {

            // Typed view over GetEntry; the cast holds for entries created through
            // StringEnum<T>.Create.
            return (T)GetEntry(key);
        }
    }

    internal static class SqlQueries
    {

        // Constantes y enumeradores

        internal const String FactPvCode = "FactPV";
        /// <summary>
        /// Both tax queries alias their code column to Code and the amount to Tax, so the two
        /// results can be read the same way.
        /// </summary>
        internal const string TaxProductQuery = "SELECT s.CodProd as Code, s.Monto as Tax FROM SATAXPRD s WITH (NOLOCK)";

        internal const string TaxServiceQuery = "SELECT s.CodServ as Code, s.Monto as Tax FROM SATAXSRV s WITH (NOLOCK)";

        /// <summary>
        /// Only sellers with Activo = 1 are listed.
        /// </summary>
        internal const string SellersQuery = "SELECT s.CodVend, s.Descrip FROM SAVEND s WITH (NOLOCK) WHERE s.Activo = 1";
        // variables glogales

        // resetea esto (se debe hacer al hacer login)

        internal static int CurrentIndex = -1;

        // tipos filiscales

        internal static List<List<string>> DocumentNames = new List<List<string>>() { new List<string>() { "Consumidor Final", "Contribuyente Fiscal", "Sector Gobierno", "Regimen Especial" }, new List<string>() { "Factura", "Boleta" } };

        // documentos fiscales

        internal static List<List<string>> DocumentCodes = new List<List<string>>() { new List<string>() { "FACTCFI", "FACT", "FACTGOB", "FACTESP" }, new List<string>() { "Fact", "FactPV" } };


        // funciones

        // Traduce factura fiscal

        internal static string DocumentName(string code)
        {

            // DocumentNames and DocumentCodes are parallel, so the position of code in the current
            // codes row picks the name at the same position: with CurrentIndex 1, FactPV is at
            // position 1 and gives Boleta. An unknown code (IndexOf -1) or a CurrentIndex still -1
            // both throw ArgumentOutOfRangeException.
            return DocumentNames[CurrentIndex][DocumentCodes[CurrentIndex].IndexOf(code)];
        }

        // Correlativos

        internal static string CorrelativeQuery(string fieldName, bool isPrefix)
        {

            // ROWLOCK with XLOCK takes an exclusive lock on the matched SACORRELSIS row, held
            // until the surrounding transaction ends, so a second caller cannot read the same
            // value before the first writes it back.
            return "SELECT * FROM SACORRELSIS s WITH (ROWLOCK, XLOCK) WHERE FieldName = " + AppHelpers.SqlQuote(fieldName);
        }

        // total propina cancelada

        internal static string CancelTipsSumQuery(string station, string since)
        {

            // All three wrappers pass since through to RangeSumQuery, so an empty since means
            // today only.
            return RangeSumQuery(station, "CancelTips", since);
        }

        // Total MtoTotal

        internal static string MtoTotalSumQuery(string station, string since)
        {

            return RangeSumQuery(station, "MtoTotal", since);
        }

        // Total Monto

        internal static string MontoSumQuery(string station, string since)
        {

            return RangeSumQuery(station, "Monto", since);
        }

        // sobrecarga

        internal static string DailySumQuery(string station, string column)
        {

            // Signo weights each row, so rows with a negative sign reduce the sum, and ISNULL
            // turns an empty result into 0; only today's TipoFac A and B rows at the given station
            // count.
            return "SELECT ISNULL(SUM((s." + column + ")*s.Signo),0) AS Total FROM SAFACT s  WITH (NOLOCK) WHERE   CONVERT(date, getdate()) = CAST(s.FechaE As Date) AND s.TipoFac in ('A','B') AND s.CodEsta=" + AppHelpers.SqlQuote(station);
        }

        // sobrecarga

        internal static string RangeSumQuery(string station, string column, string since)
        {

            // An empty since falls back to today's sum; otherwise rows from since onward count,
            // with since quoted as a literal.
            if (since == "")
            {

                return DailySumQuery(station, column);
            }

            return "SELECT ISNULL(SUM((((s." + column + "))*s.Signo)),0) AS Total FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac in ('A','B') AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // Total anticipos

        internal static string CancelCxCQuery(string station, string suffix, string since)
        {

            // suffix completes the column name, so E sums CancelE; only TipoCxC '50' rows of the
            // station from since onward count.
            return "SELECT ISNULL(SUM(Cancel" + suffix + "), 0) AS Total FROM SAACXC s WHERE s.TipoCxC = '50' AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // Total Total
        internal static string CxCTotalQuery(string station, string since)
        {

            // Same rows as CancelCxCQuery, summing Monto instead.
            return "SELECT ISNULL(SUM(s.Monto), 0) AS Total FROM SAACXC s WHERE s.TipoCxC = '50' AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // Numero de facturas/boleutas/etc 

        internal static string CountByTypeQuery(string tipoFac, string station, string since)
        {

            // COUNT(s.Monto) counts the matching rows whose Monto is not NULL.
            return "SELECT COUNT(s.Monto) FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac = " + AppHelpers.SqlQuote(tipoFac) + " AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // Numero de facturas 
        internal static string CountInvoicesQuery(string station, string since)
        {

            return "SELECT COUNT(s.Monto) FROM SAFACT s WITH (NOLOCK) WHERE (s.TipoFac = 'A' OR s.TipoFac = 'B') AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // total numero facturas canceladas

        internal static string CancelledCountQuery(string station, string since)
        {

            // Counts TipoFac A rows with a positive CancelA.
            return "SELECT COUNT(s.CancelA) FROM SAFACT s WITH (NOLOCK) WHERE s.CancelA > 0 AND s.TipoFac = 'A' AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // total numero facturas regalos

        internal static string CourtesyCountQuery(string station, string since)
        {

            return "SELECT COUNT(s.Cortesia) FROM SAFACT s WITH (NOLOCK) WHERE s.Cortesia > 0 AND s.TipoFac = 'A' AND s.CodEsta=" + AppHelpers.SqlQuote(station) + " AND s.FechaE >= " + AppHelpers.SqlQuote(since);
        }

        // Total Subtotal

        internal static string DailyTotalQuery(string station)
        {

            // date is raw SQL here, so getdate() is inserted as text and evaluated by the server.
            return NetTotalQuery(station, "getdate()");
        }

        // sobrecarga

        internal static string NetTotalQuery(string station, string date)
        {

            // The net amount is Monto minus both discounts, weighted by Signo like the other sums.
            return DailyAmountQuery(station, "s.Monto-(s.Descto1+s.Descto2)", date);
        }

        // Total Total

        internal static string TotalQuery(string station)
        {

            return TotalByDateQuery(station, "getdate()");
        }

        // sobrecarga

        internal static string TotalByDateQuery(string station, string date)
        {

            return DailyAmountQuery(station, "s.MtoTotal", date);
        }

        // generico

        internal static string DailyAmountQuery(string station, string expression, string date)
        {

            // expression and date are spliced in unquoted, so callers pass SQL text; a literal
            // date must carry its own quotes.
            return "SELECT ISNULL(SUM((" + expression + ")*s.Signo),0) AS Total FROM SAFACT s WITH (NOLOCK) WHERE CONVERT(date, " + date + ") = CAST(s.FechaE As Date) AND s.TipoFac in ('A','B') AND s.CodEsta=" + AppHelpers.SqlQuote(station);
        }

        internal static bool HasCancelTips(DbConnection connection)
        {
            // Reports whether this SELECT on CancelTips ran, which depends on the column existing
            // in SAFACT.
            return AppHelpers.TryExecuteCommand(connection, "SELECT TOP 1 s.CancelTips FROM SAFACT s WITH (NOLOCK)");
        }

        // Devuelve la cadena necesaria para seleccionar de la tabla de facturas

        internal static string InvoiceListQuery(bool topOne, bool withCancelTips, bool withExtras)
        {
            AppHelpers.UseDotDecimalCulture();

            string top = topOne ? "TOP 1" : "";
            String station = Norletia.ConfigForm.GetSetting("useEsta");
            // top, cancelTips and the extra columns collapse to empty text when not asked for, so
            // one statement shape serves every caller; FechaCred in the result is the day count
            // from FechaT to FechaV.
            string cancelTips = withCancelTips ? "s.CancelTips, " : "";

            // The station filter matches everything for "(Todas)", or any row whose CodEsta
            // appears inside the setting. Only today's FechaT counts, and rows already listed in
            // SAPRINTED_CYNERO are left out.
            return "SELECT " + top + "  s.NroUnico, s.Signo, s.FechaI, s.FechaE, s.FechaT, s.Factor, s.EsCorrel, s.TGravable, s.TExento, s.CostoPrd, s.CostoSrv, s.Contado, s.Credito, s.TotalPrd, s.TotalSrv, s.CodUbic, s.CodUsua, s.CodSucu, s.CodClie, s.Descrip, s.ID3, s.NumeroD, s.Monto,  s.TipoFac, s.Descto1, s.DesctoP, s.MtoTax, s.MtoTotal, s.CancelE, s.Cambio, s.CancelT, s.Notas1, s.Notas2, s.Notas3, s.CancelC, s.CancelA, " + (withExtras ? "s.Cortesia, s.BraviroDocID, s.BraviroUsaCarnet, " : "") + (cancelTips) + " s.Direc1, s.Direc2, s.Direc3, ISNULL(s.Telef,'') AS Telef, ISNULL(s.OrdenC,'') AS OrdenC, s.FechaV, DATEDIFF(DAY, CAST(s.FechaT As Date), CAST(s.FechaV As Date)) AS FechaCred,  s.CodVend, s.CodEsta, ISNULL(s.NumeroR,'') as NumeroR FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac in ('A','B') AND ((" + AppHelpers.SqlQuote(station) + "='(Todas)') OR (CHARINDEX(s.CodEsta," + AppHelpers.SqlQuote(station) + ") > 0 ) OR (s.CodEsta=" + AppHelpers.SqlQuote(station) + ")) AND ((CAST(s.FechaT As Date) = CAST(GETDATE() As Date))) AND NOT (s.NroUnico IN (SELECT x.NroUnico FROM SAPRINTED_CYNERO x WITH (NOLOCK)))";
        }

        // obtiene tipo de cliente

        internal static string CustomerQuery(string customerCode)
        {

            // The second column is left unnamed and gives '' for a NULL Clase; DV is always '00'.
            return "SELECT s.TipoCli as Tipo, ISNULL(s.Clase,''), '00' as DV FROM SACLIE s WITH (NOLOCK) WHERE s.Activo = 1 AND s.CodClie = " + AppHelpers.SqlQuote(customerCode);
        }

        // Devuelve la cadena necesaria para seleccionar de la tabla de itemfacts

        internal static string ItemsQuery(string document, bool withBraviroFields, bool withTax, bool withUnits, string filter)
        {

            // document is NumeroD and TipoFac run together; NumeroD "00012" with TipoFac "A" gives
            // "00012A". Without Braviro fields the same column names come back empty, so readers
            // work either way. filter must be empty or start with AND.
            return "SELECT s.CodSucu, s.Refere, " + (withUnits == false ? "" : "ISNULL((SELECT n.unidad from SAPROD n where n.codprod = s.CodItem), '') as UnitName, ISNULL((SELECT n.UndEmpaq from SAPROD n where n.codprod = s.CodItem), '') as PackName,") + "  s.OTipo, s.ONumero, s.DEsSeri, s.Signo, s.CodUbic, s.FechaE, s.FechaV, s.FechaL, s.CantMayor, s.NumeroD, s.TipoFac," + (withBraviroFields == true ? " s.BraviroSeat, s.BraviroItemState, s.BraviroItemCState, s.BraviroCPrinter, s.BraviroUUID, s.BraviroComment, s.BraviroMesa, s.BraviroDocID," : " '' as BraviroDocID, '' as BraviroSeat, '' as BraviroItemState, '' as BraviroItemCState, '' as BraviroCPrinter, '' as BraviroUUID, '' as BraviroComment, '' as BraviroMesa,") + " s.ExistAnt, s.ExistAntU, s.EsUnid, s.Costo, s.NroLinea, s.CodVend, s.CodItem, s.Descrip1, s.Descrip2, s.Descrip3, s.Descrip4, s.Descrip5, s.Descrip6, s.Descrip7, s.Descrip8, s.Descrip9, s.Precio, s.Cantidad,  s.Descto,  s.TotalItem, s.EsServ, s.EsServ, s.EsExento," + (withTax == true ? " s.MtoTax, s.PriceO," : "") + " s.NroLineaC, s.UsaServ, s.CodMeca, s.DEsComp, s.DEsLote, s.NroUnicoL, s.NroLote FROM SAITEMFAC s WITH (NOLOCK) WHERE (s.NroLineaC = 0 ) AND (s.NumeroD+s.TipoFac = " + AppHelpers.SqlQuote(document) + ") " + filter + " ORDER BY s.NroLinea";
        }

        // Devuelve la cadena necesaria para obtener seriales del itemfact

        internal static string SerialsQuery(string numeroD, string tipoFac)
        {

            // Lines come back highest NroLinea first.
            return "SELECT p.CodItem, p.NroLinea, p.NroSerial, p.CodUbic FROM SASEPRFAC p WITH (NOLOCK) WHERE p.NumeroD=" + AppHelpers.SqlQuote(numeroD) + " AND p.TipoFac = " + AppHelpers.SqlQuote(tipoFac) + " ORDER BY p.NroLinea DESC";
        }

        // total ordenes canceladas

        internal static string CancelledTotalQuery(string station, string since)
        {

            // Sums the Total of every row in SACANCELLEDFACTS_BRAVIRO from since onward.
            return "SELECT isnull(sum(s.Total),0) FROM SACANCELLEDFACTS_BRAVIRO s WITH (NOLOCK) WHERE s.Fecha >= " + AppHelpers.SqlQuote(since);
        }

        // Aumenta correlativo (retorna con que guardo)

        internal static string NextCorrelative(DbConnection connection, DbTransaction transaction, string fieldName)
        {
            // The row is read and locked inside transaction through CorrelativeQuery's XLOCK, so
            // the UPDATE of ValueInt at the end lands before another caller can read it.
            DataRow row = AppHelpers.GetFirstRow(connection, transaction, CorrelativeQuery(fieldName, false));
            // name drops every Prx from fieldName and drives the prefix and range logic, while the
            // final UPDATE still targets the full fieldName.
            string name = fieldName.Replace("Prx", "");

            int newInt = (int)row["ValueInt"];

            DataRow imprx = null;
            // Only all-uppercase names, or FactPV, get a prefix: FACT qualifies, while Fact does
            // not and leaves imprx null, so its number carries no prefix.
            if ((name == name.ToUpper()) || name == (FactPvCode))
            {
                // In the Dominican Republic the prefix comes from this same row; elsewhere it is
                // read from a second correlative row.
                if (Norletia.Country.Current() == Norletia.Country.DominicanRepublic)
                {
                    imprx = row;
                    // Range checks run only with CurrentIndex 0 and for codes other than that
                    // list's first one, FACTCFI.
                    if (CurrentIndex == 0 && name != (DocumentCodes[CurrentIndex][0]))
                    { // alerta cuando se pierde
                        int before = 0;
                        int last = 0;
                        // If Desde or Hasta cannot be read, a message is shown and the unread ones
                        // stay 0, so with Hasta 0 any positive number also reaches the
                        // over-maximum message.
                        try
                        {
                            before = (int)row["Desde"];
                            last = (int)row["Hasta"];
                        }
                        catch
                        {
                            AppHelpers.ShowOrDeferMessage("No se pudo encontrar rango de facturas", true);
                        }

                        // A number below Desde is raised to Desde, and that raised number is the
                        // one returned and advanced.
                        if (newInt < before)
                        {  // auto-reparacion
                            newInt = before;
                        }

                        String fiscal_type = "";
                        // facturas

                        if (name != "NCG")
                        {
                            fiscal_type = "facturas tipo " + DocumentName(name);
                        }
                        else
                        {
                            fiscal_type = "notas de crédito";
                        }

                        // With Hasta 1000, 1001 shows the over-maximum error and 960 warns, since
                        // 960+50 > 1000 and 40 is a multiple of 10. 961 does not warn, since 39 is
                        // not a multiple of 10 and 966 is not past 1000, while 996 warns because
                        // 996+5 > 1000.
                        if (newInt > last)
                        {
                            AppHelpers.ShowOrDeferMessage("El número de " + fiscal_type + " ha sobrepasado el máximo", true);
                        }
                        else if ((newInt + 50 > last) && ((last - newInt) % 10 == 0 || newInt + 5 > last))
                        {
                            AppHelpers.ShowOrDeferMessage("Advertencia: El número de " + fiscal_type + " está cerca del máximo", false);
                        }
                    }
                }
                else
                {
                    // The second row's name is Prev plus name with PrevFact renamed PreFac: FactPV
                    // reads PreFacPV, while FACT reads PrevFACT because Replace is case-sensitive.
                    imprx = AppHelpers.GetFirstRow(connection, transaction, CorrelativeQuery(("Prev" + name).Replace("PrevFact", "PreFac"), true));
                }
            }

            // When the UPDATE to newInt + 1 succeeds, the result is the prefix followed by newInt
            // left-padded with zeros to searchMask. The prefix is Prefijo in the Dominican
            // Republic, ValueStr elsewhere, and empty with no prefix row, so prefix AB, 42 and
            // width 8 give AB00000042. A failed update returns the empty string.
            return AppHelpers.ExecuteCommandWithRetry(connection, transaction, "UPDATE SACORRELSIS SET ValueInt=" + (newInt + 1) + " WHERE FieldName = " + AppHelpers.SqlQuote(fieldName), false) ? ((imprx == null) ? "" : imprx[(Norletia.Country.Current() == Norletia.Country.DominicanRepublic) ? "Prefijo" : "ValueStr"].ToString()) + (newInt + "").PadLeft(App.Invoicing.OrderDocument.searchMask, '0') : "";
        }
    }

} // ns
