/*
 * Records which client received a discount on which product and document in the
 * SADESCUENTOS_BRAVIRO table, and answers whether a client already has a discount dated today. The
 * schema is built from static column fields, the create statement from that schema, and inserts go
 * through a statement builder on the same table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

using FenviNia;

namespace Norletia
{
	//====================================================================================
	// SADESCUENTOS_BRAVIRO
	//====================================================================================

	internal class DiscountRegistry
	{
		//------------------------------------------------------------------------------------------------------------
		internal static TableBuilder	DiscountSchema			= new TableBuilder();
		/// <summary>
		/// Static initializers run in textual order, so each column is created after DiscountSchema
		/// and is passed that schema. The create statement below must stay after all the columns,
		/// or it would be built without them.
		/// </summary>
		internal static StringColumn	ClientCodeColumn		= new StringColumn(DiscountSchema, "CodClie", 16);
		internal static StringColumn	ProductCodeColumn		= new StringColumn(DiscountSchema, "CodProd", 16);
		internal static StringColumn	DiscountNumberColumn	= new StringColumn(DiscountSchema, "NumeroD", 24);
		internal static DateColumn		SaleDateColumn			= new DateColumn(DiscountSchema, "Fecha");

		//------------------------------------------------------------------------------------------------------------
		internal const string		DiscountTable			= "SADESCUENTOS_BRAVIRO";
		internal static string		DiscountTableSql		= DiscountSchema.BuildCreateTable(DiscountTable);
	    //--------------------------------------------------------------------------

	    internal static void EnsureTable(DbConnection connection)
	    {
	        // Runs the create statement built from the schema on the caller's connection.
	        AppHelpers.TryExecute(connection, DiscountTableSql);
	    }

	    //--------------------------------------------------------------------------

	    internal static SqlStatementBuilder GetQuery()
	    {
	        return SqlStatementBuilder.Create(DiscountTable);
	    }


	    //--------------------------------------------------------------------------

	    internal static bool HasDiscountToday(string clientCode)
	    {
	        // When no connection is available, returns true as if a discount already existed.
	        DbConnection    connection = AppHelpers.GetSqlConnection();
	        if (connection == null)
	        {
                AppHelpers.ShowOrDeferMessage("", true);
                return true;
	        }
	        // Only the date part of Fecha is compared, against today's local date in yyyy-MM-dd
	        // form, so a discount at 23:59 yesterday does not count.
	        DataRow          row = AppHelpers.GetFirstRow(connection, "SELECT * FROM " + DiscountTable + " WHERE CodClie = " + AppHelpers.QuoteSql(clientCode) + " AND CONVERT(date, Fecha) = " + AppHelpers.QuoteSql(DateTime.Now.ToString("yyyy-MM-dd")));
			connection.Close();
	        return  !(row == null);
	    }
        //--------------------------------------------------------------------------
		internal static void RecordDiscount(string clientCode, string productCode, string discountNumber)
		{
			// Fecha takes the current local time, the same clock that HasDiscountToday compares
			// with.
			GetQuery().SetText(ClientCodeColumn, clientCode)
                .SetText(ProductCodeColumn, productCode)
				.SetDate(SaleDateColumn, DateTime.Now)
                .SetText(DiscountNumberColumn, discountNumber)
                .Execute(null, Priority.Normal, true);
		}

		//--------------------------------------------------------------------------
	}
}
