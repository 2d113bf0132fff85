/*
 * Builds the database writes for the serial numbers of an order document's lines. The constructor
 * prepares two insert builders: one for sale serial rows and one for stock serial rows, whose
 * location is fixed from the "useUbic" setting. RecordSerialLines should run first. It clears the
 * document's payloads, rebuilds the sale builder and adds one row per serial of each inventoried
 * line. PersistSerials then, depending on the document's code type, adds stock rows or queues
 * deletes. Finally it enqueues each builder only when it holds values.
 */
using FenviNia;
using Norletia;

namespace Documents
{
    /// <summary>
    /// maneja la modificación de las tablas de seriales del documento
    /// </summary>
    internal class SerialWriter
    {
        /// <summary>
        /// CodSucu and NumeroD carry fixed text in the column list, while TipoFac, NroLinea,
        /// NroSerial, CodItem and CodUbic are filled per row in RecordSerialLines.
        /// </summary>
        private const string SaleSerialColumns = "CodSucu='00000',TipoFac,NumeroD='VAR_CORREL',NroLinea,NroSerial,CodItem,CodUbic";
        private InsertStatementBuilder _saleSerials;
        private InsertStatementBuilder _stockSerials;
        private OrderDocument _document;

        internal SerialWriter(OrderDocument _curDoc)
        {
            _document = _curDoc;
            _saleSerials = new InsertStatementBuilder(Result.None, "SASEPRFAC", SaleSerialColumns);
            // The location column is bound once here from the "useUbic" setting, so every stock
            // row built later gets the same location, and only CodProd and NroSerial are set per
            // row.
            _stockSerials = new InsertStatementBuilder(Result.None, "SASERI", "CodProd,NroSerial,CodUbic=" + AppHelpers.QuoteSql(MainForm.ReadConfigValue("useUbic")));
        }

        /// <summary>
        /// guarda los seriales de los items a la espera de la actualización en el ERP...
        /// </summary>
        internal void RecordSerialLines()
        {
            _document.Payloads.Clear();
            // Recreating the builder drops any rows from an earlier call, so calling this twice
            // does not duplicate sale serial rows.
            _saleSerials = new InsertStatementBuilder(Result.None, "SASEPRFAC", SaleSerialColumns);
            // Only inventoried lines are read, and each string in a line's Notes yields one
            // payload and one sale row. A line with two serials gives two rows with the same
            // NroLinea, and a line with empty Notes adds nothing.
            foreach (DocumentLine det in _document.Lines)
                if (det.IsInventoried)
                    foreach (string serial in det.Notes)
                    {
                        _document.Payloads.Add(new NumberedItem(det.ProductCode, serial, det.GroupName, det.Rank));
                        _saleSerials.Unbind();
                        _saleSerials.SetValue("TipoFac", _document.CodeType);
                        _saleSerials.SetValue("CodItem", det.ProductCode).SetValue("NroLinea", det.Rank).SetValue("CodUbic", det.GroupName).SetValue("NroSerial", serial);
                        _saleSerials.Append();
                    }
        }

        /// <summary>
        /// actualiza los seriales en base a las peticiones agrupadas previamente
        /// </summary>
        internal void PersistSerials()
        {
            foreach (DocumentLine det in _document.Lines)
            {
                foreach (string serial in det.Notes)
                {
                    // For code type "B" every serial of every line becomes a stock row, whether or
                    // not the line is inventoried.
                    if (_document.CodeType == "B")
                    {
                        _stockSerials.Unbind();
                        _stockSerials.SetValue("CodProd", det.ProductCode).SetValue("NroSerial", serial);
                        _stockSerials.Append();
                    }
                    // For code type "A", or for "C" on inventoried lines only, the serial is
                    // instead removed from stock at the configured location. Other code types
                    // queue nothing here.
                    if (_document.CodeType == "A" || (_document.CodeType == "C" && det.IsInventoried))
                        PendingQueryCache.Enqueue("DELETE FROM SASERI WHERE CodProd = " + AppHelpers.QuoteSql(det.ProductCode) + " AND NroSerial=" + AppHelpers.QuoteSql(serial) + " AND CodUbic=" + AppHelpers.QuoteSql(MainForm.ReadConfigValue("useUbic")), true);
                }
            }
            // The loop walks all assigned serials but only acts for code type "B", adding each one
            // back as available with its own product, serial and location.
            foreach (SerialRecord pet in _document.Serials.Serials.AssignedSerials)
                if (_document.CodeType == "B")
                    _document.Serials.Serials.AddAvailable(pet.ProductCode, pet.Serial, pet.Location); // este lote tiene que agregarlo igual, ya que maneja los costos del producto en el ERP
            // A builder is enqueued only when it holds values, so a document without serials sends
            // no empty inserts.
            if (_saleSerials.Values != "")
                PendingQueryCache.Enqueue(_saleSerials);
            if (_stockSerials.Values != "")
                PendingQueryCache.Enqueue(_stockSerials);
        }
    }
}
