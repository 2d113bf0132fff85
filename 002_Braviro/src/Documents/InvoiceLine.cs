/*
 * Holds one product or service offered on an order and works out how much of it can still be sold.
 * AllocateLot picks the first lot with stock left after what the document's lines already take,
 * and loads that lot's prices. ComputeAvailable uses AllocateLot to count the remaining stock in
 * packages or units; for a bundled item it takes the lowest availability over the component
 * bindings. ConsumeLot takes stock out of one lot and rebuilds the totals that the no-lot path
 * reads.
 */
using System;
using System.Collections.Generic;

namespace Documents {
    class InvoiceLine : FenviNia.ServiceHandle {
        internal const String ProductKind = "Prod";
        internal const String ServiceKind = "Serv";
        /// <summary>
        /// Marks a value not known yet: TotalQuantity and TotalValue start at it, and
        /// ComputeAvailable reports it as unknown stock.
        /// </summary>
        internal const Decimal UnsetValue = -999999;
        internal String ProductCode, ProductAlias;
        internal String[] LevelNames = new String[4];
        internal Decimal
            [] PriceLevels = new Decimal[4],
            CostLevels = new Decimal[4];
        /// <summary>
        /// Units per package; a quantity in units divided by it gives packages.
        /// </summary>
        internal Decimal CurrentPrice, CurrentCost,
            ConversionFactor = new decimal(1);
        /// <summary>
        /// Component products of a bundled item, each with the quantity it needs; null for a plain
        /// item.
        /// </summary>
        internal List<ProductQuantity> Bindings;
        internal bool IsSelected, IsDiscounted, IsPriced, IsChanged, UsesConversion;
        internal int FolderId = -1;
        internal Decimal SelectedLotLimit;
        internal TaxAmounts Prices = new TaxAmounts();
        internal Decimal TotalQuantity = UnsetValue, TotalValue = UnsetValue;
        internal List<Lot> LotRecords;
        internal String DisplayName, Remarks, Note, DefaultProduct;

        internal InvoiceLine(String code, String _alias, int _folder, String _defProd) {
            ProductCode = code;
            ProductAlias = _alias;
            FolderId = _folder;
            DefaultProduct = _defProd;
        }

        internal String GetDisplayName()
        {
            if (UsesConversion)
                return "";
            return DisplayName;
        }
        
        /// <summary>
        /// Returns the binding for the given product and adds a new one when none matches; returns
        /// null when the item has no bindings list.
        /// </summary>
        internal ProductQuantity GetBinding(InvoiceLine product)
        {
            if (Bindings == null)
                return null;
            ProductQuantity ret;
            foreach (ProductQuantity binding in Bindings)
            {
                if (binding.Product == product)
                    return binding;
            }
            ret = new ProductQuantity(product);
            Bindings.Add(ret);
            return ret;
        }

        /// <summary>
        /// Finds the lot to sell from: lotIndex -1 scans every lot from the first, and any other
        /// value checks only that lot. With byUnit the quantity is given in units, for example 30
        /// units at factor 12 become 2.5 packages. The quantity is clamped to what the lot has
        /// left. Returns the lot index, or -1 when no lot has stock.
        /// </summary>
        internal int AllocateLot(
                OrderDocument document, int lotIndex, ref Decimal quantity, bool byUnit, bool silent) {
            if (LotRecords == null)
                return -1;
            int end = LotRecords.Count;
            if (lotIndex == -1)
                lotIndex = 0;
            else
                end = lotIndex + 1;
            if (byUnit)
                quantity = quantity / this.ConversionFactor;
            for (int u = lotIndex; u < end; u++) {
                Lot lot = LotRecords[u];
                Decimal available = lot.quantity;
                if (this.UsesConversion)
                    available += lot.unitQuantity / this.ConversionFactor;
                // Stock already placed on this document's lines for the same product and lot is
                // not counted as available again.
                foreach (DocumentLine line in document.Lines) {
                    if (line.ProductCode == this.ProductCode && line.BreakIndex == u) {
                        if (line.SellsByUnit) {
                            available -= line.Quantity / this.ConversionFactor;
                        }
                        else {
                            available -= line.Quantity;
                        }
                    }
                }
                if (available > 0) {
                    if (available < quantity) {
                        quantity = available;
                        if (silent == false) {
                            FenviNia.AppHelpers.ShowOrDeferMessage("Cantidad ajustada para productos disponibles en el lote '" + lot.lotNumber + "'. Para anexar el siguiente lote, adicione un nuevo item", true);
                        }
                    }
                    SelectedLotLimit = lot.cost;

                    // Converts back to units, so 2 packages clamped at factor 12 give 24 units.
                    // This branch sets only the price fields from the unit prices and leaves the
                    // cost fields unchanged.
                    if (byUnit) {
                        this.PriceLevels = lot.unitPrices;
                        this.CurrentPrice = lot.unitPrices[Norletia.MainForm.GetPriceLevel()];
                        quantity = Math.Round(quantity * this.ConversionFactor, 0);
                    }
                    else {
                        this.CostLevels = this.PriceLevels = lot.prices;
                        this.CurrentCost = this.CurrentPrice = lot.prices[Norletia.MainForm.GetPriceLevel()];
                    }
                    return u;
                }
            }
            return -1;
        }

        /// <summary>
        /// For a bundled item the result is the smallest availability over its components. Each
        /// component is counted in units over all lots and divided by its binding quantity; byUnit
        /// and lotIndex are not passed on. Example: 10 of A at 2 each and 9 of B at 3 each give
        /// min(5, 3) = 3.
        /// </summary>
        internal Decimal ComputeAvailable(OrderDocument document, bool byUnit, out bool unknown, int lotIndex) {
            if (Bindings == null)
                return ComputeAvailable(document, new decimal(1), byUnit, out unknown, lotIndex);
            Decimal ret = UnsetValue;
            unknown = false;
            bool partUnknown;
            Decimal available;
            foreach (ProductQuantity binding in Bindings) {
                partUnknown = false;
                available = binding.Product.ComputeAvailable(document, binding.Quantity, true, out partUnknown, -1);
                if (partUnknown)
                    unknown = true;
                if (available < ret || ret == UnsetValue)
                    ret = available;
            }
            // An empty bindings list leaves the marker value, which is reported as unknown with
            // zero.
            if (ret == UnsetValue) {
                unknown = true;
                ret = 0;
            }
            return ret;
        }

        internal Decimal ComputeAvailable(OrderDocument document, Decimal divisor, bool byUnit, out bool unknown, int lotIndex) {
            unknown = false;
            if (document.CodeType == "B")
                return 30000;
            // A silent probe for one item in the requested measure picks the lot, and as a side
            // effect loads that lot's prices into this item.
            Decimal requested = 1;
            lotIndex = AllocateLot(document, lotIndex, ref requested, byUnit, true);
            // Lots exist but none has stock left.
            if (lotIndex == -1 && LotRecords != null)
                return 0;
            Decimal quantity = TotalQuantity;
            Decimal units = TotalValue;
            if (lotIndex != -1) {
                quantity = LotRecords[lotIndex].quantity;
                units = LotRecords[lotIndex].unitQuantity;
            }
            Decimal ret = quantity;
            if (ret == UnsetValue)
            {
                unknown = true;
            }
            else if (UsesConversion)
            {
                // Merges packages and loose units into one measure: at factor 12, 3 packages and 5
                // units give 41 units, or 3 + 5/12 packages.
                if (byUnit)
                    ret = quantity * this.ConversionFactor + units;
                else
                    ret = quantity + units / this.ConversionFactor;
            }
            decimal lineQuantity;
            foreach (DocumentLine line in document.Lines) {
                // With no lot, only lines whose BreakIndex is -1 match. Each line's quantity is
                // converted to the requested measure before it is subtracted.
                if (line.ProductCode == ProductCode && line.BreakIndex == lotIndex)
                {
                    lineQuantity = line.Quantity;
                    if (UsesConversion) {
                        if (byUnit && !line.SellsByUnit)
                            lineQuantity *= ConversionFactor;
                        if (!byUnit && line.SellsByUnit)
                            lineQuantity /= ConversionFactor;
                    }
                    ret -= lineQuantity;
                }
                // Lines that expand into components also use stock: each expansion of this product
                // takes the line quantity times the component quantity.
                if (line.ExpandedLines != null) {
                    foreach (DocumentLine k in line.ExpandedLines) {
                        if (k.ProductCode == ProductCode)
                            ret -= line.Quantity * k.Quantity;
                    }
                }
            }
            // A zero divisor yields 0 instead of a division error.
            if (divisor == 0)
                return 0;
            return ret / divisor;
        }

        /// <summary>
        /// Takes the given packages and loose units out of the chosen lot. It then rebuilds
        /// TotalQuantity and TotalValue by summing every lot, so they no longer hold the marker
        /// value.
        /// </summary>
        internal void ConsumeLot(int lotIndex, Decimal quantity, Decimal units) {
            TotalQuantity = 0;
            TotalValue = 0;
            int ctd = 0;
            foreach (Lot k in LotRecords) {
                if (lotIndex == ctd) {
                    k.quantity -= quantity;
                    // Overdrawn packages come out of loose units: a lot of 2 packages, consuming 3
                    // at factor 12, leaves -1, so the units fall by 12 and the packages become 0.
                    if (k.quantity < 0) {
                        k.unitQuantity += ConversionFactor * k.quantity;
                        k.quantity = 0;
                    }
                    if (quantity != 0 && units != 0)
                        k.unitQuantity += quantity * ConversionFactor;
                    k.unitQuantity -= units;
                }
                TotalQuantity += k.quantity;
                TotalValue += k.unitQuantity;
                ctd++;
            }
        }

    }
}
