/*
 * Keeps one order, invoice or credit document in memory with its lines, customer, payments and
 * derived totals, and writes its table and seat state back to the database. CreateDocument either
 * builds a new document or appends to a source one: it reads a SAFACT header and item rows, then
 * loads serials and customer data. Recalculate rebuilds Calculator and the totals from the lines,
 * discounts and Payments, with ClassifyPayments and ComputeTip feeding it. SaveOrders turns line
 * and seat counts into OrderStore records and LogSchema round entries, opening a connection for
 * each step. Most branches switch on the single-letter CodeType and on the current country.
 */
using Cynero;
using Evsalio;
using Iris;
using DorriNix;
using FenviNia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Braviro;
using Norletia;

namespace Documents
{
    class OrderDocument
    {
        internal const int LineLimit = 52;

        internal const string PartialCancelCode = "COMOCANCEL_PARTIAL";

        internal const string OrderCode = "E";

        /// <summary>
        /// CodeType values Ö and Ü make SaveOrders return before writing anything and make
        /// IsConfigured return false; GetPrinterName maps both to PrxVisor.
        /// </summary>
        internal const string ViewerCodeOe = "Ö";

        internal const string ViewerCodeAe = "Ä";

        internal const string ViewerCodeUe = "Ü";

        internal const string SpecialInvoiceCode = "G";

        internal const string ProformaCode = "F";

        /// <summary>
        /// SeatOccupiedCode, SeatClosedCode and SeatEmptyCode match the texts kept in SeatNames,
        /// which SaveOrders joins with colons into the stored seat state string.
        /// </summary>
        internal const string SeatOccupiedCode = "SSO";

        internal const string SeatClosedCode = "SSC";

        internal const string SeatEmptyCode = "SSE";

        /// <summary>
        /// InvoiceCode and CreditNoteCode match the CodeType texts A and B tested throughout; for
        /// example, Recalculate skips customer and amount discounts for B.
        /// </summary>
        internal const string InvoiceCode = "A";

        internal const string CreditNoteCode = "B";

        internal OrderTicketPrinter Config;

        /// <summary>
        /// Set from the environment's Company in the constructor; LoadSerials and the serial reset
        /// methods reach the serial store through its Serials member.
        /// </summary>
        internal DocumentProcessor Serials;

        /// <summary>
        /// Obtained in the constructor from the environment's Payments for this code type and
        /// loaded document number.
        /// </summary>
        internal DocumentLog Template;

        internal ZoneKind Format;

        /// <summary>
        /// Replaced with a new FiscalTotals on each Recalculate and null until the first one, which
        /// makes ResetForCalculation return false. ComputeTip calls it, so it has to be set before
        /// a tip is computed.
        /// </summary>
        internal FiscalTotals Calculator;

        /// <summary>
        /// Amount-based discount from the last Recalculate; reset to 0 first and left at 0 for type
        /// B documents.
        /// </summary>
        internal decimal AmountDiscount;

        /// <summary>
        /// CreateDocument clears this on the source document it merges into, on each of its exit
        /// paths, including a failed connection.
        /// </summary>
        internal bool PendingReset;

        internal int Counter;

        internal int SeatNumber;

        internal bool IsLocked;

        /// <summary>
        /// Read from BraviroUsaCarnet when a type B document is built from an invoice;
        /// UsesCarnetBilling honours it only for B.
        /// </summary>
        internal bool UsesCarnet;

        /// <summary>
        /// Width passed to ReportService.PadRightText for document numbers before they are looked
        /// up or recorded as tables.
        /// </summary>
        internal static int DefaultKey;

        internal bool HasSeatTable;

        /// <summary>
        /// Environment given to the constructor; RefreshEmployeeWarning compares the customer with
        /// its CurrentCustomer.
        /// </summary>
        internal ReferenceData Context;

        internal AliasEntry DefaultSeries;

        /// <summary>
        /// When Retail, a Venezuelan Recalculate can switch lines to ServiceRate 9 or 7.
        /// </summary>
        internal PriceMode PricingMode;

        internal bool IsRounded;

        /// <summary>
        /// 0, 9 or 7 after a Venezuelan rate recalculation, chosen from GetTaxCategory.
        /// </summary>
        internal decimal ServiceRate;

        internal bool IsPrinted;

        internal DataRow SourceRow;

        internal DataTable SourceTable;

        internal bool IsClosed;

        internal bool IsCancelled;

        internal bool IsReturned;

        /// <summary>
        /// When set, Recalculate takes NetTotal from ManualTotal instead of the calculator;
        /// CreateDocument sets it for type B and AssignCustomer clears it.
        /// </summary>
        internal bool UseManualTotal;

        /// <summary>
        /// Set by the constructor; when true, Recalculate recomputes TipAmount through ComputeTip.
        /// It is false whenever a tip item name is configured, which is the case where TipLine
        /// carries the tip instead.
        /// </summary>
        internal bool AddsTip;

        /// <summary>
        /// While true, Recalculate leaves TipLine untouched; ResetForCalculation clears it.
        /// </summary>
        internal bool PendingRefresh;

        /// <summary>
        /// Number the document was opened from; SaveOrders fills it from the printer correlative
        /// for a new whole-table order of type E.
        /// </summary>
        internal string LoadedDocument;

        /// <summary>
        /// SaveOrders writes one order record per entry. While the table stays open, it marks the
        /// entry equal to TableId ORD_OPENABLE and the others ORD_SLAVE.
        /// </summary>
        internal List<int> SeatIndexes;

        /// <summary>
        /// Supplies Key and Alias for saved orders, round logs and the purchase snapshot.
        /// </summary>
        internal AliasEntry Series;

        /// <summary>
        /// Single-letter kind that selects the printer name, discount rules, serial handling and
        /// whether SaveOrders writes at all.
        /// </summary>
        internal string CodeType;

        /// <summary>
        /// Result of GetTaxCategory; under retail pricing Recalculate turns Base into ServiceRate 9
        /// and Reduced into 7.
        /// </summary>
        internal enum TaxCategory
        {
            Base,
            Reduced,
            Standard,
            Exempt,
            Maximum,
        }

        /// <summary>
        /// Uses TaxableBase and the payment sums left by the previous Recalculate. With no
        /// payments, CashPayments and PaymentsTotal are both 0, so the document counts as all cash.
        /// For example, a base of 1,500,000 paid in cash gives Base, and 3,000,000 in cash gives
        /// Reduced. When other payments make CashPayments differ from PaymentsTotal the result is
        /// Standard, and above 100,000,000 Maximum wins before the payment test.
        /// </summary>
        internal TaxCategory GetTaxCategory()
        {
            if (MainForm.IsSettingEnabled("useSpecialTax") == false)
            {
                return TaxCategory.Exempt;
            }

            if (Country.GetCurrentCountry() == Country.Venezuela && CurrentCustomer.IsEnabled)
            {
                if (TaxableBase > 100000000)
                {
                    return TaxCategory.Maximum;
                }

                if (CashPayments == PaymentsTotal)
                {
                    if (TaxableBase > 2000000)
                    {
                        return TaxCategory.Reduced;
                    }

                    return TaxCategory.Base;
                }
                return TaxCategory.Standard;
            }

            return TaxCategory.Exempt;
        }

        /// <summary>
        /// Line that carries the tip when a tip item name is configured; Recalculate zeroes its
        /// price, recomputes totals and sets the price from ComputeTip.
        /// </summary>
        internal DocumentLine TipLine;

        /// <summary>
        /// Multiplies GrossTotal, plus RoundingAdjustment only in Guatemala, by the percent setting
        /// and rounds through Calculator. With GrossTotal 100 and a setting of 0.1 the unrounded
        /// tip is 10.
        /// </summary>
        internal decimal ComputeTip()
        {
            decimal tipBase = (GrossTotal + ((Country.GetCurrentCountry() == Country.Guatemala) ? RoundingAdjustment : 0)) * MainForm.GetPercentSetting();
            decimal tip = Calculator.ApplyRounding(tipBase);
            return tip;
        }

        /// <summary>
        /// Uses documentNumber as both the loaded and the looked-up number, with code type A and no
        /// table, seat or seat list.
        /// </summary>
        internal static OrderDocument CreateDocument(OrderDocument source, ReferenceData environ, AliasEntry series, string documentNumber, string documentType)
        {
            return CreateDocument(source, environ, series, documentNumber, "A", documentNumber, documentType, "", -1, -1, null, "");
        }

        /// <summary>
        /// Same as the overload above but with document type E, so the header is looked up as
        /// number plus E.
        /// </summary>
        internal static OrderDocument CreateDocument(OrderDocument source, ReferenceData environ, AliasEntry series, string documentNumber)
        {
            return CreateDocument(source, environ, series, documentNumber, "A", documentNumber, "E", "", -1, -1, null, "");
        }

        /// <summary>
        /// Uses codeType both as the code type and as the type appended to the number in the header
        /// lookup, with no source document.
        /// </summary>
        internal static OrderDocument CreateDocument(ReferenceData environ, AliasEntry series, string documentNumber, string codeType)
        {
            return CreateDocument(null, environ, series, documentNumber, codeType, documentNumber, codeType, "", -1, -1, null, "");
        }

        /// <summary>
        /// Table numbers from 10000 up are always accepted; lower ones only when a merged table
        /// with that number is in PendingActions.
        /// </summary>
        internal bool HasLineFor(int tableNumber)
        {
            if (tableNumber >= 10000)
            {
                return true;
            }
            foreach (TableInfo table in PendingActions)
            {
                if (table.TableNumber == tableNumber)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lets the loaded number differ from the number read from SAFACT.
        /// </summary>
        internal static OrderDocument CreateDocument(ReferenceData environ, AliasEntry series, string loadedDocument, string codeType, string documentNumber, string documentType)
        {
            return CreateDocument(null, environ, series, loadedDocument, codeType, documentNumber, documentType, "", -1, -1, null, "");
        }

        /// <summary>
        /// Code type B with document type A: any number other than NEW reads that invoice and
        /// builds a return against it, while the loaded document stays empty.
        /// </summary>
        internal static OrderDocument CreateBlankDocument(ReferenceData environ, AliasEntry series, string documentNumber)
        {
            return CreateDocument(null, environ, series, "", "B", documentNumber, "A", "", -1, -1, null, "");
        }

        /// <summary>
        /// Returns null when no connection is available, the header is missing or the user declines
        /// a second return. Otherwise it returns source, extended with the loaded lines, or a new
        /// document. lineOffset is the source's line count, so serial row numbers, which start at 1
        /// per invoice, land on the appended lines.
        /// </summary>
        internal static OrderDocument CreateDocument(OrderDocument source, ReferenceData environ, AliasEntry series, string loadedDocument, string codeType, string documentNumber, string documentType, string specialTableName, int tableId, int seatIndex, List<string> seats, string customerCode)
        {
            OrderDocument document = null;
            // Padded before documentNumber changes below; recorded in the source's PendingActions
            // when merging.
            string tableName = ReportService.PadRightText(documentNumber, DefaultKey);
            int lineOffset = source == null ? 0 : source.Lines.Count;
            DbConnection connection = AppHelpers.GetSqlConnection();
            if (connection == null)
            {
                if (source != null && source.PendingReset)
                {
                    source.PendingReset = false;
                }
                return null;
            }

            DataRow header = null;
            bool loaded = true;
            // NEW means an empty document: no header or items are read and both numbers become
            // empty, yet loaded stays true, so a document is still returned.
            if (documentNumber != "NEW")
            {
                documentNumber = ReportService.PadRightText(documentNumber, DefaultKey);
                // The number is padded to DefaultKey before being joined with the type, to match
                // the NumeroD + TipoFac expression in the query.
                header = AppHelpers.GetFirstRow(connection, "SELECT s.CodClie, s.Telef, s.Descrip, s.Direc1, s.Direc2, s.MtoTax, s.NumeroF as refFactura, s.NumeroP as refDataPrinter, s.CancelTips, s.FechaT as refDate, s.Monto, s.Descto1, s.BraviroUsaCarnet, ISNULL(s.ComoID, '') as ComoID FROM SAFACT s  WITH (NOLOCK) WHERE s.NumeroD + s.TipoFac = " + AppHelpers.QuoteSql(documentNumber + documentType));
                if (header == null)
                {
                    loaded = false;
                }
            }
            else
            {
                documentNumber = "";
                loadedDocument = "";
            }

            decimal originalAmount = 0;
            decimal originalDiscount = 0;
            decimal cancelledTips = 0;
            DataRow referenceRow = null;
            string referenceDocument = "";
            // Type B builds a return. If a B row already references this number the user is asked
            // to confirm, and declining abandons the load.
            if (loaded && codeType == "B")
            {
                DataRow existingReturn = AppHelpers.GetFirstRow(connection, "SELECT s.NumeroF as refFactura, s.NumeroP as refDataPrinter, s.FechaT as refDate FROM SAFACT s  WITH (NOLOCK) WHERE s.TipoFac = 'B' AND s.NumeroR = " + AppHelpers.QuoteSql(documentNumber));
                if (existingReturn != null && AppHelpers.ConfirmPrompt("Esta factura ya tiene una devolución. Desea continuar?") == false)
                {
                    loaded = false;
                }
                else
                {
                    // Monto, Descto1 and CancelTips are kept for the discount percent, manual
                    // total and tip that are set after the lines load.
                    originalAmount = (decimal)header["Monto"];
                    originalDiscount = (decimal)header["Descto1"];
                    referenceRow = header;
                    referenceDocument = documentNumber;
                    if (MainForm.ShowTipPrompt() && header["CancelTips"].ToString() != "")
                    {
                        cancelledTips = (decimal)header["CancelTips"];
                    }
                }
            }

            if (loaded)
            {
                string seatFilter = "";
                // A seat restricts the item query to that seat and excludes ST_PAD items.
                if (seatIndex != -1)
                {
                    seatFilter = " AND BraviroSeat = '" + seatIndex + "' AND BraviroItemState !='ST_PAD'";
                }

                DataTable items = null;
                string serialDocument = documentNumber;
                // Items are read only when a header exists; serialDocument keeps the padded number
                // for LoadSerials.
                if (header != null)
                {
                    items = AppHelpers.GetDataTable(connection, SqlQueries.InvoiceItemsQuery(documentNumber + documentType, environ.BraviroExtensionsEnabled, false, false, seatFilter));
                    documentNumber = "";
                }

                string lastState = "";
                DocumentLine lastParent = null;
                // Merging reuses source and adds the opened table to its PendingActions, which
                // SaveOrders later writes as ORD_RECYCLE.
                if (source != null)
                {
                    document = source;
                    document.PendingActions.Add(new TableInfo(tableName, tableId));
                }
                else
                {
                    document = new OrderDocument(environ, series, null, loadedDocument, codeType, specialTableName, tableId, seatIndex, seats, referenceDocument, referenceRow);
                }

                if (items != null)
                {
                    foreach (DataRow row in items.Rows)
                    {
                        string itemCode = row["CodItem"].ToString();
                        DocumentLine line = new DocumentLine(document, itemCode);
                        InvoiceLine item = environ.Company.Items.GetProduct(itemCode, true);
                        bool isNewItem = false;
                        string location = (string)row["CodUbic"];
                        // A product missing from the catalog gets a placeholder with four
                        // level-name and price slots, filled from the row further down.
                        if (item == null)
                        {
                            item = new InvoiceLine(itemCode, row["Descrip1"].ToString(), 0, location);
                            isNewItem = true;
                        }

                        if (isNewItem)
                        {
                            item.LevelNames = new string[4];
                            item.PriceLevels = new decimal[4];
                        }

                        decimal total = 0;
                        decimal quantity = 0;
                        decimal discount = 0;
                        total = (decimal)row["TotalItem"];
                        quantity = (decimal)row["Cantidad"];
                        discount = (decimal)row["Descto"];
                        // A negative Descto is a per-unit amount and is turned into a line total,
                        // so both forms are line totals afterwards.
                        if (discount < 0)
                        {
                            discount = Math.Abs(discount) * quantity;
                        }

                        string seatText = row["BraviroSeat"].ToString();
                        // An empty seat defaults to 1 and an empty status to NotRead.
                        if (seatText == "")
                        {
                            seatText = "1";
                        }

                        int seat = int.Parse(seatText);
                        string statusText = row["BraviroItemCState"].ToString();
                        ItemStatus status;
                        if (statusText == "")
                        {
                            status = ItemStatus.NotRead;
                        }
                        else
                        {
                            status = TypedLookupItem<ItemStatus>.Get(statusText);
                        }

                        string itemState = row["BraviroItemState"].ToString();
                        // ST_SLA rows attach to the last top-level line and take its state; ST_NEW
                        // and empty states then become ST_COM.
                        if (itemState == "ST_SLA")
                        {
                            line.ParentLine = lastParent;
                            itemState = lastState;
                        }

                        if (itemState == "ST_NEW" || itemState == "")
                        {
                            itemState = "ST_COM";
                        }

                        // The seat list grows with SSO up to the row's seat; for example, two
                        // entries and seat 4 add SSO at positions 3 and 4. Rows for seat 0 or a
                        // closed seat are skipped. The list belongs to the caller, and a newly
                        // built document keeps the same list object as SeatNames.
                        if (seats != null && document.CodeType != "B" && seats.Count != 0)
                        {
                            while (seat > seats.Count)
                            {
                                seats.Add("SSO");
                            }
                            if (seat == 0 || seats[seat - 1] == "SSC")
                            {
                                continue;
                            }
                        }

                        // Worked example: TotalItem 90, Cantidad 3 and Descto -10 give discount
                        // 30, total 120, unit price 40 and per-unit discount 10. A Cantidad of 0
                        // makes these divisions throw DivideByZeroException.
                        total += discount;
                        bool byUnit = row["EsUnid"].ToString() == "0" && item.UsesConversion;
                        // The catalog product's price and cost hold the row's unit price while the
                        // line is initialised and are restored afterwards, so only placeholder
                        // products keep the row price.
                        decimal savedPrice = item.CurrentPrice;
                        decimal savedCost = item.CurrentCost;
                        item.CurrentCost = (item.CurrentPrice = total / quantity);
                        discount /= quantity;
                        if (isNewItem)
                        {
                            for (int nameIndex = 2; nameIndex <= 3; nameIndex++)
                            {
                                item.LevelNames[nameIndex] = row["Descrip" + nameIndex].ToString();
                            }

                            for (int levelIndex = 1; levelIndex <= 3; levelIndex++)
                            {
                                item.CostLevels[levelIndex] = (item.PriceLevels[levelIndex] = item.CurrentPrice);
                            }
                        }

                        string comment;
                        comment = row["BraviroComment"].ToString();
                        int lineId = (int)row["NroUnicoL"];
                        // Lines are fixed unless the load is for type E, and always when merging
                        // into an A or B source.
                        bool isFixed = codeType != "E";
                        if (source != null)
                        {
                            if (source.CodeType == "A" || source.CodeType == "B")
                            {
                                isFixed = true;
                            }
                        }
                        bool isMerged = source != null;

                        line.Initialize(item, location, quantity, discount, 0, false, seat, itemState, status, line.ParentLine, comment, false, false, series.Key, "", isFixed, isMerged, "", null, lineId, byUnit, false);
                        line.ExtraText = row["CodMeca"].ToString();
                        line.Hint = row["BraviroCPrinter"].ToString();
                        string uuid = row["BraviroUUID"].ToString();
                        // A non-empty BraviroUUID replaces the line's DisplayText.
                        if (AppHelpers.IsNullOrEmpty(uuid) == false)
                        {
                            line.DisplayText = uuid;
                        }

                        if (isNewItem == false)
                        {
                            item.CurrentPrice = savedPrice;
                            item.CurrentCost = savedCost;
                        }

                        // Only top-level lines become the parent that later ST_SLA rows attach to.
                        if (line.ParentLine == null)
                        {
                            lastState = line.ContextCode;
                            lastParent = line;
                        }
                    }
                }

                // Serials use the padded number and lineOffset, so they match lines appended after
                // the source's own.
                document.LoadSerials(connection, serialDocument, documentType, lineOffset);
                if (codeType == "B")
                {
                    // The percent is Descto1 over Monto; for example, 20 of 200 gives 10. A Monto
                    // of 0 gives 0 instead of dividing. The original discount becomes the manual
                    // NetTotal and the cancelled tips become the tip.
                    if (originalAmount != 0)
                    {
                        document.DiscountPercent = (originalDiscount * 100 / originalAmount);
                    }
                    else
                    {
                        document.DiscountPercent = 0;
                    }

                    document.TipAmount = cancelledTips;
                    document.UseManualTotal = true;
                    document.ManualTotal = originalDiscount;
                    document.UsesCarnet = (short)header["BraviroUsaCarnet"] == 1;
                }
                // A source flagged PendingReset is cleared and then treated as absent, so the
                // customer below is set on the merged document as for a new one.
                if (source != null && source.PendingReset)
                {
                    source.PendingReset = false;
                    source = null;
                }

                if (source == null)
                {
                    Customer2 customer = null;
                    if (header != null)
                    {
                        // The header's CodClie overrides the customerCode argument.
                        customerCode = header["CodClie"].ToString();
                    }
                    // If the code is not a key of environ.ActiveWorkflow.Customers, the environment's
                    // current customer is used.
                    if (environ.ActiveWorkflow.Customers.ContainsKey(customerCode))
                    {
                        customer = environ.ActiveWorkflow.Customers[customerCode];
                    }
                    else
                    {
                        customer = environ.CurrentCustomer;
                    }
                    document.SetCustomer(customer, null);
                    string comoId = "";
                    if (header != null)
                    {
                        comoId = header["ComoID"].ToString();
                    }

                    document.ComoId = comoId;
                    // With benefit credentials and a ComoID, membership is searched by tax id,
                    // then by phone. An empty MemberInfo is used if neither matches, so
                    // CustomerTerms is not null afterwards.
                    if (BenefitsService.HasCredentials() && comoId != "")
                    {
                        document.CurrentCustomer.CustomerTerms = BenefitsService.FindMember("", document.CurrentCustomer.TaxId);
                        if (document.CurrentCustomer.CustomerTerms == null)
                        {
                            document.CurrentCustomer.CustomerTerms = BenefitsService.FindMember(document.CurrentCustomer.Phone, "");
                        }
                        if (document.CurrentCustomer.CustomerTerms == null)
                        {
                            document.CurrentCustomer.CustomerTerms = new MemberInfo(new Membership(), "", "");
                        }
                    }
                }
            }

            // Covers paths where the flag was not cleared yet, such as a missing header.
            if (source != null && source.PendingReset)
            {
                source.PendingReset = false;
            }
            // Returns null when loading was abandoned, since document is only assigned on the
            // loaded path.
            connection.Close();
            return document;
        }

        /// <summary>
        /// Does nothing for the same customer object. Otherwise it assigns the customer, clears
        /// Notes, the customer's terms and PendingAdjustment, and refreshes the employee warning.
        /// For type A with benefit credentials, the given member is used, or the member is looked
        /// up by tax id when none is given.
        /// </summary>
        internal void SetCustomer(Customer2 customer, MemberInfo member)
        {
            if ((object)CurrentCustomer != customer)
            {
                AssignCustomer(customer);
                Notes.Clear();
                CurrentCustomer.CustomerTerms = null;
                RefreshEmployeeWarning();
                PendingAdjustment = 0;
                if (CodeType == "A")
                {
                    if (BenefitsService.HasCredentials())
                    {
                        if (member != null)
                        {
                            CurrentCustomer.CustomerTerms = member;
                            return;
                        }
                        CurrentCustomer.CustomerTerms = BenefitsService.FindMember("", CurrentCustomer.TaxId);
                    }
                }
            }
        }

        /// <summary>
        /// The warning shows only if amountSpecDesc is positive, Desc-Empleado items exist, the
        /// customer is not the environment's current one, and DiscountRegistry has no discount for
        /// that customer today.
        /// </summary>
        internal void RefreshEmployeeWarning()
        {
            SpecialObject special = new SpecialObject();
            List<string> employeeItems = special.GetItemCodes("Desc-Empleado");
            if (ReadAmountSpec() <= 0 || employeeItems.Count == 0 || CurrentCustomer == Context.CurrentCustomer)
            {
                ShowEmployeeWarning = false;
                return;
            }
            ShowEmployeeWarning = DiscountRegistry.HasDiscountToday(CurrentCustomer.CustomerCode) == false;
        }

        internal void Recalculate()
        {
            // With a tip item, the tip line is zeroed and totals are recomputed first, so the tip
            // is computed from totals that exclude itself. While Calculator is null this step is
            // skipped.
            if (MainForm.GetTipItemName() != "" && TipLine != null)
            {
                if (!PendingRefresh)
                {
                    if (ResetForCalculation() == true)
                    {
                        TipLine.UnitPrice = ComputeTip();
                        TipLine.IsPrinted = false;
                    }
                }
            }

            // Only when NeedsTipRecalc is set: each line's TaxProfile gets ReplaceAmount(12, rate)
            // when a rate was chosen, or ReplaceAmount(9, 12) and ReplaceAmount(7, 12) when the
            // rate is 0. GetTaxCategory still sees totals and payments from the previous
            // calculation here.
            if (Country.GetCurrentCountry() == Country.Venezuela)
            {
                if (NeedsTipRecalc)
                {
                    ServiceRate = 0;
                    if (PricingMode == PriceMode.Retail)
                    {
                        if (GetTaxCategory() == TaxCategory.Base)
                        {
                            ServiceRate = 9;
                        }

                        if (GetTaxCategory() == TaxCategory.Reduced)
                        {
                            ServiceRate = 7;
                        }
                    }
                    foreach (DocumentLine line in Lines)
                    {
                        if (ServiceRate != 0)
                        {
                            line.TaxProfile.ReplaceAmount(12, ServiceRate);
                        }
                        if (ServiceRate == 0)
                        {
                            line.TaxProfile.ReplaceAmount(9, 12);
                            line.TaxProfile.ReplaceAmount(7, 12);
                        }
                    }
                }
                NeedsTipRecalc = false;
            }

            // The calculator is rebuilt on each call, so nothing accumulates between calls.
            Calculator = new FiscalTotals();
            Lines.ComputeDocumentTotals(this);
            // NetTotal first holds GrossTotal times the discount fraction; for example, GrossTotal
            // 200 and 10 percent give 20. AddDiscount then adds customer and amount discounts,
            // capped at GrossTotal.
            NetTotal = Math.Round(GrossTotal * (1 - GetDiscountFactor()), 2);
            AmountDiscount = 0;
            if (CodeType != "B")
            {
                if (CurrentCustomer.CustomerTerms != null && Lines.Count != 0)
                {
                    AddDiscount(PendingAdjustment);
                }
                decimal amountDiscount = MainForm.GetDiscountForAmount(GrossTotal);
                if (amountDiscount != 0)
                {
                    AmountDiscount = amountDiscount;
                    AddDiscount(amountDiscount);
                }
            }

            // The calculator receives the 20 and the remaining 180. NetTotal then becomes the
            // calculator's base sum, or ManualTotal when set, and RoundingAdjustment its tax sum.
            // With the example, DiscountAmount becomes 180.
            Calculator.Distribute(NetTotal, GrossTotal - NetTotal);
            NetTotal = UseManualTotal ? ManualTotal : Calculator.SumBaseAmounts();
            RoundingAdjustment = Calculator.SumTaxes();
            DiscountAmount = Math.Round(GrossTotal * GetDiscountFactor(), 2);
            TaxableBase = Math.Round(TaxableBase * GetDiscountFactor(), 2);
            NonTaxable = Math.Round(NonTaxable * GetDiscountFactor(), 2);
            // ComputeTip runs after RoundingAdjustment is updated because Guatemala adds it to the
            // tip base.
            if (AddsTip)
            {
                TipAmount = ComputeTip();
            }

            // Example: GrossTotal 200, NetTotal 20, RoundingAdjustment 0 and tip 10 give
            // AmountToPay 190 and BalanceDue 180.
            AmountToPay = GrossTotal + TipAmount - NetTotal + RoundingAdjustment;
            BalanceDue = GrossTotal - NetTotal + RoundingAdjustment;
            ClassifyPayments();
            // The tip is taken from credit payments if there are any, else from card. A card
            // shortfall moves to cash and is recorded as ChangeReturned, and a cash shortfall
            // moves to vouchers, which never go below zero. Example: tip 10, card 6 and cash 50
            // end with card 0, cash 46 and ChangeReturned 4.
            if (TipAmount > 0)
            {
                if (CreditPayments > 0)
                {
                    CreditPayments -= TipAmount;
                }
                else
                {
                    CardPayments -= TipAmount;
                    if (CardPayments < 0)
                    {
                        CashPayments += CardPayments;
                        decimal change = -CardPayments;
                        if (change > CashPayments)
                        {
                            change = CashPayments;
                        }

                        ChangeReturned = change;
                        CardPayments = 0;
                        if (CashPayments < 0)
                        {
                            VoucherPayments += CashPayments;
                            CashPayments = 0;
                            if (VoucherPayments < 0)
                            {
                                VoucherPayments = 0;
                            }
                        }
                    }
                }
            }

            PaymentsTotal = CashPayments + CardPayments + VoucherPayments + CreditPayments + OtherPayments;
            // Overpayment is never negative; ChangeDue is card payments minus it.
            Overpayment = PaymentsTotal - BalanceDue;
            if (Overpayment < 0)
            {
                Overpayment = 0;
            }

            ChangeDue = CardPayments - Overpayment;
            NetPaid = ChangeDue + VoucherPayments + CashPayments + OtherPayments;
            CreditBalance = CreditPayments;
            // Warns once per document when the taxable base exceeds the same 100,000,000 limit
            // that makes GetTaxCategory return Maximum.
            if (!taxDiscountNotified && Country.GetCurrentCountry() == Country.Venezuela && CurrentCustomer.IsEnabled)
            {
                if (TaxableBase > 100000000)
                {
                    AppHelpers.ShowOrDeferMessage("El descuento al impuesto no se aplicará. Cantidad supera " + 100000000 + " bolivares", true);
                    taxDiscountNotified = true;
                }
            }
        }

        /// <summary>
        /// Returns the amountSpecDesc setting rounded to two places, or 0 when it is unparseable,
        /// zero or negative; 0.004 rounds to 0 and returns 0. Parsing follows the current culture.
        /// </summary>
        internal decimal ReadAmountSpec()
        {
            string text = MainForm.ReadConfigValue("amountSpecDesc");
            decimal amount = 0;
            if (decimal.TryParse(text, out amount))
            {
                amount = Math.Round(amount, 2);
                if (amount > 0)
                {
                    return amount;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the first line whose product code SpecialObject treats as an employee item, or
        /// null.
        /// </summary>
        internal DocumentLine FindMatchingLine()
        {
            SpecialObject special = new SpecialObject();
            foreach (DocumentLine line in Lines)
            {
                if (special.IsEmployee(line.ProductCode))
                {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// Caps the deduction at GrossTotal: with GrossTotal 200 and NetTotal 20, adding 190 leaves
        /// 200.
        /// </summary>
        private void AddDiscount(decimal amount)
        {
            NetTotal += amount;
            if (GrossTotal < NetTotal)
            {
                NetTotal = GrossTotal;
            }
        }

        /// <summary>
        /// Returns lines whose Hint contains a filter tag. A line matching two tags appears twice,
        /// and an empty tag list gives an empty result.
        /// </summary>
        internal ItemLineList GetPrinterLines()
        {
            ItemLineList result = new ItemLineList();
            foreach (DocumentLine line in Lines)
            {
                if (OrderGridRows.FilterTags.Count != 0)
                {
                    foreach (string tag in OrderGridRows.FilterTags)
                    {
                        if (line.Hint.IndexOf(tag) >= 0)
                        {
                            result.Add(line);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false while TipLine or Calculator is missing; otherwise it zeroes the tip price,
        /// clears PendingRefresh and recomputes totals.
        /// </summary>
        internal bool ResetForCalculation()
        {
            if (TipLine == null)
            {
                return false;
            }

            if (Calculator == null)
            {
                return false;
            }

            TipLine.UnitPrice = 0;
            PendingRefresh = false;
            Lines.ComputeDocumentTotals(this);
            return true;
        }

        /// <summary>
        /// Same snapshot as BuildSnapshot, with its amounts negated.
        /// </summary>
        internal PurchaseRequest CreateSnapshot(bool includeDiscount)
        {
            PurchaseRequest request = BuildSnapshot(includeDiscount);
            request.NegateAmounts();
            return request;
        }

        /// <summary>
        /// Needs CurrentCustomer.CustomerTerms set, since its fields are read. A missing
        /// DocumentNumber is generated as TCM, the phone and 12 random characters from A to Z, and
        /// is kept, so repeated calls share it until AssignCustomer clears it. The discount is sent
        /// only when includeDiscount is true.
        /// </summary>
        internal PurchaseRequest BuildSnapshot(bool includeDiscount)
        {
            List<Item> items = new List<Item>();
            foreach (DocumentLine line in Lines)
            {
                items.Add(new Item(line.ProductCode, line.Description, line.Quantity, line.GetExtendedPrice(), line.GetGrossMargin()));
            }

            string[] aliases = new string[Notes.Count];
            int index = 0;
            foreach (AliasGroup group in Notes)
            {
                aliases[index] = group.AliasItem;
                index++;
            }

            if (DocumentNumber == "")
            {
                DocumentNumber = "TCM" + CurrentCustomer.Phone + AppHelpers.RandomChars(12, 'A', 'Z');
            }

            return new PurchaseRequest(DocumentNumber, "", CurrentCustomer.Phone, CurrentCustomer.TaxId, Series.Alias, GrossTotal, includeDiscount ? NetTotal : 0, items, aliases, CurrentCustomer.CustomerTerms.SearchPhone, CurrentCustomer.CustomerTerms.SearchRuc, Payments, CurrentCustomer.CustomerTerms.Remarks);
        }

        /// <summary>
        /// Serial rows number lines from 1, so row 2 with lineOffset 3 goes to Lines[4]. Type E
        /// retrieves the serial, or shows a message and locks the line when that fails, and
        /// otherwise records the serial in the line's notes. Type A assigns the serial with its
        /// location, and other types change nothing.
        /// </summary>
        private void LoadSerials(DbConnection connection, string documentNumber, string documentType, int lineOffset)
        {
            DataTable serials = AppHelpers.GetDataTable(connection, SqlQueries.SerialsQuery(documentNumber, documentType));
            foreach (DataRow row in serials.Rows)
            {
                int lineIndex = lineOffset + (((int)row["NroLinea"]) - 1);
                DocumentLine line = Lines[lineIndex];
                string serial = (string)row["NroSerial"];
                string location = (string)row["CodUbic"];
                if (documentType == "E")
                {
                    if (Serials.Serials.retrieveSerial(line, serial) == false)
                    {
                        AppHelpers.ShowOrDeferMessage("No se pudo agregar serial " + serial, true);
                        line.IsLocked = true;
                    }
                    else
                    {
                        line.Notes.Add(serial);
                    }
                }

                if (documentType == "A")
                {
                    Serials.Serials.AssignSerial(line, serial, location);
                }
            }
        }

        /// <summary>
        /// Releases the serials, flagged for type B, and then empties the assigned list;
        /// ClearSerialQueue only empties the list.
        /// </summary>
        public void ResetSerialTracking()
        {
            Serials.Serials.Release(null, "", CodeType == "B");
            Serials.Serials.AssignedSerials.Clear();
        }

        public void ClearSerialQueue()
        {
            Serials.Serials.AssignedSerials.Clear();
        }

        /// <summary>
        /// Counts non-ST_PAD lines per LineKind at indexes 0 to 52; a LineKind outside that range
        /// throws IndexOutOfRangeException. SaveOrders reads the counts by seat number.
        /// </summary>
        internal int[] CountLinesByState()
        {
            int[] counts = new int[53];
            foreach (DocumentLine line in Lines)
            {
                if (line.ContextCode != "ST_PAD")
                {
                    counts[line.LineKind]++;
                }
            }
            return counts;
        }

        /// <summary>
        /// SaveOrders uses this to decide whether to stamp the new-lines time.
        /// </summary>
        internal bool HasNewLines()
        {
            foreach (DocumentLine line in Lines)
            {
                if (line.ContextCode == "ST_NEW")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null after reporting when opening throws, so each caller skips its own step
        /// instead of failing.
        /// </summary>
        private DbConnection OpenOrderConnection()
        {
            DbConnection connection = null;
            try
            {
                connection = AppHelpers.GetSqlConnection();
                return connection;
            }
            catch (Exception)
            {
                AppHelpers.ReportConnectionError(connection, "actualizar pedidos");
                return null;
            }
        }

        /// <summary>
        /// Writes nothing for code types Ö and Ü. Each section opens its own connection and is
        /// skipped on its own when opening fails. closing selects the roading state, the remarks
        /// and the correlative marking.
        /// </summary>
        internal void SaveOrders(bool closing)
        {
            int platoCount = 0;
            int[] seatCounts = CountLinesByState();
            bool allClosed = true;
            if (CodeType == "Ö" || CodeType == "Ü")
            {
                return;
            }

            DbConnection connection;
            // Plate quantities are truncated per line, so 1.5 counts as 1. Line counts by kind are
            // added on top of those from CountLinesByState; later code only tests whether a count
            // is zero.
            foreach (DocumentLine line in Lines)
            {
                if (SharedPrinter.HasPlatoItem(line.ProductCode))
                {
                    platoCount += (int)line.Quantity;
                }

                if (line.ContextCode != "ST_PAD")
                {
                    seatCounts[line.LineKind]++;
                }
            }

            bool hasTable = TableId != -1 && CodeType != "B";
            if (hasTable)
            {
                if ((connection = OpenOrderConnection()) != null)
                {
                    string seatStates = "";
                    // A whole table derives seat states from the counts: three seats with lines at
                    // seats 1 and 3 give SSO:SSE:SSO. A single seat marks its own entry SSC, and
                    // any remaining SSO keeps allClosed false.
                    if (IsWholeTable())
                    {
                        if (SeatNames != null)
                        {
                            for (int seat = 1; seat <= SeatNames.Count; seat++)
                            {
                                if (seatCounts[seat] != 0)
                                {
                                    seatStates += "SSO";
                                }
                                else
                                {
                                    seatStates += "SSE";
                                }

                                if (seat != SeatNames.Count)
                                {
                                    seatStates += ":";
                                }
                            }
                        }
                    }
                    else
                    {
                        SeatNames[SeatIndex - 1] = "SSC";
                        seatStates = string.Join(":", SeatNames.ToArray());
                        foreach (string seatState in SeatNames)
                        {
                            if (seatState == "SSO")
                            {
                                allClosed = false;
                            }
                        }
                    }

                    string remarks = "";
                    if (closing)
                    {
                        remarks = Remarks;
                    }

                    // The state is ORD_ROADING when closing, ORD_CONFIRMABLE for a posted seated
                    // Colombian order, and otherwise ORD_RECYCLE. An unlocked whole table, or a
                    // seat split with an occupied seat left, overrides this to ORD_OPENABLE for
                    // TableId and ORD_SLAVE for the other tables, even when closing.
                    foreach (int seatTable in SeatIndexes)
                    {
                        bool confirmable = Country.GetCurrentCountry() == Country.Colombia && IsSeatedMode() && IsPosted;
                        string state = closing ? "ORD_ROADING" : confirmable ? "ORD_CONFIRMABLE" : "ORD_RECYCLE";
                        if (!IsLocked)
                        {
                            if (IsWholeTable() || seatStates.IndexOf("SSO") >= 0)
                            {
                                state = TableId == seatTable ? "ORD_OPENABLE" : "ORD_SLAVE";
                            }
                        }
                        if (IsWholeTable())
                        {
                            // A new type E order takes its number from the correlative for its
                            // printer name and registers it as the current set.
                            if (CodeType == "E" && LoadedDocument == "")
                            {
                                LoadedDocument = PendingQueryCache.LoadCorrelative(GetPrinterName());
                                PendingQueryCache.NameCurrentSet(LoadedDocument);
                            }
                            OrderStore.SaveOrder(connection, seatTable, state, TableId, "", "", AmountToPay, Lines.Count, seatStates, HasSeatTable ? AppHelpers.GetUnixTimeNow() : -1, HasNewLines() ? AppHelpers.GetUnixTimeNow() : -1, HasSeatTable ? Series.Key : "", HasSeatTable ? Series.Alias : "", CurrentCustomer.CustomerCode, Station, false, false, "", remarks, -1, -1, -1, "", LoadedDocument, false);
                        }
                        else
                        {
                            // For a seat, the master record gets ORD_OPENABLE once all seats are
                            // closed; while any seat stays occupied, both states are blank. The
                            // seat amount is 0 when closing.
                            string masterState = "ORD_OPENABLE";
                            if (!allClosed)
                            {
                                masterState = state = "";
                            }

                            OrderStore.SaveOrder(null, seatTable, masterState, -1, "", "", -1, -1, "", -1, -1, "", "", "", "", false, false, "", true);
                            OrderStore.SaveOrder(null, seatTable, state, TableId, "", state, closing ? 0 : AmountToPay, -1, seatStates, closing ? AppHelpers.GetUnixTimeNow() : -1, -1, "", "", "", "", true, false, "", true);
                        }
                    }
                    if (IsWholeTable() || closing) OrderStore.MarkCorrelativeNumber(TableId);
                    connection.Close();
                }
            }

            // Records the employee discount for the customer when the warning was shown and an
            // employee line exists.
            if (CodeType == "A")
            {
                DocumentLine employeeLine = FindMatchingLine();
                if (ShowEmployeeWarning && employeeLine != null)
                {
                    DiscountRegistry.RecordDiscount(CurrentCustomer.CustomerCode, employeeLine.ProductCode, "VAR_CORREL");
                }
            }

            // Tables merged through CreateDocument are released as ORD_RECYCLE by their staff
            // code.
            if (PendingActions.Count != 0)
            {
                if ((connection = OpenOrderConnection()) != null)
                {
                    foreach (TableInfo table in PendingActions)
                    {
                        OrderStore.SaveOrder(connection, -1, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1, -1, "", -1, -1, "", "", "", "", false, false, "", "", -1, -1, -1, "", table.StaffCode, !IsWholeTable());
                    }

                    connection.Close();
                }
            }

            // A closing credit document sets its table to ORD_ROADING and then to ORD_RECYCLE.
            if (closing)
            {
                if (CodeType == "B")
                {
                    OrderStore.SaveOrder(null, TableId, "ORD_ROADING", -1, "", "", -1, -1, "", -1, -1, "", "", "", "", false, false, "", true);
                    OrderStore.SaveOrder(null, TableId, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1, -1, "", -1, -1, "", "", "", "", false, false, "", true);
                }
            }

            // In table mode, invoices without a table log a round under table 0.
            if (TableId == -1)
            {
                if (MainForm.IsTableMode())
                {
                    if (CodeType == "A")
                    {
                        if ((connection = OpenOrderConnection()) != null)
                        {
                            LogSchema.LogRoundOpened(connection, 0, System.DateTime.Now, Series.Key, Series.Alias);
                            LogSchema.RecordRoundTotals(connection, 0, Series.Key, Series.Alias, "VAR_CORREL", BalanceDue, 0, Lines.Count, platoCount, true);
                            connection.Close();
                        }
                    }
                }
            }

            // Whole tables log a round as opened only with HasSeatTable; seats record totals with
            // the seat count and IsPosted.
            if (hasTable)
            {
                if (MainForm.IsTableMode())
                {
                    if ((connection = OpenOrderConnection()) != null)
                    {
                        if (IsWholeTable())
                        {
                            if (HasSeatTable)
                            {
                                LogSchema.LogRoundOpened(connection, TableId, System.DateTime.Now, Series.Key, Series.Alias);
                            }
                        }
                        else
                        {
                            LogSchema.RecordRoundTotals(connection, TableId, Series.Key, Series.Alias, "VAR_CORREL", BalanceDue, SeatNames.Count, Lines.Count, platoCount, IsPosted);
                        }

                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to true; makes Colombian seated orders confirmable and is logged with seat
        /// totals.
        /// </summary>
        internal bool IsPosted = true;

        /// <summary>
        /// Cleared when the customer changes; BuildSnapshot sends each group's AliasItem.
        /// </summary>
        internal List<AliasGroup> Notes = new List<AliasGroup>();

        internal List<NumberedItem> Payloads = new List<NumberedItem>();

        internal string ComoId = "";

        internal string Remarks = "";

        /// <summary>
        /// Static and shared by all documents; SaveOrders asks it which products count as plates.
        /// </summary>
        internal static PlatoObject SharedPrinter = null;


        internal string Observations = "";

        internal string PrintSuffix = "";

        /// <summary>
        /// Tables merged into this document by CreateDocument; HasLineFor and HasAction search it.
        /// </summary>
        internal List<TableInfo> PendingActions = new List<TableInfo>();

        /// <summary>
        /// Payments by style; ClassifyPayments can remove entries that come after the running sum
        /// reaches AmountToPay.
        /// </summary>
        internal List<ItemTax> Payments = new List<ItemTax>();

        internal string Memo = "";

        /// <summary>
        /// -1 means no table; see HasTable and IsWholeTable.
        /// </summary>
        internal int TableId = -1;

        internal string Station = "";

        internal bool IsActive = true;

        internal ItemLineList Lines = new ItemLineList();

        internal ItemLineList ArchivedLines = new ItemLineList();
        /// <summary>
        /// CurrentCustomer is left as given; CreateDocument passes null and then sets it through
        /// SetCustomer. AddsTip is on only with addPropina, no tip item name and a zone prefix
        /// other than DLV::, so amount tips and TipLine tips do not both apply.
        /// </summary>
        internal OrderDocument(ReferenceData _environ, AliasEntry series, Customer2 customer, string _docLoaded, string _codeType, string _specialTableName, int _mesa, int seatIndex, List<string> _seats, string _refDoc, DataRow _refRow)
        {
            Series = series;
            CurrentCustomer = customer;
            Context = _environ;
            TableId = _mesa;
            SpecialTableName = _specialTableName;
            SeatIndex = seatIndex;
            LoadedDocument = _docLoaded;
            CodeType = _codeType;
            ReferenceDocument = _refDoc;
            ReferenceRow = _refRow;
            Serials = _environ.Company;
            SeatNames = _seats;
            AddsTip = MainForm.IsSettingEnabled("addPropina") && MainForm.GetTipItemName() == "" && PrefixUtil.GetPrefix(TableMapForm.CurrentZone) != "DLV::";
            IsNew = false;
            Template = _environ.Payments.GetOrCreateDocument(_codeType, _docLoaded, true);
        }

        /// <summary>
        /// False when configExis is 0 or for code types F, G, Ö and Ü; true for the rest.
        /// </summary>
        internal bool IsConfigured()
        {
            if (MainForm.GetIntSetting("configExis") == 0)
            {
                return false;
            }

            if (CodeType != "F")
            {
                if (CodeType != "G")
                {
                    if (CodeType != "Ö")
                    {
                        if (CodeType != "Ü")
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Ignores the same customer object. A new customer clears DocumentNumber and the manual
        /// total, is loaded from the database, and shows a message when it has a positive discount.
        /// </summary>
        internal void AssignCustomer(Customer2 customer)
        {
            if ((object)CurrentCustomer != customer)
            {
                DocumentNumber = "";
                CurrentCustomer = customer;
                CurrentCustomer.LoadFromDatabase();
                UseManualTotal = false;
                if (CurrentCustomer.DiscountPercent > 0)
                {
                    AppHelpers.ShowOrDeferMessage("Cliente tiene un descuento de " + Math.Round(CurrentCustomer.DiscountPercent, 2) + " % ", false);
                }
            }
        }

        internal bool UsesCarnetBilling()
        {
            return UsesCarnet && CodeType == "B";
        }

        internal bool HasAction(string staffCode)
        {
            foreach (TableInfo table in PendingActions)
            {
                if (table.StaffCode == staffCode)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool HasTable()
        {
            return TableId != -1;
        }

        /// <summary>
        /// A table with no seat index; a seat split uses SeatIndex from 1.
        /// </summary>
        internal bool IsWholeTable()
        {
            if (TableId != -1 && SeatIndex == -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for G, E, F, Ö and Ü; IsTicketKind is the same set without F.
        /// </summary>
        internal bool IsSalesKind()
        {
            if ((CodeType != "G") && 
                (CodeType != "E") && 
                (CodeType != "F") && 
                (CodeType != "Ö") && 
                (CodeType != "Ü"))
            {
                return false;
            }

            return true;
        }

        internal bool IsTicketKind()
        {
            if ((CodeType != "G") && 
                (CodeType != "E") && 
                (CodeType != "Ö") && 
                (CodeType != "Ü"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True for any code outside G, F, E, Ö, Ü and C, such as A or B.
        /// </summary>
        internal bool IsStandardKind()
        {
            if (CodeType != "G" &&
                CodeType != "F" &&
                CodeType != "E" &&
                CodeType != "Ö" &&
                CodeType != "Ü" &&
                CodeType != "C")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only outside seated mode and fast food mode.
        /// </summary>
        internal bool CanEditOrder()
        {
            if (IsSeatedMode() == false)
            {
                if (MainForm.IsFastFoodMode() == false)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Demo mode counts as seated regardless of table; otherwise configMode 1 and a table are
        /// both needed.
        /// </summary>
        internal bool IsSeatedMode()
        {
            if (MainForm.IsDemoMode)
            {
                return true;
            }
            else if (MainForm.GetIntSetting("configMode") == 1)
            {
                if (TableId != -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the document percent and, except for type B, the customer percent, rounds to ten
        /// places and keeps at least 0.01. Example: 10 and 5 give 0.85, while 120 gives -0.2, which
        /// is raised to 0.01.
        /// </summary>
        internal decimal GetDiscountFactor()
        {
            decimal factor = Math.Round(((100 - (DiscountPercent + ((CodeType == "B") ? 0 : CurrentCustomer.DiscountPercent))) / 100), 10);
            if (factor < (decimal)0.01)
            {
                factor = (decimal)0.01;
            }

            return factor;
        }

        /// <summary>
        /// Rebuilds the style totals from Payments. Once the running sum equals AmountToPay, the
        /// next payment is removed and the pass restarts; the break avoids enumerating a changed
        /// list. Example: AmountToPay 100 with payments 60, 40 and 20 drops the 20. With
        /// AmountToPay 0, every payment is removed.
        /// </summary>
        internal void ClassifyPayments()
        {
            bool restart = true;
            while (restart)
            {
                restart = false;
                ChangeReturned = CashPayments = OtherPayments = CardPayments = VoucherPayments = CreditPayments = 0;
                decimal running = 0;
                foreach (ItemTax payment in Payments)
                {
                    if (running == AmountToPay)
                    {
                        Payments.Remove(payment);
                        restart = true;
                        break;
                    }
                    running += payment.Amount;
                    if (payment.Style == ItemStyle.StyleOne)
                    {
                        CardPayments += payment.Amount;
                    }

                    if (payment.Style == ItemStyle.StyleTwo)
                    {
                        CashPayments += payment.Amount;
                    }

                    if (payment.Style == ItemStyle.StyleThree)
                    {
                        VoucherPayments += payment.Amount;
                    }

                    if (payment.Style == ItemStyle.StyleFour)
                    {
                        CreditPayments += payment.Amount;
                    }

                    if (payment.Style == ItemStyle.StyleFive)
                    {
                        OtherPayments += payment.Amount;
                    }
                }
            }
        }

        /// <summary>
        /// PrintSuffix overrides the code type, giving Prx plus the suffix. Otherwise E gives
        /// PrxPedido, A PrxFact and B PrxNotaCr, and so on, while an unknown type gives an empty
        /// name. SaveOrders uses the name to fetch the correlative.
        /// </summary>
        internal string GetPrinterName()
        {
            if (PrintSuffix != "")
            {
                return "Prx" + PrintSuffix;
            }

            string name = "";
            if (CodeType == "E")
            {
                name = "PrxPedido";
            }

            if (CodeType == "G")
            {
                name = "PrxFactEs";
            }

            if (CodeType == "F")
            {
                name = "PrxProf";
            }

            if (CodeType == "C")
            {
                name = "PrxNotaEn";
            }

            if (CodeType == "A")
            {
                name = "PrxFact";
            }

            if (CodeType == "Ö" || CodeType == "Ü")
            {
                name = "PrxVisor";
            }

            if (CodeType == "B")
            {
                name = "PrxNotaCr";
            }

            return name;
        }

        /// <summary>
        /// Counts SSO entries; a missing seat list counts as 0.
        /// </summary>
        internal int CountOccupiedSeats()
        {
            int count = 0;
            if (SeatNames == null)
            {
                return 0;
            }

            foreach (string seatState in SeatNames)
            {
                if (seatState == "SSO")
                {
                    count++;
                }
            }

            return count;
        }

        internal string SpecialTableName;

        /// <summary>
        /// -1 for a whole table; otherwise 1-based, since SaveOrders indexes SeatNames with
        /// SeatIndex - 1.
        /// </summary>
        internal int SeatIndex;

        internal Customer2 CurrentCustomer;

        internal bool IsEditable;

        internal bool IsPrintable;

        /// <summary>
        /// Scaled by the discount factor in Recalculate; tested by GetTaxCategory and the
        /// Venezuelan warning.
        /// </summary>
        internal decimal TaxableBase;

        internal decimal NonTaxable;

        internal decimal Subtotal;

        internal decimal Tax;

        internal decimal ServiceCharge;

        internal decimal Surcharge;

        internal decimal Credit;

        /// <summary>
        /// Subtracted from GrossTotal in AmountToPay and BalanceDue; see Recalculate for how it is
        /// built.
        /// </summary>
        internal decimal NetTotal;

        internal decimal ManualTotal;

        /// <summary>
        /// Percent taken off the gross; GetDiscountFactor combines it with the customer's percent.
        /// </summary>
        internal decimal DiscountPercent;

        internal decimal GrossTotal;

        internal decimal DiscountAmount;

        internal decimal BalanceDue;

        internal decimal AmountToPay;

        /// <summary>
        /// The calculator's tax sum; added to the amounts due and, in Guatemala, to the tip base.
        /// </summary>
        internal decimal RoundingAdjustment;

        internal decimal PaymentsTotal;

        internal decimal Overpayment;

        internal decimal CashPayments;

        internal decimal ChangeReturned;

        internal decimal CardPayments;

        internal decimal Prepayment;

        internal decimal VoucherPayments;

        internal decimal CreditPayments;

        internal decimal OtherPayments;

        internal decimal HeldAmount;

        internal decimal TipAmount;

        internal decimal ChangeDue;

        internal decimal NetPaid;

        internal decimal CreditBalance;

        internal decimal PendingAmount;


        internal string Reference = "";

        /// <summary>
        /// Limits the taxable-base warning in Recalculate to one display per document.
        /// </summary>
        private bool taxDiscountNotified;

        /// <summary>
        /// When set in Venezuela, the next Recalculate swaps line rates and then clears it.
        /// </summary>
        internal bool NeedsTipRecalc;

        /// <summary>
        /// Empty until BuildSnapshot generates one; AssignCustomer empties it again.
        /// </summary>
        internal string DocumentNumber = "";

        /// <summary>
        /// Added as a discount in Recalculate when the customer has terms and lines exist;
        /// SetCustomer resets it to 0.
        /// </summary>
        internal decimal PendingAdjustment;

        /// <summary>
        /// Computed by RefreshEmployeeWarning; SaveOrders records the employee discount only when
        /// it is true.
        /// </summary>
        internal bool ShowEmployeeWarning;

        /// <summary>
        /// Seat states SSO, SSC or SSE by seat position; SaveOrders and CountOccupiedSeats read it.
        /// </summary>
        internal List<string> SeatNames;
        internal string ReferenceDocument = "";

        internal DataRow ReferenceRow;

        internal bool IsNew;
    }
}
