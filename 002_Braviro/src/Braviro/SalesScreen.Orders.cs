/*
 * Turns a number typed on the sales screen's keypad into a change to the current sale, and opens
 * the panels, tables and orders that the sale works with. ConfirmAmountEntry reads the amount
 * field and uses the QuantityIndex mode, set earlier by SetInputMode, to decide what the number
 * means: a tip, a discount, a quantity, a price, a day count, an egress, a balance top-up or a
 * payment line. OpenCategoryNode shows a category panel: it clears the code and amount fields and
 * replaces ActivePanel. InitializeOrder and StartSale pick or create CurrentSale from the table
 * orders, which one depending on standard, fast-food or table mode. RefreshTotals copies the
 * sale's computed totals into the display boxes. PollAsyncLoad pauses the ActiveWorkflow while
 * client buttons load, and OpenSelectedScreen refuses to run while that pause is set.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Evsalio;
using Documents;
using Iris;
using FenviNia;
using Norletia;

namespace Braviro
{
    internal partial class SalesScreen
    {
        // *****************
        // ** VENTAS **
        // *****************

        private void ConfirmAmountEntry(object sender, EventArgs e) //btn_op_enter
        {

            // enter pedido
            paymentStarted = false;
            // The flag is captured before any branch runs, so the full-payment check at the end of
            // the method uses its value from the start. paymentStarted is cleared here, which
            // leaves the mode 2 branch as the only place that can set it during this call.
            bool hasPaymentButton = HasPaymentButton(); 

            decimal amount;
            // A non-numeric entry, including an empty field, clears the amount field, shows a
            // message and returns without touching any mode or the sale.
            if (!decimal.TryParse(AmountInput.ValueText, out amount)) 
            {
                this.ClearAmountField(null, null);
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Mode 0 (quantity) keeps four decimals so fractional units survive, and every other
            // mode rounds to two. For example, 1.23456 becomes 1.2346 as a quantity but 1.23 as a
            // price or percent.
            amount = Math.Round(amount, QuantityIndex == 0 ? 4 : 2);
            // ConfirmAndApply calls this method with a null sender, so isDollarAmount is false and
            // the percentage-capable modes then read the entry as a percent.
            ProductTile tile = (ProductTile)sender;
            // isDollarAmount is true only when the pressed tile is the NumericBaseDollar key. The
            // tip, global discount and line discount branches then treat the entry as money rather
            // than as a percentage.
            bool isDollarAmount = tile != null && tile.Unit == "NumericBaseDollar";

            // Modes 10 and 11 finish outside the sale. Mode 10 saves an egress for the pending
            // voucher and reason, and mode 11 tops up the client source's balance with the pending
            // code. Only a successful save returns to the main menu, and either way the method
            // stops here, skipping the refresh and payment check at its end.
            if (QuantityIndex == 10 || QuantityIndex == 11) // 10 CON Datos - 11 SIN Datos
            {
                bool done = false;
                if (QuantityIndex == 10)
                    done = SaveEgress(PendingVoucher, EgressReason, amount);
                else if (QuantityIndex == 11)
                    done = TopUpBalance(ClientSource, amount, pendingCode);
                if (done)
                    ReturnToMainMenu();
                return;
            }
            else if (QuantityIndex == 7) // propina
            {
                // Tip mode. ResetForCalculation is called right before GrossTotal is read as the
                // base of a percentage tip.
                CurrentSale.ResetForCalculation();
                // A percentage tip is the gross total times the entered percent over 100, rounded
                // to two places; in Guatemala the rounding adjustment is added to the base first.
                // For example, a gross of 200.00 with 10 entered gives a tip of 20.00. An entry
                // made with the dollar key is used as the tip amount unchanged.
                if (!isDollarAmount)
                    amount = Math.Round((CurrentSale.GrossTotal + (Norletia.Country.GetCurrentCountry() == Norletia.Country.Guatemala ? CurrentSale.RoundingAdjustment : 0)) * amount / 100, 2);
                // If the sale already has a tip line, its unit price is overwritten and the line
                // is marked unprinted and pending refresh. Otherwise the amount is stored as
                // TipAmount and AddsTip is cleared.
                if (CurrentSale.TipLine != null) 
                {
                    CurrentSale.PendingRefresh = true;
                    CurrentSale.TipLine.UnitPrice = amount;
                    CurrentSale.TipLine.IsPrinted = false;
                }
                else 
                {
                    CurrentSale.AddsTip = false;
                    CurrentSale.TipAmount = amount;
                }
                // Order totals are recomputed first so that the display refresh that follows shows
                // the totals with the new tip.
                RefreshOrderTotals();
                RefreshTotals();
                // A sale flagged IsNew is settled at once: a StyleFour payment line covering the
                // whole amount to pay is added, and totalization runs as if the PaymentPrint
                // button had been pressed. Any other sale goes back to the payment step.
                if (CurrentSale.IsNew)
                {
                    this.AddPaymentLine(Documents.ItemStyle.StyleFour, "", CurrentSale.AmountToPay);
                    this.OnTotalizeClick(FindButton("PaymentPrint"), null);
                }
                else
                    ProceedToPayment();
                return;
            }
            else if (QuantityIndex == 6) // Guardar Dias
            {
                // Days mode accepts only whole numbers from 1 to 365. An entry of 0 or 400 shows a
                // message, clears the field and returns.
                if (amount < 1 || amount > 365) 
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    AmountInput.ValueText = "";
                    return;
                }
                int days = (int)amount;
                // The cast truncates, so a fractional entry fails this comparison: 2.5 becomes 2,
                // which differs from 2.5, and the entry is rejected like an out-of-range one.
                if (days != amount)
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    AmountInput.ValueText = "";
                    return;
                }
                // A valid day count goes to FinishPayment, and the method returns before the
                // refresh at its end.
                FinishPayment(days);
                return;
            }
            else if (QuantityIndex == 5) // Activar otra factura
                ApplyPayment(amount);
            else if (QuantityIndex == 3) // descuento global
            {
                // Global discount. A dollar entry is converted to a percent of the gross total;
                // for example, 15.00 off a gross of 300.00 becomes 5.00 percent. A gross of zero
                // yields 0 percent so that nothing is divided by zero.
                if (isDollarAmount)
                {
                    if (CurrentSale.GrossTotal == 0)
                        amount = 0;
                    else
                        amount = Math.Round(amount / CurrentSale.GrossTotal * 100, 2);
                }
                // The percent is capped by DiscountAmount. The message states the cap both as a
                // percent and as the matching money amount off the gross total, then the field is
                // cleared and no discount is applied.
                if (amount > DiscountAmount)
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("Descuento no puede ser mayor de " + DiscountAmount + " % o " + Iris.CurrencyRates.mainSymbol + " " + Iris.ReportService.FormatMoney(DiscountAmount / 100m * CurrentSale.GrossTotal), true);
                    AmountInput.ValueText = "";
                    return;
                }
                if (amount > DiscountAmount)
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("Descuento Global no puede ser mayor de " + DiscountAmount + " %", true);
                    AmountInput.ValueText = "";
                    return;
                }
                // The discount is stored with one decimal, so 12.34 becomes 12.3. UseManualTotal
                // is cleared before the totals are recomputed and the payment step resumes.
                CurrentSale.DiscountPercent = Math.Round(amount, 1);
                CurrentSale.UseManualTotal = false;
                this.RefreshOrderTotals();
                ProceedToPayment();
            }
            else if (QuantityIndex == 2 || QuantityIndex == 8 || QuantityIndex == 9)
            {
                // Payment modes 2, 8 and 9. When a currency is selected, the entry is divided by
                // its Value; for example, 100 with a Value of 4 becomes 25.
                if (currency != null)
                    amount = amount / currency.Value;
                // Mode 9 pays through the benefits service, and the amount is first capped at the
                // sale's Prepayment. If the confirmation question is declined, CanPayWithBudget
                // checks the sale snapshot first; when that check fails, a message is shown and
                // nothing is paid.
                if (QuantityIndex == 9) // comercial
                {
                    ClearCardReference();
                    if (amount > CurrentSale.Prepayment)
                        amount = CurrentSale.Prepayment;
                    if (!FenviNia.AppHelpers.ConfirmQuestion("", true))
                    {
                        if (!FenviNia.BenefitsService.CanPayWithBudget(CurrentSale.BuildSnapshot(true), amount))
                        {
                            FenviNia.AppHelpers.ShowOrDeferMessage("", false);
                            return;
                        }
                        else
                            FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    }
                    // An empty authorization text cancels the payment without a message.
                    string authorization = Eco.InputBoxForm.ShowTextInput("", 12); // Nro. de autorización
                    if (authorization == "")
                        return;
                    // A null result from PayWithBudget shows a message and adds no payment line.
                    FenviNia.LineAmount payment = FenviNia.BenefitsService.PayWithBudget(CurrentSale.BuildSnapshot(true), authorization, amount);
                    if (payment == null)
                    {
                        FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                        return;
                    }
                    // If no Prepayment was recorded yet, it is set to the amount to pay. The
                    // returned payment's Name goes into the customer terms remarks, and the
                    // payment line uses the Amount returned by the service rather than the
                    // requested amount.
                    if (CurrentSale.Prepayment == 0)
                        CurrentSale.Prepayment = CurrentSale.AmountToPay;
                    CurrentSale.CurrentCustomer.CustomerTerms.Remarks = payment.Name;
                    AddPaymentLine(Documents.ItemStyle.StyleTwo, "COMOTCARD", payment.Amount);
                    RefreshTotals2();
                    NavigateAfterPayment();
                }
                else if (QuantityIndex == 2) // tarjeta
                {
                    // Setting paymentStarted here allows the full-payment check at the end of this
                    // method to totalize the sale. The payment style instance is chosen by the
                    // number left after "Payment" is removed from LastPaymentKey; for example,
                    // "Payment2" gives instance 2. The amount is rounded to two places.
                    paymentStarted = true;
                    this.AddPaymentLine(Documents.InstanceRegistry<Documents.ItemStyle>.GetInstance(int.Parse(LastPaymentKey.Replace("Payment", ""))), LastNote, Math.Round(amount, 2));
                    this.RefreshTotals2();
                    NavigateAfterPayment();
                }
                else
                {
                    // Mode 8 holds the amount on the sale under code type E and resets the mode to
                    // -1, then saves a document reference. Every line outside the ST_NEW context
                    // is flagged as not inventoried before Recalculate and totalization run, and
                    // the method returns early.
                    CurrentSale.CodeType = "E";
                    CurrentSale.HeldAmount = amount;
                    QuantityIndex = -1;
                    SaveSaleReference();
                    foreach (Documents.DocumentLine line in CurrentSale.Lines)
                        if (line.ContextCode != "ST_NEW")
                            line.IsInventoried = false;
                    CurrentSale.Recalculate();
                    this.OnTotalizeClick(null, null);
                    return;
                }
            }
            else
            {
                // Line modes act on every selected row: 0 sets quantity, 1 sets a line discount
                // and 4 sets a price. The entry is saved here because mode 1 turns amount into a
                // money value for each row, so each row has to start again from what was typed.
                decimal enteredAmount = amount;
                // When an item editor is open, the multi-selection is dropped and only the
                // editor's row is changed.
                if (ItemEditor != null)
                    IndexList.Clear();
                // appliedCount counts the rows whose discount passed the cap, and it is compared
                // with the selection size after the loop.
                int appliedCount = 0;
                if (ItemEditor != null && IndexList.Count == 0)
                    IndexList.Add(ItemEditor.RowIndex);
                foreach (int rowIndex in IndexList) // conjunto de celdas en que se van a aplicar procesos (en los del Item ocuras)
                {
                    amount = enteredAmount;
                    Documents.DocumentLine line = CurrentSale.Lines[rowIndex];
                    // Quantity mode. A line with RelatedLines updates its whole group. A line
                    // without them is wrapped in a one-item list so that the stock check and the
                    // quantity loop handle both cases the same way.
                    if (QuantityIndex == 0)
                    {
                        List<Documents.DocumentLine> relatedLines;
                        if (line.RelatedLines != null)
                            relatedLines = line.RelatedLines;
                        else
                        {
                            relatedLines = new List<Documents.DocumentLine>();
                            relatedLines.Add(line);
                        }
                        foreach (Documents.DocumentLine related in relatedLines)
                        {
                            bool allowsShortage;
                            // Available stock is the product's computed availability plus the
                            // line's own current quantity, since that quantity is already held by
                            // this sale. For example, 5 available and 2 already on the line allow
                            // up to 7.
                            decimal available = related.ProductData.ComputeAvailable(CurrentSale, line.SellsByUnit, out allowsShortage, related.BreakIndex) + related.Quantity;
                            // The configExis setting controls the stock check, which applies only
                            // to lines of type Prod. A value of 0 skips it, 2 blocks any excess,
                            // and other values only warn when the product does not allow shortage;
                            // in that case the loop continues and the quantity is still set.
                            int stockMode = Norletia.MainForm.GetIntSettingWithDefault("configExis", 0);
                            if (related.LineType == "Prod" && amount > available && stockMode != 0)
                                if (stockMode == 2 || !allowsShortage)
                                {
                                    FenviNia.AppHelpers.ShowOrDeferMessage("Cantidad mayor que el máximo de " + Iris.ReportService.FormatCurrency(available) + (stockMode == 2 ? ". No se puede continuar" : ""), true);
                                    if (stockMode == 2)
                                    {
                                        this.AmountInput.ValueText = "";
                                        return;
                                    }
                                }
                        }
                        // Quantities are set only after every related line has been checked, so a
                        // block under setting 2 leaves the whole group unchanged.
                        foreach (Documents.DocumentLine related in relatedLines)
                            related.SetQuantity(amount);
                        if (line.IsHidden)
                        {
                            line.SetCost(0);
                            line.IsHidden = true;
                        }
                        // A single line looks up a quantity discount for its product at the new
                        // quantity, and a found discount marks the line hidden. With a non-zero
                        // PromoId the quantity is rescaled and a ratio discount applied; for
                        // example, PromoId 3, discount quantity 2 and a line quantity of 4 give a
                        // quantity of 6 and a ratio of 2/3. Otherwise the discount's percent is
                        // applied.
                        if (line.RelatedLines == null)
                        {
                            DiscountInfo discount = this.PriceResolverInstance.FindDiscount(line.ProductCode, line.Quantity);
                            if (discount != null)
                            {
                                line.IsHidden = true;
                                if (discount.PromoId != 0)
                                {
                                    line.Quantity = discount.PromoId * line.Quantity / discount.Quantity;
                                    line.ApplyDiscountRatio(discount.Quantity / (decimal)discount.PromoId);
                                }
                                else
                                    line.ApplyDiscountPercent(discount.Percent);
                            }
                        }
                        // Each related line's grid row is redrawn at that line's own index in the
                        // sale.
                        foreach (Documents.DocumentLine related in relatedLines)
                            OrderGridRows.AddRow(ItemsGrid, CurrentSale.Lines.IndexOf(related), related, false);
                    }
                    // Line discount. A percent entry becomes a money value per unit at three
                    // decimals; for example, 10 percent of a 45.00 unit price is 4.500. A dollar
                    // entry becomes a percent of the unit price, and a unit price of zero gives 0
                    // percent.
                    if (QuantityIndex == 1)
                    {
                        decimal percent = 0;
                        if (!isDollarAmount)
                        {
                            percent = amount;
                            amount = Math.Round(line.UnitPrice * amount / 100, 3);
                        }
                        else if (line.UnitPrice > 0)
                            percent = Math.Round(amount * 100 / line.UnitPrice, 2);
                        else
                            percent = 0;
                        // A row above the DiscountAmount cap is skipped with a message instead of
                        // ending the loop, so the other selected rows can still take the discount.
                        if (percent > DiscountAmount)
                        {
                            FenviNia.AppHelpers.ShowOrDeferMessage("Descuento no puede ser mayor de " + DiscountAmount + " % o " + Iris.CurrencyRates.mainSymbol + " " + Iris.ReportService.FormatMoney(DiscountAmount / 100m * line.UnitPrice), true);
                            AmountInput.ValueText = "";
                            continue;
                        }
                        // A discount of zero percent leaves the row's cost unchanged but still
                        // counts as applied.
                        if (percent > 0)
                            line.SetCost(amount);
                        ++appliedCount;
                    }
                    else if (QuantityIndex == 4) // precio
                    {
                        // Price mode. The lowest allowed price is the original price reduced by
                        // DiscountAmount percent; for example, 50.00 with a cap of 20 gives 40.00.
                        // Unless useFreePrice is enabled, a lower price stops the whole entry.
                        decimal minimumPrice = line.OriginalPrice * (100 - DiscountAmount) / 100;
                        if (amount < minimumPrice && !Norletia.MainForm.IsSettingEnabled("useFreePrice"))
                        {
                            FenviNia.AppHelpers.ShowOrDeferMessage("Precio no puede ser menor de " + Iris.ReportService.FormatMoney(minimumPrice), true);
                            AmountInput.ValueText = "";
                            return;
                        }
                        // The line's cost is reset to zero before the new unit price is stored.
                        line.SetCost(0);
                        // With EditingTax on, the entered price is read as including taxes, so it
                        // is divided by one plus the sum of the line's tax rates. Rates of 12 and
                        // 3 give a factor of 1.15, which turns 115.00 into 100.00.
                        if (EditingTax)
                        {
                            decimal taxFactor = 1;
                            foreach (KeyValuePair<string, decimal> tax in line.TaxProfile)
                                taxFactor += tax.Value / 100;
                            amount = amount / taxFactor;
                        }
                        // The price is rounded to the decimal places configured in ReferenceData.
                        line.UnitPrice = Math.Round(amount, Documents.ReferenceData.DecimalPlaces);
                    }
                    // After the row is redrawn, each child line copies the parent's quantity and
                    // takes the parent's margin percent as its discount percent, and its own row
                    // is redrawn as well.
                    OrderGridRows.AddRow(ItemsGrid, rowIndex, line, false);
                    if (line.ChildLines != null)
                        foreach (Documents.DocumentLine child in line.ChildLines)
                        {
                            child.Quantity = line.Quantity;
                            child.ApplyDiscountPercent(line.GetMarginPercent());
                            OrderGridRows.AddRow(ItemsGrid, CurrentSale.Lines.IndexOf(child), child, false);
                        }
                } // fin ciclo sobre conjunto de celdas a ejecutar operación
                // If no row accepted the discount, the method returns before any totals change. If
                // only some rows accepted it, a message is shown and processing continues.
                if (QuantityIndex == 1 && appliedCount == 0)
                    return;
                 if (QuantityIndex == 1 && appliedCount != IndexList.Count) // descuento
                     FenviNia.AppHelpers.ShowOrDeferMessage("", true); //avisa que todos los ítems selecionados quedaron con un descuento mayor al giro de la cuenta.. 
                
                // Totals are recomputed after every row has been changed, and then TryAddPending
                // runs.
                RefreshOrderTotals();
                TryAddPending();
            }
            // When a payment button exists, mode 2 has added a payment and the payments now cover
            // the amount to pay, the sale is totalized through HiddenButton and the usual refresh
            // is skipped.
            if(hasPaymentButton && paymentStarted && IsPaymentCovered())
            {
                OnTotalizeClick(HiddenButton, null); // Entra si debe pagar por tarjeta con seguridad
                return;
            }
            // Every other path that reaches this point rewrites the total boxes and refreshes the
            // views.
            RefreshTotals();
            RefreshViews(false, false);
        }
        
        /// <summary>
        /// Stores the day count in SeatNumber, resets the payment state and adds a StyleFour
        /// payment for the whole amount to pay before refreshing totals. When askCreditPropina is
        /// enabled and no tip item name is configured, AddsTip is set, tip entry is opened and the
        /// sale is flagged IsNew, so the tip branch of ConfirmAmountEntry settles it later.
        /// Otherwise the sale is totalized through PaymentPrint.
        /// </summary>
        private void FinishPayment(int days)
        {
            CurrentSale.SeatNumber = days;
            this.ResetPaymentState();
            this.AddPaymentLine(Documents.ItemStyle.StyleFour, "", CurrentSale.AmountToPay);
            this.RefreshTotals2();
            this.RefreshOrderTotals();
            this.CurrentSale.AddsTip = Norletia.MainForm.IsSettingEnabled("askCreditPropina") && Norletia.MainForm.GetTipItemName() == "";
            if (this.CurrentSale.AddsTip)
            {
                this.OnTipClick(null, null);
                this.CurrentSale.IsNew = true;
            }
            else
                this.OnTotalizeClick(this.FindButton("PaymentPrint"), null);
        }
        /// <summary>
        /// Stores the factory's invoice number on the sale as LoadedDocument. An order document is
        /// created for that number only when it is not empty and the sale's pending actions do not
        /// already hold it.
        /// </summary>
        private void SaveSaleReference()
        {
            string invoiceNumber = DocumentFactory.GetInvoiceNumber(this.CurrentSale);
            this.CurrentSale.LoadedDocument = invoiceNumber;
            if (this.CurrentSale.PendingActions.Count != 0 && this.CurrentSale.HasAction(invoiceNumber))
                invoiceNumber = "";
            
            if (invoiceNumber != "")
                Documents.OrderDocument.CreateDocument(this.CurrentSale, this.ClientSource, this.CurrentSale.Series, invoiceNumber);
        }
        /// <summary>
        /// Chooses where to go from the current mode. The tip, payment, days, invoice and global
        /// discount modes (2, 3, 5, 6, 7, 8 and 9) go through NavigateAfterPayment, the line modes
        /// 0, 1 and 4 go through TryAddPending, and any other mode returns to the main menu.
        /// </summary>
        private void DispatchByMode(object sender, EventArgs e)
        {
            if (QuantityIndex == 7 || QuantityIndex == 8 || QuantityIndex == 9 || QuantityIndex == 6 || QuantityIndex == 5 || QuantityIndex == 2 || QuantityIndex == 3)
                this.NavigateAfterPayment();
            else if (QuantityIndex == 4 || QuantityIndex == 1 || QuantityIndex == 0)
                this.TryAddPending();
            else
                this.ReturnToMainMenu();
        }

        /// <summary>
        /// Copies the displayed input into the amount field, which also clears the selected
        /// currency, and then confirms with a null sender, so the entry is never read as a
        /// dollar-key amount.
        /// </summary>
        private void ConfirmAndApply(object sender, EventArgs e)
        {
            this.CopyInputToAmount();
            this.ConfirmAmountEntry(null, null);
        }

        /// <summary>
        /// Adds the tapped tile's value to the amount field. The tile's ExisValue has the main
        /// currency symbol and its trailing space removed before it is parsed; for example, a field
        /// of 10.00 plus a tile showing the symbol and 5 becomes 15.00. A non-numeric, non-empty
        /// field shows a message and counts as 0, because TryParse leaves 0 when it fails.
        /// </summary>
        private void AddCategoryAmount(object sender, EventArgs e) // monto
        {
            ProductTile tile = (ProductTile)sender; // sender gatilló este evento
            decimal total = 0;
            if (!decimal.TryParse(this.AmountInput.ValueText, out total) && this.AmountInput.ValueText != "")
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
            total += decimal.Parse(tile.ExisValue.Replace(Iris.CurrencyRates.mainSymbol + " ", ""));
            this.AmountInput.ValueText = total.ToString("N2");
        }

        private void ClearAmountField(object sender, EventArgs e) // Boton: Limpiar
        {
            this.AmountInput.ValueText = "";
        }

        /// <summary>
        /// When the input box still reads 0.00, the total box is copied into it first. Thousands
        /// separators are removed, and the currency is cleared so that ConfirmAmountEntry and
        /// IsPaymentCovered do not divide by a currency Value.
        /// </summary>
        private void CopyInputToAmount()
        {
            if (InputBox.Text == "0.00")
                InputBox.Text = TotalBox.Text.Replace(",", "");
            AmountInput.ValueText = InputBox.Text.Replace(",", "");
            currency = null;
        }

        /// <summary>
        /// Sets the mode and relabels the keypad while the overlay is shown. Modes 1, 3 and 7 show
        /// "$" on the dollar key and unlock the percent key, and every other mode shows OK with the
        /// percent key locked. Modes 2, 8 and 9 open the numeric base category directly, and the
        /// other modes open it with the NumericBase filter.
        /// </summary>
        private void SetInputMode(int mode, string description)
        {
            ShowOverlay();
            QuantityIndex = mode;
            bool showsOk = !(QuantityIndex == 1 || QuantityIndex == 3 || QuantityIndex == 7);
            bool isWholeNumber = QuantityIndex == 0 || QuantityIndex == 6;
            FindButton("NumericBaseDollar").NameText = showsOk ? "OK" : "$"; // SOLO ENTEROS
            FindButton("NumericBasePercent").IsLocked = showsOk ? true : isWholeNumber;
            if (mode == 2 || mode == 8 || mode == 9)
                this.OpenCategoryByCode(this.numericBaseCategory.Code);
            else if (mode != 9)
                this.OpenCategoryWithLabel(this.numericBaseCategory.Code, "NumericBase", "");
            NumericMode = true;
            this.DescriptionLabel.Text = description;
            this.HideOverlay();
        }

        /// <summary>
        /// In payment modes 2, 8 and 9, checks whether the typed amount, divided by the currency
        /// Value when a currency is set, plus the payments already recorded reaches the amount to
        /// pay. For example, 30 typed with 70 paid on a 100 sale returns true. An unreadable field
        /// counts as 0, and every other mode returns false.
        /// </summary>
        private bool IsPaymentCovered()
        {
            if (QuantityIndex == 2 || QuantityIndex == 9 || QuantityIndex == 8)
            {
                decimal amount = 0;
                decimal.TryParse(AmountInput.ValueText, out amount);
                if (currency != null)
                    amount = amount / currency.Value;
                amount += CurrentSale.PaymentsTotal;
                return amount >= CurrentSale.AmountToPay; // Indica que la tarjeta está pagando todo, no es necesario excesivo de efectivo
            }
            return false;
        }

        /// <summary>
        /// The scroll buttons are updated after the panel is rebuilt, so they match the panel's new
        /// contents.
        /// </summary>
        private void ShowCategoryWithRefresh(ItemPanel panel, string filter, bool editMode, string label)
        {
            this.RebuildPanel(panel, filter, editMode, label);
            UpdateScrollButtons();
        } // FUNCION PADRE CARGA PRODUCTOS

        /// <summary>
        /// Checking the toggle reloads the active panel in edit mode when the user has
        /// PermEditPrice; without that permission the toggle is unchecked again. Unchecking the
        /// toggle does nothing here.
        /// </summary>
        private void OnPriceEditToggled(object sender, EventArgs e) //btn "check" de editar preciarios
        {
            if (itemModeToggle.Checked)
            {
                if (PermissionChecker.HasAccess("PermEditPrice")) 
                    ShowCategoryWithRefresh(ActivePanel, "", true, "");
                else
                    itemModeToggle.Checked = false;
            }
        }

        /// <summary>
        /// Writes the CurrentSale's values into the display boxes, with ComputeAmountDue running
        /// first. The tip box shows TipAmount when the sale has no tip line. A selected rate of -1
        /// falls back to index 0, and the converted total is the amount to pay times that rate's
        /// value; the currency labels change only when rate descriptions exist. Finally the sale is
        /// passed to the receipt and summary views, if present.
        /// </summary>
        private void RefreshTotals()
        {
            ComputeAmountDue(); // Escribe Información de División de Cuenta
            LinesTotalBox.Text = Iris.ReportService.FormatMoney(CurrentSale.Lines.SumLineAmounts());
            InputBox.Text = Iris.ReportService.FormatMoney(CurrentSale.Prepayment);
            PendingBox.Text = Iris.ReportService.FormatMoney(CurrentSale.NetTotal);
            GlobalDiscountBox.Text = Iris.ReportService.FormatMoney(CurrentSale.DiscountPercent);
            SubtotalBox.Text = GrossBox.Text = Iris.ReportService.FormatMoney(CurrentSale.GrossTotal);
            DiscountedBox.Text = PayableBox.Text = Iris.ReportService.FormatMoney(CurrentSale.TipLine == null ? CurrentSale.TipAmount : CurrentSale.TipLine.GetDisplayPrice(true));
            AmountDueBox.Text = TotalBox.Text = FenviNia.AppHelpers.FormatThousands(Iris.ReportService.FormatMoney(CurrentSale.AmountToPay));
            int rateIndex = Iris.CurrencyRates.selectedRate; if (rateIndex == -1) rateIndex = 0;
            if (Iris.CurrencyRates.rateDescriptions.Count != 0)
            {
                CurrencyLabel.Text = Iris.CurrencyRates.rateDescriptions[rateIndex];
                AmountLabel.Text = AmountValueLabel.Text = "TOTAL " + Iris.CurrencyRates.symbols[rateIndex];
                AmountBox.Text = ConvertedTotalAltBox.Text = Iris.ReportService.FormatMoney(CurrentSale.AmountToPay * Iris.CurrencyRates.rateValues[rateIndex]);
            }
            GrossTotalBox.Text = BaseAmountBox.Text = Iris.ReportService.FormatMoney(CurrentSale.RoundingAdjustment);
            PaidBox.Text = FenviNia.AppHelpers.FormatThousands(Iris.ReportService.FormatMoney(CurrentSale.PaymentsTotal));
            ChangeBox.Text = FenviNia.AppHelpers.FormatThousands(Iris.ReportService.FormatMoney(CurrentSale.Overpayment));
            TaxBox.Text = Iris.ReportService.FormatMoney(CurrentSale.CashPayments);
            TotalExtrasBox.Text = Iris.ReportService.FormatMoney(CurrentSale.CashPayments + CurrentSale.VoucherPayments + CurrentSale.OtherPayments);
            AdjustmentBox.Text = Iris.ReportService.FormatMoney(CurrentSale.CardPayments);
            SurchargeBox.Text = Iris.ReportService.FormatMoney(CurrentSale.VoucherPayments);
            RoundingBox.Text = Iris.ReportService.FormatMoney(CurrentSale.CreditPayments);
            if (this.receiptView != null)
                this.receiptView.ShowBill(this.CurrentSale, false, false, this.IsLocked);
            if (this.summaryView != null)
                this.summaryView.SetSaleData(this.CurrentSale, false, false, this.IsLocked);
        }

        /// <summary>
        /// Same as OpenSelectedScreen without allowing a new client.
        /// </summary>
        internal bool TryOpenScreen(bool askName)
        {
            return this.OpenSelectedScreen(askName, false);
        }

        /// <summary>
        /// Returns false at once while the workflow is paused by PollAsyncLoad. Otherwise it loads
        /// session data with a full sync, runs PollAsyncLoad on the calling thread and shows the
        /// client selector. A chosen member is applied to the sale, and the method returns true
        /// only in that case.
        /// </summary>
        internal bool OpenSelectedScreen(bool askName, bool allowNew)
        {
            if (this.ClientSource.ActiveWorkflow.IsPaused)
                return false;
            LoadSessionData(this.ClientSource, this.Connection, true);
            this.PollAsyncLoad();
            MemberState member = SelectClientForm.ShowSelector(askName, false, allowNew);
            if (member != null)
            {
                this.ApplyPaymentOption(member);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a new customer cache and loads session data without a full sync, then starts
        /// PollAsyncLoad on its own thread while the VOLVER return button is added to the product
        /// button's entries. While that thread holds the pause flag, OpenSelectedScreen returns
        /// false.
        /// </summary>
        private void ShowProductSearch()
        {
            this.ClientCatalog = new Documents.CustomerCache(this.ClientSource);
            LoadSessionData(this.ClientSource, this.Connection, false); // sync en pedido de domicilios o delivery
            Thread loader = new Thread(new ThreadStart(this.PollAsyncLoad));
            loader.Start();
            MenuItem entries = new MenuItem();
            ButtonGridBase.CreateButtonEntry(entries, "ProductSearchReturn", "VOLVER", "", "", null, new EventHandler(this.OnCancelPaymentClick), null, ButtonKind.Balloon, 0, 0, DorriNix.ResourcesBraviro.UI_ButtonBigArrow);
            this.AddEntries(this.ProductButton.Code, entries);
        }

        /// <summary>
        /// Passes the code and value straight to BraviroFileTable.InsertRecord.
        /// </summary>
        private void RecordEntry(string code, string value)
        {
            BraviroFileTable.InsertRecord(code, value);
        }

        /// <summary>
        /// Only when a currency is selected, relabels the matching Numeric...Bill button with the
        /// currency code and the denomination plus ".00"; for example, denomination 20 gives the
        /// code followed by " 20.00".
        /// </summary>
        private void UpdateBillButton(string denomination)
        {
            if (currency != null) // billetes de un país
                this.FindControl("Numeric" + denomination + "Bill", false).NameText = currency.Code + " " + denomination + ".00";
        }

        /// <summary>
        /// Switches to payment mode 2, using the first non-empty line of PendingFilter as the
        /// description, then relabels the 5, 10, 20, 50 and 100 bill buttons.
        /// </summary>
        private void ShowBillButtons()
        {
            this.SetInputMode(2, FenviNia.AppHelpers.SplitNonEmpty(PendingFilter, "\n")[0]);
            UpdateBillButton("5");
            UpdateBillButton("10");
            UpdateBillButton("20");
            UpdateBillButton("50");
            UpdateBillButton("100");
        }

        /// <summary>
        /// Opens a category with a cursor as the panel's owner and no filter or label.
        /// </summary>
        internal void OpenCategory(string code, ItemCursor cursor)
        {
            this.OpenCategoryNode(code, cursor, "", "");
        }

        /// <summary>
        /// Shows the panel for the given code and makes it the ActivePanel, hiding the previous
        /// one. Selection, price toggles, numeric mode and the code and amount fields are all reset
        /// before the panel loads.
        /// </summary>
        private void OpenCategoryNode(string code, ItemCursor cursor, string filter, string label)
        {

            ItemPanel panel = FindPanelByCode(code); // obtiene página a abrir, lla inicialmente estará cargada

            // An unknown code shows a message and leaves the current panel as it is.
            if (panel == null)
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Opening any code that starts with FOLDER:: clears RemovePending.
            if (code.IndexOf("FOLDER::") == 0)
                this.RemovePending = false;
            ClearSelection();
            ResetPriceChecks();
            NumericMode = false;
            ResetCodeField();
            // A panel opened for the first time is marked selected and added to CategoryPanel only
            // if it is not already there, so a panel is never added twice.
            if (!panel.IsSelected) // página inicialmente no cargada
            {
                panel.IsSelected = true;
                if (CategoryPanel.Controls.IndexOf(panel) < 0)
                    CategoryPanel.Controls.Add(panel);
            }
            this.ShowCategoryWithRefresh(panel, filter, false, label); // Carga productos en la página a abrir
            panel.UpdateCaption(); // lo hace visible
            panel.Visible = true;
            panel.Enabled = true;
            // The previous panel is hidden only after the new one is visible, and only when it
            // differs, so reopening the same panel leaves it shown.
            if(panel != ActivePanel && ActivePanel != null)
                ActivePanel.Visible = false;
            string caption = panel.Description;
            // Only the first line of a two-line description goes into the label; for example,
            // "Drinks\nCold" shows "Drinks".
            int lineBreak = caption.IndexOf("\n"); // para forzar a dejar una fila por si el botón tiene descripción en 2 filas
            if (lineBreak > -1)
                caption = caption.Substring(0, lineBreak);
            DescriptionLabel.Text = caption;
            // Panels flagged ShowCode or ShowMonto bring the code input or the amount input to the
            // front.
            if (panel.ShowCode)
                InputBox2.BringToFront(); // lo muestro completamente arriba, al frente
            if (panel.ShowMonto)
                AmountInput.BringToFront();
            // The new panel takes the cursor as Owner and has its Keys cleared before its controls
            // and the scroll buttons are refreshed.
            ActivePanel = panel;
            ActivePanel.Owner = cursor;
            ActivePanel.Keys = null;
            ShowVisibleControls(ActivePanel);
            UpdateScrollButtons();
            ActivePanel.BringToFront();
        }

        /// <summary>
        /// Handles a tap on a payment-type tile. An input box still showing 0.00 is rejected with a
        /// message. The StyleTwo key with useBBs enabled sends the input amount to the payment
        /// terminal: a "{}" reply shows a message, code 0 returns silently, and any other code
        /// shows the error code. In each of these cases the method returns before the amount is
        /// prefilled.
        /// </summary>
        private void HandleCategoryClick(ProductTile tile)
        {
            if (InputBox.Text == "0.00")
            {
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                return;
            }
            // Without useBBs, the StyleTwo key opens the card category instead of calling the
            // terminal.
            if (tile.Unit == PaymentKeyFor(Documents.ItemStyle.StyleTwo))
            {
                if (Norletia.MainForm.IsSettingEnabled("useBBs"))
                {
                    SalesScreen.ErrorInfo result = CallPaymentTerminal(decimal.Parse(this.InputBox.Text));
                    if (result.Message == "{}")
                        FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    else
                    {
                        if (result.Code == 0)
                            return;
                        FenviNia.AppHelpers.ShowOrDeferMessage("Error. Código: " + result.Code, true);
                    }
                    return;
                }
                else
                    this.OpenCategoryByCode("***TARJETAS***");
            }
            else
            {
                // Other keys keep the tile's value in PendingFilter for ShowBillButtons. The
                // StyleOne key opens the account category when hasCardOption is set, and every
                // other case shows the bill buttons.
                PendingFilter = tile.ExisValue;
                if (tile.Unit == PaymentKeyFor(Documents.ItemStyle.StyleOne) && hasCardOption)
                    this.OpenCategoryByCode(accountCategory.Code);
                else
                    ShowBillButtons();
            }
            // For StyleTwo and StyleThree, the amount field is prefilled with the full total when
            // no payment exists yet, and with the input box's value otherwise, with commas
            // removed.
            if (tile.Unit == SalesScreen.PaymentKeyFor(Documents.ItemStyle.StyleTwo) || tile.Unit == SalesScreen.PaymentKeyFor(Documents.ItemStyle.StyleThree))
            {
                if (CurrentSale.Payments.Count == 0)
                    AmountInput.ValueText = TotalBox.Text.Replace(",", "");
                else
                    AmountInput.ValueText = InputBox.Text.Replace(",", "");
            }
            DiscountApplied = true;
        }

        /// <summary>
        /// Opens a category with no owner, filter or label.
        /// </summary>
        internal void OpenCategoryByCode(string code)
        {
            this.OpenCategoryNode(code, null, "", "");
        }

        /// <summary>
        /// Opens a category with no owner but with the given filter and label.
        /// </summary>
        internal void OpenCategoryWithLabel(string code, string filter, string label)
        {
            this.OpenCategoryNode(code, null, filter, label);
        }

        /// <summary>
        /// Restores the code prompt, clears both the code and amount fields, and returns focus to
        /// the code value.
        /// </summary>
        private void ResetCodeField()
        {
            InputBox2.LabelText = " Código: ";
            InputBox2.ValueText = "";
            AmountInput.ValueText = "";
            InputBox2.FocusValue();
        }

        /// <summary>
        /// Unchecks all three toggles and re-enables the price-edit toggle.
        /// </summary>
        private void ResetPriceChecks()
        {
            editPriceToggle.Enabled = true;
            itemModeToggle.Checked = editPriceToggle.Checked = multiSelectToggle.Checked = false;
        }

        /// <summary>
        /// Takes the customer from ClientCatalog by code, or a copy of it when copy is true, and
        /// sets it on the sale with the member. A non-empty name then replaces the name on that
        /// customer object before the recharge buttons and the order title are refreshed.
        /// </summary>
        private void AddSearchedItem(string customerCode, string name, bool copy, FenviNia.MemberInfo member)
        {
            Documents.Customer2 customer = this.ClientCatalog.Customers[customerCode];
            if (copy)
                customer = customer.CreateCopy();
            CurrentSale.SetCustomer(customer, member);
            if (name != "")
                customer.Name = name;
            UpdateRechargeCardButtons();
            RefreshOrderTitle(true);
        }

        /// <summary>
        /// Reloads session data with a full sync, then adds the customer using member.Phone as the
        /// code, member.Email as the name and IsLoaded as the copy flag. Each non-empty field is
        /// then copied onto the current customer as written: Address to FullAddress, CustomerName
        /// to Phone, GovId to Email, and Email to Name.
        /// </summary>
        private void ApplyPaymentOption(MemberState member)
        {
            LoadSessionData(ClientSource, Connection, true);
            AddSearchedItem(member.Phone, member.Email, member.IsLoaded, member.Member);
            if (member.Address != "")
                CurrentSale.CurrentCustomer.FullAddress = member.Address;
            if (member.CustomerName != "")
                CurrentSale.CurrentCustomer.Phone = member.CustomerName;
            if (member.GovId != "")
                CurrentSale.CurrentCustomer.Email = member.GovId;
            if (member.Email != "")
                CurrentSale.CurrentCustomer.Name = member.Email;
        }

        private void NoOperation()
        {
        }

        /// <summary>
        /// Loads the workflow's customers at the configured price level, with a full or partial
        /// sync as requested. The customer coded by the useClie setting becomes the current
        /// customer; if that code is missing, a message is shown and the current customer stays
        /// unchanged.
        /// </summary>
        internal static void LoadSessionData(Documents.ReferenceData data, DbConnection connection, bool fullSync) // sincronización de tablas
        {
            data.ActiveWorkflow.LoadCustomers(connection, fullSync, Norletia.MainForm.GetPriceLevel());
            string customerCode = Norletia.MainForm.ReadConfigValue("useClie");
            if (data.ActiveWorkflow.Customers.ContainsKey(customerCode))
                data.CurrentCustomer = data.ActiveWorkflow.Customers[customerCode];
            else
                FenviNia.AppHelpers.ShowOrDeferMessage("", true);
        }

        /// <summary>
        /// Sets the workflow's pause flag for as long as LoadClientButtons keeps returning true.
        /// The loop ends as soon as that call returns false or the client source reports IsLoaded,
        /// and then the flag is cleared. OpenSelectedScreen checks the same flag.
        /// </summary>
        private void PollAsyncLoad() // Sincroniza
        {
            FenviNia.AppHelpers.LogToTimeline("EL ASINC HA INICIADO");
            ClientSource.ActiveWorkflow.IsPaused = true;
            while(this.LoadClientButtons())
                if(this.ClientSource.IsLoaded)
                    break;
            this.ClientSource.ActiveWorkflow.IsPaused = false;
            FenviNia.AppHelpers.LogToTimeline("EL ASINC HA TERMINADO");
        }

        /// <summary>
        /// Adds one button per order number, from 1 to GetMaxOrders, each coded MESA::n and wired
        /// to OpenTable. For example, a maximum of 3 gives MESA::1 to MESA::3. The button label
        /// starts with PEDIDO in fast-food mode and with the nameMesas setting otherwise.
        /// </summary>
        private void ShowTableMap()
        {
            string prefix = (Norletia.MainForm.IsFastFoodMode() ? "PEDIDO" : Norletia.MainForm.ReadConfigValue("nameMesas")) + " "; ;
            MenuItem entries = new MenuItem();
            for (int number = 1; number <= Norletia.MainForm.GetMaxOrders(); number++)
                AddButtonEntry(entries, ("MESA::") + number, prefix + number, OpenTable, ButtonKind.Regular);
            AddEntries(TableButton.Code, entries);
        }

        /// <summary>
        /// Reads the table number back from the tile's MESA:: code, then gets or creates that
        /// table's order. The sale is started with altSource when it is set and defaultSource
        /// otherwise, with no member, position -1 and zone cvu.
        /// </summary>
        private void OpenTable(object sender, EventArgs e)
        {
            ProductTile tile = (ProductTile)sender;
            int tableNumber = int.Parse(tile.Unit.Replace(("MESA::"), ""));
            StartSale(TableOrder.GetOrCreate(this.ClientSource, tableNumber), altSource == null ? defaultSource : altSource, null, -1, false, Evsalio.ZoneKind.cvu); 
        }

        /// <summary>
        /// Makes CurrentSale the sale for a table order. A pending order gets a new document
        /// carrying the order's creation time, seat states and id, and any other order is opened
        /// through DocumentFactory. A null document returns false.
        /// </summary>
        private bool StartSale(TableOrder order, Documents.AliasEntry source, MemberState member, int position, bool fromMap, Evsalio.ZoneKind zone)
        {
            Documents.OrderDocument sale = null;
            if (order.IsPending) // domicilio
            {
                sale = Documents.OrderDocument.CreateDocument(null, this.ClientSource, source, order.DiscountNumber, "Ö");
                if (sale == null)
                    return false;
                sale.Counter = order.CreationTime;
                sale.SeatNames = order.SeatStates;
                sale.TableId = order.OrderId;
            }
            else
                sale = DocumentFactory.OpenOrder(this.ClientSource, order, source, position, true);
            if (sale == null)
                return false;
            if (sale.SpecialTableName == "")
                sale.SpecialTableName = order.Name;
            this.CurrentSale = sale;
            // A member on a sale with a seat table registers the table's zone only once. The
            // CredCliente code is kept as the sale's Station, and the order gets an SSO seat state
            // when it has none.
            if (member != null && sale.HasSeatTable)
            {
                if (!Evsalio.TableMapForm.TableZones.ContainsKey(this.CurrentSale.TableId))
                    Evsalio.TableMapForm.TableZones.Add(this.CurrentSale.TableId, Evsalio.TableMapForm.CurrentZone);
                if (member.Code == "CredCliente")
                    sale.Station = member.Code;
                this.ApplyPaymentOption(member);
                if (order.SeatStates == null)
                    order.SeatStates = new List<string>();
                if (order.SeatStates.Count == 0)
                    order.SeatStates.Add("SSO");
            }
            if (sale.SeatNames == null)
                sale.SeatNames = new List<string>();
            // The useComensales setting gives non-pending, non-fast-food sales a default SSO seat.
            // Such sales with no seats reopen the previous panel, otherwise table mode or
            // single-user mode returns to the main menu when the zone is 0 and stores the zone as
            // Format, and any other case shows a notice.
            if (!order.IsPending && !Norletia.MainForm.IsFastFoodMode() && Norletia.MainForm.IsSettingEnabled("useComensales") && sale.SeatNames.Count == 0)
                sale.SeatNames.Add("SSO");
            if (!order.IsPending && !Norletia.MainForm.IsFastFoodMode() && sale.SeatNames.Count == 0)
                this.OpenCategoryByCode(this.PreviousPanel.Code);
            else if (Norletia.MainForm.IsTableMode() || !Norletia.MainForm.IsMultiUser())
                {if (zone == 0) ReturnToMainMenu(); this.CurrentSale.Format = zone;}
            else
                this.ShowNotice();
            if (sale.SeatNames.Count != 0)
                this.RenderSeatGrid();
            RefreshOrderTitle(false);
            return true;
        }

        /// <summary>
        /// Starts an order and tells the caller which button state to use. Standard mode builds a
        /// new document from bigSource, or from defaultSource when multi-user, and may ask for a
        /// name. Otherwise the table category opens, and fast-food mode refreshes the tables and
        /// returns CancelButton. In table mode a tableIndex of -1 opens the map, and any other
        /// index builds a selection for that table directly.
        /// </summary>
        private Direction InitializeOrder(Documents.AliasEntry source, int tableIndex, int position) // se llama al iniciar un pedido
        {
            this.IsBusy = true;
            if (Norletia.MainForm.IsStandardMode())
            {
                source = this.bigSource;
                if (Norletia.MainForm.IsMultiUser())
                    source = this.defaultSource;
                this.CurrentSale = DocumentFactory.CreateDocument(this.ClientSource, source, -1, null);
                if (Norletia.MainForm.IsSettingEnabled("askName"))
                    this.TryOpenScreen(true);
                return Direction.None;
            }
            this.OpenCategoryByCode(this.TableButton.Code);
            if (Norletia.MainForm.IsFastFoodMode())
            {
                this.RefreshTables();
                return Direction.CancelButton;
            }
            if (Norletia.MainForm.IsTableMode())
            {
                Evsalio.FiscalItem selection;
                if (tableIndex == -1)
                    selection = Evsalio.TableMapForm.OpenMap(this.ClientSource, this.posTerminal, false);
                else
                {
                    selection = new Evsalio.FiscalItem();
                    selection.Index = tableIndex;
                    selection.Product = source;
                    this.RefreshTables();
                }
                // Selection index -1 closes the screen and returns ExitButton. Index -2 makes a
                // new document and turns the tip off unless askPOSPropina is set. Index -3 makes a
                // return document keyed by a correlative, asking for it when empty; a null
                // document returns PassZero.
                if (selection.Index == -1)
                {
                    this.ConfirmClose = true;
                    this.HandleClose(null, null);
                    return Direction.ExitButton;
                }
                this.RefreshTables();
                if (selection.Index == -2)
                {
                    this.CurrentSale = DocumentFactory.CreateDocument(this.ClientSource, selection.Product, -1, null);
                    if (!Norletia.MainForm.IsSettingEnabled("askPOSPropina"))
                        this.CurrentSale.AddsTip = false;
                }
                else if (selection.Index == -3)
                {
                    if (this.ReturnPanel != null)
                        this.ReturnPanel.Visible = false;
                    if (selection.Description == "")
                        selection.Description = Eco.InputBoxForm.ShowTextInput("Ingrese el Correlativo para esta Devolución");
                    this.CurrentSale = Documents.OrderDocument.CreateBlankDocument(this.ClientSource, selection.Product, Iris.ReportService.PadRightText(selection.Description, Documents.OrderDocument.DefaultKey));
                    if (this.CurrentSale == null)
                        return Direction.PassZero;
                    if (selection.Position != -1)
                        this.CurrentSale.TableId = selection.Position;
                }
                else
                {
                    // A table number with no order yet gets an ORD_RECYCLE placeholder tied to the
                    // client source's terminal, or to defaultSource when there is none. A failed
                    // StartSale returns PassZero.
                    if (!TableOrder.Orders.ContainsKey(selection.Index))
                    {
                        Documents.AliasEntry terminal =  this.ClientSource.Terminal;
                        if (terminal == null)
                            terminal = this.defaultSource;
                        TableOrder.Orders.Add(selection.Index, new TableOrder(selection.Index, "", "ORD_RECYCLE" , selection.Index, "", 0, "", 0, 0, -1, terminal.Key, terminal.Alias, this.ClientSource.CurrentCustomer.CustomerCode, "", null, 0, 0, -1, Evsalio.TableMapForm.CurrentZone, null, ""));
                    }
                    if(!this.StartSale(TableOrder.Orders[selection.Index], selection.Product, selection.Tariff, position, tableIndex == -1, selection.Payment))
                        return Direction.PassZero;
                }
            }
            return Direction.None;
        }

        /// <summary>
        /// Restores earlier order states. A delivery table with code type B has its own order
        /// restored, and any table with SeatIndexes has each of those orders restored. Each step
        /// opens its own SQL connection and closes it afterwards, and a null connection skips that
        /// step.
        /// </summary>
        private void ReleaseLocks()
        {
            DbConnection connection;
            if (Evsalio.TableMapForm.IsDeliveryTable(CurrentSale.TableId) && CurrentSale.CodeType == "B") // Si la orden tiene reserva
            {
                connection = FenviNia.AppHelpers.GetSqlConnection();
                if (connection != null)
                {
                    OrderStore.RestorePreviousState(connection, CurrentSale.TableId); // Actualiza Estado de reserva publicado a enviado
                    connection.Close();
                }
            }
            if (CurrentSale.TableId != -1 && CurrentSale.SeatIndexes != null) // Si la orden tiene ordenes de transferencia asociadas
            {
                connection = FenviNia.AppHelpers.GetSqlConnection();
                if (connection != null)
                {
                    foreach (int seatIndex in CurrentSale.SeatIndexes)
                        OrderStore.RestorePreviousState(connection, seatIndex); // Actualiza estado de ordenes de transferencia tb
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Orders are reloaded from the client source before the table buttons are recoloured.
        /// </summary>
        private void RefreshTables()
        {
            TableOrder.LoadOrders(this.ClientSource, false);
            UpdateTableButtons();
        }

        /// <summary>
        /// Updates every MESA:: button that matches an order: it sets the waiter code, the PEDIDO
        /// label, the group and the state. ORD_RECYCLE uses BlueColor. The openable, roading and
        /// confirmable states use the active color and add the order total on a second line.
        /// ORD_SLAVE uses the active color without a total, and any other state uses the default
        /// color.
        /// </summary>
        private void UpdateTableButtons()
        {
            ProductTile tile;
            foreach (TableOrder order in TableOrder.Orders.Values)
            {
                tile = FindButton("MESA::" + order.OrderId);
                if (tile != null)
                {
                    tile.Code = order.WaiterCode;
                    tile.NameText = ("PEDIDO ") + order.OrderId;
                    tile.CurrentItem = order.Group;
                    tile.Description = order.State;
                    if (tile.Description == "ORD_RECYCLE")
                        tile.BackColor = SalesScreen.BlueColor; // gris
                    else if (tile.Description == "ORD_OPENABLE" || tile.Description == "ORD_ROADING" || tile.Description == "ORD_CONFIRMABLE")
                    {
                        tile.BackColor = SalesScreen.ActiveOrderColor;
                        tile.NameText = tile.NameText + "\n" + Iris.ReportService.FormatMoney(order.Total);
                    }
                    else if (tile.Description == "ORD_SLAVE")
                        tile.BackColor = SalesScreen.ActiveOrderColor;
                    else
                        tile.BackColor = SalesScreen.DefaultOrderColor;
                }
            }
        }

        /// <summary>
        /// Adds the product stored in the tile's CurrentItem, then clears and refreshes the tile's
        /// stock text.
        /// </summary>
        private void SelectExistingOrder(object sender, EventArgs e)
        {
            ProductTile tile = (ProductTile)sender;
            Documents.InvoiceLine product = (Documents.InvoiceLine)tile.CurrentItem;
            this.AddItemByCode(product);
            tile.ExisText = "";
            this.UpdateExistenceText(tile, false);
        }

        /// <summary>
        /// Adds a product when the caller does not need to know whether price or quantity input was
        /// opened.
        /// </summary>
        private Documents.DocumentLine AddItemByCode(Documents.InvoiceLine product)
        {
            bool needsInput = false;
            return this.AddItemAndReport(product, ref needsInput);
        }

        /// <summary>
        /// Repeats the pending item first. When benefits credentials exist and the sale has a
        /// ComoId, a message is shown the first time and ComoId becomes COMOCANCEL_PARTIAL, so
        /// later additions stay quiet. For non-tip lines, the last grid row is selected, and
        /// useFreePrice or useFreeCant opens price or quantity entry, prefilled with 1 or the
        /// current price. Whether input was opened is reported through needsInput, and the panel
        /// and action buttons refresh even if no line was added.
        /// </summary>
        private Documents.DocumentLine AddItemAndReport(Documents.InvoiceLine product, ref bool needsInput) // Agrega Producto
        {
            RepeatPendingItem();
            if (FenviNia.BenefitsService.HasCredentials() && CurrentSale.ComoId != "") // Validación por apertura de ordenes COMO
            {
                if (CurrentSale.ComoId != "COMOCANCEL_PARTIAL")
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                CurrentSale.ComoId = "COMOCANCEL_PARTIAL";
            }
            
            Documents.DocumentLine line = this.AddProduct(product);
            if (line != null)
            {
                if (line.ProductCode != Norletia.MainForm.GetTipItemName())
                {
                    this.ItemsGrid.ClearSelection();
                    this.ItemsGrid.Rows[this.ItemsGrid.Rows.Count - 1].Selected = true;
                    this.SelectCurrentItem();
                    bool asksPrice = false;
                    if (Norletia.MainForm.IsSettingEnabled("useFreePrice"))
                    {
                        this.OnNewPriceClick(null, null);
                        needsInput = true;
                        asksPrice = true;
                    }
                    if (Norletia.MainForm.IsSettingEnabled("useFreeCant"))
                    {
                        this.OnQuantityChange(null, null);
                        needsInput = true;
                    }
                    if (needsInput)
                    {
                        DiscountApplied = true;
                        AmountInput.ValueText = "1";
                        if (asksPrice)
                            AmountInput.ValueText = Iris.ReportService.FormatMoney(product.CurrentPrice);
                        SelectCurrentItem();
                    }
                }
                RefreshOrderTotals();
            }
            ActivePanel.UpdateDisplay();
            LayoutActionButtons(false);
            return line;
        }

        /// <summary>
        /// Does nothing for editable sales. For sales not of code type B that have a configured tip
        /// item and no tip line yet, it reuses the first line with that code. If there is none, it
        /// adds the product from the sale's serial items; if that also fails, a message is shown
        /// and automatic tips are disabled. Totals are recomputed each time.
        /// </summary>
        internal void PreselectLineFromSession()
        {
            if (CurrentSale.IsEditable)
                return;
            string tipItem = Norletia.MainForm.GetTipItemName();

            if (this.CurrentSale.CodeType != "B" && tipItem != "" && this.CurrentSale.TipLine == null)
            {
                List<Documents.DocumentLine> tipLines = this.CurrentSale.Lines.FindByCode(tipItem);
                if (tipLines.Count >= 1)
                {
                    this.CurrentSale.TipLine = tipLines[0];
                    this.RefreshOrderTotals();
                    this.RefreshOrderTotals();
                    return;
                }
                Documents.InvoiceLine tipProduct = this.CurrentSale.Serials.Items.GetProduct(tipItem, true);
                if (tipProduct != null)
                    this.CurrentSale.TipLine = this.AddItemByCode(tipProduct);
                if (this.CurrentSale.TipLine == null)
                {
                    FenviNia.AppHelpers.ShowOrDeferMessage("", true);
                    Norletia.MainForm.IsAutoTipDisabled = true;
                }
                this.RefreshOrderTotals();
                this.RefreshOrderTotals();
            }
        }
    }
}
