/*
 * Represents one stock product with per-batch stock and prices, plus optional component lines for
 * composite products. FindBatch picks the first batch in range that still has stock after
 * subtracting lines already on the order, and loads that batch's prices and cost into the item.
 * CalculateAvailableFor uses FindBatch to work out how much more can be added, and
 * CalculateAvailable takes the minimum over the components. Consume deducts sold stock from one
 * batch and rebuilds the totals. Batch Quantity is in main units and UnitQuantity is in base
 * units, with Factor base units per main unit.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Norletia;
using FenviNia;
using System.Windows.Forms;
using Evsalio;

namespace App.Invoicing
{
    class StockItem : EntityBase
    {
        internal const string ProdCode = "Prod";
        internal const string ServCode = "Serv";

        internal string ProductCode;

        internal string Alias;
        internal decimal SelectedAmount;
        internal decimal SelectedCost;
        internal List<ProductPricing> ProductLines;
        internal bool IsExempt;
        internal bool IsDiscounted;
        internal bool IsSerial;
        internal bool IsBulk;
        internal bool IsReturn;
        internal decimal Factor = 1;
        internal decimal BatchCost;

        internal string Description;
        internal string Code;
        internal string Barcode;
        internal List<PriceBreak> Batches;
        internal string DefaultProductType;
        internal int Folder = -1;
        internal TaxAmounts Quantities = new TaxAmounts();
        /// <summary>
        /// −999999, equal to UnsetValue, means the totals are not yet known. CalculateAvailableFor
        /// sets hold when it sees this value, and Consume replaces both totals with sums.
        /// </summary>
        internal decimal TotalQuantity = -999999;
        internal decimal TotalValue = -999999;

        internal static readonly decimal UnsetValue = -999999;

        /// <summary>
        /// FindBatch reads the batch price arrays at index GetPricePrecision() and replaces these
        /// arrays with the batch's own arrays.
        /// </summary>
        internal    string[] Labels = new string[4];
        internal    decimal[] Prices = new decimal[4];
        internal    decimal[] Costs = new decimal[4];

        internal StockItem(string k, string _alias, int _folder, string _defProd)
            : base()
        {
            this.ProductCode = k;
            this.Alias = _alias;
            this.Folder = _folder;
            this.DefaultProductType = _defProd;
        }

        internal string GetDescription()
        {
            if (this.IsReturn)
                return "";

            return Description;
        }
        /// <summary>
        /// Returns null when there is no component list. Otherwise it returns the line whose
        /// Product is the same object as d, or adds a new one, so repeated calls for one product
        /// reuse its line.
        /// </summary>
        internal ProductPricing FindOrAddLine(StockItem d)
        {
            if (ProductLines == null)
            {
                return null;
            }

            foreach (ProductPricing m in ProductLines)
            {
                if (m.Product == d)
                    return m;
            }

            ProductPricing n = new ProductPricing(d);
            ProductLines.Add(n);
            return n;

        }
        internal int FindBatch(OrderDocument F, int selLote, ref decimal Qty, bool isBaseUM, bool noMsgs)
        {
            if (Batches == null)
                return -1;

            int max = Batches.Count;
            // A selLote of −1 scans every batch from index 0; any other value checks only that one
            // batch.
            if (selLote == -1)
                selLote = 0;
            else
                max = selLote + 1;

            // For base units, Qty is turned into main units here and turned back, rounded to whole
            // base units, once a batch is found. For example, Factor 12 and Qty 30 give 2.5, which
            // is restored to 30.
            if (isBaseUM)
            {
                Qty = Qty / Factor;
            }
            for (int i = selLote; i < max; i++)
            {
                PriceBreak L = Batches[i];
                decimal dsp = L.Quantity;
                if (IsReturn)
                    dsp += L.UnitQuantity / Factor;
                // dsp is the batch quantity (plus base-unit stock in main units for returns),
                // minus every order line for this product on the same batch. For example, Quantity
                // 10 with lines totalling 4 leaves 6, and a request for 8 is cut to 6.
                foreach (InvoiceLine xxD in F.items)
                {
                    if ((xxD.bar == ProductCode) && (xxD.TierIndex == i))//aqui se controla que no se repita el lote en el mismo documento 
                        if (xxD.IsByUnit)
                            dsp -= xxD.Quantity / Factor;
                        else
                            dsp -= xxD.Quantity;
                }

                if (dsp > 0)
                {
                    if (dsp < Qty)
                    {
                        Qty = dsp;
                        if (noMsgs == false)
                            AppHelpers.ShowOrDeferMessage("Cantidad ajustada para productos disponibles en el lote '" + L.Number + "'. Para anexar el siguiente lote, adicione un nuevo item", true);
                    }

                    BatchCost = L.Cost;
                    if (isBaseUM)
                    {
                        Prices = L.UnitPrices;
                        SelectedAmount = L.UnitPrices[ConfigForm.GetPricePrecision()];
                        Qty = Math.Round(Qty * Factor, 0);
                    }
                    else
                    {
                        // Arrays are reference types, so Prices and Costs both point to the
                        // batch's own Prices array, and writes through either of them change the
                        // batch.
                        Costs = Prices = L.Prices;
                        SelectedCost = SelectedAmount = L.Prices[ConfigForm.GetPricePrecision()];
                    }
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Batches must be set before this is called. QtyPesado comes out of Quantity, and a
        /// shortfall is taken from UnitQuantity at Factor per unit. For example, Factor 12,
        /// Quantity 2 and QtyPesado 3 leave Quantity at 0 and UnitQuantity 12 lower. When both
        /// amounts are nonzero, QtyPesado·Factor is added back before QtyBase is subtracted.
        /// </summary>
        internal void Consume(int selLote, decimal QtyPesado, decimal QtyBase)
        {
            TotalQuantity = new decimal(0);
            TotalValue = new decimal(0);
            int selLote2 = 0;
            foreach (PriceBreak L in Batches)
            {
                if (selLote == selLote2)
                {
                    L.Quantity -= QtyPesado;
                    if (L.Quantity < new decimal(0))
                    {
                        L.UnitQuantity += Factor * L.Quantity;
                        L.Quantity = new decimal(0);
                    }

                    if (QtyPesado != new decimal(0) && QtyBase != new decimal(0))
                    {
                        L.UnitQuantity += QtyPesado * Factor;
                    }

                    L.UnitQuantity -= QtyBase;
                }

                // The totals are summed over every batch, not just the one consumed; TotalValue
                // holds the sum in base units.
                TotalQuantity += L.Quantity;
                TotalValue += L.UnitQuantity;
                selLote2++;
            }
        }

        /// <summary>
        /// Without components, this is the item's own availability for one unit. With components,
        /// each one's availability is divided by its quantity per kit and the smallest result wins:
        /// 10/2 = 5 and 9/3 = 3 give 3. An empty component list returns 0 with hold set.
        /// </summary>
        internal decimal CalculateAvailable(OrderDocument F, bool priceInExistB, out bool hold, int selLote)
        {
            if (ProductLines == null)
            {
                return CalculateAvailableFor(F, 1, priceInExistB, out hold, selLote);
            }
            hold = false;
            decimal tmp;
            decimal r = new decimal(-999999);
            bool xhold;
            foreach (ProductPricing pb in ProductLines)
            {
                xhold = false;
                tmp = pb.Product.CalculateAvailableFor(F, pb.Quantity, true, out xhold, -1);
                if (xhold)
                    hold = true;
                if ((tmp < r) || (r == UnsetValue))
                    r = tmp;
            }
            if (r == UnsetValue)
            {
                hold = true;
                r = 0;
            }
            return r;
        }

        internal decimal CalculateAvailableFor(OrderDocument F, decimal QtyPd, bool toBaseUM, out bool hold, int selLote)
        {
            hold = false;
            // Type B documents skip the stock check and report a fixed 30000.
            if (F.codeType == "B")
                return 30000;

            decimal N = 1;
            // FindBatch is called with one unit and messages turned off, only to find a usable
            // batch, but it still loads that batch's prices and cost into the item.
            selLote = FindBatch(F, selLote, ref N, toBaseUM, true);
            if (selLote == -1 && Batches != null)
                return 0;

            decimal exist = TotalQuantity;
            decimal dispo = TotalValue;
            if (selLote != -1)
            {
                exist = Batches[selLote].Quantity;
                dispo = Batches[selLote].UnitQuantity;
            }

            decimal r = exist;
            decimal tmp;
            if (r == UnsetValue)
            {
                hold = true;
            }
            else
            {
                // For returns, base-unit stock is counted as well, in the requested unit. For
                // example, exist 2, dispo 6 and Factor 12 give 30 base units or 2.5 main units.
                if (IsReturn)
                {
                    if (toBaseUM)
                        r = exist * Factor + dispo;
                    else
                        r = exist + (dispo / Factor);
                }
            }

            foreach (InvoiceLine x in F.items)
            {
                if ((x.bar == ProductCode) && (x.TierIndex == selLote))
                {
                    tmp = x.Quantity;
                    if (IsReturn)
                    {
                        if ((toBaseUM == true) && (x.IsByUnit == false))
                            tmp = tmp * Factor;
                        if ((toBaseUM == false) && (x.IsByUnit == true))
                            tmp = tmp / Factor;
                    }
                    r -= tmp;
                }

                // Lines that have variants subtract their own quantity times the quantity of each
                // matching variant.
                if (x.Variants != null)
                {
                    foreach (InvoiceLine v in x.Variants)
                        if (v.bar == ProductCode)
                            r -= x.Quantity * v.Quantity;
                }
            }

            // A per-kit quantity of zero returns 0 instead of dividing by zero.
            if (QtyPd == 0)
            {
                return 0;
            }

            return r / QtyPd;
        }
    }
}
