/*
 * Sums, filters and totals the invoice lines held in this list. ComputeTotals zeroes eight amounts
 * on the given OrderDocument. For each line it then adds the net total, passes price, quantity and
 * discounts to the document's taxCalculator, and spreads the line's rounded margin over those
 * amounts by exemption and by category.
 */
using System;
using System.Data.SqlClient;
using Norletia;
using SertThings;
using System.Collections.Generic;
using System.Data.Common;

namespace App.Invoicing
{
    internal class DocumentLineList : List<InvoiceLine>
    {
        #region Calculations Server Side

        public DocumentLineList() { }

        /// <summary>
        /// Solamente suma las cantidades de los ítems de la cuenta actual
        /// </summary>
        /// <returns>La suma de las cantidades de los items de la cuenta, truncada a entero</returns>
        public decimal TotalQuantity()
        {
            decimal retorno = 0;

            foreach (InvoiceLine i in this)
            {
                retorno += i.Quantity;
            }

            // The int cast drops the fraction toward zero, so lines of 2.5 and 1.75 give 4; a sum
            // outside the int range makes the conversion throw OverflowException.
            return (decimal)(int)retorno;
        }

        /// <summary>
        /// Returns a new list, in list order, of the lines whose bar equals role; it is empty when
        /// nothing matches.
        /// </summary>
        public List<InvoiceLine> FilterByRole ( string role ) {
            List<InvoiceLine> cadena = new List<InvoiceLine>();

            foreach (var x in this)
            {
                if (x.bar == role)
                    {cadena.Add(x);}
            }
            return cadena;
        }

        public void ComputeTotals(OrderDocument af)
        {
            af.payableAmount =
            af.subtotal =
            af.grossAmount =
            af.baseAmount =
            af.taxAmount =
            af.chargeAmount =
            af.netAmount =
            af.serviceAmount = 0;

            foreach (InvoiceLine item in this)
            {
                af.payableAmount += item.GetNetTotal();

                decimal quantity = item.BasePrice;
                decimal cantidad01 = item.Quantity;

                // A fractional quantity goes to the tax calculator as one unit priced at the line
                // subtotal, so 1.5 units at 4 are sent as 1 unit at GetSubtotal().
                if (item.Quantity - Math.Truncate(cantidad01) != 0)
                {
                    quantity = item.GetSubtotal ();
                    cantidad01 = 1;
                }

                // When this flag is set the calculator gets an empty discount list and the margin
                // goes to baseAmount instead of grossAmount.
                bool effectivePayment = af.customer.IsTaxExempt || item.Record.bqt.btg();
                af.taxCalculator.asf (quantity, cantidad01, item.GetNetTotal(), effectivePayment ? new List<decimal>() : item.Discount.btf());


                af.subtotal += item.GetRoundedMargin (false);
                if (!effectivePayment) { af.grossAmount += item.GetRoundedMargin (false); } else { af.baseAmount += item.GetRoundedMargin (false); }
                
                // Only the exact string "Serv" sends Measure × Quantity to taxAmount and the
                // margin to chargeAmount; any other category uses netAmount and serviceAmount.
                if (item.Category == "Serv") {
                    af.taxAmount += item.Measure * item.Quantity;
                    af.chargeAmount += item.GetRoundedMargin (false);
                }
                else {
                    af.netAmount += item.Measure * item.Quantity;
                    af.serviceAmount += item.GetRoundedMargin (false);
                }
            }
        }
        #endregion
    }
}
