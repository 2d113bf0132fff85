/*
 * Builds order documents for the point of sale. A document is either new, after its number is
 * checked against the database, or loaded from a stored table order. OpenOrder uses the order's
 * State to refuse, to load through LoadOrder or to fall back to a fresh CreateDocument, and then
 * ties the document to the order's group. Each method opens its own connection from AppHelpers,
 * closes it before building the document, and returns null when no connection is available or a
 * check fails.
 */
namespace Braviro
{
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Windows.Forms;
	using FenviNia;

	static class DocumentFactory
	{
		/// <summary>
		/// Returns null when there is no connection, or when IsNumberAvailable rejects the number
		/// after PadRightText pads it to DefaultKey. The connection is closed on both paths before
		/// the document is built.
		/// </summary>
		internal static Documents.OrderDocument OpenNewDocument(Documents.ReferenceData referenceData, Documents.AliasEntry alias, string number) {
			DbConnection dbConnection = FenviNia.AppHelpers.GetSqlConnection();
			if(dbConnection == null) {
				return null;
			}
			if(!OrderStore.IsNumberAvailable(dbConnection, Iris.ReportService.PadRightText(number, Documents.OrderDocument.DefaultKey))) {
				FenviNia.AppHelpers.ShowOrDeferMessage("", true);
				dbConnection.Close();
				return null;
			}
			dbConnection.Close();
			return Documents.OrderDocument.CreateDocument(null, referenceData, alias, "", "B", number, "A", "", -1, -1, null, "");
		}
		/// <summary>
		/// Returns NumeroD from the first SAFACT row with TipoFac 'E' for the document's current
		/// customer. Returns an empty string when there is no connection or no row. NOLOCK makes
		/// the read skip waiting on other transactions' locks.
		/// </summary>
		internal static string GetInvoiceNumber(Documents.OrderDocument document) {
			DbConnection dbConnection = FenviNia.AppHelpers.GetSqlConnection();
			string result = "";
			if(dbConnection != null) {
				DataRow dataRow = FenviNia.AppHelpers.GetFirstRow(dbConnection, "SELECT s.NumeroD FROM SAFACT s  WITH (NOLOCK) WHERE s.TipoFac = 'E' AND s.CodClie=" + FenviNia.AppHelpers.QuoteSql(document.CurrentCustomer.CustomerCode));
				if(dataRow != null) {
					result = dataRow["NumeroD"].ToString();
				}
				dbConnection.Close();
			}
			return result;
		}
		/// <summary>
		/// Does the same lookup as GetInvoiceNumber for a given customer and also reads MtoTotal.
		/// Returns null when there is no connection or no row. The casts expect NumeroD to be a
		/// string and MtoTotal a decimal.
		/// </summary>
		internal static LineAmount GetCustomerInvoice(Documents.Customer2 customer) {
			DbConnection dbConnection = FenviNia.AppHelpers.GetSqlConnection();
			if(dbConnection != null) {
				DataRow dataRow = FenviNia.AppHelpers.GetFirstRow(dbConnection, "SELECT s.NumeroD, s.MtoTotal FROM SAFACT s  WITH (NOLOCK) WHERE s.TipoFac = 'E' AND s.CodClie=" + FenviNia.AppHelpers.QuoteSql(customer.CustomerCode));
				dbConnection.Close();
				if(dataRow != null) {
					return new LineAmount((string)dataRow["NumeroD"], (decimal)dataRow["MtoTotal"]);
				}
			} 
			return null;
		}
		/// <summary>
		/// An order in state ORD_OPENED yields null. An ORD_OPENABLE order is loaded from the
		/// database, with no seat list in fast-food mode. Any other state, or a failed load, gets a
		/// fresh document with a seat table.
		/// </summary>
		internal static Documents.OrderDocument OpenOrder(Documents.ReferenceData referenceData, TableOrder order, Documents.AliasEntry alias, int subIndex, bool checkGroup) {
			if(order.State == "ORD_OPENED") {
				return null;
			}
			int num = order.OrderId;
			Documents.OrderDocument result = null;
			if(order.State == "ORD_OPENABLE") {
				result = DocumentFactory.LoadOrder(null, referenceData, alias, num, subIndex, Norletia.MainForm.IsFastFoodMode() ? null : order.SeatStates);
				if(result != null)  {
					// A loaded order takes its default series from the waiter code stored on the
					// order, not from the alias passed in.
					result.DefaultSeries = new Documents.AliasEntry(referenceData, order.WaiterCode);
				}
			} 
			if(result == null) {
				result = DocumentFactory.CreateDocument(referenceData, alias, num, null);
				result.HasSeatTable = true;
			}
			// An order without a group gets a new one holding only its own id, so SeatIndexes is
			// never null below.
			if(order.Group == null) {
				order.Group = new OrderGroup();
				order.Group.OrderIds.Add(num);
			}
			result.Station = order.ClientType;
			// Assigns the group's list itself, so later changes to the group's OrderIds show
			// through the document.
			result.SeatIndexes = order.Group.OrderIds;
			// With checkGroup set, a failed ReleaseGroup throws away the document already built
			// and returns null.
			if(checkGroup && !TableOrder.ReleaseGroup(order)) {
				return null;
			}
			return result;
		}
		/// <summary>
		/// Turns a stored order row into a document. Because &amp;&amp; binds before ||, numbers
		/// below 1 are rejected, and numbers above GetMaxOrders are rejected only while below
		/// 10000. With a maximum of 50, 51 to 9999 fail and 10000 passes.
		/// </summary>
		internal static Documents.OrderDocument LoadOrder(Documents.OrderDocument baseDocument, Documents.ReferenceData referenceData, Documents.AliasEntry alias, int orderNumber, int subIndex, List<string> seats) {
			string text = "";
			bool flag = orderNumber == -1;
			if(orderNumber > Norletia.MainForm.GetMaxOrders() && orderNumber < 10000 || orderNumber < 1) {
				FenviNia.AppHelpers.ShowOrDeferMessage("", true);
				return null;
			}
			DbConnection dbConnection = FenviNia.AppHelpers.GetSqlConnection();
			if(dbConnection == null) {
				return null;
			}
			DataRow dataRow = OrderStore.GetOrder(dbConnection, orderNumber);
			if(dataRow == null) {
				FenviNia.AppHelpers.ShowOrDeferMessage("", true);
				dbConnection.Close();
				return null;
			}
			if(flag) {
				OrderStore.UpdateOrderState(dbConnection, orderNumber, "ORD_RECYCLE");
			}
			dbConnection.Close();
			string text2 = dataRow["NumeroD"].ToString();
			// A row with an empty NumeroD gives no document.
			if(text2 == "") {
				return null;
			}
			string text3 = dataRow["Nombre"].ToString();
			if(text3 != "") {
				text = text3;
			}
			// The marker NEW passes through as it is; any other number is padded to DefaultKey.
			if(text2 != "NEW") {
				text2 = Iris.ReportService.PadRightText(text2, Documents.OrderDocument.DefaultKey);
			}
			string str_ = dataRow["CodeCliente"].ToString();
			// A subIndex of -1 selects kind "E" and any other sub-index selects "A". The row's
			// CodeCliente goes along as the customer code.
			Documents.OrderDocument document = Documents.OrderDocument.CreateDocument(baseDocument, referenceData, alias, text2, subIndex == -1 ? "E" : "A", text2, "E", text, orderNumber, subIndex, seats, str_);
			if(text != "") {
				string text4 = Evsalio.PrefixUtil.GetPrefix(dataRow["Mapa"].ToString());
				// Orders whose Mapa carries the DLV:: prefix get the special table name DOMICILIO.
				if(text4 == "DLV::") {
					// When the order uses the configured useClie customer, the customer is copied
					// before renaming, so the shared customer object stays unchanged. The new name
					// is the second dash-separated piece of Nombre, so "A-B" gives "B".
					if(Norletia.MainForm.ReadConfigValue("useClie") == dataRow["CodeCliente"].ToString()) {
						document.CurrentCustomer = document.CurrentCustomer.CreateCopy();
						document.CurrentCustomer.Name = FenviNia.AppHelpers.SplitNonEmpty(text, "-")[1];
						document.Remarks = text;
					}
					document.SpecialTableName = "DOMICILIO";
				}
			}
			return document;
		}
		/// <summary>
		/// Builds an empty document for the reference data's current customer. Order number -1
		/// selects kind "A" and any other number selects "E".
		/// </summary>
		internal static Documents.OrderDocument CreateDocument(Documents.ReferenceData referenceData, Documents.AliasEntry alias, int orderNumber, List<string> seats) {
			return new Documents.OrderDocument(referenceData, alias, referenceData.CurrentCustomer, "", (orderNumber == -1) ? "A" : "E", "", orderNumber, -1, seats, "", null);
		}
	} 

}
