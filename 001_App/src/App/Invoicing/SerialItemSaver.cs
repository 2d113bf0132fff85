/*
 * Turns an order document's serial numbers into queued SQL. BuildInvoiceLines fills discountList
 * and the SASEPRFAC builder from reportable lines; SaveSerialChanges then, depending on codeType,
 * adds SASERI clauses, enqueues per-serial SASERI deletes and hands tracker records to AddSerial,
 * before enqueuing both builders through PendingSqlCache. BuildInvoiceLines must run first, or
 * SaveSerialChanges sees only the constructor's clause-free builder. SalesSummaryPoster separately
 * totals margin and quantity per line Notice and queues an insert and a signed update for each
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using KEvents;
using FenviNia;
using Norletia;

namespace App.Invoicing
{
    class SerialItemSaver
    {
        /// <summary>
        /// CodSucu and NumeroD carry fixed literals; the other five columns are set per serial in
        /// BuildInvoiceLines.
        /// </summary>
        private const string InvoiceSerialColumns = "CodSucu='00000',TipoFac,NumeroD='VAR_CORREL',NroLinea,NroSerial,CodItem,CodUbic";
        private QueryBuilder invoiceSerialsQuery;
        private QueryBuilder serialsQuery;
        /// <summary>
        /// Shared document whose items, codeType, discountList and inventoryModule both methods
        /// read and write.
        /// </summary>
        private OrderDocument document;

        internal SerialItemSaver(OrderDocument _curDoc)
        {
            this.document = _curDoc;
            this.invoiceSerialsQuery = new QueryBuilder(SourceKind.Initiate, "SASEPRFAC", InvoiceSerialColumns);
            // CodUbic is fixed to the useUbic setting as read at construction, whereas the delete
            // text in SaveSerialChanges reads the setting again for each serial.
            this.serialsQuery = new QueryBuilder(SourceKind.Initiate, "SASERI", "CodProd,NroSerial,CodUbic=" + AppHelpers.SqlQuote(ConfigForm.GetSetting("useUbic")));
        }

        /// <summary>
        /// Rebuilds discountList from empty, with one entry per serial of each reportable line.
        /// invoiceSerialsQuery is rebuilt from empty as well, with one clause per serial, so a
        /// second call does not append the clauses again.
        /// </summary>
        internal void BuildInvoiceLines()
        {
            this.document.discountList.Clear();
            this.invoiceSerialsQuery = new QueryBuilder(SourceKind.Initiate, "SASEPRFAC", InvoiceSerialColumns);
            foreach(InvoiceLine line in this.document.items)
            {
                if(line.IsReportable)
                {
                    foreach(string serial in line.Messages)
                    {
                        // A line with three serials adds three entries that share its product
                        // code, Header and Revision.
                        this.document.discountList.Add(new SerialItem(line.ProductCode, serial, line.Header, line.Revision));
                        this.invoiceSerialsQuery.BindNull();
                        this.invoiceSerialsQuery.SetText("TipoFac", this.document.codeType);
                        // NroLinea takes Revision cast to decimal and CodUbic takes Header, so
                        // each serial row carries its invoice line's number and location.
                        this.invoiceSerialsQuery.SetText("CodItem", line.ProductCode).SetNumber("NroLinea", (decimal)line.Revision).SetText("CodUbic", line.Header).SetText("NroSerial", serial);
                        this.invoiceSerialsQuery.AppendClause();
                    }
                }
            }
        }

        internal void SaveSerialChanges()
        {
            // For codeType B every serial of every line gets a SASERI clause; for A every serial
            // is deleted; for C only serials of reportable lines are deleted; other codes do
            // neither. Example: C with one reportable line of two serials and another line of one
            // serial enqueues two deletes.
            foreach(InvoiceLine line in this.document.items)
            {
                foreach(string serial in line.Messages)
                {
                    if(this.document.codeType == "B")
                    {
                        this.serialsQuery.BindNull();
                        this.serialsQuery.SetText("CodProd", line.ProductCode).SetText("NroSerial", serial);
                        this.serialsQuery.AppendClause();
                    }
                    if(this.document.codeType == "A" || (this.document.codeType == "C" && line.IsReportable))
                    {
                        PendingSqlCache.Enqueue("DELETE FROM SASERI WHERE CodProd = " + AppHelpers.SqlQuote(line.ProductCode) + " AND NroSerial=" + AppHelpers.SqlQuote(serial) + " AND CodUbic=" + AppHelpers.SqlQuote(ConfigForm.GetSetting("useUbic")), true);
                    }
                }
            }
            foreach(SerialRecord record in this.document.inventoryModule.serialTracker.records)
            {
                if(this.document.codeType == "B")
                {
                    this.document.inventoryModule.serialTracker.AddSerial(record.ProductCode, record.SerialNumber, record.Location);
                }
            }
            // Both builders are enqueued after this call's deletes; serialsQuery, unlike
            // invoiceSerialsQuery, is created only in the constructor, so clauses from repeated
            // calls stay on it.
            if(this.invoiceSerialsQuery.whereClause != "")
            {
                PendingSqlCache.Enqueue(this.invoiceSerialsQuery);
            }
            if(this.serialsQuery.whereClause != "")
            {
                PendingSqlCache.Enqueue(this.serialsQuery);
            }
        }
    }

    class SalesSummaryPoster
    {
        internal OrderDocument document;
        /// <summary>
        /// SalesTotals is a class, so the += in AccumulateTotals changes the stored object in
        /// place.
        /// </summary>
        internal Dictionary<string, SalesTotals> summaryByVendor = new Dictionary<string, SalesTotals>();

        public SalesSummaryPoster(OrderDocument _curDoc)
        {
            this.document = _curDoc;
        }

        /// <summary>
        /// Example: two lines with the same Notice, margins 10.50 and 4.25 and quantities 1 and 2,
        /// leave amount 14.75 and count 3.
        /// </summary>
        internal void AccumulateTotals(InvoiceLine line)
        {
            if(!this.summaryByVendor.ContainsKey(line.Notice))
            {
                this.summaryByVendor.Add(line.Notice, new SalesTotals(0m, 0m));
            }
            this.summaryByVendor[line.Notice].amount += line.GetRoundedMargin(false);
            this.summaryByVendor[line.Notice].count += line.Quantity;
        }

        internal void PostSummaries()
        {
            if(this.document.ShouldPostSummaries())
            {
                // Only codeType A adds to the stored totals; every other code subtracts.
                string sign = this.document.codeType == "A" ? "+" : "-";
                foreach(string vendor in this.summaryByVendor.Keys)
                {
                    // Example: 14.75 with a discount factor of 0.9 gives 13.275, which
                    // Math.Round's default to-even rule turns into 13.28.
                    decimal amount = System.Math.Round(this.summaryByVendor[vendor].amount * this.document.GetDiscountFactor(), 2);
                    // The insert for each key is queued before its update, with false where the
                    // update passes true; invariant culture keeps a period as the decimal
                    // separator in the SQL text.
                    PendingSqlCache.Enqueue("INSERT INTO SAEMEC (CodMeca , Periodo) VALUES (" + AppHelpers.SqlQuote(vendor) + ", YEARMONTH )", false);
                    PendingSqlCache.Enqueue("UPDATE SAEMEC SET MtoVentas=ROUND(MtoVentas" + sign + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",2), CntVentas=CntVentas" + sign + this.summaryByVendor[vendor].count.ToString(System.Globalization.CultureInfo.InvariantCulture) + " WHERE (Periodo=YEARMONTH) AND (SAEMEC.CodMeca = " + AppHelpers.SqlQuote(vendor) + ")", true);
                }
            }
        }
    }

    class SalesTotals
    {
        internal decimal amount;
        internal decimal count;

        internal SalesTotals(decimal amount, decimal count)
        {
            this.amount = amount;
            this.count = count;
        }
    }
}
