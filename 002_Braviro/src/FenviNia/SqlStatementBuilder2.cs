using Norletia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace FenviNia
{
    /// <summary>
    /// Builds one multi-row INSERT. BuildInsert writes the column list once. For each row, Bind
    /// resets Values from the template, SetValue fills its placeholders, and Append adds the row to
    /// Sql.
    /// </summary>
    class SqlStatementBuilder2
    {
        internal bool HasValues;
        internal string Sql;
        internal Result Action;
        internal bool IsInsert;
        internal DataRow Row;
        internal string ValuesTemplate;
        /// <summary>
        /// Fixed name=value pairs from the insert spec. Bind copies them into every row it binds.
        /// </summary>
        private List<QuotedNameParts> CTRLCMA_PARAMS_INT = new List<QuotedNameParts>();
        internal const string DateFormat = "yyyy-MM-dd";
        internal const string TimeFormat = "HH:mm:ss";
        /// <summary>
        /// Static, so the day count set by one constructor affects GETFUTUREDATE() in every later
        /// expansion, in all instances.
        /// </summary>
        internal static int DaysAhead;
        internal string Values = "";
        internal SqlStatementBuilder2()
        {
        }
        /// <summary>
        /// Expands and quotes the date macros in raw SQL. The flag is stored in IsInsert as given.
        /// </summary>
        internal SqlStatementBuilder2(string _lines, bool _useTransaction)
        {
            this.Sql = ReplaceDateMacros(_lines, true);
            this.IsInsert = _useTransaction;
        }
        internal SqlStatementBuilder2(Result _status, string tabla, string params1, int cantidad_dias)
        {
            // Set before BuildInsert so that GETFUTUREDATE() in the spec uses the new count.
            SqlStatementBuilder2.DaysAhead = cantidad_dias;
            this.BuildInsert(_status, tabla, params1);
        }
        internal SqlStatementBuilder2(Result _status, string tabla, string params1)
        {
            this.BuildInsert(_status, tabla, params1);
        }
        internal void BuildInsert(Result _status, string tabla, string params1)
        {
            this.IsInsert = true;
            this.Action = _status;
            if (_status == Result.INSERT)
            {
                // Macros are expanded before splitting, so the spec must not contain ',' inside a
                // value. An entry with more than one '=' is taken as a bare name. Example: "A,B=1"
                // gives columns "(A,B)" and template "(**PARAM**A**PARAM**1**PARAM**)", where only
                // A is left for SetValue.
                params1 = ReplaceDateMacros(params1, true);
                string[] strlow = params1.Split(new char[] {
                    ','
                });
                string paramInit = "(";
                this.ValuesTemplate = "(";
                foreach (string p in strlow)
                {
                    string[] param = p.Split(new char[] {
                        '='
                    });
                    string pn = param[0];
                    string pv;
                    if (param.Length == 2)
                    {
                        pv = param[1];
                        this.CTRLCMA_PARAMS_INT.Add(new QuotedNameParts(pn, pv));
                    }
                    else
                    {
                        pv = pn;
                    }
                    paramInit += "**PARAM**" + pn;
                    this.ValuesTemplate += "**PARAM**" + pv;
                }
                this.ValuesTemplate += "**PARAM**)";
                paramInit += "**PARAM**)";
                this.Sql = "INSERT INTO " + tabla + " " + CleanParameters(paramInit) + " VALUES ";
            }
        }
        /// <summary>
        /// With _IncluirHoras true each expansion is quoted. SetValue passes false because it
        /// quotes the whole value itself. YEARMONTHDAY must be replaced before YEARMONTH; YEARMONTH
        /// is its prefix, and the reverse order would leave a stray "DAY". GETTIME() uses the
        /// 1899-12-30 base date.
        /// </summary>
        internal static string ReplaceDateMacros(string k, bool _IncluirHoras)
        {
            DateTime dTime = DateTime.Now;
            string YearMonth = dTime.Year + DateTime.Now.Month.ToString().PadLeft(2, '0');
            string YearMonthDay = YearMonth + DateTime.Now.Day.ToString().PadLeft(2, '0');
            string GetDay = DateTime.Now.ToString("yyyy-MM-dd") + "T00:00:00";
            string GetTime = "1899-12-30T" + DateTime.Now.ToString("HH:mm:ss");
            string GetFutureDate = DateTime.Now.AddDays((double)SqlStatementBuilder2.DaysAhead).ToString("yyyy-MM-ddTHH:mm:ss");
            string GetDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            if (_IncluirHoras)
            {
                GetDay = AppHelpers.QuoteSql(GetDay);
                GetTime = AppHelpers.QuoteSql(GetTime);
                GetDate = AppHelpers.QuoteSql(GetDate);
                GetFutureDate = AppHelpers.QuoteSql(GetFutureDate);
                YearMonthDay = AppHelpers.QuoteSql(YearMonthDay);
                YearMonth = AppHelpers.QuoteSql(YearMonth);
            }
            k = k.Replace("GETDAY()", GetDay);
            k = k.Replace("GETTIME()", GetTime);
            k = k.Replace("GETFUTUREDATE()", GetFutureDate);
            k = k.Replace("GETDATE()", GetDate);
            k = k.Replace("YEARMONTHDAY", YearMonthDay);
            k = k.Replace("YEARMONTH", YearMonth);
            return k;
        }
        /// <summary>
        /// Markers are matched on both sides, so a name such as "Cod" cannot replace part of
        /// "CodProd". Every placeholder in the template is bracketed this way, including the first
        /// and the last.
        /// </summary>
        internal void ReplaceParameter(ref string k, string n, string q)
        {
            k = k.Replace("**PARAM**" + n + "**PARAM**", "**PARAM**" + q + "**PARAM**");
        }
        internal SqlStatementBuilder2 SetValue(string ParamName, string cStr)
        {
            cStr = ReplaceDateMacros(cStr, false);
            object objValue;
            // The "**NULL**" value stores DBNull in the row and an unquoted NULL in the SQL.
            if (!(cStr == "**NULL**"))
            {
                objValue = cStr;
            }
            else
            {
                objValue = System.DBNull.Value;
            }
            object pyValue = objValue;
            if (this.Row != null)
            {
                this.Row[ParamName] = pyValue;
            }
            if (cStr == "**NULL**")
            {
                cStr = "NULL";
            }
            else
            {
                cStr = AppHelpers.QuoteSql(cStr);
            }
            this.ReplaceParameter(ref this.Values, ParamName, cStr);
            return this;
        }
        internal SqlStatementBuilder2 SetValue(string ParamName, decimal cDecimal)
        {
            if (this.Row != null)
            {
                this.Row[ParamName] = cDecimal;
            }
            // Decimals go into the SQL unquoted.
            this.ReplaceParameter(ref this.Values, ParamName, cDecimal.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }
        internal void Unbind()
        {
            this.Bind(null);
        }
        /// <summary>
        /// Call this before the SetValue calls for each row, because it resets Values to the
        /// template. With a null row it only does that reset.
        /// </summary>
        internal void Bind(DataRow _Rows)
        {
            this.Row = _Rows;
            if (this.Row != null)
            {
                foreach (QuotedNameParts p in this.CTRLCMA_PARAMS_INT)
                {
                    _Rows[p.Key] = p.Label;
                }
            }
            this.Values = this.ValuesTemplate;
        }
        /// <summary>
        /// Only the first row has no leading comma. HasValues is never cleared, so one builder
        /// makes one statement.
        /// </summary>
        internal void Append()
        {
            if (this.HasValues)
            {
                this.Values = "," + this.Values;
            }
            this.Values = CleanParameters(this.Values);
            this.Sql = this.Sql + " " + this.Values;
            this.HasValues = true;
        }
        /// <summary>
        /// The edge markers must become parentheses before the rest become commas. Example:
        /// "(**PARAM**A**PARAM**B**PARAM**)" becomes "(A,B)". A bare name never passed to SetValue
        /// stays in VALUES as written.
        /// </summary>
        internal static string CleanParameters(string CtrlCmma)
        {
            CtrlCmma = CtrlCmma.Replace("(**PARAM**", "(");
            CtrlCmma = CtrlCmma.Replace("**PARAM**)", ")");
            CtrlCmma = CtrlCmma.Replace("**PARAM**", ",");
            return CtrlCmma;
        }
    }
}
