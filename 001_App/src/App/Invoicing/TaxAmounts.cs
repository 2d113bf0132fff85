/*
 * Maps tax codes to the tax amounts of one item, with copying, listing, summing, and lookup and
 * replacement by amount.
 */
using System;
using System.Collections.Generic;

namespace App.Invoicing
{
    class TaxAmounts : Dictionary<string, Decimal>
    {
        internal TaxAmounts()
        {
        }

        /// <summary>
        /// Builds a new dictionary with the same entries, so later changes to either one leave the
        /// other unchanged.
        /// </summary>
        internal TaxAmounts Copy()
        {
            TaxAmounts copy;
            copy = new TaxAmounts();
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                copy.Add(entry.Key, entry.Value);
            }
            return copy;
        }

        internal List<decimal> Amounts()
        {
            List<decimal> amounts;
            amounts = new List<decimal>();
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                amounts.Add(entry.Value);
            }
            return amounts;
        }

        internal bool IsEmpty()
        {
            return (Count == 0);
        }

        internal bool HasAmount(decimal amount)
        {
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                if (entry.Value == amount)
                {
                    return true;
                }
            }
            return false;
        }

        internal decimal Total()
        {
            decimal total;
            total = 0;
            foreach (KeyValuePair<string, decimal> entry in this)
            {
                total += entry.Value;
            }
            return total;
        }

        /// <summary>
        /// Rewrites every entry equal to oldAmount, restarting the scan after each change instead
        /// of continuing an enumeration it has modified. The equality check up front keeps the loop
        /// from matching its own writes forever. Example: {A:12, B:12, C:8} with 12 to 15 takes
        /// three passes and ends as {A:15, B:15, C:8}.
        /// </summary>
        internal void ReplaceAmount(decimal oldAmount, decimal newAmount)
        {
            if (oldAmount == newAmount)
            {
                return;
            }
            bool replaced = true;
            while (replaced)
            {
                replaced = false;
                foreach (KeyValuePair<string, decimal> entry in this)
                {
                    if (entry.Value == oldAmount)
                    {
                        this[entry.Key] = newAmount;
                        replaced = true;
                        break;
                    }
                }
            }
        }
    }
}
