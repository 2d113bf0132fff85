/*
 * Builds multi-row INSERT ... VALUES statements and replaces date tokens in SQL text.
 * InitializeQuery writes the INSERT head into sqlText and keeps a row template with **PARAM**
 * markers around each column name or fixed value. Per row, BindRow copies the template into
 * whereClause, SetText and SetNumber swap names for values, and AppendClause adds the tuple to
 * sqlText, in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace FenviNia {
	// Classe utilizada para montar e interpretar comandos SQL
	internal class QueryBuilder
	{
		internal const string DateFormat = "yyyy-MM-dd";
		internal const string TimeFormat = "HH:mm:ss";
		internal string sqlText;		// Instrução INSERT montada
		internal bool isError;
		internal DataRow currentRow;			// Atribui o insert a uma linha do banco de dados
		internal SourceKind kind;
		internal string paramTemplate;
		internal bool hasClauses;
		/// <summary>
		/// Static, so the four-argument constructor changes the GETFUTUREDATE offset for every
		/// later ReplaceDateTokens call in any instance.
		/// </summary>
		internal static int dayOffset;
		private List<SqlValue> mInstaVars = new List<SqlValue>();
		internal string whereClause = "";

		internal QueryBuilder()
		{
			
		}
		
		internal QueryBuilder(string initStr, bool err)
		{
			sqlText = ReplaceDateTokens(initStr, true);
			isError = err;
		}
		
		internal QueryBuilder(SourceKind type, string table, string instaList, int cantidad_dias)
		{
			dayOffset = cantidad_dias;
			InitializeQuery(type, table, instaList);
		}
		
		internal QueryBuilder(SourceKind type, string table, string instaList)
		{
			InitializeQuery(type, table, instaList);
		}
		
		internal void InitializeQuery(SourceKind type, string table, string instaList)
		{
			string[] params_arr;
			string[] aux;
			string param, valAux;
			string itemsIn;
			isError = true;
			kind = type;
			if (type==SourceKind.VALUES)
			{
				instaList = ReplaceDateTokens(instaList, true);
				params_arr = instaList.Split(',');
				itemsIn="(";
				paramTemplate="(";
				foreach(string item in params_arr)
				{
					aux=item.Split('=');
					param=aux[0];
					// "A=5" fixes A to 5 and records it for BindRow; a bare "B" leaves the name as
					// a placeholder. "A=5,B" gives "INSERT INTO T (A,B) VALUES " and template
					// "(**PARAM**5**PARAM**B**PARAM**)".
					if (aux.Length==2) 
					{
						valAux=aux[1];
						mInstaVars.Add(new SqlValue(param, valAux));
					}
					else
					{
						valAux=param;
					}
					itemsIn=itemsIn+"**PARAM**"+param;
					paramTemplate=paramTemplate+"**PARAM**"+valAux;
				}
				paramTemplate+="**PARAM**)";
				itemsIn+="**PARAM**)";
				string[] fila = new string[]{"INSERT INTO ", table," ", FormatParams(itemsIn), " VALUES "};
				sqlText= string.Concat(fila);
			}
		}
		
		internal static string ReplaceDateTokens(string insta, bool forSQL)
		{
			string day, year, length;
			System.DateTime thisDay;
			thisDay = DateTime.Now;
			// year holds a four-digit year plus two-digit month, and length adds the two-digit
			// day; month 3 pads to "03".
			year = thisDay.Year+DateTime.Now.Month.ToString().PadLeft(2, '0');
			length = year+DateTime.Now.Day.ToString().PadLeft(2, '0');
			DateTime today = DateTime.Now;
			day = today.ToString(DateFormat)+"T00:00:00";
			string time ="1899-12-30T" +DateTime.Now.ToString(TimeFormat);
			DateTime now = DateTime.Now;
			DateTime future = now.AddDays(dayOffset);
			string tomorrowStr = future.ToString("yyyy-MM-ddTHH:mm:ss");
			string nowStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
			if (forSQL) {
				day = AppHelpers.SqlQuote(day);
				time = AppHelpers.SqlQuote(time);
				nowStr = AppHelpers.SqlQuote(nowStr);
				tomorrowStr = AppHelpers.SqlQuote(tomorrowStr);
				length = AppHelpers.SqlQuote(length);
				year = AppHelpers.SqlQuote(year);
			}
			insta = insta.Replace("GETDAY()", day);
			insta = insta.Replace("GETTIME()", time);
			insta = insta.Replace("GETFUTUREDATE()", tomorrowStr);
			insta = insta.Replace("GETDATE()", nowStr);
			// YEARMONTHDAY goes first because YEARMONTH is its prefix; the other order would leave
			// "DAY" behind.
			insta = insta.Replace("YEARMONTHDAY", length);
			insta = insta.Replace("YEARMONTH", year);
			return insta;
		}
		
		internal void ReplaceParam(ref string strRef, string item, string value)
		{
			strRef=strRef.Replace("**PARAM**"+item+"**PARAM**", "**PARAM**"+value+"**PARAM**");
		}
		
		internal QueryBuilder SetText(string item, string value)
		{
			// Tokens are expanded unquoted because the whole value is quoted afterwards.
			value=ReplaceDateTokens(value, false);
			object valor;
			// "**NULL**" stores DBNull in the bound row and writes NULL unquoted into the tuple.
			if ((value!="**NULL**"))
			{
				valor=value;
			}
			else
			{
				valor=DBNull.Value;
			}
			object valorCampo=valor;
			if (currentRow!=null)
			{
				currentRow[item]=valorCampo;
			}
			if (value=="**NULL**")
			{
				value="NULL";
			}
			else
			{
				value=AppHelpers.SqlQuote(value);
			}
			ReplaceParam(ref whereClause, item, value);
			return this;
		}
		
		internal QueryBuilder SetNumber(string item, decimal value)
		{
			if (currentRow!=null)
			{
				currentRow[item]=value;
			}
			// Invariant culture keeps a dot decimal separator, so 1.5 stays "1.5" in any locale.
			ReplaceParam(ref whereClause, item, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			
			return this;
		}
		
		internal void BindNull()
		{
			BindRow(null);
		}
		
		/// <summary>
		/// Fixed values are written into the row, then whereClause is reset from the template,
		/// dropping any unappended values.
		/// </summary>
		internal void BindRow(DataRow extRow)
		{
			currentRow = extRow;
			if (currentRow!=null)
			{
				foreach (var param in mInstaVars)
				{
					extRow[param.Name]=param.Value;
				}
			}
			
			whereClause = (paramTemplate);
		}
		
		internal void AppendClause()
		{
			if (hasClauses)
			{
				// Rows after the first get a leading comma, giving "VALUES (...) ,(...)".
				whereClause=","+whereClause;
			}
			whereClause=FormatParams(whereClause);
			sqlText=sqlText+" "+whereClause;
			hasClauses=true;
		}
		
		internal static string FormatParams(string strIN)
		{
			strIN=strIN.Replace("(**PARAM**", "(");
			strIN=strIN.Replace("**PARAM**)", ")");
			strIN=strIN.Replace("**PARAM**", ",");
			return strIN;
		}
	}
}
