/*
 * Represents one discount band: amounts from MinAmount up to but not including MaxAmount get
 * DiscountValue. A band is written as text by ToText or ToStorageString, and ParseSetting or
 * ParseRange reads it back as value, minimum, maximum.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Polimnia;
using Iris;
using PolimniaRounded;
using System.Data.Common;
using DorriNix;

namespace Norletia
{
	internal class DiscountRange
	{
		internal decimal MinAmount, MaxAmount, DiscountValue;

		internal DiscountRange(decimal _limMenor, decimal _limMayor, decimal _valorDesc)
		{
			this.MinAmount = _limMenor;
			this.MaxAmount = _limMayor;
			this.DiscountValue = _valorDesc;
		}

		/// <summary>
		/// Three tests detect overlap: this minimum lies inside the other band, this maximum does,
		/// or this band encloses the other. Bands that only touch, such as 0-100 and 100-200, fail
		/// all three and so do not overlap; an empty list gives false.
		/// </summary>
		internal bool OverlapsAny(List<DiscountRange> ranges)
		{
			foreach (DiscountRange other in ranges)
			{
				if ((this.MinAmount >= other.MinAmount && this.MinAmount < other.MaxAmount) || (this.MaxAmount > other.MinAmount && this.MaxAmount <= other.MaxAmount) || (this.MinAmount <= other.MinAmount && this.MaxAmount >= other.MaxAmount))
				{
					return true;
				}
			}
			return false;
		}

		internal bool ContainsAmount(decimal amount)
		{
			return amount >= this.MinAmount && amount < this.MaxAmount;
		}
		internal string ToText()
		{
			return "Descuento de " + Iris.ReportService.FormatMoney(this.DiscountValue) + " para el rango " + Iris.ReportService.FormatMoney(this.MinAmount) + "-" + Iris.ReportService.FormatMoney(this.MaxAmount);
		}

		internal static DiscountRange ParseSetting(string text)
		{
			// For example, "Descuento de 5 para el rango 10-20" becomes "5-10-20".
			text = text.Replace("Descuento de ", "").Replace(" para el rango ", "-");
			return DiscountRange.ParseRange(text);

		}
		internal static DiscountRange ParseRange(string text)
		{
			string[] array = FenviNia.AppHelpers.SplitNonEmpty(text, "-");
			decimal value;
			// A field that fails to parse leaves its value at 0.
			decimal.TryParse(array[0], out value);
			decimal min;
			decimal.TryParse(array[1], out min);
			decimal max;
			decimal.TryParse(array[2], out max);
			return new DiscountRange(min, max, value);
		}

		internal string ToStorageString()
		{
			return this.DiscountValue + "-" + this.MinAmount + "-" + this.MaxAmount + "-";
		}
	}
}
