/*
 * Models one line of an order document and several small invoicing helpers around it. An
 * InvoiceLine is placed into OrderDocument.items by LoadFromRecord, which also copies tax codes,
 * price slots and costs from a StockItem and picks a base price. It then sets the discounted price
 * that the margin, subtotal and net total methods read. Child lines keep their parent link, and
 * variants built from ProductPricing entries point back through Template. SyncRecordTotals writes
 * the line's quantity into the StockItem's totals and batches. Customer2 refreshes account figures
 * from SACLIE, InvoiceData loads tax rates and builds DataTable schemas, ItemPanel keeps a static
 * registry of panels, and PrinterItem lists installed printers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing.Printing;
using System.Windows.Forms;
using FenviNia;
namespace App.Invoicing
{
	internal class InvoiceLine
	{
		/// <summary>
		/// The loops in LoadFromRecord use literal bounds equal to these slots: tax codes fill
		/// indexes 2 to 3 and price or cost values fill indexes 1 to 3.
		/// </summary>
		internal const int PrimaryTaxSlot = 2;
		internal const int LastTaxSlot = 3;
		internal const int FirstPriceSlot = 1;
		internal const int LastPriceSlot = 3;
		internal const string StatusNew = "ST_NEW";
		internal const string StatusCommitted = "ST_COM";
		internal const string StatusPadded = "ST_PAD";
		internal const string StatusSlab = "ST_SLA";
		internal OrderDocument document;
		internal string Memo;
		internal bool IsLocked;
		internal bool IsSelected;
		internal bool IsPromo;
		/// <summary>
		/// -1 makes a root line append to the end of document.items; any other value is used as the
		/// insert position.
		/// </summary>
		internal int InsertIndex = -1;
		internal bool IsByUnit;
		internal bool IsRetained;
		internal string ItemCode;
		internal string Description;
		/// <summary>
		/// Sized 4 by LoadFromRecord, with only indexes 2 and 3 filled, so indexes 0 and 1 stay
		/// null.
		/// </summary>
		internal string[] TaxCodes;
		/// <summary>
		/// Indexes 1 to 3 hold product prices, or product costs when the cost path is taken; a
		/// priceSlots lookup in LoadFromRecord reads from here.
		/// </summary>
		internal decimal[] TaxRates;
		internal string[] Segments;
		internal int Sequence;
		internal bool IsReportable;
		internal bool IsPrintable;
		internal int Kind;
		internal string Tag;
		internal string Reference = "";
		internal string Notice = "";
		internal DispatchStatus Status;
		internal int Revision;
		internal bool IsDirty;
		internal InvoiceLine Parent;
		internal InvoiceLine Template;
		internal List<InvoiceLine> Children;
		internal List<InvoiceLine> Variants;
		internal List<string> Messages = new List<string>();
		internal decimal Quantity;
		internal decimal BasePrice;
		internal decimal OriginalPrice;
		/// <summary>
		/// Holds the price rounded to two decimals; ExactNetPrice keeps three, and GetRoundedMargin
		/// chooses between them.
		/// </summary>
		internal decimal NetPrice;
		internal decimal ExactNetPrice;
		internal decimal Measure;
		internal string Category;
		internal string Grouping;
		internal string Header;
		internal AliasGroup Gift;
		/// <summary>
		/// Counts variants added so far, so each new variant's Sequence is 1, 2, 3 and so on.
		/// </summary>
		private int variantCount;
		internal List<InvoiceLine> Alternatives;
		internal string BatchKey = "";
		/// <summary>
		/// Index into Record.Batches, or -1 when no batch applies; SyncRecordTotals and
		/// ApplyQuantity read it.
		/// </summary>
		internal int TierIndex = -1;
		internal StockItem Record;
		/// <summary>
		/// Its Total() is used as a percentage in GetTotalWithTax and GetDiscountPercentValue.
		/// </summary>
		internal TaxAmounts Discount = new TaxAmounts();
		internal InvoiceLine(OrderDocument _myDocument, string code)
		{
			this.document = _myDocument;
			this.ItemCode = code;
			this.IsLocked = false;
			this.Memo = "";
		}
		/// <summary>
		/// Stores one input at two precisions; for example 12.3456 gives ExactNetPrice 12.346 and
		/// NetPrice 12.35.
		/// </summary>
		internal void SetNetPrice(decimal price)
		{
			this.ExactNetPrice = Math.Round(price, 3);
			this.NetPrice = Math.Round(price, 2);
		}
		/// <summary>
		/// True when rounding to two decimals leaves the value unchanged; 1.25 is true, 1.255 is
		/// false.
		/// </summary>
		private bool HasTwoDecimals(decimal value)
		{
			return value == Math.Round(value, 2);
		}
		/// <summary>
		/// Builds a line from the pricing entry and keeps it in Variants with Template pointing
		/// back here. It does not insert the variant into document.items.
		/// </summary>
		internal void AddVariant(ProductPricing pricing)
		{
			StockItem product = pricing.Product;
			InvoiceLine variant = new InvoiceLine(this.document, product.ProductCode);
			variant.Record = product;
			variant.Template = this;
			variant.Quantity = pricing.Quantity;
			variant.Measure = product.BatchCost;
			variant.BasePrice = product.SelectedAmount;
			variant.Description = product.Alias;
			// A product with an empty default type inherits this line's header.
			variant.Header = ((product.DefaultProductType == "") ? this.Header : product.DefaultProductType);
			variant.IsReportable = this.IsReportable;
			variant.IsPrintable = this.IsPrintable;
			// Only return products copy the unit flag; for the rest the variant keeps IsByUnit
			// false.
			if (pricing.Product.IsReturn)
			{
				variant.IsByUnit = pricing.IsByUnit;
			}
			this.variantCount++;
			variant.Sequence = this.variantCount;
			if (this.Variants == null)
			{
				this.Variants = new List<InvoiceLine>();
			}
			this.Variants.Add(variant);
		}
		/// <summary>
		/// ExactNetPrice as a percentage of BasePrice, rounded to two decimals; for example base 20
		/// and exact net 5 give 25.00, and a zero base returns 0 rather than dividing.
		/// </summary>
		internal decimal GetPriceRatio()
		{
			if (this.BasePrice == 0m)
			{
				return 0m;
			}
			return Math.Round(this.ExactNetPrice * 100m / this.BasePrice, 2);
		}
		/// <summary>
		/// Converts the percent to a rate that ApplyDiscountRate turns back into percent of base;
		/// base 50 and percent 10 give rate 0.9, so ExactNetPrice becomes 5.000.
		/// </summary>
		internal void SetDiscountPercent(decimal percent)
		{
			this.ApplyDiscountRate((100m - percent) / 100m);
		}
		/// <summary>
		/// Both fields come from the same product BasePrice*(1-rate), rounded separately to three
		/// and two decimals.
		/// </summary>
		internal void ApplyDiscountRate(decimal rate)
		{
			this.ExactNetPrice = Math.Round(this.BasePrice * (1m - rate), 3);
			this.NetPrice = Math.Round(this.BasePrice * (1m - rate), 2);
		}
		/// <summary>
		/// The line is inserted into the document first, then filled from the product. For the
		/// price, each later rule overrides the earlier ones: SelectedAmount, then SelectedCost
		/// when useCost survives ApplyUnitAndBatch, then the priceSlots entry for priceKey, then a
		/// nonzero priceOverride, and finally zero when isFree. When priceKey is not empty and
		/// ignorePriceKey is false, priceSlots must not be null.
		/// </summary>
		internal void LoadFromRecord(StockItem product, string header, decimal quantity, decimal discount, decimal priceOverride, bool isPercent, int kind, string tag, DispatchStatus status, InvoiceLine parent, string segments, bool isFree, bool retain, string grouping, string batchKey, bool reportable, bool printable, string priceKey, Dictionary<string, int> priceSlots, int batchNumber, bool useCost, bool ignorePriceKey)
		{
			this.InsertIntoDocument(parent);
			this.ItemCode = product.ProductCode;
			this.Description = product.Alias;
			this.Category = product.Barcode;
			this.Kind = kind;
			this.Tag = tag;
			// A null status defaults to NoRead.
			if (status == null)
			{
				status = DispatchStatus.NoRead;
			}
			this.Status = status;
			this.Header = header;
			this.Record = product;
			this.Measure = product.BatchCost;
			this.Grouping = grouping;
			this.BatchKey = batchKey;
			this.IsReportable = reportable;
			this.IsPrintable = printable;
			// Links both ways, so the parent's Children list is created on first use.
			if (parent != null)
			{
				this.Parent = parent;
				if (parent.Children == null)
				{
					parent.Children = new List<InvoiceLine>();
				}
				parent.Children.Add(this);
			}
			// Each product pricing entry becomes a variant of this line.
			if (product.ProductLines != null)
			{
				foreach (ProductPricing pricing in product.ProductLines)
				{
					this.AddVariant(pricing);
				}
			}
			this.TaxCodes = new string[4];
			for (int taxSlot = 2; taxSlot <= 3; taxSlot++)
			{
				this.TaxCodes[taxSlot] = product.Labels[taxSlot];
			}
			// An empty segments string yields three null entries; otherwise the string is passed
			// to SplitRemovingEmpty with the "///" separator.
			this.Segments = ((segments == "") ? new string[3] : FenviNia.AppHelpers.SplitRemovingEmpty(segments, "///"));
			this.TaxRates = new decimal[4];
			for (int priceSlot = 1; priceSlot <= 3; priceSlot++)
			{
				this.TaxRates[priceSlot] = product.Prices[priceSlot];
			}
			decimal price = product.SelectedAmount;
			this.Discount = product.Quantities.Copy();
			// This call can clear useCost, append a unit label to Description, set TierIndex and
			// change quantity through FindBatch, so it must run before the price and quantity are
			// stored.
			this.ApplyUnitAndBatch(product, ref quantity, batchNumber, ref useCost);
			int costSlot;
			if (useCost)
			{
				for (costSlot = 1; costSlot <= 3; costSlot++)
				{
					this.TaxRates[costSlot] = product.Costs[costSlot];
				}
				price = product.SelectedCost;
			}
			// Reads TaxRates after the cost overwrite, so on the cost path a price key selects a
			// cost slot.
			if (!ignorePriceKey && priceKey != "" && priceSlots.ContainsKey(priceKey))
			{
				price = this.TaxRates[priceSlots[priceKey]];
			}
			if (priceOverride != 0m)
			{
				price = priceOverride;
			}
			if (isFree)
			{
				price = 0m;
			}
			if (retain)
			{
				this.IsRetained = true;
			}
			// At load time BasePrice and OriginalPrice start equal.
			this.BasePrice = (this.OriginalPrice = price);
			this.Quantity = quantity;
			// When isPercent is true, discount is a percent of base; otherwise it is stored
			// directly as the net price.
			if (isPercent)
			{
				this.SetDiscountPercent(discount);
				return;
			}
			this.SetNetPrice(discount);
		}
		/// <summary>
		/// Child lines go after their parent and after any lines with a Parent that follow it. For
		/// example, with items [P, c1, c2, Q], a new child of P starts at index 1, skips c1 and c2,
		/// and is inserted at 3, before Q. A parent missing from items gives IndexOf -1, so the
		/// scan starts at index 0.
		/// </summary>
		private void InsertIntoDocument(InvoiceLine parent)
		{
			int position = -1;
			if (parent == null)
			{
				if (this.InsertIndex == -1)
				{
					this.document.items.Add(this);
					return;
				}
				this.document.items.Insert(this.InsertIndex, this);
				return;
			}
			position = this.document.items.IndexOf(parent) + 1;
			// When the parent is last, position equals Count and the line is appended without
			// scanning.
			if (position != this.document.items.Count)
			{
				while (this.document.items[position].Parent != null)
				{
					position++;
					if (position == this.document.items.Count)
					{
						break;
					}
				}
			}
			this.document.items.Insert(position, this);
		}
		/// <summary>
		/// Counts only direct children whose BatchKey matches exactly; a line with no children
		/// returns 0.
		/// </summary>
		internal int CountByBatch(string batchKey)
		{
			if (this.Children == null)
			{
				return 0;
			}
			int count = 0;
			foreach (InvoiceLine child in this.Children)
			{
				if (child.BatchKey == batchKey)
				{
					count++;
				}
			}
			return count;
		}
		/// <summary>
		/// For return products, IsByUnit is the opposite of useCost. For all other products, both
		/// end false. The label follows the same split: by-unit lines use product.Description or
		/// "UNIDAD", pack lines use product.Code or "PAQUETE", and non-return lines use
		/// Description. For example, "Soda" becomes "Soda [PAQUETE]".
		/// </summary>
		private void ApplyUnitAndBatch(StockItem product, ref decimal quantity, int batchNumber, ref bool useCost)
		{
			this.IsByUnit = false;
			if (product.IsReturn)
			{
				this.IsByUnit = !useCost;
			}
			else
			{
				useCost = false;
			}
			string unitLabel = "";
			if (product.IsReturn)
			{
				if (this.IsByUnit)
				{
					unitLabel = ((product.Description != "") ? product.Description : "UNIDAD");
				}
				else
				{
					unitLabel = ((product.Code != "") ? product.Code : "PAQUETE");
				}
			}
			else
			{
				unitLabel = product.Description;
			}
			if (unitLabel != "")
			{
				this.Description = this.Description + " [" + unitLabel + "]";
			}
			// -2 skips batch selection. A positive number picks the index of the batch with that
			// UniqueNumber; the last match wins, and TierIndex stays -1 if none match. Zero or
			// other negatives let FindBatch choose, and it may adjust quantity.
			if (batchNumber != -2)
			{
				if (batchNumber > 0)
				{
					int index = 0;
					foreach (PriceBreak priceBreak in product.Batches)
					{
						if (priceBreak.UniqueNumber == batchNumber)
						{
							this.TierIndex = index;
						}
						index++;
					}
				}
				else
				{
					this.TierIndex = product.FindBatch(this.document, -1, ref quantity, this.IsByUnit, false);
				}
			}
			// By-unit lines divide the batch cost by the pack factor; for example, cost 12 with
			// factor 6 gives 2.
			if (this.IsByUnit && product.Factor > 0m)
			{
				this.Measure /= product.Factor;
			}
		}
		/// <summary>
		/// Both outputs stay zero unless the document affects stock and the line is reportable.
		/// Otherwise SyncRecordTotals supplies them and also updates the record.
		/// </summary>
		public void GetRecordTotals(out decimal quantity, out decimal units)
		{
			quantity = 0m;
			units = 0m;
			if (!this.document.AffectsStock())
			{
				return;
			}
			if (!this.IsReportable)
			{
				return;
			}
			this.SyncRecordTotals(out quantity, out units);
		}
		/// <summary>
		/// Computes the margin from both ExactNetPrice and NetPrice. The exact one is used when
		/// Quantity is fractional or it already has two decimals. For example, quantity 3, base 10,
		/// exact 3.335 and net 3.34 give exact 19.995, so the rounded margin 3*6.66 = 19.98 is
		/// returned.
		/// </summary>
		internal decimal GetRoundedMargin(bool withTax)
		{
			decimal exactMargin = this.ComputeMargin(withTax, true);
			decimal roundedMargin = this.ComputeMargin(withTax, false);
			if (this.Quantity != Math.Round(this.Quantity, 0) || this.HasTwoDecimals(exactMargin))
			{
				return Math.Round(exactMargin, InvoiceData.RoundingDigits);
			}
			return Math.Round(roundedMargin, InvoiceData.RoundingDigits);
		}
		/// <summary>
		/// Returns true when a gift alias group is attached, after showing a message asking for it
		/// to be removed.
		/// </summary>
		internal bool HasGiftConflict()
		{
			if (this.Gift != null)
			{
				FenviNia.AppHelpers.ShowOrDeferMessage("Para modificar este item (" + this.ItemCode + "), remueva el regalo COMO", true);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Quantity is zero during the FindBatch call; whatever FindBatch leaves in quantity then
		/// becomes the line's Quantity.
		/// </summary>
		internal void ApplyQuantity(decimal quantity)
		{
			this.Quantity = 0m;
			this.Record.FindBatch(this.document, this.TierIndex, ref quantity, this.IsByUnit, false);
			this.Quantity = quantity;
		}
		/// <summary>
		/// Adds Discount.Total() as a percent of BasePrice when the showFullPrice flag is set or
		/// forceTax is passed; for example, base 100 and total 12 give 112.
		/// </summary>
		internal decimal GetTotalWithTax(bool forceTax)
		{
			return this.BasePrice + ((Norletia.ConfigForm.GetFlag("showFullPrice") || forceTax) ? (this.BasePrice * this.Discount.Total() / 100m) : 0m);
		}
		/// <summary>
		/// Quantity times the chosen price minus the chosen net price, plus an extra document
		/// discount that applies only to the first printable line when hasEmployeeDesc is set.
		/// Negative results become 0; for example, quantity 2, price 10 and net 12 return 0 rather
		/// than -4.
		/// </summary>
		private decimal ComputeMargin(bool withTax, bool exact)
		{
			decimal extraDiscount = 0m;
			if (this.document.hasEmployeeDesc && this.document.FindFirstPrintable() == this)
			{
				extraDiscount = this.document.GetSpecifiedDiscount();
			}
			decimal margin = this.Quantity * ((withTax ? this.GetTotalWithTax(false) : this.BasePrice) - ((exact ? this.ExactNetPrice : this.NetPrice) + extraDiscount));
			if (margin < 0m)
			{
				return 0m;
			}
			return margin;
		}
		internal decimal GetSubtotal()
		{
			return Math.Round(this.Quantity * this.BasePrice, InvoiceData.RoundingDigits);
		}
		internal decimal GetNetTotal()
		{
			decimal subtotal = this.GetSubtotal();
			decimal margin = this.GetRoundedMargin(false);
			return subtotal - margin;
		}
		/// <summary>
		/// The cast truncates, so 12.5 gives 12; tax-exempt customers get 0.
		/// </summary>
		internal int GetDiscountPercentValue()
		{
			return (int)((!this.document.customer.IsTaxExempt) ? this.Discount.Total() : 0m);
		}
		/// <summary>
		/// A zero quantity returns 0 instead of dividing.
		/// </summary>
		internal decimal GetUnitNetTotal()
		{
			decimal netTotal = this.GetNetTotal();
			if (this.Quantity == 0m)
			{
				return 0m;
			}
			return netTotal / this.Quantity;
		}
		/// <summary>
		/// Reads the record totals, or the chosen batch's totals, into the outputs before changing
		/// anything, so callers receive the values from before this line. A stored TotalQuantity of
		/// -999999 reads as zero for both outputs.
		/// </summary>
		internal void SyncRecordTotals(out decimal quantity, out decimal units)
		{
			this.document.inventoryModule.itemList.Add(this.Record);
			quantity = this.Record.TotalQuantity;
			units = this.Record.TotalValue;
			if (this.Record.TotalQuantity == -999999m)
			{
				quantity = 0m;
				units = 0m;
			}
			if (this.TierIndex != -1)
			{
				quantity = this.Record.Batches[this.TierIndex].Quantity;
				units = this.Record.Batches[this.TierIndex].UnitQuantity;
			}
			// Variant lines scale by their template's quantity; for example, variant 2 under
			// template 3 moves 6.
			decimal multiplier = (this.Template == null) ? 1m : this.Template.Quantity;
			decimal total = this.Quantity * multiplier;
			if (!this.IsByUnit)
			{
				// Records with product lines are left unchanged in pack mode.
				if (this.Record.ProductLines != null)
				{
					return;
				}
				// Type B adds back, because delta is negative; every other type subtracts.
				decimal delta = (this.document.codeType != "B") ? total : (-total);
				this.Record.TotalQuantity = quantity - delta;
				if (this.TierIndex == -1)
				{
					return;
				}
				this.Record.Consume(this.TierIndex, delta, 0m);
				return;
			}
			else
			{
				int packs = 0;
				if (this.document.codeType == "B")
				{
					this.Record.TotalValue = units + total;
				}
				else
				{
					// When loose units run short, whole packs of Factor are opened until there are
					// enough. For example, units 2, total 7 and factor 6 open 1 pack, lower
					// TotalQuantity by 1 and leave TotalValue 1. With a zero Factor no pack opens,
					// and TotalValue goes below zero.
					decimal shortfall = total - units;
					if (shortfall > 0m)
					{
						decimal available = units;
						while (available < total && this.Record.Factor > 0m)
						{
							available += this.Record.Factor;
							packs++;
						}
						this.Record.TotalQuantity = quantity - packs;
						this.Record.TotalValue = available - total;
					}
					else
					{
						this.Record.TotalValue = units - total;
					}
				}
				if (this.TierIndex != -1)
				{
					// The batch gets the packs opened and the units moved, with the units negated
					// for type B.
					this.Record.Consume(this.TierIndex, packs, (this.document.codeType == "B") ? (-total) : total);
					return;
				}
				return;
			}
		}
	}
}
namespace App.Invoicing
{
	/// <summary>
	/// Pairs a product with the quantity and unit flag that AddVariant copies into a variant line.
	/// </summary>
	internal class ProductPricing
	{
		internal StockItem Product;
		internal decimal Quantity;
		internal bool IsByUnit;
		internal ProductPricing(StockItem _prodData)
		{
			this.Product = _prodData;
			this.Quantity = 0m;
		}
	}
}
namespace App.Invoicing
{
	/// <summary>
	/// String-backed status values; LoadFromRecord falls back to NoRead.
	/// </summary>
	internal class DispatchStatus : StringEnum<DispatchStatus>
	{
		internal static DispatchStatus NoRead = StringEnum<DispatchStatus>.Create("NOREAD");
		internal static DispatchStatus Preparing = StringEnum<DispatchStatus>.Create("PREPARING");
		internal static DispatchStatus ToDispatch = StringEnum<DispatchStatus>.Create("TODISPATCH");
	}
}
namespace FenviNia
{
	internal class EntityBase
	{
	}
}
namespace App.Invoicing
{
	internal class Customer2 : EntityBase
	{
		internal string Code;
		internal string Name;
		internal string TaxId;
		internal decimal DiscountRate;
		internal bool IsTaxExempt;
		internal int PriceLevel;
		internal bool AllowsCredit;
		internal string Phone;
		internal string LongAddress;
		internal string ShortAddress;
		internal string Email;
		internal int CreditDays;
		internal bool HasDiscountCard;
		internal bool IsActive;
		internal bool IsBlocked;
		internal decimal Balance;
		internal decimal CreditLimit;
		internal decimal AmountDue;
		internal MembershipInfo Profile;
		/// <summary>
		/// IsActive always starts true; CreditDays, Balance, CreditLimit and AmountDue keep their
		/// defaults until RefreshAccount fills them.
		/// </summary>
		internal Customer2(string code, string _descrip, string _ruc, decimal _descuento, bool _exento, bool _baseTax, int _precio, bool _credito, string _direc_short, string _direc_long, string _telef, string _email, int _days_credit, bool _carnetDesc)
		{
			this.Code = code;
			this.Name = _descrip;
			this.TaxId = _ruc;
			this.DiscountRate = _descuento;
			this.IsTaxExempt = _exento;
			this.PriceLevel = _precio;
			this.IsActive = true;
			this.AllowsCredit = _credito;
			this.Phone = _telef;
			this.ShortAddress = _direc_short;
			this.LongAddress = _direc_long;
			this.Email = _email;
			this.HasDiscountCard = _carnetDesc;
		}
		/// <summary>
		/// The clone gets credit days 0 and HasDiscountCard false, and it does not carry Balance,
		/// CreditLimit, AmountDue or Profile.
		/// </summary>
		internal Customer2 Clone()
		{
			return new Customer2(this.Code, this.Name, this.TaxId, this.DiscountRate, this.IsTaxExempt, this.IsActive, this.PriceLevel, this.AllowsCredit, this.ShortAddress, this.LongAddress, this.Phone, this.Email, 0, false);
		}
		/// <summary>
		/// Without a connection, nothing changes. Otherwise, the three money fields are zeroed
		/// before the lookup, so a missing or inactive customer ends with zeros while keeping its
		/// earlier name and address. Direc is Direc1 and Direc2 joined in SQL.
		/// </summary>
		internal void RefreshAccount()
		{
			DbConnection connection = AppHelpers.OpenConfiguredConnection();
			if (connection == null)
			{
				return;
			}
			DataRow row = FenviNia.AppHelpers.GetFirstRow(connection, "SELECT s.PagosA, s.Saldo, s.LimiteCred, s.Email, s.Descrip, (s.Direc1 + s.Direc2) as Direc, s.DirDomicilio, s.CarnetDescuento, s.DiasCred  FROM SACLIE s WITH (NOLOCK) WHERE Activo = 1 AND CodClie=" + AppHelpers.SqlQuote(this.Code));
			this.Balance = 0m;
			this.CreditLimit = 0m;
			this.AmountDue = 0m;
			if (row != null)
			{
				this.CreditLimit = (decimal)row["LimiteCred"];
				this.Balance = (decimal)row["Saldo"];
				this.AmountDue = (decimal)row["PagosA"];
				this.Name = row["Descrip"].ToString();
				this.Email = row["Email"].ToString();
				this.ShortAddress = row["Direc"].ToString();
				this.LongAddress = row["DirDomicilio"].ToString();
				this.CreditDays = (int)row["DiasCred"];
			}
			connection.Close();
		}
	}
}
namespace App.Invoicing
{
	internal class InvoiceData
	{
		/// <summary>
		/// Static, so one digit count applies to every line's subtotal and margin rounding.
		/// </summary>
		internal static int RoundingDigits = 2;
		internal Dictionary<string, NamedAmount> TaxByCode = new Dictionary<string, NamedAmount>();
		internal DocumentManager Config;
		internal DataTable TaxProducts;
		internal DataTable TaxServices;
		/// <summary>
		/// Static and shared; LoadTaxRates rebuilds it with index n holding the rate for tax type
		/// n.
		/// </summary>
		internal static List<decimal> TaxRateList = new List<decimal>();
		internal EnvironmentEntry Session;
		internal ChargeSet Charges = new ChargeSet();
		internal Customer2 Customer;
		internal CustomerLoader Printer;
		internal Dictionary<string, string> Labels;
		internal bool IsBraviroEnabled;
		internal DataTable DocumentTable = InvoiceData.BuildDocumentTable();
		internal bool IsLoaded;
		public InvoiceData(bool _braviroExtensions)
		{
			this.IsBraviroEnabled = _braviroExtensions;
		}
		/// <summary>
		/// Loads per-product and per-service tax tables, refreshes the static rate list, and then
		/// maps each tax code to its description and rate. Dictionary.Add throws on a code already
		/// present, including one left from an earlier call.
		/// </summary>
		internal void LoadTaxes(DbConnection connection)
		{
			this.TaxProducts = AppHelpers.QueryTable(connection, "SELECT s.CodProd as Code, s.Monto as Tax FROM SATAXPRD s WITH (NOLOCK)");
			this.TaxServices = AppHelpers.QueryTable(connection, "SELECT s.CodServ as Code, s.Monto as Tax FROM SATAXSRV s WITH (NOLOCK)");
			InvoiceData.LoadTaxRates(connection);
			DataTable taxes = AppHelpers.QueryTable(connection, "SELECT s.MtoTax, s.Descrip, s.CodTaxs, s.TipoIVA FROM SATAXES s  WITH (NOLOCK)");
			for (int i = 0; i < taxes.Rows.Count; i++)
			{
				string taxCode = taxes.Rows[i]["CodTaxs"].ToString();
				decimal rate = (decimal)taxes.Rows[i]["MtoTax"];
				this.TaxByCode.Add(taxCode, new NamedAmount(taxes.Rows[i]["Descrip"].ToString(), rate));
			}
		}
		/// <summary>
		/// Always leaves six entries: index 0 is 0, and indexes 1 to 5 hold the first nonzero
		/// MtoTax for that type, truncated to a whole number, or -1 when none exists. For example,
		/// 16.5 is stored as 16.
		/// </summary>
		internal static void LoadTaxRates(DbConnection connection)
		{
			InvoiceData.TaxRateList.Clear();
			InvoiceData.TaxRateList.Add(0m);
			for (int taxType = 1; taxType < 6; taxType++)
			{
				DataRow row = AppHelpers.GetFirstRow(connection, "SELECT s.MtoTax FROM SATAXES s  WITH (NOLOCK) WHERE s.MtoTax <> 0 AND s.TipoIVA = " + taxType);
				if (row != null)
				{
					InvoiceData.TaxRateList.Add((int)(decimal)row["MtoTax"]);
				}
				else
				{
					InvoiceData.TaxRateList.Add(-1m);
				}
			}
		}
		/// <summary>
		/// Builds empty columns grouped by type; column names must stay distinct, because adding a
		/// duplicate name to a DataTable throws.
		/// </summary>
		internal static DataTable BuildItemSchema()
		{
			DataTable table = new DataTable();
			InvoiceData.AddColumns(table, typeof(string), new string[]
			{
				"CodVend",
				"CodMeca",
				"BraviroDocID",
				"Refere",
				"TipoFac",
				"ONumero",
				"OTipo",
				"CodUbic",
				"NumeroD",
				"NroLote",
				"CodSucu",
				"CodItem",
				"Descrip1",
				"Descrip2",
				"Descrip3",
				"Descrip4",
				"Descrip5",
				"Descrip6",
				"Descrip7",
				"Descrip8",
				"Descrip9"
			});
			InvoiceData.AddColumns(table, typeof(decimal), new string[]
			{
				"MtoTax",
				"PriceO",
				"Precio",
				"Costo",
				"CantMayor",
				"ExistAnt",
				"ExistAntU",
				"Cantidad",
				"Descto",
				"TotalItem"
			});
			InvoiceData.AddColumns(table, typeof(short), new string[]
			{
				"Signo",
				"UsaServ",
				"EsExento",
				"EsServ",
				"DEsComp",
				"DEsLote",
				"DEsSeri",
				"EsUnid"
			});
			InvoiceData.AddColumns(table, typeof(int), new string[]
			{
				"NroLinea",
				"NroLineaC",
				"NroUnicoL"
			});
			InvoiceData.AddColumns(table, typeof(DateTime), new string[]
			{
				"FechaV",
				"FechaL",
				"FechaE"
			});
			InvoiceData.AddColumns(table, typeof(string), new string[]
			{
				"BraviroMesa",
				"BraviroComment",
				"BraviroSeat",
				"BraviroCPrinter",
				"BraviroUUID",
				"BraviroItemState",
				"BraviroItemCState"
			});
			return table;
		}
		internal static DataTable BuildTaxTable()
		{
			DataTable table = new DataTable();
			InvoiceData.AddColumns(table, typeof(string), new string[]
			{
				"Code"
			});
			InvoiceData.AddColumns(table, typeof(decimal), new string[]
			{
				"Tax"
			});
			return table;
		}
		internal static DataTable BuildDocumentTable()
		{
			DataTable table = new DataTable();
			InvoiceData.AddColumns(table, typeof(string), new string[]
			{
				"CodUbic",
				"CodClie",
				"CodEsta",
				"BraviroDocID",
				"BraviroUsaCarnet",
				"NumeroR",
				"ComoID",
				"NumeroD",
				"CodUsua",
				"CodSucu",
				"PymntGroup",
				"refDataPrinter",
				"refFactura",
				"Descrip",
				"ID3",
				"TipoFac",
				"Direc1",
				"Direc2",
				"Telef",
				"OrdenC",
				"FechaCred",
				"CodVend",
				"Notas1",
				"Notas2",
				"Notas3"
			});
			InvoiceData.AddColumns(table, typeof(decimal), new string[]
			{
				"TGravable",
				"TExento",
				"CostoPrd",
				"CostoSrv",
				"MtoTotal",
				"Contado",
				"Credito",
				"TotalPrd",
				"TotalSrv",
				"DesctoP",
				"Descto1",
				"Monto",
				"MtoTax",
				"CancelTips",
				"CancelE",
				"Cambio",
				"CancelT",
				"CancelC",
				"CancelA",
				"CancelD",
				"Cortesia"
			});
			InvoiceData.AddColumns(table, typeof(DateTime), new string[]
			{
				"FechaV",
				"FechaE",
				"FechaT",
				"FechaI",
				"refDate"
			});
			InvoiceData.AddColumns(table, typeof(short), new string[]
			{
				"Signo",
				"Factor",
				"EsCorrel"
			});
			return table;
		}
		/// <summary>
		/// Adds each name as a column of the one given type, in the order listed.
		/// </summary>
		private static void AddColumns(DataTable table, Type columnType, params string[] columnNames)
		{
			foreach (string columnName in columnNames)
			{
				table.Columns.Add(columnName, columnType);
			}
		}
	}
}
namespace Braviro
{
	/// <summary>
	/// Each constructed panel adds itself to the static Instances list and stays there until
	/// ClearAndUnregister removes it.
	/// </summary>
	internal class ItemPanel : Panel
	{
		internal static List<ItemPanel> Instances = new List<ItemPanel>();
		internal List<TableButton> Items;
		internal string Title = "";
		internal bool IsEditable;
		internal List<string> Tags;
		private string code;
		private string description;
		private string entry;
		private bool showCode;
		private bool showAmount;
		public ItemPanel()
		{
			ItemPanel.Instances.Add(this);
		}
		public string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}
		public string Entrada
		{
			get
			{
				return this.entry;
			}
			set
			{
				this.entry = value;
			}
		}
		public bool ShowCode
		{
			get
			{
				return this.showCode;
			}
			set
			{
				this.showCode = value;
			}
		}
		public bool ShowMonto
		{
			get
			{
				return this.showAmount;
			}
			set
			{
				this.showAmount = value;
			}
		}
		/// <summary>
		/// The title changes on each call, because 36 random letters are generated and then the
		/// current lastOrderState is appended.
		/// </summary>
		internal void UpdateTitle()
		{
			this.Title = FenviNia.AppHelpers.GenerateRandomLetters(36) + Evsalio.RestaurantMapForm.lastOrderState;
		}
		/// <summary>
		/// Builds a new title before base.Refresh repaints the panel.
		/// </summary>
		internal void RefreshTitle()
		{
			this.UpdateTitle();
			base.Refresh();
		}
	}
}
namespace Braviro
{
	internal class RemovablePanel : ItemPanel
	{
		internal RemovablePanel()
		{
		}
		/// <summary>
		/// Removes child controls and takes the panel out of the shared registry.
		/// </summary>
		internal void ClearAndUnregister()
		{
			this.Controls.Clear();
			ItemPanel.Instances.Remove(this);
		}
	}
}
namespace Cynero
{
	internal class PrinterItem
	{
		internal const string PrintBold = "PRINTBOLD";
		internal const string PrintNormal = "PRINTNORMAL";
		internal string PrinterName;
		internal List<string> Styles = new List<string>();
		internal PrinterItem(string name)
		{
			this.PrinterName = name;
		}
		internal static List<PrinterItem> GetPrinters()
		{
			List<PrinterItem> printers = new List<PrinterItem>();
			PrinterItem.FillPrinters(printers);
			return printers;
		}
		/// <summary>
		/// Clears the given list first, so the result holds exactly the currently installed
		/// printers.
		/// </summary>
		internal static void FillPrinters(List<PrinterItem> printers)
		{
			printers.Clear();
			foreach (string name in PrinterItem.GetInstalledPrinters())
			{
				printers.Add(new PrinterItem(name));
			}
		}
		/// <summary>
		/// Returns the first printer whose name matches exactly (case-sensitive), or null.
		/// </summary>
		internal static PrinterItem FindByName(List<PrinterItem> printers, string name)
		{
			foreach (PrinterItem printer in printers)
			{
				if (printer.PrinterName == name)
				{
					return printer;
				}
			}
			return null;
		}
		/// <summary>
		/// If reading the installed printers throws, a message is shown and an empty collection is
		/// returned instead.
		/// </summary>
		internal static PrinterSettings.StringCollection GetInstalledPrinters()
		{
			string[] names;
			try
			{
				return PrinterSettings.InstalledPrinters;
			}
			catch
			{
				AppHelpers.ShowOrDeferMessage("", true);
				names = new string[0];
				return new PrinterSettings.StringCollection(names);
			}
		}
		/// <summary>
		/// Appends each installed name that is not in existing to missing, without checking what
		/// missing already holds.
		/// </summary>
		internal static void AddMissingPrinters(IList existing, IList missing)
		{
			PrinterSettings.StringCollection installed = PrinterItem.GetInstalledPrinters();
			foreach (string name in installed)
			{
				if (existing.IndexOf(name) == -1)
				{
					missing.Add(name);
				}
			}
		}
	}
}
