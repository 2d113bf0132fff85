/*
 * For each item code, collects the rows read for one item (item row, stock row and kit part rows)
 * and its nonzero tax amounts, before a stock item is built from them.
 */
using System.Collections.Generic;
using System.Data;

namespace App.Invoicing
{
    class ItemRecords : Dictionary<string, ItemRecord>
    {
        internal ItemRecords()
        {
        }
    }

    class ItemRecord
    {
        internal string Code;
        internal DataRow ItemRow;
        internal DataRow StockRow;
        internal List<DataRow> AlternateRows = new List<DataRow>();
        internal TaxAmounts Taxes = new TaxAmounts();
        internal ItemRecord(string code)
        {
            Code = code;
        }
    }
}
