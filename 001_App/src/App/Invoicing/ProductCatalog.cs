/*
 * Loads active products and services from the database into an in-memory catalog grouped by
 * category, and answers code lookups against it. The constructor reads the category tree first and
 * then fills every category, either at once or on a background thread. Meanwhile FindProduct reads
 * the shared productsByCode cache under a lock. On a miss, FindProduct resolves the item's
 * category, asks TryPrioritize to move it forward and waits in WaitUntilLoaded before trying
 * again. LoadItemRecords gathers item, tax, kit part and stock rows, and BuildProduct turns each
 * record into a new StockItem or refreshes an existing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using FenviNia;
using Norletia;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace App.Invoicing
{
    class ProductCatalog
    {
        /// <summary>
        /// Category nodes keyed by their numeric code written as text, filled once by LoadNodes.
        /// </summary>
        Dictionary<string, CategoryNode> nodesByCode;
        /// <summary>
        /// pendingNodes holds category codes in load priority order, seeded by LoadNodes in query
        /// order. WaitUntilLoaded checks loadedNodes to see whether a category has finished.
        /// </summary>
        List<string> pendingNodes, loadedNodes;
        /// <summary>
        /// Cache of built items keyed by product or service code. Reads and writes lock this
        /// dictionary because the background load adds to it while lookups run.
        /// </summary>
        Dictionary<string, StockItem> productsByCode;
        /// <summary>
        /// Maps an alternate code to its main product code; filled only in full mode when the
        /// useAlte flag is set.
        /// </summary>
        internal Dictionary<string, string> AlternateCodes;
        internal List<StockItem> Products;
        /// <summary>
        /// Index into Prices and Costs that picks SelectedAmount and SelectedCost in full mode.
        /// </summary>
        int priceLevel;
        internal PriceAdjustments Adjustments;
        string defaultDepot;
        /// <summary>
        /// Set by LoadAll once products and services are both loaded. It ends WaitUntilLoaded and
        /// makes TryPrioritize decline.
        /// </summary>
        internal bool IsLoaded;
        /// <summary>
        /// Quick mode reads only code, name, category and one price column, and skips taxes, kit
        /// parts, stock and alternate codes.
        /// </summary>
        bool isQuickMode;
        internal CategoryNode RootNode;
        DocumentManager documentManager;

        /// <summary>
        /// Returns true only when waiting for the category can help: the code is not 0, serials are
        /// off, the category is not in loadedNodes and the whole catalog is not yet loaded. Remove
        /// followed by Insert moves an already queued code to the front without duplicating it.
        /// </summary>
        internal bool TryPrioritize(string nodeCode)
        {
            if (nodeCode == "0")
            {
                return false;
            }
            if (documentManager.serialsEnabled)
            {
                return false;
            }
            if (loadedNodes.IndexOf(nodeCode) != -1)
            {
                return false;
            }
            if (IsLoaded)
            {
                return false;
            }
            pendingNodes.Remove(nodeCode);
            pendingNodes.Insert(0, nodeCode);
            return true;
        }
        /// <summary>
        /// Blocks the caller, polling every 200 ms, until the category appears in loadedNodes or
        /// either the session or this catalog reports being loaded.
        /// </summary>
        internal void WaitUntilLoaded(string nodeCode)
        {
            while (loadedNodes.IndexOf(nodeCode) == -1 && (!documentManager.session.IsLoaded && !IsLoaded))
            {
                Thread.Sleep(200);
            }
        }
        /// <summary>
        /// Alternate codes and the category tree are loaded before any item, because BuildProduct
        /// drops items whose category is unknown. With loadNow the catalog is complete when the
        /// constructor returns; otherwise it returns at once and items appear as the background
        /// thread adds them.
        /// </summary>
        internal ProductCatalog(DbConnection connection, DocumentManager _exisBuilder, bool loadNow, string _defDepo, int _curPrecioBase, bool _quickMode)
        {
            Adjustments = new PriceAdjustments(connection, _defDepo);
            isQuickMode = _quickMode;
            documentManager = _exisBuilder;
            priceLevel = _curPrecioBase;
            productsByCode = new Dictionary<string, StockItem>();
            nodesByCode = new Dictionary<string, CategoryNode>();
            pendingNodes = new List<string>();
            loadedNodes = new List<string>();
            defaultDepot = _defDepo;
            AlternateCodes = new Dictionary<string, string>();
            Products = new List<StockItem>();

            if (isQuickMode == false && ConfigForm.GetFlag("useAlte") == true)
            {
                LoadAlternateCodes(connection);
            }
            LoadNodes(connection);


            if (loadNow)
            {
                LoadAll(connection, false);
            }
            else
            {
                // The background thread passes no connection, so LoadAll opens and closes its own.
                new Thread(new ThreadStart(RunBackgroundLoad)).Start();
            }
        }
        /// <summary>
        /// Each row maps an alternate code to its product; the query excludes rows where both codes
        /// are equal. If the same alternate code appears twice, Dictionary.Add throws.
        /// </summary>
        private void LoadAlternateCodes(DbConnection connection)
        {
            DataTable table;
            string productCode, alternateCode;
            //Diccionario de alternos con el código de productos
            table = AppHelpers.QueryTable(connection, "SELECT s.CodProd as Code, s.CodAlte as Alte FROM SACODBAR s  WITH (NOLOCK) WHERE s.CodProd != s.CodAlte");

            foreach (DataRow row in table.Rows)
            {
                productCode = row["Code"].ToString();
                alternateCode = row["Alte"].ToString();
                AlternateCodes.Add(alternateCode, productCode);
            }
        }
        /// <summary>
        /// Lookup with quick mode off. Whether the item is reread still depends on update and the
        /// useProductUpdater flag.
        /// </summary>
        internal StockItem FindProduct(string code, bool update)
        {
            return FindProduct(code, update, false);
        }
        /// <summary>
        /// Tries the cache by code, then through AlternateCodes. On a miss it resolves the item's
        /// category from the database, prioritizes it, waits and tries once more; two misses return
        /// null. A hit with refresh off returns the cached object. With refresh on, the item's rows
        /// are reread on a new connection and BuildProduct updates that same object in place, so
        /// holders of it see the new prices and stock.
        /// </summary>
        internal StockItem FindProduct(string code, bool update, bool quickMode)
        {
            bool retried;
            bool found;
            StockItem product;
            string nodeCode;
            retried = false;
            found = false;
            product = null;
            while (true)
            {
                lock (productsByCode)
                {
                    product = (StockItem)AppHelpers.GetValueOrNull(productsByCode, code);
                }
                // Refresh is on when the caller asked for it and useProductUpdater is set, or
                // whenever quickMode is true. For example, update true with the flag off and
                // quickMode false gives false.
                update = update && ConfigForm.GetFlag("useProductUpdater") ? true : quickMode;

                if (product != null && !update)
                {
                    return product;
                }
                else if (product != null)
                {
                    found = true;
                    break;
                }
                if (AlternateCodes.ContainsKey(code))
                {
                    lock (productsByCode)
                    {
                        product = (StockItem)AppHelpers.GetValueOrNull(productsByCode, AlternateCodes[code]);
                    }
                }

                if (product != null && !update)
                {
                    return product;
                }
                else if (product != null)
                {
                    // Switch to the main code so the reread below queries and indexes by the
                    // product's own code rather than the alternate.
                    code = AlternateCodes[code];
                    found = true;
                    break;
                }

                // An empty category code means neither the product table nor the service table has
                // this code, so there is nothing to wait for.
                nodeCode = GetNodeCode(code);
                if (nodeCode == "")
                {
                    return null;
                }
                else
                {
                    // When TryPrioritize declines (category 0, serials on, category already loaded
                    // or catalog done), the loop retries the cache without waiting.
                    if (TryPrioritize(nodeCode))
                    {
                        WaitUntilLoaded(nodeCode);
                    }
                }
                // The loop runs at most twice: retried is set after the first miss, and a second
                // miss leaves with found still false.
                if (retried)
                {
                    break;
                }
                else
                {
                    retried = true;
                }
            }
            if (!found)
            {
                return null;
            }
            if (product == null)
            {
                return null;
            }
            else
            {
                DbConnection connection;
                Dictionary<string, ItemRecord> records;
                ItemRecord record;
                connection = AppHelpers.OpenConfiguredConnection();
                // product.Barcode holds the kind text (Prod or Serv) that BuildProduct stored, and
                // it picks the table to reread. With a code given, the read is filtered by that
                // code alone.
                records = LoadItemRecords(connection, product.Barcode, "", code);
                record = null;
                // records is null when the query failed. In that case, or when no active row
                // matches, the cached product is returned unchanged.
                if (records != null && records.Count != 0)
                {
                    record = records[code];
                }
                connection.Close();
                if (record == null)
                {
                    return product;
                }

                // Passing the existing product makes BuildProduct treat it as not new. Only prices
                // (for non-lot items), the selected amount and cost, depot and stock are
                // refreshed, and nothing is added to the cache again.
                return BuildProduct(record, product, product.Barcode, code);
            }
        }
        /// <summary>
        /// Looks in the product table first and the service table second, on a connection of its
        /// own. Returns the category code as text, or an empty string when neither table has the
        /// code.
        /// </summary>
        static string GetNodeCode(string code)
        {
            DbConnection connection;
            DataRow row;
            connection = AppHelpers.OpenConfiguredConnection();
            row = AppHelpers.GetFirstRow(connection, "SELECT s.CodProd, s.CodInst FROM SAPROD s WITH (NOLOCK) WHERE s.CodProd = " + AppHelpers.SqlQuote(code));
            if (row == null)
            {
                row = AppHelpers.GetFirstRow(connection, "SELECT s.CodServ, s.CodInst FROM SASERV s WITH (NOLOCK) WHERE s.CodServ = " + AppHelpers.SqlQuote(code));
            }
            if (row == null)
            {
                if (connection != null)
                {
                    connection.Close();
                }
                return "";
            }
            else
            {
                connection.Close();
                return row["CodInst"].ToString();
            }
        }
        /// <summary>
        /// Reads active items of one kind, keyed by code, plus their taxes, kit part rows and
        /// stock. kind is spliced into column and table names: Prod gives CodProd from SAPROD, and
        /// Serv gives CodServ from SASERV. A non-empty code limits the read to that item. Otherwise
        /// a non-empty nodeCode limits it to one category, and with both empty every active item is
        /// read. Returns null when the item query yields no table.
        /// </summary>
        private ItemRecords LoadItemRecords(DbConnection connection, string kind, string nodeCode, string code)
        {
            // allNodes is also true for single-code reads. Those reads therefore query the whole
            // tax table, and the whole stock table for the default depot, keeping only rows whose
            // code is among the records.
            bool allNodes = (nodeCode == "");
            ItemRecords records = new ItemRecords();
            string query = "";

            if (!isQuickMode)
            {
                string costColumn, extraColumns;
                // Services lack the product-only columns, so constants with the same aliases are
                // selected and BuildProduct can read one column set for both kinds.
                costColumn = (kind == "Prod") ? "CostAct" : "Costo";
                extraColumns = (kind == "Prod") ? "s.PrecioU, s.PrecioU2, s.PrecioU3, s.DEsSeri, s.EsPesa, s.DEsComp, s.DEsLote, s.ExDecimal, s.EsEmpaque, s.CantEmpaq, 0 as UsaServ, ISNULL(s.Unidad, '') as Unidad,  ISNULL(s.UndEmpaq, '') as UndEmpaq, " : "0 as PrecioU, 0 as PrecioU2, 0 as PrecioU3, 0 as DEsSeri, 0 as EsPesa, 0 as DEsLote, 0 as ExDecimal, 0 as EsEmpaque, 0 as CantEmpaq, 0 as DESComp, s.UsaServ, '' as Unidad, '' as UndEmpaq,";
                query = "SELECT s.Cod" + kind + " as Code, s.Descrip  as Name, " + extraColumns + " s." + costColumn + " as Costo, s.Precio1, s.Precio2, s.Precio3, s.CodInst, s.Descrip2, s.Descrip3, s.EsExento FROM SA" + kind.ToUpper() + " s WITH (NOLOCK) WHERE s.Activo = 1";
            }
            else
            {
                // Quick mode selects one price level from configPrecio (default 3): its Precio
                // column, EsEmpaque and the matching unit price column. Level 1's unit price
                // column has no digit, so U1 becomes U. Level 1 yields s.Precio1, s.EsEmpaque,
                // s.PrecioU, while level 2 yields s.PrecioU2.
                query = ConfigForm.GetIntOrDefault("configPrecio", 3) + "";
                query = "s.Precio" + query + ", " + (kind == "Prod" ? "s.EsEmpaque, s.PrecioU" + query + ", " : "0 as EsEmpaque, 0 as PrecioU" + query + ", ");
                query = query.Replace("U1", "U");
                query = "SELECT s.Cod" + kind + " as Code, " + query + " s.CodInst, s.Descrip as Name FROM SA" + kind.ToUpper() + " s WITH (NOLOCK) WHERE s.Activo = 1";
            }

            if (code == "")
            {
                if (!allNodes)
                {
                    query += " AND s.CodInst = " + AppHelpers.SqlQuote(nodeCode);
                }
            }
            else
            {
                query += " AND s.Cod" + kind + " = " + AppHelpers.SqlQuote(code);
            }

            DataTable table = AppHelpers.QueryTable(connection, query);
            if (table == null)
            {
                return null;
            }
            List<string> compositeCodes = new List<string>();
            Dictionary<string, List<string>> codesByDepot = new Dictionary<string, List<string>>();
            foreach (DataRow row in table.Rows)
            {
                // If the query returns the same code twice, records.Add throws.
                string rowCode = (string)row["Code"];

                records.Add(rowCode, new ItemRecord(rowCode));
                records[rowCode].ItemRow = row;
                // The quick mode test comes first because the quick query has no DEsComp column.
                if (!isQuickMode && row["DEsComp"].ToString() == "1")
                {
                    compositeCodes.Add(rowCode);
                }

                // Each item is grouped under its alternate depot from the document manager, or
                // else the default depot, so stock is read with one query per depot.
                if (documentManager != null)
                {
                    string depot = documentManager.altDepotByProduct.ContainsKey(rowCode) ? documentManager.altDepotByProduct[rowCode] : defaultDepot;
                    if (!codesByDepot.ContainsKey(depot))
                    {
                        codesByDepot.Add(depot, new List<string>());
                    }
                    codesByDepot[depot].Add(rowCode);
                }
            }

            //Impuestos
            string codeList = AppHelpers.ToSqlInList(records.Keys);
            string compositeList = AppHelpers.ToSqlInList(compositeCodes);
            // Taxes, kit parts and stock are read only in full mode and only when at least one
            // item was found.
            if (codeList != "" && !isQuickMode)
            {
                string taxTable;
                DataTable taxes;
                taxTable = (kind == "Prod" ? "SATAXPRD" : "SATAXSRV");
                taxes = AppHelpers.QueryTable(connection, "SELECT d.Cod" + kind + " as Code, d.Monto as Tax, d.CodTaxs as codeTax FROM " + taxTable + " d WITH (NOLOCK) " + (allNodes ? "" : (" WHERE d.Cod" + kind + " IN " + codeList)));
                foreach (DataRow taxRow in taxes.Rows)
                {
                    string taxCode = (string)taxRow["Code"];
                    decimal taxAmount = (decimal)taxRow["Tax"];
                    // Zero amounts are not stored. Rows for items outside this read are ignored,
                    // which matters when the tax table is read whole.
                    if (taxAmount != 0 && records.ContainsKey(taxCode))
                    {
                        records[taxCode].Taxes.Add((string)taxRow["codeTax"], taxAmount);
                    }
                }

                // Kit parts and stock are read only for products; services keep an empty
                // AlternateRows and no StockRow.
                if (kind == "Prod")
                {
                    if (compositeList != "")
                    {
                        DataTable parts;

                        parts = AppHelpers.QueryTable(connection, "SELECT s.CodProd, s.CodAlte, s.EsUnid, s.Cantidad FROM SAPART s WITH (NOLOCK) WHERE s.CodProd IN " + compositeList);
                        foreach (DataRow partRow in parts.Rows)
                        {
                            string parentCode = (string)partRow["CodProd"];
                            // Each part row is attached to its kit's record. LoadNodeProducts
                            // later uses a non-empty list to build the kit after its components.
                            records[parentCode].AlternateRows.Add(partRow);
                        }
                    }
                    if (documentManager != null)
                    {
                        string depotCodes;
                        bool wholeDepot;
                        DataTable stock;
                        foreach (KeyValuePair<string, List<string>> depotEntry in codesByDepot)
                        {
                            depotCodes = AppHelpers.ToSqlInList(depotEntry.Value);
                            // The depot is read without an IN list only when no category filter
                            // applies and the depot is the default one. The Contains check then
                            // drops stock rows for items not grouped under that depot in this
                            // read.
                            wholeDepot = allNodes && defaultDepot == depotEntry.Key;
                            stock = AppHelpers.QueryTable(connection, "SELECT s.CodProd, (s.Existen) as Existen, (s.ExUnidad) as ExUnidad FROM SAEXIS s  WITH (NOLOCK) WHERE s.CodUbic = " + AppHelpers.SqlQuote(depotEntry.Key) + (wholeDepot ? "" : " AND s.CodProd IN " + depotCodes));
                            foreach (DataRow stockRow in stock.Rows)
                            {
                                string stockCode = (string)stockRow["CodProd"];
                                if (!wholeDepot || codesByDepot[depotEntry.Key].Contains(stockCode))
                                {
                                    records[stockCode].StockRow = stockRow;
                                }
                            }
                        }
                    }
                }
            }


            return records;
        }
        /// <summary>
        /// Looks the category up in the tree built by LoadNodes, returning null for an unknown
        /// code.
        /// </summary>
        internal CategoryNode GetNode(DbConnection connection, int code)
        {
            return (CategoryNode)AppHelpers.GetValueOrNull(nodesByCode, code + "");
        }
        /// <summary>
        /// Builds the category tree from SAINSTA. Every category becomes a node in nodesByCode and
        /// is queued in pendingNodes, then each is linked under its parent. A parent code with no
        /// matching category links the node under RootNode (code 0, parent -1).
        /// </summary>
        private void LoadNodes(DbConnection connection)
        {
            DataTable table;
            int nodeCode;
            string description;
            int parentCode;
            string kind;
            CategoryNode node;
            // The external ItemNode registry is reset here, before categories and, later, items
            // are registered into it.
            Norletia.ItemNode.Reset(0);
            table = AppHelpers.QueryTable(connection, "SELECT  s.CodInst, s.Descrip, s.InsPadre, s.TipoIns FROM SAINSTA s WITH (NOLOCK) ORDER BY s.InsPadre");

            RootNode = new CategoryNode(0, "", -1, "");
            foreach (DataRow row in table.Rows)
            {
                nodeCode = (int)row["CodInst"];
                description = row["Descrip"].ToString();
                parentCode = (int)row["InsPadre"];
                kind = ((short)row["TipoIns"]) == 0 ? "Prod" : "Serv";
                // Name receives the kind text, Prod for TipoIns 0 and Serv otherwise, while the
                // description goes to Alias.
                node = new CategoryNode(nodeCode, description, parentCode, kind);
                nodesByCode.Add(nodeCode + "", node);
                pendingNodes.Add(nodeCode + "");
            }

            // The parent is looked up only when the parent code differs from the previous node's,
            // and is reused while consecutive nodes share it. The query's sort by parent code is
            // what groups siblings together.
            int currentParent = -1;
            CategoryNode parent = null;
            foreach (CategoryNode child in nodesByCode.Values)
            {
                if (currentParent != child.ParentCode)
                {
                    currentParent = child.ParentCode;
                    if (nodesByCode.ContainsKey(currentParent + ""))
                    {
                        parent = nodesByCode[child.ParentCode + ""];
                    }
                    else
                    {
                        parent = RootNode;
                    }
                }
                parent.AddChild(child);
                child.Parent = parent;
                Norletia.ItemNode.Register(child.Code, currentParent);
            }
        }
        /// <summary>
        /// Thread entry point; passing null makes LoadAll open and close its own connection.
        /// </summary>
        internal void RunBackgroundLoad()
        {
            LoadAll(null, true);
        }
        /// <summary>
        /// Loads every product and then every service, then sets IsLoaded, which releases any
        /// WaitUntilLoaded loop. A connection passed in is left open for the caller; one opened
        /// here is closed.
        /// </summary>
        internal void LoadAll(DbConnection connection, bool isBackground)
        {
            bool ownsConnection = false;
            if (connection == null)
            {
                connection = AppHelpers.OpenConfiguredConnection();
                ownsConnection = true;
            }
            LoadNodeProducts(connection, "Prod", "");
            LoadNodeProducts(connection, "Serv", "");

            IsLoaded = true;
            if (ownsConnection && connection != null)
            {
                connection.Close();
            }
        }
        /// <summary>
        /// Builds every record of one kind in two passes: items without part rows first, then kits,
        /// because LoadComponents only finds components already in productsByCode. A failure
        /// building one kit is reported, and the remaining kits are still built.
        /// </summary>
        private void LoadNodeProducts(DbConnection connection, string kind, string nodeCode)
        {
            Dictionary<string, ItemRecord> records = LoadItemRecords(connection, kind, nodeCode, "");
            //Añadir primero los que no tienen componentes
            foreach (KeyValuePair<string, ItemRecord> entry in records)
            {
                if (entry.Value.AlternateRows.Count == 0)
                {
                    BuildProduct(entry.Value, null, kind, entry.Key);
                }
            }
            //Añadir luego los que tienen componentes
            foreach (KeyValuePair<string, ItemRecord> entry in records)
            {
                if (entry.Value.AlternateRows.Count != 0)
                {
                    try
                    {
                        BuildProduct(entry.Value, null, kind, entry.Key);
                    }
                    catch (Exception)
                    {
                        AppHelpers.ShowOrDeferMessage("test", true);
                    }
                    
                }
            }
        }
        /// <summary>
        /// Returns distinct category codes of active products, then services, whose description
        /// contains the text. Case and accents are ignored through the Latin1_General_CI_AI
        /// collation, and at most 15 rows per kind are read. Returns an empty list when no
        /// connection can be opened.
        /// </summary>
        internal List<int> SearchItemCodes(DbConnection connection, string text)
        {
            List<int> codes;
            bool ownsConnection;
            ownsConnection = false;
            codes = new List<int>();
            if (connection == null)
            {
                connection = AppHelpers.OpenConfiguredConnection();
                if (connection == null)
                {
                    return codes;
                }
                ownsConnection = true;
            }
            SearchItemCodesIn(connection, codes, "Prod", text);
            SearchItemCodesIn(connection, codes, "Serv", text);
            if (ownsConnection)
            {
                connection.Close();
            }
            return codes;
        }

        private void SearchItemCodesIn(DbConnection connection, List<int> codes, string kind, string text)
        {
            string query = "SELECT TOP 15 s.CodInst as Code FROM SA" + kind.ToUpper() + " s WHERE s.Activo = 1 AND s.Descrip LIKE " + AppHelpers.SqlQuote("%" + text + "%") + " COLLATE Latin1_General_CI_AI";
            
            DataTable table;
            table = AppHelpers.QueryTable(connection, query);
            if (table  != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Several matching items can share a category, so each code is added once.
                    if (!codes.Contains((int)row["Code"]))
                    {
                        codes.Add((int)row["Code"]);
                    }
                }
            }
        }
        /// <summary>
        /// Turns one record into a StockItem, or refreshes the one passed in. Returns null when
        /// there is no item row, the category code is 0 or the category is unknown. A new item gets
        /// its flags, kit lines, taxes, cost, unit and extra descriptions once, and is added to the
        /// cache, its category and Products. New and existing items alike get prices, depot and
        /// stock on every call.
        /// </summary>
        private StockItem BuildProduct(ItemRecord record, StockItem product, string kind, string code)
        {
            TaxAmounts taxes;
            DataRow row;

            taxes = record.Taxes;
            
            row = record.ItemRow;
            if (row == null)
            {
                return null;
            }
            string productCode;
            string name;
            productCode = row["Code"].ToString();
            name = row["Name"].ToString();
            int nodeCode;
            nodeCode = (int)row["CodInst"];
            if (nodeCode == 0)
            {
                return null;
            }
            if (!nodesByCode.ContainsKey(nodeCode + ""))
            {
                return null;
            }
            CategoryNode node = nodesByCode[nodeCode + ""];
            bool isNew=false;
            if (product == null)
            {
                product = new StockItem(productCode, name, nodeCode, defaultDepot);
                isNew = true;
                // The kind text is kept in Barcode so FindProduct can later reread the item from
                // the right table.
                product.Barcode = kind;
            }


            if (!isQuickMode)
            {
                int index;

                if (isNew)
                {
                    // Flags come from 0/1 columns compared as text, so any other value, including
                    // a null column, reads as false.
                    product.IsExempt = (row["DEsSeri"] + "" == "1");
                    product.IsDiscounted = (row["EsPesa"] + "" == "1");
                    product.IsReturn = (row["EsEmpaque"] + "" == "1");
                    if (product.IsReturn)
                    {
                        product.Factor = (decimal)row["CantEmpaq"];
                    }
                    product.IsSerial = (row["UsaServ"] + "" == "1");
                    // IsBulk needs both the balanDecs flag and the item's ExDecimal column.
                    product.IsBulk = (ConfigForm.GetFlag("balanDecs") && (row["ExDecimal"] + "" == "1"));

                    // Kit lines are built here, so each component must already be cached;
                    // LoadNodeProducts ensures this by building kits last.
                    if (row["DEsComp"] + "" == "1")
                    {
                        product.ProductLines = new List<ProductPricing>();
                        LoadComponents(record, product);
                    }

                    // The tax set is attached only when EsExento is 0; other items are not given
                    // it.
                    if ((short)row["EsExento"] == 0)
                    {
                        product.Quantities = taxes;
                    }

                    product.BatchCost = (decimal)row["Costo"];
                    // Items with IsReturn set take the package unit as description, others the
                    // base unit.
                    product.Description = product.IsReturn ? (string)row["UndEmpaq"] : (string)row["Unidad"];
                    product.Code = (string)row["Unidad"];

                    // Fills Labels[3] and Labels[2] from Descrip3 and Descrip2.
                    for (index = 3; index > 1; --index)
                    {
                        product.Labels[index] = row["Descrip" + index] + "";
                    }
                }

                bool billetes;

                // Items whose DEsLote is 1 get no level prices here. A new one instead takes its
                // lots from Adjustments.LotsByProduct when that has its code.
                billetes = (row["DEsLote"] + "" == "1");
                if (!billetes)
                {
                    // Levels 1 to 3 are read and rounded to InvoiceData.RoundingDigits. For items
                    // with IsReturn set, Precio columns fill Costs and unit price columns fill
                    // Prices; removing the digit 1 maps level 1 to PrecioU, while level 2 stays
                    // PrecioU2. Other items put Precio columns in Prices.
                    for (int level = 1; level < 4; ++level)
                    {
                        if (product.IsReturn)
                        {
                            product.Costs[level] = Math.Round((decimal)row["Precio" + level], InvoiceData.RoundingDigits);
                            product.Prices[level] = Math.Round((decimal)row[("PrecioU" + level).Replace("1", "")], InvoiceData.RoundingDigits);
                        }
                        else
                        {
                            product.Prices[level] = Math.Round((decimal)row["Precio" + level], InvoiceData.RoundingDigits);
                        }
                    }
                    // The catalog's price level picks the amount and cost used by default.
                    product.SelectedAmount = product.Prices[priceLevel];
                    product.SelectedCost = product.Costs[priceLevel];
                }

                if (isNew)
                {
                    if (billetes && Adjustments.LotsByProduct.ContainsKey(productCode))
                    {
                        product.Batches = Adjustments.LotsByProduct[productCode];
                        product.Consume(-1, 0, 0);
                    }
                }
            }
            else
            {
                if (row["EsEmpaque"] + "" == "1")
                {
                    // Reads the same column the quick query selected: configPrecio 1 gives
                    // PrecioU, and 3 gives PrecioU3.
                    product.SelectedAmount = (decimal)row[("PrecioU" + ConfigForm.GetIntOrDefault("configPrecio", 3)).Replace("U1", "U")];
                }
                else
                {
                    product.SelectedAmount = (decimal)row["Precio" + ConfigForm.GetIntOrDefault("configPrecio", 3)];
                }
            }
            if (isNew)
            {
                lock (productsByCode)
                {
                    // A code seen before is logged and not added again, but the new object is
                    // still returned to the caller.
                    if (productsByCode.ContainsKey(productCode))
                    {
                        AppHelpers.AppendTimelineEntry("ERROR: Código: " + productCode + " está repetido, o tiene demasiados impuestos");
                    }
                    else
                    {
                        productsByCode.Add(productCode, product);
                        Products.Add(product);
                        node.AddProduct(product);
                        Norletia.ItemNode.Register(product.ProductCode, nodeCode);
                    }
                }
            }

            // Depot and stock are applied on every build to items without kit lines, so a reread
            // refreshes them. Stock rows exist only for products read while a document manager is
            // set.
            if (documentManager != null)
            {
                if (product.ProductLines == null)
                {
                    if (documentManager.altDepotByProduct.ContainsKey(product.ProductCode))
                    {
                        product.DefaultProductType = documentManager.altDepotByProduct[product.ProductCode];
                    }

                    if (record.StockRow != null)
                    {
                        product.TotalQuantity = (decimal)record.StockRow["Existen"];
                        product.TotalValue = (decimal)record.StockRow["ExUnidad"];
                    }
                }
            }

            return product;
        }

        /// <summary>
        /// Adds each part as a line of the kit. A self-reference is reported and skipped. A
        /// component that is missing or is itself a kit is skipped, and later parts are still added.
        /// Repeated components add up through FindOrAddLine. BatchCost grows by component cost
        /// times quantity: a kit cost of 2.00 plus two units at 1.50 gives 5.00.
        /// </summary>
        private void LoadComponents(ItemRecord record, StockItem product)
        {
            string componentCode;
            decimal quantity;
            bool byUnit;
            StockItem component;
            ProductPricing line;
            foreach (DataRow row in record.AlternateRows)
            {
                componentCode = row["CodAlte"].ToString();
                quantity = (decimal)row["Cantidad"];
                byUnit = (row["EsUnid"] + "" == "1");
                // Without a product or a kit line list, every row is skipped.
                if (product == null || product.ProductLines == null)
                {
                    continue;
                }
                if (componentCode == product.ProductCode)
                {
                    AppHelpers.ShowAlert(null, "Producto " + product.ProductCode + " tiene una autoreferencia", true);
                    continue;
                }
                // Components are taken only from the cache, never read from the database here.
                component = (StockItem)AppHelpers.GetValueOrNull(productsByCode, componentCode);
                if (component == null || component.ProductLines != null)
                {
                    continue;
                }
                line = product.FindOrAddLine(component);
                line.Quantity += quantity;
                // A component repeated across rows keeps the IsByUnit value of its last row.
                line.IsByUnit = byUnit && component.IsReturn;
                product.BatchCost += component.BatchCost * quantity;

            }
        }
    }
}
