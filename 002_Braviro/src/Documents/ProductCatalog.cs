/*
 * Builds an in-memory catalog of products and services from the SA* tables. Categories are read
 * first into a tree, then every active item is queried with its taxes, kit part rows and depot
 * stock and turned into an InvoiceLine keyed by code. The full load runs either inside the
 * constructor or on a background thread, and LoadComplete is set only after both the Prod and Serv
 * passes finish. GetProduct serves lookups from the shared productsByCode dictionary, falls back
 * to alternate codes, waits on an unfinished load, and can re-query one item to refresh its prices
 * and stock in place. Quick mode fetches only code, name, category and one configured price.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;
using System.Web;
using System.Resources;

namespace Documents
{
    class ProductCatalog
    {
        /// <summary>
        /// Categories keyed by their id as a string, as read from SAINSTA; BuildLine drops any item
        /// whose CodInst is not a key here.
        /// </summary>
        private Dictionary<string, CategoryNode> categories = null;
        /// <summary>
        /// Category ids queued by LoadCategories in SAINSTA order; Prioritize moves a requested id
        /// to the front.
        /// </summary>
        private List<string> pendingInstances = null;
        /// <summary>
        /// Checked by Prioritize and WaitUntilLoaded, where a listed id counts as already loaded.
        /// </summary>
        private List<string> loadedInstances = null;
        /// <summary>
        /// Main lookup by product or service code, shared with the loader thread; GetProduct and
        /// BuildLine lock this dictionary when reading from it or adding to it.
        /// </summary>
        private Dictionary<string, InvoiceLine> productsByCode = null;
        /// <summary>
        /// Maps an alternate code (CodAlte) to its primary product code (CodProd); filled only in
        /// full mode with the useAlte setting, and rows where both codes are equal are excluded.
        /// </summary>
        internal Dictionary<string, string> AlternateCodes = null;
        internal List<InvoiceLine> ProductList = null;
        /// <summary>
        /// Index into PriceLevels and CostLevels that sets each line's CurrentPrice and
        /// CurrentCost.
        /// </summary>
        private int basePriceLevel = 0;
        internal LotsByProduct Combos = null;
        /// <summary>
        /// Depot used for stock when DocumentProcessor.DepotByProduct has no entry for a code; it
        /// is also passed to each new InvoiceLine and to LotsByProduct.
        /// </summary>
        private string defaultDepot = "";
        /// <summary>
        /// Set at the end of LoadAll, after both passes; once set, Prioritize declines and
        /// WaitUntilLoaded stops waiting.
        /// </summary>
        internal bool LoadComplete = false;
        /// <summary>
        /// When true, queries skip taxes, kit parts, stock and most flags, and lines get only a
        /// CurrentPrice.
        /// </summary>
        private bool quickMode = false;
        internal CategoryNode RootNode = null;
        private DocumentProcessor documentProcessor = null;
        /// <summary>
        /// Moves instanceCode to the front of the pending queue and returns true, telling the
        /// caller to wait; returns false when waiting would not help: category "0", retail mode, an
        /// id already marked loaded, or a finished load. Remove on an absent id does nothing, so
        /// the id ends up in the list once either way: with [5, 7, 9], Prioritize("9") leaves [9,
        /// 5, 7].
        /// </summary>
        internal bool Prioritize(string instanceCode)
        {
            if (instanceCode == "0")
            {
                return false;
            }
            if (documentProcessor.IsRetail)
            {
                return false;
            }
            if (loadedInstances.IndexOf(instanceCode) != -1)
            {
                return false;
            }
            if (LoadComplete)
            {
                return false;
            }
            pendingInstances.Remove(instanceCode);
            pendingInstances.Insert(0, instanceCode);
            return true;
        }
        /// <summary>
        /// Polls every 200 ms on the calling thread and returns once the id is listed as loaded,
        /// the owner reports loaded, or the whole catalog load has completed; there is no timeout,
        /// so it blocks for as long as none of the three holds.
        /// </summary>
        internal void WaitUntilLoaded(string instanceCode)
        {
            while (loadedInstances.IndexOf(instanceCode) == -1 && (!documentProcessor.Owner.IsLoaded && !LoadComplete))
            {
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Lots, alternate codes and categories are loaded before any item, because BuildLine needs
        /// the category dictionary and Combos.lotsByCode. With loadNow the full load runs on the
        /// caller's connection before the constructor returns; otherwise it starts on a new thread
        /// with its own connection, and the constructor returns while productsByCode is still
        /// filling.
        /// </summary>
        internal ProductCatalog(DbConnection connection, DocumentProcessor _exisBuilder, bool loadNow, string _defDepo, int _curPrecioBase, bool _quickMode)
        {
            Combos = new LotsByProduct(connection, _defDepo);
            quickMode = _quickMode;
            documentProcessor = _exisBuilder;
            basePriceLevel = _curPrecioBase;
            productsByCode = new Dictionary<string, InvoiceLine>();
            categories = new Dictionary<string, CategoryNode>();
            pendingInstances = new List<string>();
            loadedInstances = new List<string>();
            defaultDepot = _defDepo;
            AlternateCodes = new Dictionary<string, string>();
            ProductList = new List<InvoiceLine>();
            if (!quickMode && Norletia.MainForm.IsSettingEnabled("useAlte"))
            {
                LoadAlternateCodes(connection);
            }
            LoadCategories(connection);
            if (loadNow)
            {
                LoadAll(connection, false);
                return;
            }
            new Thread(LoadInBackground).Start();
        }

        /// <summary>
        /// Adds one entry per SACODBAR row, keyed by the alternate code; Dictionary.Add throws if
        /// the same alternate code appears twice.
        /// </summary>
        private void LoadAlternateCodes(DbConnection connection)
        {
            DataTable table = FenviNia.AppHelpers.GetDataTable(connection, "SELECT s.CodProd as Code, s.CodAlte as Alte FROM SACODBAR s  WITH (NOLOCK) WHERE s.CodProd != s.CodAlte");
            foreach (DataRow row in table.Rows)
            {
                string code = row["Code"].ToString();
                string alternate = row["Alte"].ToString();
                this.AlternateCodes.Add(alternate, code);
            }
        }

        /// <summary>
        /// Passes the caller's refresh wish on but never forces a re-query.
        /// </summary>
        internal InvoiceLine GetProduct(string code, bool refresh)
        {
            return GetProduct(code, refresh, false);
        }

        /// <summary>
        /// Resolves a code in up to two passes: look in productsByCode, then through
        /// AlternateCodes; if still absent, find the item's category, ask the loader to prioritize
        /// it, wait, and try once more before returning null. A found line is returned as is unless
        /// a refresh applies, in which case the loop breaks to re-query that one item.
        /// </summary>
        internal InvoiceLine GetProduct(string code, bool refresh, bool forceRefresh)
        {
            bool retried = false;
            InvoiceLine line = null;
            string instanceCode;
            while (true)
            {
                lock (this.productsByCode)
                {
                    line = (InvoiceLine)FenviNia.AppHelpers.GetDictionaryValue(this.productsByCode, code);
                }
                // && binds tighter than ?:, so this reads (refresh && setting) ? true :
                // forceRefresh: a refresh happens when asked with useProductUpdater on, or
                // whenever forceRefresh is true. refresh = true with the setting off and
                // forceRefresh = false gives false.
                refresh = refresh && Norletia.MainForm.IsSettingEnabled("useProductUpdater") ? true : forceRefresh;
                if (line == null && this.AlternateCodes.ContainsKey(code))
                {
                    lock (this.productsByCode)
                    {
                        line = (InvoiceLine)FenviNia.AppHelpers.GetDictionaryValue(this.productsByCode, this.AlternateCodes[code]);
                    }
                    if (line != null)
                    {
                        // Switches to the primary code so the refresh query and BuildLine below
                        // use the key the catalog stores.
                        code = this.AlternateCodes[code];
                    }
                }
                if (line != null)
                {
                    if (!refresh)
                    {
                        return line;
                    }
                    break;
                }
                instanceCode = FindInstanceCode(code);
                // An empty result means the code is in neither SAPROD nor SASERV, so waiting for a
                // category load would not help.
                if (instanceCode == "")
                {
                    return null;
                }
                if (Prioritize(instanceCode))
                {
                    WaitUntilLoaded(instanceCode);
                }
                // A second miss after the wait ends the search, which bounds the loop at two
                // passes.
                if (retried)
                {
                    return null;
                }
                retried = true;
            }
            DbConnection connection = FenviNia.AppHelpers.GetSqlConnection();
            // line.Note holds the table kind (Prod or Serv) stored when the line was built, so the
            // refresh queries the right table; an empty instance code with a product code filters
            // by that code alone.
            ProductDataMap dataMap = QueryProductData(connection, line.Note, "", code);
            ProductData data = null;
            if (dataMap != null && dataMap.Count != 0)
            {
                data = dataMap[code];
            }
            connection.Close();
            // If the item is no longer active or the query found nothing, the cached line is
            // returned unchanged.
            if (data == null)
            {
                return line;
            }
            // Passing the existing line makes BuildLine update only its prices and stock; flags,
            // taxes and dictionary membership stay as they were.
            return BuildLine(data, line, line.Note, code);
        }

        /// <summary>
        /// Finds the category (CodInst) of a code on its own connection, trying products before
        /// services; returns "" when neither table has it.
        /// </summary>
        private static string FindInstanceCode(string code)
        {
            DbConnection connection = FenviNia.AppHelpers.GetSqlConnection();
            DataRow row = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT s.CodProd, s.CodInst FROM SAPROD s WITH (NOLOCK) WHERE s.CodProd = " + FenviNia.AppHelpers.QuoteSql(code));
            if (row == null)
            {
                row = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT s.CodServ, s.CodInst FROM SASERV s WITH (NOLOCK) WHERE s.CodServ = " + FenviNia.AppHelpers.QuoteSql(code));
            }
            connection.Close();
            if (row == null)
            {
                return "";
            }
            return row["CodInst"].ToString();
        }

        /// <summary>
        /// Queries active rows of SAPROD or SASERV, per tableKind, and returns one ProductData per
        /// code with its row, taxes, kit part rows and stock row attached. A non-empty productCode
        /// selects that one item and ignores instanceCode; otherwise a non-empty instanceCode
        /// selects one category and an empty one selects all. Returns null only when the main query
        /// yields no table.
        /// </summary>
        private ProductDataMap QueryProductData(DbConnection connection, string tableKind, string instanceCode, string productCode)
        {
            bool allInstances = instanceCode == "";
            ProductDataMap result = new ProductDataMap();
            string sql = "";
            if (!quickMode)
            {
                string costColumn = tableKind == "Prod" ? "CostAct" : "Costo";
                // Services lack these columns, so constants with the same aliases are selected,
                // giving BuildLine one column set for both kinds.
                string extraColumns = tableKind == "Prod" ? "s.PrecioU, s.PrecioU2, s.PrecioU3, s.DEsSeri, s.EsPesa, s.DEsComp, s.DEsLote, s.ExDecimal, s.EsEmpaque, s.CantEmpaq, 0 as UsaServ, ISNULL(s.Unidad, '') as Unidad,  ISNULL(s.UndEmpaq, '') as UndEmpaq, " : "0 as PrecioU, 0 as PrecioU2, 0 as PrecioU3, 0 as DEsSeri, 0 as EsPesa, 0 as DEsLote, 0 as ExDecimal, 0 as EsEmpaque, 0 as CantEmpaq, 0 as DESComp, s.UsaServ, '' as Unidad, '' as UndEmpaq,";
                sql = "SELECT s.Cod" + tableKind + " as Code, s.Descrip  as Name, " + extraColumns + " s." + costColumn + " as Costo, s.Precio1, s.Precio2, s.Precio3, s.CodInst, s.Descrip2, s.Descrip3, s.EsExento FROM SA" + tableKind.ToUpper() + " s WITH (NOLOCK) WHERE s.Activo = 1";
            }
            else
            {
                object priceLevel = Norletia.MainForm.GetIntSettingWithDefault("configPrecio", 3);
                string priceColumns = priceLevel + "";
                priceColumns = "s.Precio" + priceColumns + ", " + (tableKind == "Prod" ? "s.EsEmpaque, s.PrecioU" + priceColumns + ", " : "0 as EsEmpaque, 0 as PrecioU" + priceColumns + ", ");
                // The level-1 unit price column is PrecioU, so U1 is stripped: level 1 gives
                // "s.Precio1, s.EsEmpaque, s.PrecioU, ", while level 3 keeps s.PrecioU3.
                priceColumns = priceColumns.Replace("U1", "U");
                sql = "SELECT s.Cod" + tableKind + " as Code, " + priceColumns + " s.CodInst, s.Descrip as Name FROM SA" + tableKind.ToUpper() + " s WITH (NOLOCK) WHERE s.Activo = 1";
            }
            if (productCode == "")
            {
                if (!allInstances)
                {
                    sql = sql + " AND s.CodInst = " + FenviNia.AppHelpers.QuoteSql(instanceCode);
                }
            }
            else
            {
                sql = sql + " AND s.Cod" + tableKind + " = " + FenviNia.AppHelpers.QuoteSql(productCode);
            }
            DataTable table = FenviNia.AppHelpers.GetDataTable(connection, sql);
            if (table == null)
            {
                return null;
            }
            List<string> componentCodes = new List<string>();
            Dictionary<string, List<string>> codesByDepot = new Dictionary<string, List<string>>();
            foreach (DataRow row in table.Rows)
            {
                string code = (string)row["Code"];
                result.Add(code, new ProductData(code));
                result[code].Row = row;
                // Kits are collected so that all their SAPART rows can be fetched in one query.
                if (!quickMode && row["DEsComp"].ToString() == "1")
                {
                    componentCodes.Add(code);
                }
                if (documentProcessor != null)
                {
                    // Stock is queried per depot, so codes are grouped by the depot
                    // DocumentProcessor assigns them, or by the default depot.
                    string depot = documentProcessor.DepotByProduct.ContainsKey(code) ? documentProcessor.DepotByProduct[code] : defaultDepot;
                    if (!codesByDepot.ContainsKey(depot))
                    {
                        codesByDepot.Add(depot, new List<string>());
                    }
                    codesByDepot[depot].Add(code);
                }
            }
            string codeList = FenviNia.AppHelpers.ToSqlList(result.Keys);
            string componentList = FenviNia.AppHelpers.ToSqlList(componentCodes);
            if (codeList != "" && !quickMode)
            {
                string taxTable = (tableKind == "Prod" ? "SATAXPRD" : "SATAXSRV");
                // When every category is loaded the whole tax table is read unfiltered, and rows
                // for codes outside the result are dropped below; zero amounts are never stored.
                DataTable taxes = FenviNia.AppHelpers.GetDataTable(connection, "SELECT d.Cod" + tableKind + " as Code, d.Monto as Tax, d.CodTaxs as codeTax FROM " + taxTable + " d WITH (NOLOCK) " + (allInstances ? "" : " WHERE d.Cod" + tableKind + " IN " + codeList));
                foreach (DataRow taxRow in taxes.Rows)
                {
                    string taxedCode = (string)taxRow["Code"];
                    decimal taxAmount = (decimal)taxRow["Tax"];
                    if (taxAmount != 0 && result.ContainsKey(taxedCode))
                    {
                        result[taxedCode].Taxes.Add((string)taxRow["codeTax"], taxAmount);
                    }
                }
                if (tableKind == "Prod")
                {
                    if (componentList != "")
                    {
                        DataTable parts = FenviNia.AppHelpers.GetDataTable(connection, "SELECT s.CodProd, s.CodAlte, s.EsUnid, s.Cantidad FROM SAPART s WITH (NOLOCK) WHERE s.CodProd IN " + componentList);
                        foreach (DataRow partRow in parts.Rows)
                        {
                            string parentCode = (string)partRow["CodProd"];
                            // Each part row is attached to its kit; LoadComponents later turns
                            // these rows into bindings.
                            result[parentCode].AlternateRows.Add(partRow);
                        }
                    }
                    if (documentProcessor != null)
                    {
                        foreach (KeyValuePair<string, List<string>> depotCodes in codesByDepot)
                        {
                            string depotList = FenviNia.AppHelpers.ToSqlList(depotCodes.Value);
                            // When loading everything, the default depot is read whole instead of
                            // with a long IN list, and its rows are then kept only for codes
                            // grouped under that depot.
                            bool wholeDepot = allInstances && defaultDepot == depotCodes.Key;
                            DataTable stock = FenviNia.AppHelpers.GetDataTable(connection, "SELECT s.CodProd, (s.Existen) as Existen, (s.ExUnidad) as ExUnidad FROM SAEXIS s  WITH (NOLOCK) WHERE s.CodUbic = " + FenviNia.AppHelpers.QuoteSql(depotCodes.Key) + (wholeDepot ? "" : " AND s.CodProd IN " + depotList));
                            foreach (DataRow stockRow in stock.Rows)
                            {
                                string stockCode = (string)stockRow["CodProd"];
                                if (!wholeDepot || codesByDepot[depotCodes.Key].Contains(stockCode))
                                {
                                    result[stockCode].StockRow = stockRow;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks the category up by its id as a string, the key LoadCategories uses.
        /// </summary>
        internal CategoryNode GetCategory(DbConnection connection, int id)
        {
            return (CategoryNode)FenviNia.AppHelpers.GetDictionaryValue(this.categories, id + "");
        }

        /// <summary>
        /// Resets the item tree, then builds the category tree in two passes: every SAINSTA row
        /// becomes a node queued for loading, then each node is attached to its parent, or to
        /// RootNode when the parent id is not a known category (for instance 0).
        /// </summary>
        private void LoadCategories(DbConnection connection)
        {
            Norletia.ItemTreeNode.ResetTree(0);
            // ORDER BY InsPadre makes nodes that share a parent arrive in runs; the second pass
            // relies on the dictionary yielding them in insertion order, so it looks the parent up
            // only when ParentCode changes.
            DataTable table = FenviNia.AppHelpers.GetDataTable(connection, "SELECT  s.CodInst, s.Descrip, s.InsPadre, s.TipoIns FROM SAINSTA s WITH (NOLOCK) ORDER BY s.InsPadre");
            RootNode = new CategoryNode(0, "", -1, "");
            foreach (DataRow row in table.Rows)
            {
                int id = (int)row["CodInst"];
                string title = row["Descrip"].ToString();
                int parentId = (int)row["InsPadre"];
                // TipoIns 0 marks a product category; any other value a service category.
                string kind = (short)row["TipoIns"] == 0 ? "Prod" : "Serv";
                CategoryNode category = new CategoryNode(id, title, parentId, kind);
                this.categories.Add(id + "", category);
                pendingInstances.Add(id + "");
            }
            int currentParentId = -1;
            CategoryNode parent = null;
            foreach (CategoryNode node in categories.Values)
            {
                if (currentParentId != node.ParentCode)
                {
                    currentParentId = node.ParentCode;
                    if (this.categories.ContainsKey(currentParentId + ""))
                    {
                        parent = this.categories[node.ParentCode + ""];
                    }
                    else
                    {
                        parent = this.RootNode;
                    }
                }
                parent.AddChild(node);
                node.Parent = parent;
                // The tree node is registered under the raw parent id, even when the node itself
                // was attached to RootNode.
                Norletia.ItemTreeNode.AddInstanceNode(node.Id, currentParentId);
            }
        }

        internal void LoadInBackground()
        {
            LoadAll(null, true);
        }

        /// <summary>
        /// Loads all products, then all services, and only then sets LoadComplete. A connection
        /// opened here is closed afterwards; a caller's connection is left open.
        /// </summary>
        internal void LoadAll(DbConnection connection, bool throttle)
        {
            bool ownsConnection = false;
            if (connection == null)
            {
                connection = FenviNia.AppHelpers.GetSqlConnection();
                ownsConnection = true;
            }
            LoadProductGroup(connection, "Prod", "");
            LoadProductGroup(connection, "Serv", "");
            LoadComplete = true;
            if (ownsConnection && connection != null)
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Builds lines in two passes, items without part rows first and kits second, because
        /// LoadComponents finds components in productsByCode and skips any not there yet. A kit
        /// whose build throws shows a message, and loading goes on with the next kit.
        /// </summary>
        private void LoadProductGroup(DbConnection connection, string tableKind, string instanceCode)
        {
            ProductDataMap dataMap = QueryProductData(connection, tableKind, instanceCode, "");
            foreach (KeyValuePair<string, ProductData> entry in dataMap)
            {
                if (entry.Value.AlternateRows.Count == 0)
                {
                    BuildLine(entry.Value, null, tableKind, entry.Key);
                }
            }
            foreach (KeyValuePair<string, ProductData> entry in dataMap)
            {
                if (entry.Value.AlternateRows.Count != 0)
                {
                    try
                    {
                        BuildLine(entry.Value, null, tableKind, entry.Key);
                    }
                    catch (Exception)
                    {
                        FenviNia.AppHelpers.ShowOrDeferMessage("test", true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct category ids of active products, then services, whose description
        /// contains text, ignoring case and accents through the Latin1_General_CI_AI collation;
        /// each table gives at most 15 rows, so at most 30 ids. Without a connection it opens its
        /// own, and returns an empty list if that fails.
        /// </summary>
        internal List<int> FindInstitutionIds(DbConnection connection, string text)
        {
            bool ownsConnection = false;
            List<int> ids = new List<int>();
            if (connection == null)
            {
                connection = FenviNia.AppHelpers.GetSqlConnection();
                if (connection == null)
                {
                    return ids;
                }
                ownsConnection = true;
            }
            AddMatchingInstances(connection, ids, "Prod", text);
            AddMatchingInstances(connection, ids, "Serv", text);
            if (ownsConnection)
            {
                connection.Close();
            }
            return ids;
        }

        private void AddMatchingInstances(DbConnection connection, List<int> ids, string tableKind, string text)
        {
            string sql = "SELECT TOP 15 s.CodInst as Code FROM SA" + tableKind.ToUpper() + " s WHERE s.Activo = 1 AND s.Descrip LIKE " + FenviNia.AppHelpers.QuoteSql("%" + text + "%") + " COLLATE Latin1_General_CI_AI";
            DataTable table = FenviNia.AppHelpers.GetDataTable(connection, sql);
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (!ids.Contains((int)row["Code"]))
                    {
                        ids.Add((int)row["Code"]);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new line when line is null, or updates the given one. Returns null, without
        /// touching productsByCode, when the row is missing, its category is 0 or its category is
        /// unknown. Flags, taxes, kit bindings and names are set only on new lines; prices and
        /// stock are applied every time, which is what a refresh in GetProduct relies on.
        /// </summary>
        private InvoiceLine BuildLine(ProductData data, InvoiceLine line, string tableKind, string productCode)
        {
            TaxAmounts taxes = data.Taxes;
            DataRow row = data.Row;
            if (row == null)
            {
                return null;
            }
            string code = row["Code"].ToString();
            string name = row["Name"].ToString();
            int instanceId = (int)row["CodInst"];
            if (instanceId == 0)
            {
                return null;
            }
            if (!this.categories.ContainsKey(instanceId + ""))
            {
                return null;
            }
            CategoryNode category = this.categories[instanceId + ""];
            bool isNew = false;
            if (line == null)
            {
                line = new InvoiceLine(code, name, instanceId, defaultDepot);
                isNew = true;
                line.Note = tableKind;
            }
            if (!quickMode)
            {
                if (isNew)
                {
                    line.IsSelected = row["DEsSeri"].ToString() == "1";
                    line.IsDiscounted = row["EsPesa"].ToString() == "1";
                    line.UsesConversion = row["EsEmpaque"].ToString() == "1";
                    if (line.UsesConversion)
                    {
                        line.ConversionFactor = (decimal)row["CantEmpaq"];
                    }
                    line.IsPriced = row["UsaServ"].ToString() == "1";
                    // Decimal quantities need both the balanDecs setting and ExDecimal = 1.
                    line.IsChanged = Norletia.MainForm.IsSettingEnabled("balanDecs") && row["ExDecimal"].ToString() == "1";
                    if (row["DEsComp"].ToString() == "1")
                    {
                        line.Bindings = new List<ProductQuantity>();
                        LoadComponents(data, line);
                    }
                    // Exempt items (EsExento non-zero) get no tax set; the others take the
                    // TaxAmounts held by their ProductData.
                    if ((short)row["EsExento"] == 0)
                    {
                        line.Prices = taxes;
                    }
                    line.SelectedLotLimit = (decimal)row["Costo"];
                    line.DisplayName = line.UsesConversion ? (string)row["UndEmpaq"] : (string)row["Unidad"];
                    line.Remarks = (string)row["Unidad"];
                    // Only levels 2 and 3 have their own descriptions, Descrip2 and Descrip3.
                    for (int level = 2; level <= 3; level++)
                    {
                        line.LevelNames[level] = row["Descrip" + level].ToString();
                    }
                }
                bool usesLots = row["DEsLote"].ToString() == "1";
                // Lot-tracked items skip the level prices and the base price here.
                if (!usesLots)
                {
                    for (int level = 1; level <= 3; level++)
                    {
                        // Packaged items put Precio<n> into CostLevels and the unit price
                        // PrecioU<n> into PriceLevels; stripping "1" maps level 1 to the column
                        // PrecioU. Math.Round on decimal rounds half to even, so 12.345 with 2
                        // decimal places becomes 12.34.
                        if (line.UsesConversion)
                        {
                            line.CostLevels[level] = Math.Round((decimal)row["Precio" + level], ReferenceData.DecimalPlaces);
                            line.PriceLevels[level] = Math.Round((decimal)row[("PrecioU" + level).Replace("1", "")], ReferenceData.DecimalPlaces);
                        }
                        else
                        {
                            line.PriceLevels[level] = Math.Round((decimal)row["Precio" + level], ReferenceData.DecimalPlaces);
                        }
                    }
                    line.CurrentPrice = line.PriceLevels[basePriceLevel];
                    line.CurrentCost = line.CostLevels[basePriceLevel];
                }
                if (isNew)
                {
                    // Only new lot-tracked lines with an entry in Combos get lot records.
                    if (usesLots && this.Combos.lotsByCode.ContainsKey(code))
                    {
                        line.LotRecords = this.Combos.lotsByCode[code];
                        line.ConsumeLot(-1, 0, 0);
                    }
                }
            }
            else if (row["EsEmpaque"].ToString() == "1")
            {
                // Quick mode takes the configured level, reading the unit-price column for
                // packaged items, with PrecioU1 renamed PrecioU as in the query.
                line.CurrentPrice = (decimal)row[("PrecioU" + Norletia.MainForm.GetIntSettingWithDefault("configPrecio", 3)).Replace("U1", "U")];
            }
            else
            {
                line.CurrentPrice = (decimal)row["Precio" + Norletia.MainForm.GetIntSettingWithDefault("configPrecio", 3)];
            }
            if (isNew)
            {
                lock (this.productsByCode)
                {
                    // A code already present keeps its first line; this one is logged and returned
                    // but not registered in the dictionary, the list, the category or the tree.
                    if (this.productsByCode.ContainsKey(code))
                    {
                        FenviNia.AppHelpers.LogToTimeline("ERROR: Código: " + code + " está repetido, o tiene demasiados impuestos");
                    }
                    else
                    {

                        this.productsByCode.Add(code, line);
                        this.ProductList.Add(line);
                        category.AddItem(line);
                        Norletia.ItemTreeNode.AddProductNode(line.ProductCode, instanceId);
                    }
                }
            }
            // Kits get no depot or stock; other lines take the depot override and, when a stock
            // row was found, Existen and ExUnidad. This runs for refreshed lines too, so a refresh
            // updates stock.
            if (documentProcessor != null && line.Bindings == null)
            {
                if (documentProcessor.DepotByProduct.ContainsKey(line.ProductCode))
                {
                    line.DefaultProduct = documentProcessor.DepotByProduct[line.ProductCode];
                }
                if (data.StockRow != null)
                {
                    line.TotalQuantity = (decimal)data.StockRow["Existen"];
                    line.TotalValue = (decimal)data.StockRow["ExUnidad"];
                }
            }
            return line;
        }

        /// <summary>
        /// Adds each SAPART row's quantity to the kit's binding for that component with +=, not
        /// assignment. A self-reference is reported and skipped. A missing component, or one that
        /// is itself a kit, is skipped, and the remaining rows are still added.
        /// </summary>
        private void LoadComponents(ProductData data, InvoiceLine line)
        {
            foreach (DataRow partRow in data.AlternateRows)
            {
                string componentCode = partRow["CodAlte"].ToString();
                decimal quantity = (decimal)partRow["Cantidad"];
                bool isUnit = partRow["EsUnid"].ToString() == "1";
                if (line != null && line.Bindings != null)
                {
                    if (componentCode == line.ProductCode)
                    {
                        FenviNia.AppHelpers.ShowMessageBox(null, "Producto " + line.ProductCode + " tiene una autoreferencia", true);
                    }
                    else
                    {
                        InvoiceLine component = (InvoiceLine)FenviNia.AppHelpers.GetDictionaryValue(this.productsByCode, componentCode);
                        if (component == null || component.Bindings != null)
                        {
                            continue;
                        }
                        ProductQuantity binding = line.GetBinding(component);
                        binding.Quantity += quantity;
                        // IsUnit holds only when the part row says unit and the component is
                        // packaged; with several rows for one component, the last row's value
                        // wins.
                        binding.IsUnit = isUnit && component.UsesConversion;
                        line.SelectedLotLimit += component.SelectedLotLimit * quantity;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tax amounts keyed by tax code (CodTaxs), one entry per code.
    /// </summary>
    class TaxAmounts : Dictionary<string, decimal>
    {
        internal TaxAmounts()
        {
        }

        /// <summary>
        /// Copies the entries into a new dictionary, so adding or changing entries in one leaves
        /// the other alone.
        /// </summary>
        internal TaxAmounts Clone()
        {
            TaxAmounts copy = new TaxAmounts();
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                copy.Add(entry.Key, entry.Value);
            }
            return copy;
        }

        /// <summary>
        /// Amounts in the dictionary's enumeration order, with the keys dropped.
        /// </summary>
        internal List<decimal> ToValueList()
        {
            List<decimal> values = new List<decimal>();
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                values.Add(entry.Value);
            }
            return values;
        }

        internal bool IsEmpty()
        {
            return this.Count == 0;
        }

        /// <summary>
        /// Exact decimal equality; 0.10m matches 0.1m, since decimal comparison ignores scale.
        /// </summary>
        internal bool ContainsAmount(decimal amount)
        {
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                if (entry.Value == amount)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums every amount; an empty set gives 0.
        /// </summary>
        internal decimal Total()
        {
            decimal total = 0;
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                total += entry.Value;
            }
            return total;
        }

        /// <summary>
        /// Sets every entry equal to oldAmount to newAmount, one per pass: each pass stops
        /// enumerating right after a change, and the outer loop rescans until a pass finds none.
        /// The equality guard is needed because with equal amounts every pass would match again and
        /// the loop would never end. {A:5, B:5, C:7} with (5, 8) takes three passes and ends as
        /// {A:8, B:8, C:7}.
        /// </summary>
        internal void ReplaceAmount(decimal oldAmount, decimal newAmount)
        {
            if (oldAmount == newAmount)
            {
                return;
            }
            bool replaced = true;
            while (replaced)
            {
                replaced = false;
                foreach (KeyValuePair<string, decimal> entry in this)
                {
                    if (entry.Value == oldAmount)
                    {
                        this[entry.Key] = newAmount;
                        replaced = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// One ProductData per product or service code, as built by QueryProductData.
    /// </summary>
    class ProductDataMap : Dictionary<string, ProductData>
    {
        internal ProductDataMap()
        {
        }
    }

    /// <summary>
    /// Per-item query results: the main row, the SAEXIS stock row (products only, and only with a
    /// DocumentProcessor), a kit's SAPART rows and its non-zero taxes.
    /// </summary>
    class ProductData
    {
        internal string Code = null;
        internal DataRow Row = null;
        internal DataRow StockRow = null;
        internal List<DataRow> AlternateRows = new List<DataRow>();
        internal TaxAmounts Taxes = new TaxAmounts();

        internal ProductData(string code)
        {
            Code = code;
        }
    }
}
