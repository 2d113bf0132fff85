/*
 * Reads the number and customer code of documents that can be opened, from invoice rows or from
 * order rows.
 */
using FenviNia;
using System.Data;
using System.Data.Common;

namespace Braviro
{
    internal static class OrderQueries
    {
        internal const int MaxRecordCount = 128;

        /// <summary>
        /// fromInvoices picks SAFACT rows of type E, newest first; otherwise SAORDENES_BRAVIRO rows
        /// in state ORD_OPENABLE.
        /// </summary>
        internal static DataTable LoadDocumentList(DbConnection connection, string filter, bool fromInvoices)
        {
            if (fromInvoices)
            {
                return AppHelpers.GetDataTable(connection, "SELECT s.NumeroD as Numero, s.CodClie FROM SAFACT s WITH (NOLOCK) WHERE s.TipoFac = 'E' ORDER BY s.FechaE DESC");
            }
            return AppHelpers.GetDataTable(connection, "SELECT ('' + s.Pedido) as Numero, s.CodeCliente as CodClie FROM SAORDENES_BRAVIRO s WITH (NOLOCK) WHERE s.Estado = " + AppHelpers.QuoteSql("ORD_OPENABLE"));
        }
    }
}
