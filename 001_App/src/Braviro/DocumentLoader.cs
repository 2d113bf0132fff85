/*
 * Creates and loads order documents for table service. Every method that queries the database
 * opens its own configured connection and closes it before returning. CreateDocument and
 * LoadSavedDocument return null when their order store check fails, calling ShowOrDeferMessage
 * first. LoadOrderDocument uses the table order's state to choose between a saved document and a
 * new empty one, then attaches the seat group. The two customer invoice lookups read the first
 * SAFACT row of type E for a customer code.
 */
using Evsalio;
using App.Invoicing;
using Iris;
using FenviNia;
using Norletia;
using System.Collections.Generic;
namespace Braviro
{
    internal static class DocumentLoader
    {
        internal static OrderDocument CreateDocument(InvoiceData cabProc, EnvironmentEntry cabInter, string nroDocRdinal)
        {
            System.Data.Common.DbConnection dbConnection = AppHelpers.OpenConfiguredConnection();
            // A missing connection gives null without a message, unlike the busy-number case
            // below.
            if (dbConnection == null)
            {
                return null;
            }
            // The number gets the same searchMask resizing that LoadSavedDocument applies to
            // stored numbers other than NEW.
            if (!OrderStore.IsRoadingFree(dbConnection, NativeConfig.ResizeText(nroDocRdinal, OrderDocument.searchMask)))
            {
                AppHelpers.ShowOrDeferMessage("", true);
                dbConnection.Close();
                return null;
            }
            dbConnection.Close();
            return OrderDocument.bkx(null, cabProc, cabInter, "", "B", nroDocRdinal, "A", "", -1, -1, null, "");
        }
        internal static string GetCustomerInvoiceNumber(OrderDocument currentDoc)
        {
            System.Data.Common.DbConnection dbConnection = AppHelpers.OpenConfiguredConnection();
            string tmpNumeroFactura = "";
            if (dbConnection != null)
            {
                System.Data.DataRow dataRow;
                // If the customer has several type E rows, only the first row returned is used;
                // without a row or a connection the result stays an empty string.
                dataRow = AppHelpers.GetFirstRow(dbConnection, "SELECT s.NumeroD FROM SAFACT s  WITH (NOLOCK) WHERE s.TipoFac = 'E' AND s.CodClie=" + AppHelpers.SqlQuote(currentDoc.customer.Code));
                if (dataRow != null)
                {
                    tmpNumeroFactura = dataRow["NumeroD"].ToString();
                }
                dbConnection.Close();
            }
            return tmpNumeroFactura;
        }
        internal static NamedAmount GetCustomerInvoice(Customer2 cliente)
        {
            System.Data.Common.DbConnection dbConnection = AppHelpers.OpenConfiguredConnection();
            if (dbConnection != null)
            {
                System.Data.DataRow dataRow;
                dataRow = AppHelpers.GetFirstRow(dbConnection, "SELECT s.NumeroD, s.MtoTotal FROM SAFACT s  WITH (NOLOCK) WHERE s.TipoFac = 'E' AND s.CodClie=" + AppHelpers.SqlQuote(cliente.Code));
                dbConnection.Close();
                if (dataRow != null)
                {
                    // Both columns are cast directly, so NumeroD must come back as a string and
                    // MtoTotal as a decimal.
                    return new NamedAmount((string)dataRow["NumeroD"], (decimal)dataRow["MtoTotal"]);
                }
            }
            return null;
        }
        internal static OrderDocument LoadOrderDocument(InvoiceData cabProc, TableOrder Cobranza, EnvironmentEntry cabInter, int idRonda, bool abrirAsientos)
        {
            // A table already in the opened state gets no document.
            if (Cobranza.State == "ORD_OPENED")
            {
                return null;
            }
            int TableID = Cobranza.Number;
            OrderDocument result = null;
            // Only ORD_OPENABLE tables try the saved document. Any other state, or a failed load,
            // falls through to a new empty document flagged as a table.
            if (Cobranza.State == "ORD_OPENABLE")
            {
                // In remote mode no seat states are passed as billed items.
                result = LoadSavedDocument(null, cabProc, cabInter, TableID, idRonda, ConfigForm.IsRemoteMode() ? null : Cobranza.SeatStates);
                if (result != null)
                {
                    result.saleConfig = new EnvironmentEntry(cabProc, Cobranza.WaiterCode);
                }
            }
            if (result == null)
            {
                result = CreateEmptyDocument(cabProc, cabInter, TableID, null);
                result.isTable = true;
            }
            // A table without a group gets a group holding only its own number, so it is handled
            // as a group of one.
            if (Cobranza.Group == null)
            {
                Cobranza.Group = new OrderGroup();
                Cobranza.Group.SeatIds.Add(TableID);
            }
            result.waiterCode = Cobranza.SeatInfo;
            result.seatNumbers = Cobranza.Group.SeatIds;
            // When abrirAsientos is set and TableOrder.OpenSeats fails, the document is dropped
            // and null is returned, even though its fields were already set above.
            return abrirAsientos && !TableOrder.OpenSeats(Cobranza) ? null : result;
        }
        internal static OrderDocument LoadSavedDocument(OrderDocument curDoc, InvoiceData cabProc, EnvironmentEntry cabInter, int _idPosicion, int _idRonda, System.Collections.Generic.List<string> pBilledItems)
        {
            string valor = "";
            bool valor2 = -1 == _idPosicion;
            // Accepted positions are 1 to GetMaxTables() and anything from 10000 up. For example,
            // with 40 tables, positions 41 to 9999 and any position below 1 are rejected.
            if ((_idPosicion > ConfigForm.GetMaxTables() && _idPosicion < 10000) || _idPosicion < 1)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return null;
            }

            System.Data.Common.DbConnection dbConnection;
            dbConnection = AppHelpers.OpenConfiguredConnection();
            if (dbConnection == null)
            {
                return null;
            }

            System.Data.DataRow dataRow;
            dataRow = OrderStore.GetOrder(dbConnection, _idPosicion);
            if (dataRow == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                dbConnection.Close();
                return null;
            }

            if (valor2)
            {
                OrderStore.SetState(dbConnection, _idPosicion, "ORD_RECYCLE");
            }
            dbConnection.Close();

            // An order row with an empty NumeroD gives null without any message.
            string nroDoc = dataRow["NumeroD"].ToString();
            if (nroDoc == "")
            {
                return null;
            }
            string valor3 = dataRow["Nombre"].ToString();
            if (valor3 != "")
            {
                valor = valor3;
            }

            // The literal NEW is kept as it is; any other number is resized with searchMask.
            if ("NEW" != nroDoc)
            {
                nroDoc = NativeConfig.ResizeText(nroDoc, OrderDocument.searchMask);
            }
            string valor4 = dataRow["CodeCliente"].ToString();

            // A round of -1 selects type code E, any other round A.
            OrderDocument result = OrderDocument.bkx(curDoc, cabProc, cabInter, nroDoc, (-1 == _idRonda ? "E" : "A"), nroDoc, "E", valor, _idPosicion, _idRonda, pBilledItems, valor4);
            // Delivery handling applies only when the order row has a name and its Mapa prefix is
            // DLV::.
            if (valor != "" && CodePrefixes.GetPrefix(dataRow["Mapa"].ToString()) == "DLV::")
            {
                // For the configured useClie customer, the customer is replaced by its Clone()
                // before renaming. The new name is the second dash-separated part of the order
                // name, so a name "A-B" gives "B"; a name without a second part leaves the name
                // unchanged.
                if (ConfigForm.sd("useClie") == dataRow["CodeCliente"].ToString())
                {
                    result.customer = result.customer.Clone();
                    string[] array = AppHelpers.SplitRemovingEmpty(valor, "-");
                    if (array.Length > 1)
                    {
                        result.customer.Name = array[1];
                    }
                }
                // specialTableName is set for every delivery order, whether or not the customer
                // was renamed.
                result.specialTableName = "DOMICILIO";
            }
            return result;
        }
        internal static OrderDocument CreateEmptyDocument(InvoiceData cabProc, EnvironmentEntry cabInter, int _idPosicion, System.Collections.Generic.List<string> pBilledItems)
        {
            // Position -1 gives type code A and any other position E; the round is always -1 and
            // the customer comes from cabProc.
            return new OrderDocument(cabProc, cabInter, cabProc.Customer, "", (_idPosicion == -1 ? "A" : "E"), "", _idPosicion, -1, pBilledItems, "", null);
        }
    }
}
