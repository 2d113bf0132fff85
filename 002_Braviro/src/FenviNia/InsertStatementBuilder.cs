/*
 * Builds the text of a multi-row SQL INSERT from a column spec. BuildInsert turns a spec such as
 * "CodProd,Tipo='A'" into the column list "(CodProd,Tipo)" and a values template with **PARAM**
 * markers around each entry, keeping fixed name=value pairs in fixedValues. Each row then needs
 * Bind, which resets Values to the template and copies fixed values into the DataRow, then
 * SetValue calls that swap a column's placeholder for its value, then Append, which strips the
 * markers and adds the row to Sql. DaysAhead is static and shared by all instances.
 */
using Norletia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace FenviNia
{
    class InsertStatementBuilder
    {
        internal bool HasValues;
        internal string Sql;
        internal Result Action;
        internal bool IsInsert;
        internal DataRow Row;
        internal string ValuesTemplate;
        private List<QuotedNameParts> fixedValues = new List<QuotedNameParts>();
        internal const string DateFormat = "yyyy-MM-dd";
        internal const string TimeFormat = "HH:mm:ss";
        internal static int DaysAhead;
        internal string Values = "";
        internal InsertStatementBuilder()
        {
        }
        internal InsertStatementBuilder(string sql, bool isInsert)
        {
            // Macros in raw SQL are expanded quoted; IsInsert comes from the caller.
            this.Sql = ReplaceDateMacros(sql, true);
            this.IsInsert = isInsert;
        }
        internal InsertStatementBuilder(Result action, string table, string columnSpec, int daysAhead)
        {
            // Stored before BuildInsert so GETFUTUREDATE() in the spec already uses it; the static
            // value also applies to every later expansion by any instance.
            InsertStatementBuilder.DaysAhead = daysAhead;
            this.BuildInsert(action, table, columnSpec);
        }
        internal InsertStatementBuilder(Result action, string table, string columnSpec)
        {
            this.BuildInsert(action, table, columnSpec);
        }
        internal void BuildInsert(Result action, string table, string columnSpec)
        {
            this.IsInsert = true;
            this.Action = action;
            // For any other action only IsInsert and Action are set and Sql is left as it was.
            if (action == Result.INSERT)
            {
                columnSpec = ReplaceDateMacros(columnSpec, true);
                string[] entries = columnSpec.Split(new char[] {
                    ','
                });
                string columnList = "(";
                this.ValuesTemplate = "(";
                foreach (string entry in entries)
                {
                    string[] parts = entry.Split(new char[] {
                        '='
                    });
                    string name = parts[0];
                    string value;
                    // An entry with no '=' uses its own name as the value placeholder, which
                    // SetValue later replaces; an entry with more than one '=' also lands in that
                    // branch.
                    if (parts.Length == 2)
                    {
                        value = parts[1];
                        this.fixedValues.Add(new QuotedNameParts(name, value));
                    }
                    else
                    {
                        value = name;
                    }
                    columnList += "**PARAM**" + name;
                    // For "CodProd,Tipo='A'" the template becomes
                    // "(**PARAM**CodProd**PARAM**'A'**PARAM**)"; neighbouring entries share one
                    // marker.
                    this.ValuesTemplate += "**PARAM**" + value;
                }
                this.ValuesTemplate += "**PARAM**)";
                columnList += "**PARAM**)";
                this.Sql = "INSERT INTO " + table + " " + CleanParameters(columnList) + " VALUES ";
            }
        }
        /// <summary>
        /// With quoted true each expansion is quoted. SetValue passes false because it
        /// quotes the whole value itself. YEARMONTHDAY must be replaced before YEARMONTH; YEARMONTH
        /// is its prefix, and the reverse order would leave a stray "DAY". GETTIME() uses the
        /// 1899-12-30 base date.
        /// </summary>
        internal static string ReplaceDateMacros(string text, bool quoted)
        {
            DateTime dTime = DateTime.Now;
            string YearMonth = dTime.Year + DateTime.Now.Month.ToString().PadLeft(2, '0');
            string YearMonthDay = YearMonth + DateTime.Now.Day.ToString().PadLeft(2, '0');
            string GetDay = DateTime.Now.ToString("yyyy-MM-dd") + "T00:00:00";
            string GetTime = "1899-12-30T" + DateTime.Now.ToString("HH:mm:ss");
            // DaysAhead is 0 until a builder sets it, and GETFUTUREDATE() then equals the current
            // time.
            string GetFutureDate = DateTime.Now.AddDays(InsertStatementBuilder.DaysAhead).ToString("yyyy-MM-ddTHH:mm:ss");
            string GetDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            if (quoted)
            {
                GetDay = AppHelpers.QuoteSql(GetDay);
                GetTime = AppHelpers.QuoteSql(GetTime);
                GetDate = AppHelpers.QuoteSql(GetDate);
                GetFutureDate = AppHelpers.QuoteSql(GetFutureDate);
                YearMonthDay = AppHelpers.QuoteSql(YearMonthDay);
                YearMonth = AppHelpers.QuoteSql(YearMonth);
            }
            text = text.Replace("GETDAY()", GetDay);
            text = text.Replace("GETTIME()", GetTime);
            text = text.Replace("GETFUTUREDATE()", GetFutureDate);
            text = text.Replace("GETDATE()", GetDate);
            text = text.Replace("YEARMONTHDAY", YearMonthDay);
            text = text.Replace("YEARMONTH", YearMonth);
            return text;
        }
        internal void ReplaceParameter(ref string text, string name, string value)
        {
            // Matching marker, name and marker replaces only a whole entry, and the markers are
            // written back so the neighbouring entry can still be matched.
            text = text.Replace("**PARAM**" + name + "**PARAM**", "**PARAM**" + value + "**PARAM**");
        }
        internal InsertStatementBuilder SetValue(string name, string value)
        {
            value = ReplaceDateMacros(value, false);
            object objValue;
            // "**NULL**" marks a null: DBNull goes into the row and unquoted NULL into the SQL;
            // any other string is quoted.
            if (!(value == "**NULL**"))
            {
                objValue = value;
            }
            else
            {
                objValue = System.DBNull.Value;
            }
            if (this.Row != null)
            {
                this.Row[name] = objValue;
            }
            if (value == "**NULL**")
            {
                value = "NULL";
            }
            else
            {
                value = AppHelpers.QuoteSql(value);
            }
            this.ReplaceParameter(ref this.Values, name, value);
            return this;
        }
        internal InsertStatementBuilder SetValue(string name, decimal value)
        {
            if (this.Row != null)
            {
                this.Row[name] = value;
            }
            // Written unquoted with invariant culture, so 1.5 appears as 1.5 and never 1,5.
            this.ReplaceParameter(ref this.Values, name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }
        internal void Unbind()
        {
            // Clears the row, yet still resets Values to the template.
            this.Bind(null);
        }
        internal void Bind(DataRow row)
        {
            this.Row = row;
            if (this.Row != null)
            {
                foreach (QuotedNameParts pair in this.fixedValues)
                {
                    row[pair.Key] = pair.Label;
                }
            }
            // Values must be reset here before each row; before the first Bind it is "", and
            // SetValue would find nothing to replace.
            this.Values = this.ValuesTemplate;
        }
        internal void Append()
        {
            if (this.HasValues)
            {
                // The first row follows VALUES directly; each later row is prefixed with a comma.
                this.Values = "," + this.Values;
            }
            this.Values = CleanParameters(this.Values);
            this.Sql = this.Sql + " " + this.Values;
            this.HasValues = true;
        }
        internal static string CleanParameters(string values)
        {
            // Order matters: the markers next to parentheses go first, then the rest become
            // commas, so "(**PARAM**a**PARAM**b**PARAM**)" becomes "(a,b)".
            values = values.Replace("(**PARAM**", "(");
            values = values.Replace("**PARAM**)", ")");
            values = values.Replace("**PARAM**", ",");
            return values;
        }
    }
}
