/*
 * Holds one sales document of a given type code, together with its lines, customer, table seats
 * and money totals. The twelve-argument Load reads a stored header and its item rows, then either
 * builds a new OrderDocument or appends the rows to an existing one, and attaches serials. For
 * type B it also copies discount and tip figures from the referenced document. Recalculate derives
 * every total from the lines, the discount factor and the tariff list, which
 * RecomputeDiscountPools splits into pools. SaveOrderState writes table, seat and journal records,
 * and BuildTransaction turns the lines and totals into a membership purchase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace App.Invoicing
{
	internal class OrderDocument
	{
		/// <summary>
		/// CountItemsByStatus sizes its array at 53, one slot for each line Kind from 0 up to this
		/// count.
		/// </summary>
		internal const int MaxSeatCount = 52;

		internal const string PartialCancelCode = "COMOCANCEL_PARTIAL";

		internal const string EstadoEnviado = "E";

		internal const string TypeCodeOe = "Ö";

		internal const string TypeCodeAe = "Ä";

		internal const string TypeCodeUe = "Ü";

		internal const string TypeCodeG = "G";

		internal const string TypeCodeF = "F";

		/// <summary>
		/// Seat-state strings kept in seatList. SaveOrderState joins them with ':' into the
		/// seat-state text it saves. The code compares against the literal strings, not these
		/// constants.
		/// </summary>
		internal const string SeatStateOrdered = "SSO";

		internal const string SeatStateCancelled = "SSC";

		internal const string SeatStateEmpty = "SSE";

		internal const string TypeCodeA = "A";

		internal const string TypeCodeB = "B";

		/// <summary>
		/// Load passes a null customer here and then calls SetCustomer. Because SetCustomer only
		/// acts when the customer changes, the null start makes sure it runs.
		/// </summary>
		internal OrderDocument(InvoiceData _environ, EnvironmentEntry _saleInfo, Customer2 _customer, string _docLoaded, string _codeType, string _specialTableName, int _mesa, int _seat, List<string> _seats, string _refDoc, DataRow _refRow)
		{
			this.saleInfo = _saleInfo;
			this.customer = _customer;
			this.environment = _environ;
			this.tableId = _mesa;
			this.specialTableName = _specialTableName;
			this.seatIndex = _seat;
			this.docLoaded = _docLoaded;
			this.codeType = _codeType;
			this.refDocument = _refDoc;
			this.referenceRow = _refRow;
			this.inventoryModule = _environ.Config;
			this.seatList = _seats;
			// tipEnabled needs an empty tip item code, while Recalculate's printerLink tip branch
			// needs a non-empty one. As a result, at most one of the two tip paths is active.
			this.tipEnabled = Norletia.ConfigForm.GetFlag("addPropina") && Norletia.ConfigForm.GetTipItemCode() == "";
			this.isPartial = false;
			this.paymentBook = _environ.Charges.GetPaymentBook(_codeType, _docLoaded, true);
		}

		/// <summary>
		/// Reads grossAmount, specialTaxRemain and specialTaxBase, which the last Recalculate pass
		/// left behind. Returns Exempt when the flag is off, outside Venezuela, or for an inactive
		/// customer. Above 100,000,000 gross the tier is Premium. When specialTaxRemain equals
		/// specialTaxBase (all other pools summed to zero), the tier is Reduced above 2,000,000 and
		/// Untaxed otherwise. Any remaining case is Standard. Example: gross 3,000,000 with only
		/// Compact tariffs gives Reduced.
		/// </summary>
		internal OrderDocument.TaxTier GetTaxTier()
		{
			if (!Norletia.ConfigForm.GetFlag("useSpecialTax"))
			{
				return OrderDocument.TaxTier.Exempt;
			}
			if (Norletia.Country.Current() == Norletia.Country.Venezuela && this.customer.IsActive)
			{
				if (this.grossAmount > 100000000m)
				{
					return OrderDocument.TaxTier.Premium;
				}
				if (this.specialTaxRemain == this.specialTaxBase)
				{
					if (this.grossAmount > 2000000m)
					{
						return OrderDocument.TaxTier.Reduced;
					}
					return OrderDocument.TaxTier.Untaxed;
				}
				return OrderDocument.TaxTier.Standard;
			}
			return OrderDocument.TaxTier.Exempt;
		}

		/// <summary>
		/// The configured percent is used directly as a multiplier. Example: subtotal 200 and a
		/// value of 0.10 give 20, which taxCalculator then rounds. In Guatemala the gratuity amount
		/// is added to the subtotal first. taxCalculator must already be set by Recalculate.
		/// </summary>
		internal decimal ComputeTipAmount()
		{
			decimal num = (this.subtotal + ((Norletia.Country.Current() == Norletia.Country.Guatemala) ? this.gratuityAmount : 0m)) * Norletia.ConfigForm.GetPropinaPercent();
			return this.taxCalculator.ApplyRounding(num);
		}

		internal static OrderDocument Load(OrderDocument proto, InvoiceData environ, EnvironmentEntry _talonary, string _docLoaded)
		{
			// Loads stored document _docLoaded of type E into proto, or into a new document, as
			// type A with no table or seat.
			return OrderDocument.Load(proto, environ, _talonary, _docLoaded, "A", _docLoaded, "E", "", -1, -1, null, "");
		}

		internal static OrderDocument Load(OrderDocument proto, InvoiceData environ, EnvironmentEntry _talonary, string _docLoaded, string _codeType)
		{
			// Same as the shorter overload, but the caller picks the type code of the stored
			// reference document.
			return OrderDocument.Load(proto, environ, _talonary, _docLoaded, "A", _docLoaded, _codeType, "", -1, -1, null, "");
		}

		internal static OrderDocument Load(InvoiceData environ, EnvironmentEntry _talonary, string _seat, string _docLoaded)
		{
			// The argument named _seat becomes both the document number and the reference number.
			// _docLoaded becomes both the type code and the reference type code.
			return OrderDocument.Load(null, environ, _talonary, _seat, _docLoaded, _seat, _docLoaded, "", -1, -1, null, "");
		}

		internal bool HasCancelLink(int index)
		{
			// Any index of 10000 or more counts as linked, even when cancelLinks is empty. Below
			// that, the index must match a recorded TableNumber.
			if (index >= 10000)
			{
				return true;
			}
			foreach (TableAssignment assignment in this.cancelLinks)
			{
				if (assignment.TableNumber == index)
				{
					return true;
				}
			}
			return false;
		}

		internal static OrderDocument Load(InvoiceData environ, EnvironmentEntry _talonary, string _seat, string _docLoaded, string _specialTableName, string _docLoadedRef)
		{
			// Arguments shift by one position. _seat is the document number, _docLoaded the type
			// code, _specialTableName the reference number and _docLoadedRef the reference type.
			// The special table name passed on is empty.
			return OrderDocument.Load(null, environ, _talonary, _seat, _docLoaded, _specialTableName, _docLoadedRef, "", -1, -1, null, "");
		}

		internal static OrderDocument LoadReturn(InvoiceData environ, EnvironmentEntry _talonary, string _seatRef)
		{
			// Starts a new type B document with no number, referencing _seatRef of type A. Load
			// then asks for confirmation if a B already points to that reference.
			return OrderDocument.Load(null, environ, _talonary, "", "B", _seatRef, "A", "", -1, -1, null, "");
		}

		internal static OrderDocument Load(OrderDocument _proto, InvoiceData _environ, EnvironmentEntry _talonary, string _docLoaded, string _codeType, string _docLoadedRef, string _refCodeType, string _specialTableName, int _mesa, int _seat, List<string> _seats, string _clientName)
		{
			OrderDocument result = null;
			// Computed before _docLoadedRef is overwritten. It is later used as the cancel-link
			// label and as the serial lookup key.
			string linkLabel = Iris.NativeConfig.ResizeText(_docLoadedRef, OrderDocument.searchMask);
			int lineCount;
			if (_proto == null)
			{
				lineCount = 0;
			}
			else
			{
				// cid is the proto's line count before appending. LoadSerials adds it to each
				// serial's line number so serials land on the appended lines. Example: 3 existing
				// lines and NroLinea 1 give index 3.
				lineCount = _proto.items.Count;
			}
			int cid = lineCount;
			DbConnection dbConnection = FenviNia.AppHelpers.OpenConfiguredConnection();
			if (dbConnection == null)
			{
				// When no connection is available, the proto's pending-print flag is still cleared
				// before returning null.
				if (_proto != null && _proto.hasPendingPrint)
				{
					_proto.hasPendingPrint = false;
				}
				return null;
			}
			DataRow sourceRow = null;
			// "NEW" means there is no stored source. Both numbers are blanked and no header or
			// items are read.
			if (_docLoadedRef != "NEW")
			{
				_docLoadedRef = Iris.NativeConfig.ResizeText(_docLoadedRef, OrderDocument.searchMask);
				// The key is the resized number followed by the reference type code, matched
				// against NumeroD + TipoFac.
				sourceRow = FenviNia.AppHelpers.GetFirstRow(dbConnection, "SELECT s.CodClie, s.Telef, s.Descrip, s.Direc1, s.Direc2, s.MtoTax, s.NumeroF as refFactura, s.NumeroP as refDataPrinter, s.CancelTips, s.FechaT as refDate, s.Monto, s.Descto1, s.BraviroUsaCarnet, ISNULL(s.ComoID, '') as ComoID FROM SAFACT s  WITH (NOLOCK) WHERE s.NumeroD + s.TipoFac = " + FenviNia.AppHelpers.SqlQuote(_docLoadedRef + _refCodeType));
				if (sourceRow == null)
				{
					// A missing header makes the whole load return null after closing the
					// connection.
					return OrderDocument.ReleaseAndReturn(_proto, dbConnection, null);
				}
			}
			else
			{
				_docLoadedRef = "";
				_docLoaded = "";
			}
			decimal invoiceAmount = 0m;
			decimal invoiceDiscount = 0m;
			decimal cancelTips = 0m;
			DataRow refRow = null;
			string refDoc = "";
			// For a type B document, the referenced header supplies the amount, discount and tip
			// credit used after the item loop.
			if (_codeType == "B")
			{
				DataRow returnRow = FenviNia.AppHelpers.GetFirstRow(dbConnection, "SELECT s.NumeroF as refFactura, s.NumeroP as refDataPrinter, s.FechaT as refDate FROM SAFACT s  WITH (NOLOCK) WHERE s.TipoFac = 'B' AND s.NumeroR = " + FenviNia.AppHelpers.SqlQuote(_docLoadedRef));
				// An existing B row whose NumeroR equals this reference means a return already
				// exists. Declining the prompt abandons the load.
				if (returnRow != null && !FenviNia.AppHelpers.ConfirmAction("Esta factura ya tiene una devolución. Desea continuar?"))
				{
					return OrderDocument.ReleaseAndReturn(_proto, dbConnection, null);
				}
				invoiceAmount = (decimal)sourceRow["Monto"];
				invoiceDiscount = (decimal)sourceRow["Descto1"];
				refRow = sourceRow;
				refDoc = _docLoadedRef;
				// CancelTips is only read when tips are asked at the point of sale and the column
				// is not empty.
				if (Norletia.ConfigForm.AskForPosTip() && sourceRow["CancelTips"].ToString() != "")
				{
					cancelTips = (decimal)sourceRow["CancelTips"];
				}
			}
			string seatFilter = "";
			if (_seat != -1)
			{
				// Limits the rows to one seat and excludes padding rows in ST_PAD state.
				seatFilter = " AND BraviroSeat = '" + _seat + "' AND BraviroItemState !='ST_PAD'";
			}
			DataTable itemTable = null;
			if (sourceRow != null)
			{
				itemTable = FenviNia.AppHelpers.QueryTable(dbConnection, FenviNia.SqlQueries.ItemsQuery(_docLoadedRef + _refCodeType, _environ.IsBraviroEnabled, false, false, seatFilter));
				// Cleared after the item query, so LoadSerials uses linkLabel whenever a header
				// was found.
				_docLoadedRef = "";
			}
			string lastParentState = "";
			InvoiceLine lastParent = null;
			if (_proto != null)
			{
				result = _proto;
				// When appending to proto, the source document is recorded as a cancel link under
				// linkLabel and _mesa, so SaveOrderState can recycle it later.
				result.cancelLinks.Add(new TableAssignment(linkLabel, _mesa));
			}
			else
			{
				result = new OrderDocument(_environ, _talonary, null, _docLoaded, _codeType, _specialTableName, _mesa, _seat, _seats, refDoc, refRow);
			}
			if (itemTable != null)
			{
				foreach (DataRow itemRow in itemTable.Rows)
				{
					string itemCode = itemRow["CodItem"].ToString();
					InvoiceLine line = new InvoiceLine(result, itemCode);
					StockItem stockItem = _environ.Config.itemRepository.FindItem(itemCode, true);
					bool isNewItem = false;
					string location = (string)itemRow["CodUbic"];
					// An item missing from the repository gets a temporary StockItem with
					// four-slot labels and prices, filled from the row below.
					if (stockItem == null)
					{
						stockItem = new StockItem(itemCode, itemRow["Descrip1"].ToString(), 0m, location);
						isNewItem = true;
					}
					if (isNewItem)
					{
						stockItem.Labels = new string[4];
						stockItem.Prices = new decimal[4];
					}
					decimal total = (decimal)itemRow["TotalItem"];
					decimal quantity = (decimal)itemRow["Cantidad"];
					decimal discount = (decimal)itemRow["Descto"];
					// A negative Descto is taken as a per-unit amount and converted to a line
					// total. Example: -2 with quantity 3 gives 6.
					if (discount < 0m)
					{
						discount = Math.Abs(discount) * quantity;
					}
					string seatText = itemRow["BraviroSeat"].ToString();
					// A row without a seat is placed on seat 1.
					if (seatText == "")
					{
						seatText = "1";
					}
					int seat = int.Parse(seatText);
					string statusText = itemRow["BraviroItemCState"].ToString();
					DispatchStatus status;
					if (statusText == "")
					{
						status = DispatchStatus.NoRead;
					}
					else
					{
						status = FenviNia.StringEnum<DispatchStatus>.Lookup(statusText);
					}
					string state = itemRow["BraviroItemState"].ToString();
					// An ST_SLA row attaches to the most recent parent line and takes that
					// parent's state.
					if (state == "ST_SLA")
					{
						line.Parent = lastParent;
						state = lastParentState;
					}
					if (state == "ST_NEW" || state == "")
					{
						state = "ST_COM";
					}
					// For documents other than B, seatList is padded with SSO up to this row's
					// seat. Rows on seat 0 or on a seat marked SSC are skipped.
					if (_seats != null && result.codeType != "B" && _seats.Count != 0)
					{
						while (seat > _seats.Count)
						{
							_seats.Add("SSO");
						}
						if (seat == 0 || _seats[seat - 1] == "SSC")
						{
							continue;
						}
					}
					// The discount is added back so the unit price stays undiscounted. Example:
					// TotalItem 90, discount 10 and quantity 2 give a unit price of 50 and a
					// per-unit discount of 5.
					total += discount;
					bool useBalanceByWeight = itemRow["EsUnid"].ToString() == "0" && stockItem.IsReturn;
					// A repository item's selected amount and cost are overwritten only for
					// LoadFromRecord, then restored after it runs.
					decimal amountMax = stockItem.SelectedAmount;
					decimal costMax = stockItem.SelectedCost;
					stockItem.SelectedCost = (stockItem.SelectedAmount = total / quantity);
					discount /= quantity;
					if (isNewItem)
					{
						// Fills label slots 2 and 3 and price and cost levels 1 to 3 of a
						// temporary item. Every level gets the row's unit price.
						for (int division = 2; division <= 3; division++)
						{
							stockItem.Labels[division] = itemRow["Descrip" + division].ToString();
						}
						for (int level = 1; level <= 3; level++)
						{
							stockItem.Costs[level] = (stockItem.Prices[level] = stockItem.SelectedAmount);
						}
					}
					string itemComment = itemRow["BraviroComment"].ToString();
					int lineId = (int)itemRow["NroUnicoL"];
					// Totals are updated for every type except E. An E row is still counted when
					// it is appended to an A or B proto.
					bool updateTotals = _codeType != "E";
					if (_proto != null)
					{
						if (_proto.codeType == "A" || _proto.codeType == "B")
						{
							updateTotals = true;
						}
					}
					bool fromProto = _proto != null;
					line.LoadFromRecord(stockItem, location, quantity, discount, 0m, false, seat, state, status, line.Parent, itemComment, false, false, _talonary.Key, "", updateTotals, fromProto, "", null, lineId, useBalanceByWeight, false);
					line.Notice = itemRow["CodMeca"].ToString();
					line.Reference = itemRow["BraviroCPrinter"].ToString();
					string uuid = itemRow["BraviroUUID"].ToString();
					if (!FenviNia.AppHelpers.IsNullOrDbNull(uuid))
					{
						line.Memo = uuid;
					}
					if (!isNewItem)
					{
						stockItem.SelectedAmount = amountMax;
						stockItem.SelectedCost = costMax;
					}
					// A line without a parent becomes the parent for the ST_SLA rows that follow
					// it.
					if (line.Parent == null)
					{
						lastParentState = line.Tag;
						lastParent = line;
					}
				}
			}
			result.LoadSerials(dbConnection, (sourceRow != null) ? linkLabel : _docLoadedRef, _refCodeType, cid);
			if (_codeType == "B")
			{
				if (invoiceAmount != 0m)
				{
					// Stores the header discount as a percent of the amount. Example: 50 off 500
					// gives 10. A zero amount gives 0 rather than dividing by zero.
					result.discountPercent = invoiceDiscount * 100m / invoiceAmount;
				}
				else
				{
					result.discountPercent = 0m;
				}
				result.tipCredit = cancelTips;
				// isPrepaid makes Recalculate use prepaidAmount, here the header discount, as
				// paidAmount.
				result.isPrepaid = true;
				result.prepaidAmount = invoiceDiscount;
				result.usesCarnet = ((short)sourceRow["BraviroUsaCarnet"] == 1);
			}
			if (_proto != null && _proto.hasPendingPrint)
			{
				_proto.hasPendingPrint = false;
				// A proto with a pending print is treated as absent from here on. The customer
				// block below runs, and ReleaseAndReturn sees no proto.
				_proto = null;
			}
			if (_proto == null)
			{
				Customer2 selectedCustomer = null;
				if (sourceRow != null)
				{
					_clientName = sourceRow["CodClie"].ToString();
				}
				// Uses the header's CodClie, or the given client name when there is no header. An
				// unknown code falls back to the environment's default customer.
				if (_environ.Printer.CustomersByCode.ContainsKey(_clientName))
				{
					selectedCustomer = _environ.Printer.CustomersByCode[_clientName];
				}
				else
				{
					selectedCustomer = _environ.Customer;
				}
				result.SetCustomer(selectedCustomer, null);
				string membershipId = "";
				if (sourceRow != null)
				{
					membershipId = sourceRow["ComoID"].ToString();
				}
				result.customerCode = membershipId;
				// Only runs when a membership id was stored. The lookup tries the tax id, then the
				// phone, and finally uses an empty membership so Profile is never left null.
				if (FenviNia.MembershipApi.IsCardConfigured() && membershipId != "")
				{
					result.customer.Profile = FenviNia.MembershipApi.GetMembership("", result.customer.TaxId);
					if (result.customer.Profile == null)
					{
						result.customer.Profile = FenviNia.MembershipApi.GetMembership(result.customer.Phone, "");
					}
					if (result.customer.Profile == null)
					{
						result.customer.Profile = new FenviNia.MembershipInfo(new DorriNix.Membership(), "", "");
					}
				}
			}
			return OrderDocument.ReleaseAndReturn(_proto, dbConnection, result);
		}

		/// <summary>
		/// Every exit of the main Load that has an open connection goes through here. It clears the
		/// proto's pending-print flag, closes the connection and returns the given result.
		/// </summary>
		private static OrderDocument ReleaseAndReturn(OrderDocument proto, DbConnection dbConnection, OrderDocument result)
		{
			if (proto != null && proto.hasPendingPrint)
			{
				proto.hasPendingPrint = false;
			}
			dbConnection.Close();
			return result;
		}

		/// <summary>
		/// Only acts when the customer changes. It clears alias groups, profile and manual
		/// discount, and re-evaluates the employee discount. For type A with cards configured, it
		/// uses the given membership or looks one up by tax id.
		/// </summary>
		internal void SetCustomer(Customer2 newCustomer, FenviNia.MembershipInfo resposable)
		{
			if (this.customer != newCustomer)
			{
				this.SetCustomer(newCustomer);
				this.aliasGroups.Clear();
				this.customer.Profile = null;
				this.UpdateEmployeeDiscount();
				this.manualDiscount = 0m;
				if (this.codeType == "A" && FenviNia.MembershipApi.IsCardConfigured())
				{
					if (resposable != null)
					{
						this.customer.Profile = resposable;
						return;
					}
					this.customer.Profile = FenviNia.MembershipApi.GetMembership("", this.customer.TaxId);
				}
			}
		}

		internal void SetCustomer(Customer2 newCustomer)
		{
			if (this.customer != newCustomer)
			{
				// Clearing documentNumber makes the next BuildTransaction generate a fresh number
				// for the new customer.
				this.documentNumber = "";
				this.customer = newCustomer;
				this.customer.RefreshAccount();
				this.isPrepaid = false;
				if (this.customer.DiscountRate > 0m)
				{
					FenviNia.AppHelpers.ShowOrDeferMessage("Cliente tiene un descuento de " + Math.Round(this.customer.DiscountRate, 2) + " % ", false);
				}
			}
		}

		/// <summary>
		/// The employee discount applies only when a positive specified discount is configured,
		/// employee item codes exist, the customer is not the environment default, and no discount
		/// is recorded for that customer today.
		/// </summary>
		internal void UpdateEmployeeDiscount()
		{
			List<string> list = new Braviro.SpecialObject().GetItemCodes("Desc-Empleado");
			if (this.GetSpecifiedDiscount() <= 0m || list.Count == 0 || this.customer == this.environment.Customer)
			{
				this.hasEmployeeDesc = false;
				return;
			}
			this.hasEmployeeDesc = !Norletia.DiscountRecords.HasDiscountToday(this.customer.Code);
		}

		internal void Recalculate()
		{
			// Tip-item path: ResetTotals zeroes the tip line's price and recomputes totals, and
			// the tip is then priced from those totals. On the first pass taxCalculator is null,
			// so ResetTotals returns false and the branch is skipped.
			if (Norletia.ConfigForm.GetTipItemCode() != "" && this.printerLink != null && !this.isCancelled && this.ResetTotals())
			{
				this.printerLink.BasePrice = this.ComputeTipAmount();
				this.printerLink.IsPromo = false;
			}
			// tipAmount is reused here as a rate. It is 9 for Untaxed and 7 for Reduced when
			// tableMode is Visible, and 0 otherwise. A non-zero rate replaces 12 on every line's
			// discount. A zero rate puts 9 and 7 back to 12.
			if (Norletia.Country.Current() == Norletia.Country.Venezuela && this.needsTaxRecalc)
			{
				this.tipAmount = 0m;
				if (this.tableMode == Visibility.Visible)
				{
					if (this.GetTaxTier() == OrderDocument.TaxTier.Untaxed)
					{
						this.tipAmount = 9m;
					}
					if (this.GetTaxTier() == OrderDocument.TaxTier.Reduced)
					{
						this.tipAmount = 7m;
					}
				}
				foreach (InvoiceLine line in this.items)
				{
					if (this.tipAmount != 0m)
					{
						line.Discount.ReplaceRate(12m, this.tipAmount);
					}
					if (this.tipAmount == 0m)
					{
						line.Discount.ReplaceRate(9m, 12m);
						line.Discount.ReplaceRate(7m, 12m);
					}
				}
				this.needsTaxRecalc = false;
			}
			// A new rounder is created on every pass, so no slot data carries over from the
			// previous call.
			this.taxCalculator = new Cynero.AmountRounder();
			this.items.ComputeTotals(this);
			// paidAmount starts as the discounted share of the subtotal. Example: subtotal 200 and
			// factor 0.9 give 20. The manual discount is added only when the customer has a
			// membership, there are lines, and the type is not B.
			this.paidAmount = Math.Round(this.subtotal * (1m - this.GetDiscountFactor()), 2);
			if (this.customer.Profile != null && this.items.Count != 0 && !string.Equals(this.codeType, "B"))
			{
				this.AddPaidAmount(this.manualDiscount);
			}
			this.taxCalculator.RebalanceSlots(this.paidAmount, this.subtotal - this.paidAmount);
			// A prepaid document keeps its fixed amount. Otherwise the rounder's row totals after
			// rebalancing become paidAmount.
			if (this.isPrepaid)
			{
				this.paidAmount = this.prepaidAmount;
			}
			else
			{
				this.paidAmount = this.taxCalculator.SumRowTotals();
			}
			this.gratuityAmount = this.taxCalculator.SumSlotsRounded();
			this.taxBase = Math.Round(this.subtotal * this.GetDiscountFactor(), 2);
			// grossAmount and baseAmount are scaled in place by the factor, so each pass
			// multiplies whatever value the fields hold at that point.
			this.grossAmount = Math.Round(this.grossAmount * this.GetDiscountFactor(), 2);
			this.baseAmount = Math.Round(this.baseAmount * this.GetDiscountFactor(), 2);
			if (this.tipEnabled)
			{
				this.tipCredit = this.ComputeTipAmount();
			}
			// Example: subtotal 100, tip credit 10, paid 20 and gratuity 5 give totalDue 95 and
			// balanceDue 85. Only totalDue includes the tip credit.
			this.totalDue = this.subtotal + this.tipCredit - this.paidAmount + this.gratuityAmount;
			this.balanceDue = this.subtotal - this.paidAmount + this.gratuityAmount;
			this.RecomputeDiscountPools();
			// The tip credit is taken from pool 4 when it is positive, otherwise from pool 1. Any
			// shortfall below zero in pool 1 comes out of specialTaxRemain, then pool 3, and pool
			// 3 is floored at 0. Example: pool 1 = 5, remain 10 and tip 8 leave pool 1 = 0, remain
			// 7 and used 3.
			if (this.tipCredit > 0m)
			{
				if (this.discountPool4 > 0m)
				{
					this.discountPool4 -= this.tipCredit;
				}
				else
				{
					this.discountPool1 -= this.tipCredit;
					if (this.discountPool1 < 0m)
					{
						this.specialTaxRemain += this.discountPool1;
						decimal num = -this.discountPool1;
						if (num > this.specialTaxRemain)
						{
							num = this.specialTaxRemain;
						}
						this.specialTaxUsed = num;
						this.discountPool1 = 0m;
						if (this.specialTaxRemain < 0m)
						{
							this.discountPool3 += this.specialTaxRemain;
							this.specialTaxRemain = 0m;
							if (this.discountPool3 < 0m)
							{
								this.discountPool3 = 0m;
							}
						}
					}
				}
			}
			// Example: specialTaxBase 120 and balanceDue 100 leave remainingTaxBase 20. When
			// balanceDue exceeds the base, it is floored at 0.
			this.specialTaxBase = this.specialTaxRemain + this.discountPool1 + this.discountPool3 + this.discountPool4 + this.discountPool5;
			this.remainingTaxBase = this.specialTaxBase - this.balanceDue;
			if (this.remainingTaxBase < 0m)
			{
				this.remainingTaxBase = 0m;
			}
			this.uncoveredDiscount = this.discountPool1 - this.remainingTaxBase;
			this.coveredDiscount = this.uncoveredDiscount + this.discountPool3 + this.specialTaxRemain + this.discountPool5;
			this.carryDiscount = this.discountPool4;
			// taxWarningShown limits this warning to once per document, however many times
			// Recalculate runs.
			if (!this.taxWarningShown && Norletia.Country.Current() == Norletia.Country.Venezuela && this.customer.IsActive && this.grossAmount > 100000000m)
			{
				FenviNia.AppHelpers.ShowOrDeferMessage("El descuento al impuesto no se aplicará. Cantidad supera " + 100000000m + " bolivares", true);
				this.taxWarningShown = true;
			}
		}

		internal decimal GetSpecifiedDiscount()
		{
			// Returns the setting rounded to two places. Text that does not parse, or a value of
			// zero or less, gives 0.
			string text = Norletia.ConfigForm.GetSetting("amountSpecDesc");
			decimal result = 0m;
			if (decimal.TryParse(text, out result))
			{
				result = Math.Round(result, 2);
				if (result > 0m)
				{
					return result;
				}
			}
			return 0m;
		}

		/// <summary>
		/// Returns the first line whose item code SpecialObject marks as an employee item, or null.
		/// SaveOrderState records the employee discount against it.
		/// </summary>
		internal InvoiceLine FindFirstPrintable()
		{
			Braviro.SpecialObject specialObject = new Braviro.SpecialObject();
			foreach (InvoiceLine line in this.items)
			{
				if (specialObject.IsEmployee(line.ItemCode))
				{
					return line;
				}
			}
			return null;
		}

		/// <summary>
		/// Caps paidAmount at the subtotal. Example: subtotal 50, paid 40 and an added 20 give 50.
		/// </summary>
		private void AddPaidAmount(decimal followEs)
		{
			this.paidAmount += followEs;
			if (this.subtotal < this.paidAmount)
			{
				this.paidAmount = this.subtotal;
			}
		}

		/// <summary>
		/// With no filter tags the result is empty. A line whose Reference contains several tags is
		/// added once for each matching tag.
		/// </summary>
		internal DocumentLineList GetFilteredItems()
		{
			DocumentLineList lineList = new DocumentLineList();
			foreach (InvoiceLine line in this.items)
			{
				if (Braviro.GridRenderer.FilterTags.Count != 0)
				{
					foreach (string tag in Braviro.GridRenderer.FilterTags)
					{
						if (line.Reference.IndexOf(tag) >= 0)
						{
							lineList.Add(line);
						}
					}
				}
			}
			return lineList;
		}

		/// <summary>
		/// Returns false and changes nothing when there is no tip line or no rounder yet. Otherwise
		/// it zeroes the tip price and clears isCancelled before recomputing totals.
		/// </summary>
		internal bool ResetTotals()
		{
			if (this.printerLink == null)
			{
				return false;
			}
			if (this.taxCalculator == null)
			{
				return false;
			}
			this.printerLink.BasePrice = 0m;
			this.isCancelled = false;
			this.items.ComputeTotals(this);
			return true;
		}

		internal FenviNia.PurchaseTransaction BuildReturnTransaction(bool applyProducts)
		{
			// Builds the same transaction as BuildTransaction, then negates its amounts.
			FenviNia.PurchaseTransaction transaction = this.BuildTransaction(applyProducts);
			transaction.NegateAmounts();
			return transaction;
		}

		internal FenviNia.PurchaseTransaction BuildTransaction(bool applyProducts)
		{
			List<DorriNix.Item> list = new List<DorriNix.Item>();
			foreach (InvoiceLine line in this.items)
			{
				list.Add(new DorriNix.Item(line.ItemCode, line.Description, line.Quantity, line.GetSubtotal(), line.GetNetTotal()));
			}
			string[] array = new string[this.aliasGroups.Count];
			int num = 0;
			foreach (AliasGroup group in this.aliasGroups)
			{
				array[num] = group.Alias;
				num++;
			}
			// The generated number is "TCM", the phone number and 12 random letters from A to Z.
			// It is reused until SetCustomer clears it.
			if (this.documentNumber == "")
			{
				this.documentNumber = "TCM" + this.customer.Phone + FenviNia.AppHelpers.GenerateRandomString(12, 'A', 'Z');
			}
			// The customer's Profile must be set here. The paid amount is sent only when
			// applyProducts is true, and 0 otherwise.
			return new FenviNia.PurchaseTransaction(this.documentNumber, "", this.customer.Phone, this.customer.TaxId, this.saleInfo.Value, this.subtotal, applyProducts ? this.paidAmount : 0m, list, array, this.customer.Profile.SearchPhone, this.customer.Profile.SearchRuc, this.tariffs, this.customer.Profile.AuxTextTwo);
		}

		private void LoadSerials(DbConnection cn, string specialTableName, string specialDocType, int orgIndex)
		{
			DataTable dataTable = FenviNia.AppHelpers.QueryTable(cn, FenviNia.SqlQueries.SerialsQuery(specialTableName, specialDocType));
			foreach (DataRow dataRow in dataTable.Rows)
			{
				// NroLinea counts from 1. orgIndex shifts it past the lines the proto already had.
				int index = orgIndex + ((int)dataRow["NroLinea"] - 1);
				InvoiceLine line = this.items[index];
				string serial = (string)dataRow["NroSerial"];
				string location = (string)dataRow["CodUbic"];
				// For type E a serial that cannot be added is reported and its line selected. For
				// type A it is added with its location. Rows for other types are read but not
				// applied.
				if (specialDocType == "E")
				{
					if (!this.inventoryModule.serialCache.TryAddSerial(line, serial))
					{
						FenviNia.AppHelpers.ShowOrDeferMessage("No se pudo agregar serial " + serial, true);
						line.IsSelected = true;
					}
					else
					{
						line.Messages.Add(serial);
					}
				}
				if (specialDocType == "A")
				{
					this.inventoryModule.serialCache.AddSerial(line, serial, location);
				}
			}
		}

		/// <summary>
		/// Flushes the pending serials, passing whether this is a type B document, and then empties
		/// the queue. ClearInventoryQueue below empties the queue without flushing.
		/// </summary>
		public void CloseInventory()
		{
			this.inventoryModule.serialCache.FlushSerials(null, "", this.codeType == "B");
			this.inventoryModule.serialCache.PendingSerials.Clear();
		}

		public void ClearInventoryQueue()
		{
			this.inventoryModule.serialCache.PendingSerials.Clear();
		}

		/// <summary>
		/// Counts non-padding lines per Kind value. The array has 53 slots, so Kind must stay
		/// between 0 and 52.
		/// </summary>
		internal int[] CountItemsByStatus()
		{
			int[] array = new int[53];
			foreach (InvoiceLine line in this.items)
			{
				if (line.Tag != "ST_PAD")
				{
					array[line.Kind]++;
				}
			}
			return array;
		}

		internal bool HasNewItems()
		{
			foreach (InvoiceLine line in this.items)
			{
				if (line.Tag == "ST_NEW")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reports the failure and returns null instead of throwing, so each caller checks for null
		/// before using the connection.
		/// </summary>
		private DbConnection OpenConnection()
		{
			DbConnection result;
			try
			{
				DbConnection dbConnection = FenviNia.AppHelpers.OpenConfiguredConnection();
				result = dbConnection;
			}
			catch (Exception)
			{
				FenviNia.AppHelpers.ReportConnectionError(null, "actualizar pedidos");
				result = null;
			}
			return result;
		}

		internal void SaveOrderState(bool printed)
		{
			int dishCount = 0;
			int[] seatCounts = this.CountItemsByStatus();
			bool noSeatOpen = true;
			// Types Ö and Ü save nothing.
			if (string.Equals(this.codeType, "Ö") || string.Equals(this.codeType, "Ü"))
			{
				return;
			}
			foreach (InvoiceLine line in this.items)
			{
				// Sums the quantities of items found in rulesCache, truncated to int. The second
				// Kind count doubles each entry, but only zero versus non-zero is read below.
				if (OrderDocument.rulesCache.ContainsItem(line.ItemCode))
				{
					dishCount += (int)line.Quantity;
				}
				if (line.Tag != "ST_PAD")
				{
					seatCounts[line.Kind]++;
				}
			}
			bool hasOpenTable = this.tableId != -1 && !string.Equals(this.codeType, "B");
			if (hasOpenTable)
			{
				DbConnection dbConnection = this.OpenConnection();
				if (dbConnection != null)
				{
					string seatStates = "";
					// For a whole-table sale, each seat in seatList becomes SSO if it has lines
					// and SSE otherwise. Example: three seats with lines on 1 and 3 give
					// "SSO:SSE:SSO".
					if (this.IsSingleSeatSale())
					{
						if (this.seatList != null)
						{
							for (int i = 1; i <= this.seatList.Count; i++)
							{
								if (seatCounts[i] != 0)
								{
									seatStates += "SSO";
								}
								else
								{
									seatStates += "SSE";
								}
								if (i != this.seatList.Count)
								{
									seatStates += ":";
								}
							}
						}
					}
					else
					{
						// For a single-seat document, this seat is marked SSC before joining.
						// noSeatOpen turns false if any other seat is still SSO.
						this.seatList[this.seatIndex - 1] = "SSC";
						seatStates = string.Join(":", this.seatList.ToArray());
						foreach (string seatState in this.seatList)
						{
							if (seatState == "SSO")
							{
								noSeatOpen = false;
							}
						}
					}
					string printer = "";
					if (printed)
					{
						printer = this.printerCode;
					}
					// The state is ORD_ROADING when printed. Otherwise it is ORD_CONFIRMABLE in
					// Colombian config mode with confirmation allowed, and ORD_RECYCLE in all
					// other cases. Unless the document is read-only, a whole-table sale or any
					// open seat replaces it with ORD_OPENABLE for the table's own number and
					// ORD_SLAVE for other numbers.
					foreach (int seatNumber in this.seatNumbers)
					{
						bool confirmable = Norletia.Country.Current() == Norletia.Country.Colombia && this.IsConfigMode() && this.allowConfirm;
						string state = printed ? "ORD_ROADING" : (confirmable ? "ORD_CONFIRMABLE" : "ORD_RECYCLE");
						if (!this.isReadOnly)
						{
							if (this.IsSingleSeatSale() || seatStates.IndexOf("SSO") >= 0)
							{
								state = ((this.tableId == seatNumber) ? "ORD_OPENABLE" : "ORD_SLAVE");
							}
						}
						if (this.IsSingleSeatSale())
						{
							// An unnumbered type E document takes its correlative from the prefix
							// named by GetPrinterName and marks that number as used.
							if (this.codeType == "E" && this.docLoaded == "")
							{
								this.docLoaded = FenviNia.PendingSqlCache.FetchCorrelative(this.GetPrinterName());
								FenviNia.PendingSqlCache.MarkQuerySet(this.docLoaded);
							}
							Braviro.OrderStore.SaveOrder(dbConnection, seatNumber, state, this.tableId, "", "", this.totalDue, this.items.Count, seatStates, this.isTable ? FenviNia.AppHelpers.GetSecondsSince2000() : -1, this.HasNewItems() ? FenviNia.AppHelpers.GetSecondsSince2000() : -1, this.isTable ? this.saleInfo.Key : "", this.isTable ? this.saleInfo.Value : "", this.customer.Code, this.waiterCode, false, false, "", printer, -1, -1, -1, "", this.docLoaded, false);
						}
						else
						{
							// The master record is saved as ORD_OPENABLE. While any seat is still
							// open, both the master state and the seat state become empty.
							string masterState = "ORD_OPENABLE";
							if (!noSeatOpen)
							{
								masterState = (state = "");
							}
							Braviro.OrderStore.SaveOrder(null, seatNumber, masterState, -1, "", "", -1m, -1, "", -1, -1, "", "", "", "", false, false, "", true);
							Braviro.OrderStore.SaveOrder(null, seatNumber, state, this.tableId, "", state, printed ? 0m : this.totalDue, -1, seatStates, printed ? FenviNia.AppHelpers.GetSecondsSince2000() : -1, -1, "", "", "", "", true, false, "", true);
						}
					}
					if (this.IsSingleSeatSale() || printed)
					{
						Braviro.OrderStore.ResetCorrelative(this.tableId);
					}
					dbConnection.Close();
				}
			}
			// Records the employee discount once a type A document is saved, so
			// UpdateEmployeeDiscount refuses it for the rest of the day.
			if (string.Equals(this.codeType, "A"))
			{
				InvoiceLine employeeLine = this.FindFirstPrintable();
				if (this.hasEmployeeDesc && employeeLine != null)
				{
					Norletia.DiscountRecords.SaveDiscount(this.customer.Code, employeeLine.ItemCode, "VAR_CORREL");
				}
			}
			// Documents merged in through Load are recycled by label.
			if (this.cancelLinks.Count != 0)
			{
				DbConnection dbConnection = this.OpenConnection();
				if (dbConnection != null)
				{
					foreach (TableAssignment assignment in this.cancelLinks)
					{
						Braviro.OrderStore.SaveOrder(dbConnection, -1, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1m, -1, "", -1, -1, "", "", "", "", false, false, "", "", -1, -1, -1, "", assignment.Label, !this.IsSingleSeatSale());
					}
					dbConnection.Close();
				}
			}
			if (printed && string.Equals(this.codeType, "B"))
			{
				// A printed type B writes ORD_ROADING and then ORD_RECYCLE for its table number.
				Braviro.OrderStore.SaveOrder(null, this.tableId, "ORD_ROADING", -1, "", "", -1m, -1, "", -1, -1, "", "", "", "", false, false, "", true);
				Braviro.OrderStore.SaveOrder(null, this.tableId, "ORD_RECYCLE", -1, "", "ORD_RECYCLE", -1m, -1, "", -1, -1, "", "", "", "", false, false, "", true);
			}
			// In client mode, a type A without a table is journaled under table 0.
			if (this.tableId == -1 && Norletia.ConfigForm.IsClientMode() && string.Equals(this.codeType, "A"))
			{
				DbConnection dbConnection = this.OpenConnection();
				if (dbConnection != null)
				{
					Braviro.TableJournal.RecordInvoice(dbConnection, 0, DateTime.Now, this.saleInfo.Key, this.saleInfo.Value);
					Braviro.TableJournal.AddRoundTotals(dbConnection, 0, this.saleInfo.Key, this.saleInfo.Value, "VAR_CORREL", this.balanceDue, 0, this.items.Count, dishCount, true);
					dbConnection.Close();
				}
			}
			if (hasOpenTable)
			{
				if (Norletia.ConfigForm.IsClientMode())
				{
					DbConnection dbConnection = this.OpenConnection();
					if (dbConnection != null)
					{
						// A whole-table sale journals the invoice only when isTable is set. A
						// single-seat document adds its round totals to the table instead.
						if (this.IsSingleSeatSale())
						{
							if (this.isTable)
							{
								Braviro.TableJournal.RecordInvoice(dbConnection, this.tableId, DateTime.Now, this.saleInfo.Key, this.saleInfo.Value);
							}
						}
						else
						{
							Braviro.TableJournal.AddRoundTotals(dbConnection, this.tableId, this.saleInfo.Key, this.saleInfo.Value, "VAR_CORREL", this.balanceDue, this.seatList.Count, this.items.Count, dishCount, this.allowConfirm);
						}
						dbConnection.Close();
					}
				}
			}
		}

		internal bool UsesInventory()
		{
			// Inventory is used only when configExis is non-zero and the type is not F, G, Ö or Ü.
			return Norletia.ConfigForm.GetInt("configExis") != 0 && this.codeType != "F" && this.codeType != "G" && this.codeType != "Ö" && this.codeType != "Ü";
		}

		internal bool IsCarnetReturn()
		{
			return this.usesCarnet && this.codeType == "B";
		}

		internal bool HasCancelLink(string label)
		{
			foreach (TableAssignment assignment in this.cancelLinks)
			{
				if (assignment.Label == label)
				{
					return true;
				}
			}
			return false;
		}

		internal bool HasTable()
		{
			return this.tableId != -1;
		}

		/// <summary>
		/// A table is set and no particular seat is chosen, so the document covers the whole table.
		/// </summary>
		internal bool IsSingleSeatSale()
		{
			return this.tableId != -1 && this.seatIndex == -1;
		}

		internal bool IsPrepaidType()
		{
			// Types G, E, F, Ö and Ü. IsPendingType is the same set without F.
			return this.codeType == "G" || this.codeType == "E" || this.codeType == "F" || this.codeType == "Ö" || this.codeType == "Ü";
		}

		internal bool IsPendingType()
		{
			return this.codeType == "G" || this.codeType == "E" || this.codeType == "Ö" || this.codeType == "Ü";
		}

		internal bool IsSaleType()
		{
			// Excludes G, F, E, Ö, Ü and C, so types A and B both count as sales.
			return this.codeType != "G" && this.codeType != "F" && this.codeType != "E" && this.codeType != "Ö" && this.codeType != "Ü" && this.codeType != "C";
		}

		internal bool CanPrintWithoutTable()
		{
			return !this.IsConfigMode() && !Norletia.ConfigForm.IsRemoteMode();
		}

		internal bool IsConfigMode()
		{
			// Forced client mode wins. Otherwise config mode 1 applies only to documents with a
			// table.
			if (Norletia.ConfigForm.forcedClientMode)
			{
				return true;
			}
			return Norletia.ConfigForm.GetInt("configMode") == 1 && this.tableId != -1;
		}

		internal decimal GetDiscountFactor()
		{
			// Type B ignores the customer's rate. Example: 10 percent plus a rate of 5 gives 0.85.
			// Discounts adding up to 100 or more are floored at 0.01.
			decimal factor = Math.Round((100m - (this.discountPercent + ((this.codeType == "B") ? 0m : this.customer.DiscountRate))) / 100m, 10);
			if (factor < 0.01m)
			{
				factor = 0.01m;
			}
			return factor;
		}

		internal void RecomputeDiscountPools()
		{
			// Rebuilds all pools from the tariffs. When the running total already equals totalDue
			// before a tariff, that tariff is removed and the pass restarts. Example: totalDue 50
			// with tariffs 30, 20 and 10 drops the 10. With totalDue 0 the first tariff is dropped
			// on each pass.
			bool restart = true;
			while (restart)
			{
				restart = false;
				this.specialTaxUsed = (this.specialTaxRemain = (this.discountPool5 = (this.discountPool1 = (this.discountPool3 = (this.discountPool4 = 0m)))));
				decimal total = 0m;
				foreach (Tariff tariff in this.tariffs)
				{
					if (total == this.totalDue)
					{
						this.tariffs.Remove(tariff);
						restart = true;
						break;
					}
					total += tariff.Amount;
					if (tariff.Style == TableStyle.Standard)
					{
						this.discountPool1 += tariff.Amount;
					}
					if (tariff.Style == TableStyle.Compact)
					{
						this.specialTaxRemain += tariff.Amount;
					}
					if (tariff.Style == TableStyle.Wide)
					{
						this.discountPool3 += tariff.Amount;
					}
					if (tariff.Style == TableStyle.Bordered)
					{
						this.discountPool4 += tariff.Amount;
					}
					if (tariff.Style == TableStyle.Plain)
					{
						this.discountPool5 += tariff.Amount;
					}
				}
			}
		}

		internal string GetPrinterName()
		{
			// A non-empty prefixSuffix overrides the type mapping. A type code not listed gives an
			// empty name.
			if (this.prefixSuffix != "")
			{
				return "Prx" + this.prefixSuffix;
			}
			string name = "";
			if (this.codeType == "E")
			{
				name = "PrxPedido";
			}
			if (this.codeType == "G")
			{
				name = "PrxFactEs";
			}
			if (this.codeType == "F")
			{
				name = "PrxProf";
			}
			if (this.codeType == "C")
			{
				name = "PrxNotaEn";
			}
			if (this.codeType == "A")
			{
				name = "PrxFact";
			}
			if (this.codeType == "Ö" || this.codeType == "Ü")
			{
				name = "PrxVisor";
			}
			if (this.codeType == "B")
			{
				name = "PrxNotaCr";
			}
			return name;
		}

		/// <summary>
		/// Counts seats still marked SSO. A null seatList counts as 0.
		/// </summary>
		internal int CountSpecialSeats()
		{
			int count = 0;
			if (this.seatList == null)
			{
				return 0;
			}
			foreach (string seatState in this.seatList)
			{
				if (seatState == "SSO")
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Taken from the environment's Config. Its serialCache holds the serials LoadSerials adds
		/// and CloseInventory flushes.
		/// </summary>
		internal DocumentManager inventoryModule;

		internal Evsalio.ConnectionState2 sessionContext;

		internal bool allowConfirm = true;

		/// <summary>
		/// Null until the first Recalculate. ComputeTipAmount and ResetTotals depend on it.
		/// </summary>
		internal Cynero.AmountRounder taxCalculator;

		internal List<AliasGroup> aliasGroups = new List<AliasGroup>();

		internal List<SerialItem> serialItems = new List<SerialItem>();

		internal string customerCode = "";

		internal PaymentBook paymentBook;

		internal string printerCode = "";

		/// <summary>
		/// The line that carries the tip when a tip item code is configured. Recalculate and
		/// ResetTotals set its price.
		/// </summary>
		internal InvoiceLine printerLink;

		/// <summary>
		/// Load clears it whenever it receives this document as proto.
		/// </summary>
		internal bool hasPendingPrint;

		internal int serialCounter;

		internal int lineCounter;

		internal bool isReadOnly;

		internal bool usesCarnet;

		internal string phoneNumber = "";

		/// <summary>
		/// Width passed to ResizeText when normalizing document numbers for lookup.
		/// </summary>
		internal static int searchMask;

		internal bool isTable;

		internal InvoiceData environment;

		internal EnvironmentEntry saleConfig;

		internal Visibility tableMode;

		internal bool isFixed;

		/// <summary>
		/// Recalculate uses it as the tax rate to swap onto lines, not as a money amount.
		/// </summary>
		internal decimal tipAmount;

		internal string prefixSuffix = "";

		internal bool isSaved;

		internal DataRow headerRow;

		internal DataTable detailTable;

		internal DocumentLineList items = new DocumentLineList();

		internal DocumentLineList removedItems = new DocumentLineList();

		internal bool isNewDoc = true;

		internal bool isLocked;

		internal bool isPrinted;

		internal bool isCredit;

		internal bool isPrepaid;

		internal bool tipEnabled;

		internal bool isCancelled;

		internal string docLoaded;

		internal List<TableAssignment> cancelLinks = new List<TableAssignment>();

		/// <summary>
		/// SaveOrderState writes one order record for each number in this list.
		/// </summary>
		internal List<int> seatNumbers;

		internal List<Tariff> tariffs = new List<Tariff>();

		/// <summary>
		/// -1 means the document covers the whole table instead of a single seat.
		/// </summary>
		internal int seatIndex;

		internal string specialTableName;

		internal string comment = "";

		/// <summary>
		/// -1 means no table. HasTable, IsSingleSeatSale and IsConfigMode all test this value.
		/// </summary>
		internal int tableId = -1;

		internal string waiterCode = "";

		internal Customer2 customer;

		internal EnvironmentEntry saleInfo;

		internal string codeType;

		internal bool isDiscounted;

		internal bool isRounded;

		internal decimal grossAmount;

		internal decimal baseAmount;

		internal decimal netAmount;

		internal decimal taxAmount;

		internal decimal serviceAmount;

		internal decimal chargeAmount;

		internal decimal payableAmount;

		internal decimal paidAmount;

		internal decimal prepaidAmount;

		internal decimal discountPercent;

		internal decimal subtotal;

		internal decimal taxBase;

		internal decimal balanceDue;

		internal decimal totalDue;

		internal decimal gratuityAmount;

		internal decimal specialTaxBase;

		internal decimal remainingTaxBase;

		internal decimal specialTaxRemain;

		internal decimal specialTaxUsed;

		internal decimal discountPool1;

		internal decimal discountPool2;

		internal decimal discountPool3;

		internal decimal discountPool4;

		internal decimal discountPool5;

		internal decimal creditPool;

		internal decimal tipCredit;

		internal decimal uncoveredDiscount;

		internal decimal coveredDiscount;

		internal decimal carryDiscount;

		internal decimal extraAmount;

		private bool taxWarningShown;

		/// <summary>
		/// Set by callers. Recalculate swaps line rates only while it is true and then clears it.
		/// </summary>
		internal bool needsTaxRecalc;

		internal string referenceCode = "";

		internal decimal manualDiscount;

		internal bool hasEmployeeDesc;

		internal string documentNumber = "";

		/// <summary>
		/// One seat-state string per seat. Load pads it with SSO, and SaveOrderState marks seats
		/// SSC or rebuilds it from line counts.
		/// </summary>
		internal List<string> seatList;

		internal DataRow referenceRow;

		internal string refDocument = "";

		internal bool isPartial;

		/// <summary>
		/// Static lookup of dish items. SaveOrderState counts the quantities of items it contains.
		/// </summary>
		internal static Braviro.DishConfig rulesCache = null;

		/// <summary>
		/// Returned by GetTaxTier. Recalculate only acts on Untaxed and Reduced.
		/// </summary>
		internal enum TaxTier
		{
			Untaxed,
			Reduced,
			Standard,
			Exempt,
			Premium
		}
	}
}
