/*
 * Models the lines of an order document and the money and stock arithmetic done on them.
 * ItemLineList sums quantities, finds lines by product code and rolls every line into the
 * document's totals and tax calculator. A DocumentLine is set up by Initialize, which places it in
 * Document.Lines, links it under a related line, expands product bindings into sub-lines, picks
 * its price, unit and lot, and stores a per-unit deduction in CostExact and CostRounded.
 * ComputeAmount feeds GetRoundedAmount, which feeds GetGrossMargin and the document totals.
 * ReadStoredAmounts registers the product with the document and subtracts the sold quantity from
 * its stock or lot.
 */
using System;
using System.Collections.Generic;

namespace Documents
{
    // Lista de lineas
    class ItemLineList : List<DocumentLine>
    {
        // Constructor 
        public ItemLineList()
        {
        }

        // Retorna la suma de las cantidades de las lineas (parte entera)
        public decimal SumLineAmounts()
        {
            // Example: quantities 1.5 and 2.75 add to 4.25, and the cast to int returns 4; an
            // empty list returns 0.
            decimal n_Palbi_Acumula = 0;
            foreach (DocumentLine n_obj_Linea in this)
            {
                n_Palbi_Acumula = n_Palbi_Acumula + n_obj_Linea.Quantity;
            }
            return (int)n_Palbi_Acumula;
        }

        // Retorna las lineas que coinciden
        public List<DocumentLine> FindByCode(string er_str_Codigo)
        {
            // Matches ProductCode exactly and returns a new list, empty when nothing matches, so
            // callers never get null.
            List<DocumentLine> n_Palb_Lista = new List<DocumentLine>();
            foreach (DocumentLine n_Objt_Item in this)
            {
                if (n_Objt_Item.ProductCode == er_str_Codigo)
                {
                    n_Palb_Lista.Add(n_Objt_Item);
                }
            }
            return n_Palb_Lista;
        }

        // Calcula los totales del documento
        public void ComputeDocumentTotals(OrderDocument n_obj_Documento)
        {
            // All eight totals are zeroed first, so each call rebuilds them from the current lines
            // instead of adding to earlier results.
            n_obj_Documento.Credit = n_obj_Documento.GrossTotal = n_obj_Documento.TaxableBase = n_obj_Documento.NonTaxable = n_obj_Documento.Tax = n_obj_Documento.Surcharge = n_obj_Documento.Subtotal = n_obj_Documento.ServiceCharge = 0;

            decimal n_dec_Precio, n_dec_Cantidad;
            bool n_bol_Exento;
            foreach (DocumentLine n_obj_Linea in this)
            {
                // Credit collects each line's deduction: its extended price minus its rounded net
                // amount.
                n_obj_Documento.Credit += n_obj_Linea.GetGrossMargin();

                n_dec_Precio = n_obj_Linea.UnitPrice;
                n_dec_Cantidad = n_obj_Linea.Quantity;

                // Cantidades fraccionadas se envian como una sola unidad
                if (n_dec_Cantidad - Math.Truncate(n_dec_Cantidad) != 0)
                {
                    // Example: 1.5 × 4.00 gives price 6.00 and quantity 1 for the calculator; the
                    // document totals below still use the real quantity.
                    n_dec_Precio = n_obj_Linea.GetExtendedPrice();
                    n_dec_Cantidad = 1;
                }

                // A line is exempt when the customer is tax exempt or the product's Prices is
                // empty. Exempt lines reach the calculator with an empty rate list.
                n_bol_Exento = n_obj_Documento.CurrentCustomer.IsTaxExempt || n_obj_Linea.ProductData.Prices.IsEmpty();
                n_obj_Documento.Calculator.AddLine(n_dec_Precio, n_dec_Cantidad, n_obj_Linea.GetGrossMargin(), n_bol_Exento ? new List<decimal>() : n_obj_Linea.TaxProfile.ToValueList());

                // Net amounts are without tax; each goes into GrossTotal and into exactly one of
                // TaxableBase or NonTaxable, so those two add up to GrossTotal.
                n_obj_Documento.GrossTotal += n_obj_Linea.GetRoundedAmount(false);
                if (!n_bol_Exento)
                {
                    n_obj_Documento.TaxableBase += n_obj_Linea.GetRoundedAmount(false);
                }
                else
                {
                    n_obj_Documento.NonTaxable += n_obj_Linea.GetRoundedAmount(false);
                }

                // Lines whose LineType is "Serv" add UnitFactor × Quantity to Tax and their net to
                // Surcharge; all others add to Subtotal and ServiceCharge.
                if (n_obj_Linea.LineType == "Serv")
                {
                    n_obj_Documento.Tax += n_obj_Linea.UnitFactor * n_obj_Linea.Quantity;
                    n_obj_Documento.Surcharge += n_obj_Linea.GetRoundedAmount(false);
                }
                else
                {
                    n_obj_Documento.Subtotal += n_obj_Linea.UnitFactor * n_obj_Linea.Quantity;
                    n_obj_Documento.ServiceCharge += n_obj_Linea.GetRoundedAmount(false);
                }
            }
        }
    }

    // Line
    class DocumentLine
    {
        /// <summary>
        /// Indexes into PriceTiers, which is filled at positions 1 to 3 only; PriceIndexLast equals
        /// the upper bound of those loops.
        /// </summary>
        internal const int PriceIndexTwo = 2;
        internal const int PriceIndexThree = 3;
        internal const int PriceIndexOne = 1;
        internal const int PriceIndexLast = 3;

        internal const string StatusNew = "ST_NEW";
        internal const string StatusCompleted = "ST_COM";
        internal const string StatusPending = "ST_PAD";
        internal const string StatusServiceLevel = "ST_SLA";

        /// <summary>
        /// Owning document; its Lines, CurrentCustomer and CodeType drive placement, tax exemption
        /// and stock direction.
        /// </summary>
        internal OrderDocument Document;

        internal string DisplayText;
        internal bool IsSelected;
        internal bool IsLocked;
        internal bool IsPrinted;

        // Unidad de venta
        internal bool SellsByUnit;
        /// <summary>
        /// Initialize sets this only to true, when a fixed price is asked for.
        /// </summary>
        internal bool IsPriceFixed;

        internal string ProductCode;
        internal string Description;

        /// <summary>
        /// Four slots, of which Initialize fills 2 and 3 from the product's LevelNames; 0 and 1
        /// stay null.
        /// </summary>
        internal string[] DetailLines;
        /// <summary>
        /// Slots 1 to 3 hold the sale prices, or the cost levels when the implicit unit applies;
        /// slot 0 is unused.
        /// </summary>
        internal decimal[] PriceTiers;
        /// <summary>
        /// Parts split from the components text on "///", or three null entries when that text is
        /// empty.
        /// </summary>
        internal string[] Components;

        /// <summary>
        /// 1-based position among the owning line's sub-lines, set by AddSubLine.
        /// </summary>
        internal int ChildSequence;
        internal bool IsInventoried;
        internal bool IsNonStock;

        internal int LineKind;
        internal string ContextCode;

        internal ItemStatus Status;

        internal int Rank;
        internal bool IsHidden;
        internal bool IsClosed;

        /// <summary>
        /// ParentLine is the related line this one was inserted after; that line lists it in
        /// ChildLines.
        /// </summary>
        internal DocumentLine ParentLine;
        /// <summary>
        /// SourceLine is the line whose product binding created this sub-line; its Quantity
        /// multiplies this one's in ReadStoredAmounts.
        /// </summary>
        internal DocumentLine SourceLine;
        internal List<DocumentLine> ChildLines;
        /// <summary>
        /// Sub-lines built from the product's bindings; they are not added to Document.Lines.
        /// </summary>
        internal List<DocumentLine> ExpandedLines;

        // Cantidades y montos
        internal decimal Quantity;
        /// <summary>
        /// UnitPrice is the working price; OriginalPrice keeps the price Initialize chose.
        /// </summary>
        internal decimal UnitPrice;
        internal decimal OriginalPrice;
        /// <summary>
        /// Per-unit amount subtracted from UnitPrice in ComputeAmount, kept at 2 and at 3 decimals;
        /// GetRoundedAmount decides which one is used.
        /// </summary>
        internal decimal CostRounded;
        internal decimal CostExact;
        /// <summary>
        /// Starts as the product's SelectedLotLimit and is divided by the conversion factor for
        /// unit sales.
        /// </summary>
        internal decimal UnitFactor;

        internal string LineType;
        internal string Reference;
        internal string GroupName;

        /// <summary>
        /// Counts the sub-lines added so far, numbering them from 1.
        /// </summary>
        private int subLineCounter;

        internal List<DocumentLine> RelatedLines;

        // Referencia al Articulo
        internal InvoiceLine ProductData;
        internal AliasGroup Gift;

        /// <summary>
        /// Position in Document.Lines for a line without a related line; -1 appends.
        /// </summary>
        internal int InsertIndex = -1;
        internal string Hint = "";
        internal string ExtraText = "";
        internal string Comment = "";
        internal List<string> Notes = new List<string>();
        internal string GroupKey = "";
        /// <summary>
        /// Index into ProductData.LotRecords of the lot this line draws from; -1 means no lot.
        /// </summary>
        internal int BreakIndex = -1;
        internal TaxAmounts TaxProfile = new TaxAmounts();

        // ------------------
        // Constructor
        // ------------------
        internal DocumentLine(OrderDocument _myDocument, string n_str_Codigo)
        {
            Document = _myDocument;
            ProductCode = n_str_Codigo;

            IsSelected = false;

            DisplayText = "";
        }

        // Descuento de la linea
        internal void SetCost(decimal n_dec_Valor)
        {
            // Example: 1.2346 gives CostExact 1.235 and CostRounded 1.23.
            this.CostExact = Math.Round(n_dec_Valor, 3);
            this.CostRounded = Math.Round(n_dec_Valor, 2);
        }

        private bool HasAtMostTwoDecimals(decimal n_dec_Valor)
        {
            // True when nothing is left past the second decimal: 29.01 passes, 29.001 does not.
            return n_dec_Valor == Math.Round(n_dec_Valor, 2);
        }

        // Agrega una linea asociada del producto
        internal void AddSubLine(ProductQuantity n_obj_Store_Product)
        {
            InvoiceLine n_obj_Producto = n_obj_Store_Product.Product;
            // The sub-line shares the owning line's document but is kept only in ExpandedLines.
            DocumentLine n_obj_InsertLine = new DocumentLine(Document, n_obj_Producto.ProductCode);

            n_obj_InsertLine.ProductData = n_obj_Producto;
            n_obj_InsertLine.SourceLine = this;
            // This quantity is per unit of the owning line; ReadStoredAmounts multiplies it by
            // SourceLine.Quantity.
            n_obj_InsertLine.Quantity = n_obj_Store_Product.Quantity;
            n_obj_InsertLine.UnitFactor = n_obj_Producto.SelectedLotLimit;
            n_obj_InsertLine.UnitPrice = n_obj_Producto.CurrentPrice;
            n_obj_InsertLine.Description = n_obj_Producto.ProductAlias;
            // An empty DefaultProduct falls back to the owning line's GroupName.
            n_obj_InsertLine.GroupName = n_obj_Producto.DefaultProduct == "" ? GroupName : n_obj_Producto.DefaultProduct;
            n_obj_InsertLine.IsInventoried = IsInventoried;
            n_obj_InsertLine.IsNonStock = IsNonStock;

            // Without conversion the sub-line keeps SellsByUnit false.
            if (n_obj_Store_Product.Product.UsesConversion)
            {
                n_obj_InsertLine.SellsByUnit = n_obj_Store_Product.IsUnit;
            }

            subLineCounter++;
            n_obj_InsertLine.ChildSequence = subLineCounter;

            if (ExpandedLines == null)
            {
                ExpandedLines = new List<DocumentLine>();
            }
            ExpandedLines.Add(n_obj_InsertLine);
        }

        // Porcentaje de Descuento
        internal decimal GetMarginPercent()
        {
            // Gives CostExact as a percentage of UnitPrice, rounded to 2 decimals, and 0 when the
            // price is 0 so there is no division by zero. Example: price 20 with CostExact 5 gives
            // 25.00.
            if (UnitPrice == 0) return 0;
            else return Math.Round(CostExact * 100 / UnitPrice, 2);
        }

        // Descuento por porcentaje
        internal void ApplyDiscountPercent(decimal n_dec_Porcent)
        {
            // The percent becomes the share of the price kept. Example: 10 percent gives 0.9, and
            // ApplyDiscountRatio then stores 20 × 0.1 = 2 for a price of 20.
            this.ApplyDiscountRatio((new decimal(100) - n_dec_Porcent) / 100);
        }
        /// <summary>
        /// The argument is the share kept, so the deduction is UnitPrice times one minus it;
        /// UnitPrice must already be set.
        /// </summary>
        internal void ApplyDiscountRatio(decimal n_dec_Value)
        {
            this.CostExact = Math.Round(this.UnitPrice * (new decimal(1) - n_dec_Value), 3);
            this.CostRounded = Math.Round(this.UnitPrice * (new decimal(1) - n_dec_Value), 2);
        }

        // Linea de detalle
        internal void Initialize(InvoiceLine n_obj_Producto, string n_str_Grupo, decimal n_dec_Cant, decimal n_dec_Desct, decimal n_dec_Precio, bool n_bol_EsPorcentaje, int n_int_Tipo, string n_str_Contexto, ItemStatus n_int_StatusOper, DocumentLine n_obj_Coligada, string n_str_Componentes, bool n_bol_Cortesia, bool n_bol_PrecioFijo, string n_str_Referencia, string n_str_GrupoClave, bool n_bol_Inventariado, bool n_bol_SinExistencia, string n_str_ErrorDoszpam, Dictionary<string, int> dic_Actions, int n_int_Lote, bool n_bol_UsImplicit, bool n_bol_SinClavePrecio)
        {
            // Placement runs first, before this line has a ParentLine, so the search over
            // Document.Lines sees only lines added earlier.
            this.s_obj_Linea_Ordenator(n_obj_Coligada);

            ProductCode = n_obj_Producto.ProductCode;
            Description = n_obj_Producto.ProductAlias;
            LineType = n_obj_Producto.Note;
            LineKind = n_int_Tipo;
            ContextCode = n_str_Contexto;

            // A missing status defaults to NotRead.
            if (n_int_StatusOper == null)
            {
                n_int_StatusOper = ItemStatus.NotRead;
            }
            Status = n_int_StatusOper;

            GroupName = n_str_Grupo;
            ProductData = n_obj_Producto;
            UnitFactor = n_obj_Producto.SelectedLotLimit;
            Reference = n_str_Referencia;
            GroupKey = n_str_GrupoClave;
            IsInventoried = n_bol_Inventariado;
            IsNonStock = n_bol_SinExistencia;

            // Coligada y Sus Componentes
            if (n_obj_Coligada != null)
            {
                // The link is two-way: ParentLine here, and this line appended to the related
                // line's ChildLines, which is created on first use.
                ParentLine = n_obj_Coligada;
                if (n_obj_Coligada.ChildLines == null)
                {
                    n_obj_Coligada.ChildLines = new List<DocumentLine>();
                }
                n_obj_Coligada.ChildLines.Add(this);
            }

            // Each product binding becomes a sub-line in ExpandedLines.
            if (n_obj_Producto.Bindings != null)
            {
                foreach (ProductQuantity n_obj_Store_Product in n_obj_Producto.Bindings)
                {
                    AddSubLine(n_obj_Store_Product);
                }
            }

            DetailLines = new string[4];
            for (int n_int_i = 2; n_int_i <= 3; n_int_i++)
            {
                DetailLines[n_int_i] = n_obj_Producto.LevelNames[n_int_i];
            }

            Components = n_str_Componentes == "" ? new string[3] : FenviNia.AppHelpers.SplitNonEmpty(n_str_Componentes, "///");

            PriceTiers = new decimal[4];
            for (int n_int_i = 1; n_int_i <= 3; n_int_i++)
            {
                PriceTiers[n_int_i] = n_obj_Producto.PriceLevels[n_int_i];
            }

            // The price is chosen in stages, later ones overriding earlier: current price, current
            // cost for the implicit unit, a price tier picked by key, an explicit nonzero price,
            // and zero for a courtesy line.
            decimal n_dec_Precio_Final = n_obj_Producto.CurrentPrice;
            TaxProfile = n_obj_Producto.Prices.Clone();

            // Decodifica Unidad de Medida y Lote
            ApplyUnitSettings(n_obj_Producto, ref n_dec_Cant, n_int_Lote, ref n_bol_UsImplicit);

            // ApplyUnitSettings clears this flag for products without conversion, so cost levels
            // are used only for products with conversion.
            if (n_bol_UsImplicit)
            {
                for (int n_int_i = 1; n_int_i <= 3; n_int_i++)
                {
                    PriceTiers[n_int_i] = n_obj_Producto.CostLevels[n_int_i];
                }
                n_dec_Precio_Final = n_obj_Producto.CurrentCost;
            }

            // PriceTiers may now hold cost levels, so a keyed tier reads a cost when the implicit
            // unit applies. The key must be nonempty and present in dic_Actions, and its value is
            // used as the PriceTiers index.
            if (!n_bol_SinClavePrecio && n_str_ErrorDoszpam != "" && dic_Actions.ContainsKey(n_str_ErrorDoszpam))
            {
                n_dec_Precio_Final = PriceTiers[dic_Actions[n_str_ErrorDoszpam]];
            }

            if (n_dec_Precio != 0)
            {
                n_dec_Precio_Final = n_dec_Precio;
            }

            if (n_bol_Cortesia)
            {
                n_dec_Precio_Final = 0;
            }

            if (n_bol_PrecioFijo)
            {
                IsPriceFixed = true;
            }

            UnitPrice = OriginalPrice = n_dec_Precio_Final;
            // n_dec_Cant may already have been changed by lot allocation in ApplyUnitSettings.
            Quantity = n_dec_Cant;

            // The deduction is set after UnitPrice because the percent form multiplies UnitPrice;
            // otherwise n_dec_Desct is a fixed per-unit amount.
            if (n_bol_EsPorcentaje)
            {
                ApplyDiscountPercent(n_dec_Desct);
                return;
            }
            SetCost(n_dec_Desct);
        }

        private void s_obj_Linea_Ordenator(DocumentLine n_obj_Ref_Linea)
        {
            int n_int_Posicion_First = -1;
            // Without a related line the new line goes at InsertIndex, or at the end when that is
            // -1.
            if (n_obj_Ref_Linea == null)
            {
                if (InsertIndex != -1)
                {
                    Document.Lines.Insert(InsertIndex, this);
                }
                else
                {
                    Document.Lines.Add(this);
                }
            }
            else
            {
                // With a related line, the new line goes after it and after any following lines
                // that have a ParentLine. Example: [A, A1 with parent, B] with related line A: the
                // search starts at 1, skips A1 and inserts at 2, giving [A, A1, new, B]. If the
                // related line is not in Lines, IndexOf gives -1 and the search starts at 0.
                n_int_Posicion_First = Document.Lines.IndexOf(n_obj_Ref_Linea) + 1;

                // When the related line is last, the new line is appended directly.
                if (n_int_Posicion_First != Document.Lines.Count)
                {
                    // Existen Lineas
                    while (Document.Lines[n_int_Posicion_First].ParentLine != null)
                    {
                        n_int_Posicion_First = n_int_Posicion_First + 1;
                        if (n_int_Posicion_First == Document.Lines.Count)
                        {
                            break;
                        }
                    }
                }

                // Despues de las lineas coligadas
                Document.Lines.Insert(n_int_Posicion_First, this);
            }
        }

        internal int CountByGroup(string n_str_Codigo)
        {
            // Counts ChildLines with the given GroupKey; 0 when there are none.
            if (this.ChildLines == null) return 0;

            int Palbi = 0;
            foreach (DocumentLine n_item_Inter in this.ChildLines)
            {
                if (n_item_Inter.GroupKey == n_str_Codigo)
                    Palbi = Palbi + 1;
            }
            return Palbi;
        }

        // Unidad de medida y asignacion de lote
        private void ApplyUnitSettings(InvoiceLine n_obj_Producto, ref decimal n_dec_Cant, int n_int_Lote, ref bool n_bol_UsImplicit)
        {
            // With conversion the line sells by unit unless the implicit unit is asked for.
            // Without conversion the implicit flag is cleared and passed back to Initialize.
            SellsByUnit = false;
            if (n_obj_Producto.UsesConversion)
                SellsByUnit = !n_bol_UsImplicit;
            else
                n_bol_UsImplicit = false;

            // The unit label is appended to Description, e.g. " [UNIDAD]" for a unit sale whose
            // product has no DisplayName; an empty label adds nothing.
            string n_str_Unidad = "";
            if (n_obj_Producto.UsesConversion)
            {
                if (SellsByUnit)
                {
                    n_str_Unidad = n_obj_Producto.DisplayName != "" ? n_obj_Producto.DisplayName : "UNIDAD";
                }
                else
                {
                    n_str_Unidad = n_obj_Producto.Remarks != "" ? n_obj_Producto.Remarks : "PAQUETE";
                }
            }
            else
            {
                n_str_Unidad = n_obj_Producto.DisplayName;
            }

            if (n_str_Unidad != "")
            {
                Description = Description + " [" + n_str_Unidad + "]";
            }

            // -2 skips lot handling. A positive value selects the lot with that uniqueId, and the
            // loop keeps the last match. 0 and other negatives let AllocateLot pick a lot, which
            // may also change the quantity.
            if (n_int_Lote != -2)
            {
                if (n_int_Lote > 0)
                {
                    int n_int_Posicion = 0;
                    foreach (Lot n_obj_Lote in n_obj_Producto.LotRecords)
                    {
                        if (n_obj_Lote.uniqueId == n_int_Lote)
                        {
                            BreakIndex = n_int_Posicion;
                        }
                        n_int_Posicion++;
                    }
                }
                else
                {
                    BreakIndex = n_obj_Producto.AllocateLot(Document, -1, ref n_dec_Cant, SellsByUnit, false);
                }
            }

            // For unit sales UnitFactor becomes per unit: 24 with a factor of 12 gives 2.
            if (SellsByUnit && n_obj_Producto.ConversionFactor > 0)
            {
                UnitFactor /= n_obj_Producto.ConversionFactor;
            }
        }

        public void TryReadStoredAmounts(out decimal n_dec_Cantidad, out decimal n_dec_Unidades)
        {
            // Both outputs stay 0, and stock is left as it is, when the document is not configured
            // or the line is not inventoried.
            n_dec_Cantidad = 0;
            n_dec_Unidades = 0;

            if (!Document.IsConfigured())
            {
                return;
            }
            if (!IsInventoried)
            {
                return;
            }
            ReadStoredAmounts(out n_dec_Cantidad, out n_dec_Unidades);
        }

        // Total de la linea redondeado
        internal decimal GetRoundedAmount(bool n_bol_ConImpuesto)
        {
            // Example: quantity 3, price 10, CostExact 0.333 and CostRounded 0.33. The exact
            // amount 29.001 has three decimals, so the rounded one, 3 × 9.67 = 29.01, is used. A
            // fractional quantity always uses the exact amount.
            decimal n_dec_Exacto = ComputeAmount(n_bol_ConImpuesto, true);
            decimal n_dec_Redondeado = ComputeAmount(n_bol_ConImpuesto, false);

            if (Quantity != Math.Round(Quantity, 0) || HasAtMostTwoDecimals(n_dec_Exacto))
            {
                return Math.Round(n_dec_Exacto, ReferenceData.DecimalPlaces);
            }
            return Math.Round(n_dec_Redondeado, ReferenceData.DecimalPlaces);
        }

        internal bool BlockIfGift()
        {
            // Shows a message and returns true while a gift is attached; a true result tells the
            // caller to leave the line unchanged.
            if (Gift != null)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("Para modificar este item (" + ProductCode + "), remueva el regalo COMO", true);
                return true;
            }
            return false;
        }

        internal void SetQuantity(decimal n_dec_Cant)
        {
            // Quantity is 0 while AllocateLot runs on the line's lot; the amount it passes back
            // through ref becomes the new Quantity.
            Quantity = 0;
            ProductData.AllocateLot(Document, BreakIndex, ref n_dec_Cant, SellsByUnit, false);
            Quantity = n_dec_Cant;
        }

        // Precio mostrado, con impuesto si se solicita
        internal decimal GetDisplayPrice(bool n_bol_ConImpuesto)
        {
            // Tax is added when the showFullPrice setting is on or when asked for. Example: price
            // 100 with taxes totalling 16 gives 116.
            return UnitPrice + (Norletia.MainForm.IsSettingEnabled("showFullPrice") || n_bol_ConImpuesto ? UnitPrice * TaxProfile.Total() / 100 : 0);
        }

        private decimal ComputeAmount(bool n_bol_ConImpuesto, bool n_bol_Exacto)
        {
            // The extra deduction applies only to the line FindMatchingLine returns, and only
            // while ShowEmployeeWarning is set.
            decimal n_dec_Extra = 0;
            if (Document.ShowEmployeeWarning && Document.FindMatchingLine() == this)
            {
                n_dec_Extra = Document.ReadAmountSpec();
            }

            // Computes Quantity × (price − (deduction + extra)) and clamps it at 0: quantity 2,
            // price 5 and deduction 6 give −2, so 0.
            decimal n_dec_Total = Quantity * ((n_bol_ConImpuesto ? GetDisplayPrice(false) : UnitPrice) - ((n_bol_Exacto ? CostExact : CostRounded) + n_dec_Extra));
            if (n_dec_Total < 0)
            {
                return 0;
            }
            return n_dec_Total;
        }

        internal decimal GetExtendedPrice()
        {
            // Gross amount before the deduction, rounded to DecimalPlaces.
            return Math.Round(Quantity * UnitPrice, ReferenceData.DecimalPlaces);
        }

        internal decimal GetGrossMargin()
        {
            // Total deduction of the line: quantity 2, price 10 and deduction 1 give 20 − 18 = 2.
            decimal n_dec_Bruto = GetExtendedPrice();
            decimal n_dec_Neto = GetRoundedAmount(false);
            return n_dec_Bruto - n_dec_Neto;
        }

        internal int GetTaxPercent()
        {
            // The summed tax percent is cast to int, dropping decimals, so 16.5 gives 16;
            // tax-exempt customers get 0.
            return (int)(Document.CurrentCustomer.IsTaxExempt ? 0 : TaxProfile.Total());
        }

        internal decimal GetMarginPerUnit()
        {
            decimal n_dec_Margen = GetGrossMargin();
            // A zero quantity returns 0 instead of dividing.
            if (Quantity == 0)
            {
                return 0;
            }
            return n_dec_Margen / Quantity;
        }

        // Lee y descuenta las existencias del producto
        internal void ReadStoredAmounts(out decimal n_dec_Cantidad, out decimal n_dec_Unidades)
        {
            // Each call first adds the product to the document's serial item list.
            Document.Serials.ItemLines.Add(ProductData);

            n_dec_Cantidad = ProductData.TotalQuantity;
            n_dec_Unidades = ProductData.TotalValue;

            // A TotalQuantity of -999999 makes both starting values 0.
            if (ProductData.TotalQuantity == -999999)
            {
                n_dec_Cantidad = 0;
                n_dec_Unidades = 0;
            }

            // With a lot, the lot's own quantities replace the product totals.
            if (BreakIndex != -1)
            {
                n_dec_Cantidad = ProductData.LotRecords[BreakIndex].quantity;
                n_dec_Unidades = ProductData.LotRecords[BreakIndex].unitQuantity;
            }

            // Sub-lines scale by their owning line's quantity: 2 per owner with an owner quantity
            // of 3 moves 6.
            decimal n_dec_Cant_Padre = SourceLine == null ? 1 : SourceLine.Quantity;
            decimal n_dec_Total = Quantity * n_dec_Cant_Padre;

            if (!SellsByUnit)
            {
                // Package sales move stock only for products without bindings. For document
                // CodeType "B" the movement is negated, so stock grows.
                if (ProductData.Bindings == null)
                {
                    decimal n_dec_Movimiento = Document.CodeType != "B" ? n_dec_Total : -n_dec_Total;
                    ProductData.TotalQuantity = n_dec_Cantidad - n_dec_Movimiento;
                    if (BreakIndex != -1)
                    {
                        // With a lot, the movement is also taken from the lot and the method ends.
                        ProductData.ConsumeLot(BreakIndex, n_dec_Movimiento, 0);
                        return;
                    }
                }
            }
            else
            {
                int n_int_Paquetes = 0;
                if (Document.CodeType == "B")
                {
                    // For CodeType "B", unit sales add the units back to TotalValue.
                    ProductData.TotalValue = n_dec_Unidades + n_dec_Total;
                }
                else
                {
                    // When loose units do not cover the sale, whole packages are opened one at a
                    // time. Example: 3 units, a sale of 10 and a factor of 6 go 3 → 9 → 15,
                    // opening 2 packages; TotalQuantity drops by 2 and 5 units remain.
                    decimal n_dec_Faltante = n_dec_Total - n_dec_Unidades;
                    if (n_dec_Faltante > 0)
                    {
                        decimal n_dec_Disponible = n_dec_Unidades;
                        while (n_dec_Disponible < n_dec_Total && ProductData.ConversionFactor > 0)
                        {
                            n_dec_Disponible += ProductData.ConversionFactor;
                            n_int_Paquetes++;
                        }
                        ProductData.TotalQuantity = n_dec_Cantidad - n_int_Paquetes;
                        ProductData.TotalValue = n_dec_Disponible - n_dec_Total;
                    }
                    else
                    {
                        ProductData.TotalValue = n_dec_Unidades - n_dec_Total;
                    }
                }

                if (BreakIndex != -1)
                {
                    // The lot loses the opened packages and the units, with the units' sign
                    // flipped for CodeType "B".
                    ProductData.ConsumeLot(BreakIndex, n_int_Paquetes, Document.CodeType == "B" ? -n_dec_Total : n_dec_Total);
                }
            }
        }
    }

    /// <summary>
    /// A bound product with the quantity used per owning line and whether it is sold by unit;
    /// Quantity starts at 0.
    /// </summary>
    class ProductQuantity
    {
        internal InvoiceLine Product;
        internal decimal Quantity;
        internal bool IsUnit;

        internal ProductQuantity(InvoiceLine _prodData)
        {
            this.Product = _prodData;
            Quantity = 0;
        }

    }
}
