/*
 * Loads lot rows from the SALOTE table and groups them by product code into lists of PriceBreak
 * records. The constructor does all the work in one pass. For each row it reads the lot fields,
 * copies the three price and unit price levels into four-slot arrays, and appends a new PriceBreak
 * to that product's list, creating the list the first time the product appears.
 */
using FenviNia;
using System.Collections.Generic;
using System.Data.Common;
namespace App.Invoicing
{
    internal class PriceAdjustments
    {
        internal Dictionary<string, List<PriceBreak>> LotsByProduct = new Dictionary<string, List<PriceBreak>>();
        internal PriceAdjustments(System.Data.Common.DbConnection conn, string pWorld)
        {
            LotsByProduct.Clear();
            // An empty pWorld adds no WHERE clause, so lots of every location load; otherwise only
            // rows whose CodUbic equals the quoted pWorld are read.
            System.Data.DataTable dataTable = AppHelpers.QueryTable(conn, "SELECT s.CodProd, s.NroUnico, s.NroLote, s.Costo, s.Precio1, s.Precio2, s.Precio3, s.PrecioU1, s.PrecioU2, s.PrecioU3, s.Cantidad,  s.CantidadU, s.CodUbic FROM SALOTE s WITH (NOLOCK)" + (pWorld == "" ? "" : " WHERE s.CodUbic=" + AppHelpers.SqlQuote(pWorld)));
            foreach (System.Data.DataRow dataRow in dataTable.Rows)
            {
                string item = dataRow["CodProd"].ToString();
                int item2 = (int)dataRow["NroUnico"];
                string item3 = dataRow["NroLote"].ToString();
                decimal[] array = new decimal[4];
                decimal[] array2 = new decimal[4];
                // Index 0 of both arrays stays zero, so index i holds price level i: Precio1 goes
                // to array[1] and PrecioU3 to array2[3].
                for (int i = 1; i < 4; i++)
                {
                    array[i] = (decimal)dataRow["Precio" + i];
                    array2[i] = (decimal)dataRow["PrecioU" + i];
                }
                decimal item4 = (decimal)dataRow["Cantidad"];
                decimal item5 = (decimal)dataRow["CantidadU"];
                decimal item6 = (decimal)dataRow["Costo"];
                _ = dataRow["CodUbic"].ToString();
                // Lots of one product accumulate in one list, in the order the query returned
                // them.
                if (!LotsByProduct.ContainsKey(item))
                {
                    LotsByProduct.Add(item, new List<PriceBreak>());
                }
                LotsByProduct[item].Add(new PriceBreak(item3, item2, item6, array, array2, item4, item5));
            }
        }
    }

    internal class PriceBreak
    {
        internal int UniqueNumber;
        internal string Number;
        internal decimal Cost;
        internal decimal[] Prices = new decimal[4];
        internal decimal[] UnitPrices = new decimal[4];
        internal decimal Quantity;
        internal decimal UnitQuantity;
        internal PriceBreak(string _numero, int _nroUnico, decimal _costo, decimal[] _prices, decimal[] _pricesU, decimal _cantidad, decimal _unidades)
        {
            Number = _numero;
            UniqueNumber = _nroUnico;
            Cost = _costo;
            // Both arrays are stored by reference and replace the arrays from the field
            // initialisers, so later changes to the caller's arrays show here too.
            Prices = _prices;
            Quantity = _cantidad;
            UnitQuantity = _unidades;
            UnitPrices = _pricesU;
        }
    }
}
