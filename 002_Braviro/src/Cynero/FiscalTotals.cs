using FenviNia;
using Norletia;
using System;
using System.Collections.Generic;

namespace Cynero
{
    /// <summary>
    /// Aquí están las distintas funciones relacionadas con los redondeos del documento fiscal.
    /// </summary>
    internal class FiscalTotals
    {
        /// <summary>
        /// Slots are indexed by rate in tenths of a percent (12% is slot 120), so rates below 50.0%
        /// fit. LineTotals is indexed by the sum of a line's rate slots.
        /// </summary>
        internal const int SlotCount = 500;
        private int _roundDecimals = 3; // decimales usados al redondear el impuesto de cada ítem
        private bool _roundItemTaxes = true; // true si se recalcula el impuesto a partir de los subtotales por alícuota
        private bool _isAruba = false; // true cuando el país configurado es Aruba
        internal decimal[] TaxAmounts = new decimal[SlotCount]; // impuestos por alícuota
        internal decimal[] BaseAmounts = new decimal[SlotCount]; // subtotales por alícuota con el descuento general redondeado
        internal decimal[] RoundedBases = new decimal[SlotCount]; // idem para los subtotales por alícuota
        internal decimal[] LineTotals = new decimal[SlotCount]; // subtotales de los ítems según la suma de sus alícuotas
        internal decimal[] RawBases = new decimal[SlotCount]; // subtotales de los ítems por cada alícuota
        internal decimal Subtotal;
        /// <summary>
        /// Static, so each new FiscalTotals resets it for every RoundFiscal caller.
        /// </summary>
        internal static bool UseCustomRounding; // indicador de si se usa el redondeo técnico en vez del matemático
        private decimal _remainder;
        internal FiscalTotals()
        {
            string drms = MainForm.ReadConfigValue(MainForm.PrinterNameKey);
            // The checks run in order, so a model named in both this list and the next, such as
            // "TFHKA (VE)", ends with 4 decimals.
            if (drms == "Sewoo (PA)" || drms == "Vmax (PA)" || drms == "Vmax (VE)" || drms == "Tremol (PA)" || drms == "TFHKA (DO)" || drms == "TFHKA (VE)")
                _roundDecimals = 2;
            if (drms == "TFHKA (PA) 2.0" || drms == "TFHKA (PA) 1.0" || drms == "TFHKA TALLY (PA)" || drms == "TFHKA (VE)")
                _roundDecimals = 4;
            if (drms == "Tremol (PA)" || drms == "TFHKA (VE)" || drms == "TFHKA (PA) 2.0" || drms == "TFHKA (PA) 1.0" || drms == "TFHKA TALLY (PA)" || drms == "TFHKA (DO)")
                _roundItemTaxes = false;
            if (drms == "No Fiscal")
            {
                _roundItemTaxes = MainForm.IsSettingEnabled("forceNonFiscalRounding");
                if (MainForm.IsSettingEnabled("configRoundUp"))
                    _roundDecimals = 2;
            }
            if (Country.GetCurrentCountry() == Country.Aruba)
                _isAruba = true;
            UseCustomRounding = false;
            if (drms == "Bematech" || drms == "TFHKA (PA) 2.0" || drms == "TFHKA (PA) 2.0" || drms == "TFHKA (PA) 1.0" || drms == "TFHKA TALLY (PA)" || drms == "TFHKA (VE)" || drms == "TFHKA (DO)" || drms == "Sewoo (PA)" || drms == "Vmax (PA)" || drms == "Vmax (VE)")
                UseCustomRounding = true;
        }
        /// <summary>
        /// convierte un porcentaje de alícuota a un entero (en décimas) para usarlo como índice
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        internal static int ToTenths(decimal k)
        {
            // Extra digits are truncated: 12.55 gives 125, the same slot as 12.5.
            return (int)(k * 10);
        }
        /// <summary>
        /// convierte el entero a decimal (base 10 [10^-3 para ser exactos])
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        internal static decimal ToDecimalFromThousandths(int k)
        {
            // Slot to fraction: 120 gives 0.12.
            return (decimal)k / 1000;
        }
        /// <summary>
        /// convierte el entero base de alícuota a porcentaje en base 10
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        internal static decimal ToPercent(int k)
        {
            // 120 gives 12.0.
            return Math.Round(ToDecimalFromThousandths(k) * 100, 1);
        }
        /// <summary>
        /// calculo de impuesto... 
        /// </summary>
        /// <param name="precio">precio del ítem</param>
        /// <param name="cant">cantidad</param>
        /// <param name="desc">descuento del ítem</param>
        /// <param name="alis"> lista de alícuotas usadas </param>
        internal void AddLine(decimal precio, decimal cant, decimal desc, List<decimal> alis)
        {
            decimal Subt = 0;
            bool b = MainForm.IsSettingEnabled(MainForm.ConfigFastFoodKey);
            // For example, price 10, quantity 2 and discount 1 give 19.
            Subt = (precio * cant) - desc;
            int alic = 0;
            decimal ba;
            int ialic;
            foreach (decimal alicuota in alis)
            {
                // With the fast-food setting, tax is computed before the item discount (20 × 12% =
                // 2.40 instead of 2.28), while the bases still add the discounted 19.
                ba = RoundFiscal(((Subt + (b ? desc : 0)) * alicuota) / 100, this._roundDecimals);
                ialic = ToTenths(alicuota);
                TaxAmounts[ialic] += ba;
                RawBases[ialic] += Subt;
                alic += ialic;
            }
            // A line taxed at 12% and 0% lands in slot 120. A line with no rates lands in slot 0.
            LineTotals[alic] += Subt;
        }
        /// <summary>
        /// registro de los desc generales...
        /// </summary>
        /// <param name="desc">el total a descontar en descuento general (siempre es positivo)</param>
        /// <param name="subtTotal">el subtotal del documento</param>
        internal void Distribute(decimal desc, decimal subtTotal)
        {
            // Subtotal plus the discount is the pre-discount total. A subtotal of 90 after a 10
            // discount gives 100 and a factor of 0.9.
            decimal subtTotalConDesc = subtTotal + desc;
            if (subtTotalConDesc == 0)
                subtTotalConDesc = 1; // evita la división entre 0
            DistributeRounded(LineTotals, BaseAmounts, desc, subtTotalConDesc);
            DistributeRoundedCopy(RawBases, RoundedBases, desc, subtTotalConDesc);
            decimal factor = 1 - (desc / subtTotalConDesc);
            // Slot 0 holds exempt amounts and never carries tax.
            for (int i = 1; i < SlotCount; i++)
                TaxAmounts[i] = RoundFiscal(TaxAmounts[i] * factor, 2);
            // This recalculation replaces the scaled taxes. It relies on DistributeRounded having
            // already reduced LineTotals in place, and it taxes each slot at its index rate.
            if (!this._isAruba && this._roundItemTaxes)
            {
                for (int i = 1; i < SlotCount; i++)
                    TaxAmounts[i] = RoundFiscal(LineTotals[i] * ToDecimalFromThousandths(i), _roundDecimals);
            }
        }
        /// <summary>
        /// redondeo que además devuelve lo que se perdió al redondear
        /// </summary>
        /// <param name="numero_r"></param>
        /// <param name="decimales"></param>
        /// <returns></returns>
        internal static decimal RoundWithRemainder(decimal numero_r, int decimales, out decimal resto)
        {
            // At 2 decimals with Math.Round, 1.2345 gives 1.23 and a remainder of 0.0045.
            decimal DecRedondea = RoundFiscal(numero_r, decimales);
            resto = numero_r - DecRedondea;
            return DecRedondea;
        }
        /// <summary>
        /// Redondea decimales con el redondeo técnico de la impresora fiscal
        /// </summary>
        /// <param name="numero_r">decimal a redondear</param>
        /// <param name="decimales">cantidad de decimales</param>
        /// <returns></returns>
        internal static decimal RoundFiscal(decimal numero_r, int decimales)
        {
            if (!UseCustomRounding)
                return Math.Round(numero_r, decimales);
            // ii becomes 10^decimales.
            int ii = 1;
            for (int c = 0; c < decimales; c++, ii *= 10) ;
            decimal r = 0;
            // Keeps one digit past the target. For 1.2349 at 2 decimals this is 1234, and only the
            // final 4 decides: the result is 1.23.
            long fourPoint = (long)Math.Truncate((numero_r * ii * 10));
            // At 3 decimals, when the 3rd and 4th decimals are 45 to 49, they become 44 and the
            // value is truncated: 1.2345 gives 1.234, while 1.2355 gives 1.236.
            if (decimales == 3)
            {
                long verif = fourPoint % 100;
                if (verif >= 45 && verif < 50)
                    fourPoint = fourPoint - verif + 44;
            }
            double Num = 0;
            Num = (double)fourPoint;
            // A negative input gives a negative remainder here, so negatives are always truncated
            // toward zero.
            if (Num % 10 >= 5)
                r = 1M / ii;
            return Math.Truncate(numero_r * ii) / ii + r;
        }
        /// <summary>
        /// obtiene el total de las bases; sirve para validar si el subtotal calculado es el correcto
        /// </summary>
        /// <returns></returns>
        internal decimal SumBaseAmounts()
        {
            // Unlike the tax and line sums, this includes slot 0.
            decimal dec = 0;
            for (int i = 0; i < SlotCount; i++)
                dec += BaseAmounts[i];
            return RoundFiscal(dec, 2);
        }
        internal decimal SumTaxes()
        {
            decimal dec = 0;
            for (int i = 1; i < SlotCount; i++) // la alícuota 0 (exentos/no sujetos) no lleva impuesto
                dec += TaxAmounts[i];
            // Side effect: stores the amount lost to rounding in _remainder.
            return RoundWithRemainder(dec, 2, out _remainder);
        }
        /// <summary>
        /// Calcula el resto del redondeo de los impuestos
        /// </summary>
        /// <returns></returns>
        private decimal GetRemainder()
        {
            this._remainder = 0;
            SumTaxes();
            return this._remainder;
        }
        /// <summary>
        /// calculo de un subtotal (para imprimir el comprobante) incluyendo el resto del redondeo cuando se fuerza el redondeo no fiscal
        /// </summary>
        /// <param name="cantidadComp"></param>
        /// <returns></returns>
        internal decimal ApplyRounding(decimal cantidadComp)
        {
            bool NoFiscal = MainForm.IsSettingEnabled("forceNonFiscalRounding");
            // Taxes summing to 5.004 leave 0.004, which is added before rounding to 2 decimals.
            if (NoFiscal)
                cantidadComp += GetRemainder();
            return Math.Round(cantidadComp, 2);
        }
        /// <summary>
        /// obtiene el total de los subtotales por alícuota
        /// </summary>
        /// <returns></returns>
        internal decimal SumLineTotals()
        {
            decimal dec = 0;
            for (int i = 1; i < SlotCount; i++)
                dec += LineTotals[i];
            return RoundFiscal(dec, 2);
        }
        /// <summary>
        /// total de impuestos donde el de la alícuota de 12% (índice 120) se ajusta con el factor dado
        /// </summary>
        /// <returns></returns>
        internal decimal TotalWithFactor(decimal IvaExtraAper)
        {
            decimal dec = 0;
            // Slot 120 is 12.0%. Its tax is rescaled to IvaExtraAper/12 of itself, so a factor of
            // 10 keeps 10/12 of it.
            for (int i = 1; i < SlotCount; i++)
                if (i == 120)
                    dec += TaxAmounts[i] * IvaExtraAper / 12;
                else dec += TaxAmounts[i];
            return RoundFiscal(dec, 2);
        }
        /// <summary>
        /// algoritmo para encontrar el mayor valor en un array...
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        internal static int IndexOfMax(decimal[] array)
        {
            // Returns -1 when no element is above 0. On ties, the first index wins.
            int h = -1;
            decimal highest = 0;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] > highest)
                {
                    h = i;
                    highest = array[i];
                }
            }
            return h;
        }
        /// <summary>
        /// algoritmo para encontrar el menor valor en un array...
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        internal static int IndexOfMin(decimal[] array)
        {
            int h = -1;
            // Returns -1 only if every element is at least this bound. On ties, the first index
            // wins.
            decimal highest = 9999999999;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] < highest)
                {
                    h = i;
                    highest = array[i];
                }
            }
            return h;
        }
        /// <summary>
        /// reparte el descuento entre las bases, ajustando los céntimos para que cuadre el total
        /// </summary>
        /// <param name="input">valores originales; queda con los valores menos lo repartido</param>
        /// <param name="output">lo repartido con los redondeos incluidos</param>
        internal static void DistributeRounded(decimal[] input, decimal[] output, decimal numerador, decimal denominador)
        {
            // Each share is input × numerador/denominador. input is left reduced by what was
            // handed out.
            decimal denRounded = numerador / denominador;
            DistributeCents(input, output, denRounded, numerador);
            for (int i = 0; i < SlotCount; i++)
                input[i] -= output[i];
        }
        /// <summary>
        /// reparte el descuento entre las bases redondeando cada una por separado
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="numerador"></param>
        /// <param name="denominador"></param>
        internal static void DistributeRoundedCopy(decimal[] input, decimal[] output, decimal numerador, decimal denominador)
        {
            RoundInto(input, output, numerador / denominador, numerador);
            for (int i = 0; i < SlotCount; i++)
                input[i] -= output[i];
        }
        /// <summary>
        /// redondeo individual de cada valor
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="denRounded"></param>
        /// <param name="num"></param>
        internal static void RoundInto(decimal[] input, decimal[] output, decimal denRounded, decimal num)
        {
            for (int i = 0; i < output.Length; i++)
            {
                decimal x = input[i] * denRounded;
                output[i] = Math.Round(x, 2);
            }
        }
        /// <summary>
        /// redondeo individual ajustando céntimo a céntimo hasta cuadrar con el total
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="denRounded"></param>
        /// <param name="num"></param>
        internal static void DistributeCents(decimal[] input, decimal[] output, decimal denRounded, decimal num)
        {
            // trash holds each slot's rounding residue. A negative residue means that slot was
            // rounded up.
            decimal[] trash = new decimal[output.Length];
            decimal total = 0;
            for (int i = 0; i < output.Length; i++)
            {
                decimal x = input[i] * denRounded;
                trash[i] = x - Math.Round(x, 2);
                x -= trash[i];
                output[i] = x;
                total += x;
            }
            // An excess cent is taken from the slot rounded up the most.
            while (total > num)
            {
                int lowestIndex = IndexOfMin(trash);
                output[lowestIndex] -= 0.01m;
                trash[lowestIndex] += 0.01m;
                total -= 0.01m;
            }
            // A missing cent goes to the slot rounded down the most. For example, 1.00 split over
            // three bases of 10 gives 0.33 each, then slot 0 gets 0.34.
            while (total < num)
            {
                int highestIndex = IndexOfMax(trash);
                output[highestIndex] += 0.01m;
                trash[highestIndex] -= 0.01m;
                total += 0.01m;
            }
        }
    }
}
