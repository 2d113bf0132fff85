/*
 * Small data holders. ItemCursor steps through the SearchHit list kept for one document line and
 * panel code. SearchHit records the panel codes matched for a description. LotsByProduct loads lot
 * rows from SALOTE, optionally for one location, and groups them into Lot objects by product code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using FenviNia;
using Documents;


namespace Braviro
{
    internal class ItemCursor
    {
        internal DocumentLine item;
        internal string panelCode;
        internal List<SearchHit> hits = new List<SearchHit>();
        /// <summary>
        /// Starts at -1 so the first MoveNext moves to index 0. Read Current only after MoveNext
        /// has returned true, because index -1 throws.
        /// </summary>
        int listPos = -1;

        public ItemCursor(string _parentPanel, DocumentLine _parentItem)
        {
            item = _parentItem;
            panelCode = _parentPanel;
        }

        internal SearchHit Current ()
        {
            // Past the end, Current returns null instead of throwing. With 2 hits, the third
            // MoveNext sets listPos to 2 and Current returns null.
            if (listPos >= hits.Count)
                return null;

            return hits[listPos];
        }

        internal bool MoveNext ()
        {
            listPos++;
            return listPos < hits.Count;
        }
    }

    internal class SearchHit
    {
        internal bool suppressPrice;
        internal bool suppressQuantity;
        internal int itemsHit;
        internal List<string> panelCodes;
        internal string firstPanelCode;
        internal string description;
        internal SearchHit (List<string> _panelCodes, string _description, int _itemsHit, bool _suppressPrice, bool _suppressCant)
        {
            panelCodes = _panelCodes;
            // _panelCodes must hold at least one code; the first is cached here. The list is kept
            // by reference, not copied.
            firstPanelCode = _panelCodes[0];
            itemsHit = _itemsHit;
            suppressPrice = _suppressPrice;
            suppressQuantity = _suppressCant;
            description = _description;
        }
    }
}


namespace Documents
{
    internal class LotsByProduct
    {
        internal Dictionary<string, List<Lot>> lotsByCode = new Dictionary<string, List<Lot>>();
        internal LotsByProduct(DbConnection dbCon, string warehouse)
        {
            lotsByCode.Clear();
            // An empty warehouse loads lots from every location; otherwise a WHERE clause on
            // CodUbic is added with the quoted value. NOLOCK makes SQL Server read without taking
            // shared locks.
            DataTable result = AppHelpers.GetDataTable(dbCon, "SELECT s.CodProd, s.NroUnico, s.NroLote, s.Costo, s.Precio1, s.Precio2, s.Precio3, s.PrecioU1, s.PrecioU2, s.PrecioU3, s.Cantidad,  s.CantidadU, s.CodUbic FROM SALOTE s WITH (NOLOCK)" + (warehouse == "" ? "" : " WHERE s.CodUbic=" + AppHelpers.QuoteSql(warehouse)));
            foreach (DataRow dr in result.Rows)
            {
                string codeProd = dr["CodProd"].ToString();
                int nroUnico = (int) dr["NroUnico"];
                string number = dr["NroLote"].ToString();
                decimal[] prices = new decimal[4];
                decimal[] pricesU = new decimal[4];
                // Slot 0 stays zero: Precio1..Precio3 land in slots 1..3, so price level n is
                // prices[n].
                for (int i = 1; i < 4; i++)
                {
                    // The direct casts require non-null decimal columns; a DBNull value throws
                    // InvalidCastException.
                    prices[i] = (decimal)dr["Precio" + i];
                    pricesU[i] = (decimal)dr["PrecioU" + i];
                }
                decimal cantidad = (decimal)dr["Cantidad"];
                decimal unidades = (decimal)dr["CantidadU"];
                decimal costo = (decimal)dr["Costo"];
                string codUbic = dr["CodUbic"].ToString();
                // The first row for a product creates its list. Later rows append in query order.
                if (!lotsByCode.ContainsKey(codeProd))
                {
                    lotsByCode.Add(codeProd, new List<Lot>());
                }
                // Each row builds new price arrays, so no two lots share an array.
                lotsByCode[codeProd].Add(new Lot(number, nroUnico, costo, prices, pricesU, cantidad, unidades));
            }
        }
    }

    internal class Lot
    {
        internal int uniqueId;
        internal string lotNumber;
        internal decimal cost;
        internal decimal quantity;
        internal decimal unitQuantity;
        /// <summary>
        /// The constructor replaces these initial arrays with the caller's arrays, stored by
        /// reference.
        /// </summary>
        internal decimal[] prices = new decimal[4];
        internal decimal[] unitPrices = new decimal[4];

        internal Lot(string _numero, int _nroUnico, decimal _costo, decimal[] _prices, decimal[] _pricesU, decimal _cantidad, decimal _unidades)
        {
            lotNumber = _numero;
            uniqueId = _nroUnico;
            cost = _costo;
            prices = _prices;
            quantity = _cantidad;
            unitQuantity = _unidades;
            unitPrices = _pricesU;
        }
    }

}
