/*
 * Accumulates tax amounts and taxable bases into 500-entry arrays indexed by a rate code, then
 * spreads a document discount across them and sums the results. DistributeAmount fills slots,
 * periodCounts and periodTotals per line; RebalanceSlots moves the discount's share of
 * periodTotals into rowTotals and of periodCounts into rowCounts and rescales slots; the Sum
 * methods read the arrays back. RoundAmount switches to a digit-by-digit mode when the static
 * useFiscalRounding is set.
 */
using KEvents;
using System;
using System.Collections.Generic;
using Norletia;

namespace Cynero
{
    class AmountRounder
    {
        internal const int SlotCount = 500;

        private int roundingDigits = 3;
        private bool recomputeSlots = true;
        private bool keepScaledSlots = false;

        /// <summary>
        /// Tax per rate code, indexed by ConvertUnits(rate); a 16 percent rate lands in slots[160].
        /// </summary>
        internal decimal[] slots = new decimal[500];
        internal decimal total;
        internal decimal[] rowTotals = new decimal[500];
        internal decimal[] rowCounts = new decimal[500];
        /// <summary>
        /// Keyed by the sum of a line's rate codes, so a line taxed at 16 and 5 adds its net once
        /// to index 210.
        /// </summary>
        internal decimal[] periodTotals = new decimal[500];
        internal decimal[] periodCounts = new decimal[500];
        internal static bool useFiscalRounding = false;
        private decimal roundingResidual = 0.0m;

        /// <summary>
        /// Truncates toward zero: 16 gives 160, 8.75 gives 87. Rates must stay below 50 for the
        /// index to fit the arrays.
        /// </summary>
        internal static int ConvertUnits(decimal value)
        {
            return (int)(value * 10m);
        }

        internal static decimal ConvertUnits(int value)
        {
            return value / 1000m;
        }

        internal static decimal ToPercent(int value)
        {
            return System.Math.Round(AmountRounder.ConvertUnits(value) * 100m, 1);
        }

        internal void DistributeAmount(decimal price, decimal quantity, decimal discount, List<decimal> rates)
        {
            decimal net = 0m;
            bool fastFood = ConfigForm.GetFlag(ConfigForm.configFastFoodKey);
            // Example: price 10, quantity 2, discount 1 give net 19; rate 16 gives tax 3.04 in
            // slots[160], and 19 goes to periodCounts[160] and periodTotals[160]. With the
            // fast-food flag the tax base becomes 20, adding the discount back.
            net = price * quantity - discount;
            int combinedIndex = 0;
            foreach(decimal rate in rates)
            {
                decimal tax = AmountRounder.RoundAmount((net + (fastFood ? discount : 0m)) * rate / 100m, roundingDigits);
                int index = AmountRounder.ConvertUnits(rate);
                slots[index] += tax;
                periodCounts[index] += net;
                combinedIndex += index;
            }
            // An empty rate list leaves the summed index at 0, so the net lands in
            // periodTotals[0].
            periodTotals[combinedIndex] += net;
        }

        internal void RebalanceSlots(decimal discount, decimal amount)
        {
            decimal gross = amount + discount;
            // Gross zero becomes 1 so the discount ratios below never divide by zero.
            if(gross == 0m)
            {
                gross = 1m;
            }

            AmountRounder.DistributeWithResidual(periodTotals, rowTotals, discount, gross);
            AmountRounder.ScaleWithResidual(periodCounts, rowCounts, discount, gross);
            // Example: amount 90, discount 10 give factor 0.9, so a slot of 3.04 becomes 2.736,
            // rounded to 2.74.
            decimal factor = 1m - discount / gross;
            for(int i = 1; i < 500; i++)
            {
                slots[i] = AmountRounder.RoundAmount(slots[i] * factor, 2);
            }            
            // With the default field values this branch runs and replaces the scaled slots with
            // values rebuilt from the reduced periodTotals.
            if(!keepScaledSlots && recomputeSlots)
            {
                for (int i = 1; i < 500; i++)
                {
                    slots[i] = AmountRounder.RoundAmount(periodTotals[i] * AmountRounder.ConvertUnits(i), roundingDigits);
                }
            }
        }

        internal static decimal RoundWithResidual(decimal value, int digits, out decimal residual)
        {
            decimal rounded = AmountRounder.RoundAmount(value, digits);
            residual = value - rounded;
            return rounded;
        }

        internal static decimal RoundAmount(decimal value, int digits)
        {
            if(!AmountRounder.useFiscalRounding)
            {
                // Default path uses Math.Round's to-even rule, so 2.745 to two digits gives 2.74.
                return System.Math.Round(value, digits);
            }
            int factor = 1;
            for(int i = 0; i < digits; i++)
            {
                factor *= 10;
            }
            decimal adjustment = 0m;
            // The truncated digit after the requested precision decides: one unit is added when it
            // is 5 or more. For three digits a tail of 45 to 49 is first forced to 44, so 1.2345
            // gives 1.234 while 1.2355 gives 1.236.
            long scaled = (long)System.Math.Truncate(value * factor * 10m);
            if(digits == 3)
            {
                long lastTwo = scaled % 100L;
                if(lastTwo >= 45L && lastTwo < 50L)
                {
                    scaled = scaled - lastTwo + 44L;
                }
            }
            if(scaled % 10L >= 5L)
            {
                adjustment = 1m / factor;
            }
            return System.Math.Truncate(value * factor) / factor + adjustment;
        }

        internal decimal SumRowTotals()
        {
            decimal sum = 0m;
            for(int i = 0; i < 500; i++)
            {
                sum += rowTotals[i];
            }
            return AmountRounder.RoundAmount(sum, 2);
        }

        internal decimal SumSlotsRounded()
        {
            decimal sum = 0m;
            for(int i = 1; i < 500; i++)
            {
                sum += slots[i];
            }
            // Keeps raw minus rounded sum in roundingResidual; 5.006 rounds to 5.01, leaving
            // -0.004.
            return AmountRounder.RoundWithResidual(sum, 2, out roundingResidual);
        }
        
        private decimal GetRoundingResidual()
        {
            roundingResidual = 0m;
            this.SumSlotsRounded();
            return this.roundingResidual;
        }

        internal decimal ApplyRounding(decimal amount)
        {
            // With this flag the slot sum's residual shifts the amount before rounding: a residual
            // of 0.001 turns 12.345 into 12.346, giving 12.35 instead of 12.34.
            bool forceNonFiscal = ConfigForm.GetFlag("forceNonFiscalRounding");
            if (forceNonFiscal)
            {
                amount += this.GetRoundingResidual();
            }
            return System.Math.Round(amount, 2);
        }

        internal decimal SumPeriodTotals()
        {
            decimal sum = 0m;
            for(int i = 1; i < 500; i++)
            {
                sum += periodTotals[i];
            }
            return AmountRounder.RoundAmount(sum, 2);
        }

        internal decimal SumWithProration(decimal months)
        {
            decimal sum = 0m;
            for(int i = 1; i < 500; i++)
            {
                // Only slot 120, where DistributeAmount puts a 12 percent rate, is prorated;
                // months 6 halves it.
                if(i == 120)
                {
                    sum += slots[i] * months / 12m;
                }
                else
                {
                    sum += slots[i];
                }
            }
            return AmountRounder.RoundAmount(sum, 2);
        }

        internal static int IndexOfMax(decimal[] values)
        {
            // Only values above zero count, so an array with no positive entry returns -1; ties
            // keep the first index.
            int index = -1;
            decimal max = 0m;
            for(int i = 0; i < values.Length; i++)
            {
                if(values[i] > max)
                {
                    index = i;
                    max = values[i];
                }
            }
            return index;
        }

        internal static int IndexOfMin(decimal[] values)
        {
            int index = -1;
            decimal min = 9999999999m;
            for(int i = 0; i < values.Length; i++)
            {
                if(values[i] < min)
                {
                    index = i;
                    min = values[i];
                }
            }
            return index;
        }

        internal static void DistributeWithResidual(decimal[] source, decimal[] target, decimal discount, decimal gross)
        {
            // The target takes the discount's share, rounded to cents that add up to the discount,
            // and the source keeps the remainder.
            AmountRounder.DistributeCents(source, target, discount / gross, discount);
            for(int i = 0; i < 500; i++)
            {
                source[i] -= target[i];
            }
        }

        internal static void ScaleWithResidual(decimal[] source, decimal[] target, decimal discount, decimal gross)
        {
            // Same split, but each share is rounded on its own, so the shares may miss the
            // discount by a few cents.
            AmountRounder.ScaleAndRound(source, target, discount / gross, discount);
            for(int i = 0; i < 500; i++)
            {
                source[i] -= target[i];
            }
        }

        internal static void ScaleAndRound(decimal[] source, decimal[] target, decimal factor, decimal expectedTotal)
        {
            for(int i = 0; i < target.Length; i++)
            {
                target[i] = System.Math.Round(source[i] * factor, 2);
            }
        }

        /// <summary>
        /// Rounds each share to cents, then moves single cents until the sum equals expectedTotal:
        /// excess cents come off the lowest residual, missing cents go to the highest. Example:
        /// three sources of 1.00 with factor 1/3 give 0.33 each, sum 0.99; expected 1.00 adds a
        /// cent to the first, giving 0.34.
        /// </summary>
        internal static void DistributeCents(decimal[] source, decimal[] target, decimal factor, decimal expectedTotal)
        {
            decimal[] residuals = new decimal[target.Length];
            decimal sum = 0m;
            for(int i = 0; i < target.Length; i++)
            {
                decimal value = source[i] * factor;
                residuals[i] = value - System.Math.Round(value, 2);
                value -= residuals[i];
                target[i] = value;
                sum += value;
            }
            while(sum > expectedTotal)
            {
                int index = AmountRounder.IndexOfMin(residuals);
                target[index] -= 0.01m;
                residuals[index] += 0.01m;
                sum -= 0.01m;
            }
            while(sum < expectedTotal)
            {
                int index = AmountRounder.IndexOfMax(residuals);
                target[index] += 0.01m;
                residuals[index] -= 0.01m;
                sum += 0.01m;
            }
        }
    }
}
