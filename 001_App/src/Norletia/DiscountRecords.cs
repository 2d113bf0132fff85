/*
 * Records and checks per-customer discounts in the SADESCUENTOS_BRAVIRO table, whose columns are
 * declared as static schema fields. HasDiscountToday looks for a row with the customer code dated
 * today. SaveDiscount writes customer, product, document and the current time through
 * SqlRecordWriter.
 */
using System;
using FenviNia;
using SertThings;
using System.Data.Common;

namespace Norletia {
    internal class DiscountRecords {
        internal const string DiscountTableName = "SADESCUENTOS_BRAVIRO";

        #region DB Structure

        /// <summary>
        /// Static initializers run in textual order, so this schema and the columns built on it
        /// exist before createSql is computed from it.
        /// </summary>
        internal static Schema discountTable = new Schema ();

        internal static du codeColumn = new du (discountTable, "CodClie", 16);
        internal static du productColumn = new du (discountTable, "CodProd", 16);
        internal static du documentColumn = new du (discountTable, "NumeroD", 24);
        internal static dx dateColumn = new dx (discountTable, "Fecha");


        internal static string createSql = discountTable.btw("SADESCUENTOS_BRAVIRO");

        internal static void CreateTable ( DbConnection cnn ) {AppHelpers.TryExecuteCommand (cnn, createSql);}

        #endregion



        #region Read and write rows from contents
        internal static SqlRecordWriter GetDiscountTable()
        {
            return SqlRecordWriter.Create("SADESCUENTOS_BRAVIRO");
        }
        #endregion

        internal static bool HasDiscountToday(string cuser)
        {
            string client = cuser;

            // When no connection opens, a message is shown or deferred and true is returned, so
            // callers treat the customer as already having today's discount.
            DbConnection cnn = AppHelpers.OpenConfiguredConnection();
            if (cnn == null)
            {
                AppHelpers.ShowOrDeferMessage("", true);
                return true;
            }
            bool found;
            using (DbCommand cmd = cnn.CreateCommand())
            {
                // Only the date part of Fecha is compared with today's local date sent as
                // yyyy-MM-dd, so any row for the customer from today matches; a null code is sent
                // as DBNull, which SQL equality never matches.
                cmd.CommandText = "SELECT * FROM SADESCUENTOS_BRAVIRO WHERE CodClie = @CodClie AND CONVERT(date, Fecha) = @Fecha";
                DbParameter clientParam = cmd.CreateParameter();
                clientParam.ParameterName = "@CodClie";
                clientParam.Value = (object)client ?? DBNull.Value;
                cmd.Parameters.Add(clientParam);
                DbParameter dateParam = cmd.CreateParameter();
                dateParam.ParameterName = "@Fecha";
                dateParam.Value = DateTime.Now.ToString("yyyy-MM-dd");
                cmd.Parameters.Add(dateParam);
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // The result is true as soon as one row exists; no column is read.
                    found = reader.Read();
                }
            }
            cnn.Close();
            
            return found;
        }

        internal static void SaveDiscount(string cliente, string idproducto, string d1)
        {
            // Each call stamps the row with DateTime.Now, which HasDiscountToday then finds for
            // the rest of that day.
            GetDiscountTable().SetValue(codeColumn, cliente)
                 .SetValue(productColumn, idproducto)
                 .SetValue(dateColumn, DateTime.Now)
                 .SetValue(documentColumn, d1)
                 .Save(null, 0, true);
        }
    }
}
