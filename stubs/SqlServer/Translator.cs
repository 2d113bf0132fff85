// Stand-in for SQL Server's T-SQL dialect: rewrites only the T-SQL syntax that PostgreSQL 15 cannot parse
// (table hints, TOP, CONVERT, date parts, IDENTITY, VARCHAR(MAX), multi-column ALTER ... ADD, ALTER COLUMN,
// EXEC, LIKE under a case-insensitive collation, [brackets], @parameters). Everything PostgreSQL can do itself
// (isnull, getdate, charindex, datediff, dateadd, text '+', varchar/int comparisons, the dbo schema,
// case-insensitive text) lives in schema.sql. It also reads the result column names T-SQL would give.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    enum K { Space, Word, Str, Num, Param, Sym }

    readonly record struct Tok(K Kind, string Text);

    sealed class Statement
    {
        public string Sql;
        public string Verb;              // first word, upper case
        public List<string> Names;       // T-SQL result column names; "*" for a star item; null if not a SELECT
        public List<string> NewColumns;  // column names a CREATE TABLE / ALTER TABLE ADD defines (their spelling)
        public List<string> Parameters = new(); // @names, in the order of their $n
    }

    sealed class TranslationException : Exception { public TranslationException(string m) : base(m) { } }

    static class Translator
    {
        static readonly HashSet<string> Hints = new(StringComparer.OrdinalIgnoreCase)
            { "NOLOCK", "ROWLOCK", "XLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "PAGLOCK", "TABLOCK", "TABLOCKX", "READUNCOMMITTED", "NOWAIT" };
        static readonly HashSet<string> Clauses = new(StringComparer.OrdinalIgnoreCase)
            { "FROM", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "INTO", "AND", "OR", "ESCAPE", "COLLATE", "THEN", "ELSE", "WHEN", "END" };

        // ---- tokens -------------------------------------------------------------------------------------
        public static List<Tok> Tokenize(string s)
        {
            var t = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int st = i;
                if (char.IsWhiteSpace(c)) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; t.Add(new Tok(K.Space, s[st..i])); }
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-') { while (i < s.Length && s[i] != '\n') i++; t.Add(new Tok(K.Space, " ")); }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; t.Add(new Tok(K.Space, " ")); }
                else if (c == '\'')
                {
                    i++;
                    while (i < s.Length) { if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') i += 2; else break; } else i++; }
                    i = Math.Min(i + 1, s.Length);
                    t.Add(new Tok(K.Str, s[st..i]));
                }
                else if (c == '$' && i + 1 < s.Length && (s[i + 1] == '$' || char.IsLetter(s[i + 1])) && s.IndexOf('$', i + 1) is int d && d > 0 && s[(i + 1)..d].All(char.IsLetterOrDigit))
                {   // PostgreSQL dollar quoting (schema.sql only)
                    string tag = s[i..(d + 1)];
                    int e = s.IndexOf(tag, d + 1);
                    i = e < 0 ? s.Length : e + tag.Length;
                    t.Add(new Tok(K.Str, s[st..i]));
                }
                else if (c == '$' && i + 1 < s.Length && char.IsDigit(s[i + 1])) { i++; while (i < s.Length && char.IsDigit(s[i])) i++; t.Add(new Tok(K.Param, s[st..i])); }
                else if (c == '[') { int e = s.IndexOf(']', i); i = e < 0 ? s.Length : e + 1; t.Add(new Tok(K.Word, s[(st + 1)..(i - 1)])); }
                else if (c == '"') { int e = s.IndexOf('"', i + 1); i = e < 0 ? s.Length : e + 1; t.Add(new Tok(K.Word, s[(st + 1)..(i - 1)])); }
                else if (c == '@') { i++; while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@')) i++; t.Add(new Tok(K.Param, s[st..i])); }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    t.Add(new Tok(K.Word, s[st..i]));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E') && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                    { i += 2; while (i < s.Length && char.IsDigit(s[i])) i++; }
                    t.Add(new Tok(K.Num, s[st..i]));
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                    i += two is "<>" or "!=" or "<=" or ">=" or "||" or "::" ? 2 : 1;
                    t.Add(new Tok(K.Sym, s[st..i]));
                }
            }
            return t;
        }

        static string Text(IEnumerable<Tok> t) => string.Concat(t.Select(x => x.Text));
        static bool IsW(List<Tok> t, int i, string w) => i < t.Count && t[i].Kind == K.Word && t[i].Text.Equals(w, StringComparison.OrdinalIgnoreCase);
        static bool IsS(List<Tok> t, int i, string s) => i < t.Count && t[i].Kind == K.Sym && t[i].Text == s;
        static int Nx(List<Tok> t, int i) { i++; while (i < t.Count && t[i].Kind == K.Space) i++; return i; }
        static int Pv(List<Tok> t, int i) { i--; while (i >= 0 && t[i].Kind == K.Space) i--; return i; }
        static int Close(List<Tok> t, int open)
        {
            int d = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (IsS(t, i, "(")) d++;
                else if (IsS(t, i, ")") && --d == 0) return i;
            }
            throw new TranslationException("Incorrect syntax: unbalanced parentheses.");
        }
        // Top-level comma-separated parts of t[from..to), each trimmed of spaces.
        static List<List<Tok>> Split(List<Tok> t, int from, int to)
        {
            var parts = new List<List<Tok>> { new List<Tok>() };
            int d = 0;
            for (int i = from; i < to; i++)
            {
                if (IsS(t, i, "(")) d++;
                if (IsS(t, i, ")")) d--;
                if (d == 0 && IsS(t, i, ",")) parts.Add(new List<Tok>()); else parts[^1].Add(t[i]);
            }
            foreach (var p in parts) { while (p.Count > 0 && p[0].Kind == K.Space) p.RemoveAt(0); while (p.Count > 0 && p[^1].Kind == K.Space) p.RemoveAt(p.Count - 1); }
            return parts;
        }
        // Index of the first token after t[i] that leaves the parenthesis t[i] stands in (or t.Count).
        static int QueryEnd(List<Tok> t, int i)
        {
            int d = 0;
            for (; i < t.Count; i++)
            {
                if (IsS(t, i, "(")) d++;
                else if (IsS(t, i, ")") && --d < 0) return i;
            }
            return t.Count;
        }

        // Splits a batch into statements at top-level semicolons.
        public static List<List<Tok>> Statements(string batch)
        {
            // Only semicolons split a batch here, so two statements with none between them stay
            // one statement; SQL Server needs no semicolon between the statements of a batch.
            var all = Tokenize(batch);
            var list = new List<List<Tok>> { new List<Tok>() };
            int d = 0;
            foreach (var x in all)
            {
                if (x.Kind == K.Sym && x.Text == "(") d++;
                if (x.Kind == K.Sym && x.Text == ")") d--;
                if (d == 0 && x.Kind == K.Sym && x.Text == ";") list.Add(new List<Tok>()); else list[^1].Add(x);
            }
            return list.Where(s => s.Any(x => x.Kind != K.Space)).ToList();
        }

        // ---- translation ----------------------------------------------------------------------------------
        public static Statement Translate(List<Tok> t, ICollection<string> parameters)
        {
            var st = new Statement();
            int f = Nx(t, -1);
            st.Verb = f < t.Count && t[f].Kind == K.Word ? t[f].Text.ToUpperInvariant() : "";
            if (st.Verb == "SELECT") st.Names = SelectNames(t, f);
            t = new List<Tok>(t);
            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                if (x.Kind == K.Param && !x.Text.StartsWith("$"))
                {
                    string name = x.Text.ToLowerInvariant();
                    if (parameters == null || !parameters.Contains(name))
                        throw new TranslationException("Must declare the scalar variable \"" + x.Text + "\".");
                    if (!st.Parameters.Contains(name)) st.Parameters.Add(name);
                    t[i] = new Tok(K.Param, "$" + (st.Parameters.IndexOf(name) + 1));
                }
                else if (x.Kind == K.Word && (IsW(t, i, "DATEADD") || IsW(t, i, "DATEDIFF")) && IsS(t, Nx(t, i), "(") && Nx(t, Nx(t, i)) is int p && p < t.Count && t[p].Kind == K.Word)
                    t[p] = new Tok(K.Str, "'" + t[p].Text.ToLowerInvariant() + "'");
                else if (x.Kind == K.Str && x.Text == "''" && IsS(t, Nx(t, i), "+"))
                {   // '' + x is x in T-SQL, whatever the type of x
                    t.RemoveRange(i, Nx(t, i) + 1 - i);
                    i--;
                }
                else if (IsW(t, i, "VARCHAR") && IsS(t, Nx(t, i), "(") && IsW(t, Nx(t, Nx(t, i)), "MAX"))
                    t.RemoveRange(i + 1, Close(t, Nx(t, i)) - i);
                else if (IsW(t, i, "IDENTITY"))
                {
                    string seed = "";
                    int end = i;
                    if (IsS(t, Nx(t, i), "("))
                    {
                        end = Close(t, Nx(t, i));
                        var a = Split(t, Nx(t, i) + 1, end);
                        if (a.Count == 2 && (Text(a[0]) != "1" || Text(a[1]) != "1")) seed = " (START WITH " + Text(a[0]) + " INCREMENT BY " + Text(a[1]) + ")";
                    }
                    t.RemoveRange(i, end + 1 - i);
                    var g = Tokenize("GENERATED ALWAYS AS IDENTITY" + seed);
                    t.InsertRange(i, g);
                    i += g.Count - 1;
                }
                else if (IsW(t, i, "CONVERT") && IsS(t, Nx(t, i), "("))
                {
                    int end = Close(t, Nx(t, i));
                    var a = Split(t, Nx(t, i) + 1, end);
                    if (a.Count < 2) throw new TranslationException("The convert function requires 2 to 3 arguments.");
                    // Only styles 120 and 20 are translated and any other style throws, unlike SQL
                    // Server, which accepts many more styles, such as 101 or 112.
                    string type = Text(a[0]), expr = Text(a[1]), rep;
                    if (a.Count == 2) rep = "CAST(" + expr + " AS " + type + ")";
                    else if (Text(a[2]) is "120" or "20") rep = "CAST(to_char(" + expr + ", 'YYYY-MM-DD HH24:MI:SS') AS " + type + ")";
                    else throw new TranslationException("CONVERT style " + Text(a[2]) + " is not supported by the SQL Server stand-in.");
                    t.RemoveRange(i, end + 1 - i);
                    t.InsertRange(i, Tokenize(rep));
                }
            }
            Like(t);
            HintsAndTop(t);
            if (st.Verb == "ALTER") AlterTable(t, st);
            if (st.Verb == "CREATE" && IsW(t, Nx(t, f), "TABLE"))
            {
                int open = Enumerable.Range(0, t.Count).FirstOrDefault(k => IsS(t, k, "("), -1);
                if (open >= 0) st.NewColumns = Split(t, open + 1, Close(t, open)).Where(c => c.Count > 0 && !IsW(c, 0, "PRIMARY") && !IsW(c, 0, "CONSTRAINT") && !IsW(c, 0, "UNIQUE")).Select(c => c[0].Text).ToList();
            }
            if (st.Verb is "EXEC" or "EXECUTE")
            {   // EXEC proc a, b  ->  CALL proc(a, b)
                int name = Nx(t, f), args = Nx(t, name);
                while (IsS(t, args, ".")) { name = Nx(t, args); args = Nx(t, name); }
                t = Tokenize("CALL " + Text(t.Skip(Nx(t, f)).Take(name - Nx(t, f) + 1)) + "(" + Text(t.Skip(args)) + ")");
            }
            st.Sql = Text(t);
            return st;
        }

        // a [NOT] LIKE b [COLLATE x]: the columns' collation is case-insensitive, which PostgreSQL's LIKE refuses,
        // so both sides are compared lower-cased (and unaccented for an _AI collation) under a plain collation.
        static void Like(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!IsW(t, i, "LIKE")) continue;
                int le = Pv(t, i);
                if (IsW(t, le, "NOT")) le = Pv(t, le);
                int ls = le;
                if (IsS(t, le, ")")) { int d = 0; for (ls = le; ls >= 0; ls--) { if (IsS(t, ls, ")")) d++; if (IsS(t, ls, "(") && --d == 0) break; } if (ls > 0 && t[Pv(t, ls)].Kind == K.Word) ls = Pv(t, ls); }
                else while (IsS(t, Pv(t, ls), ".")) ls = Pv(t, Pv(t, ls));
                int rs = Nx(t, i), re = rs, depth = 0;
                for (; re < t.Count; re++)
                {
                    if (IsS(t, re, "(")) depth++;
                    if (IsS(t, re, ")") && --depth < 0) break;
                    if (depth == 0 && (IsS(t, re, ",") || (t[re].Kind == K.Word && Clauses.Contains(t[re].Text)))) break;
                }
                // Without COLLATE the match is taken as _CI_AS (case-insensitive,
                // accent-sensitive) whatever the operands' collation, while SQL Server takes the
                // collation from the operands.
                string collation = IsW(t, re, "COLLATE") && Nx(t, re) < t.Count ? t[Nx(t, re)].Text.ToUpperInvariant() : "_CI_AS";
                int end = IsW(t, re, "COLLATE") ? Nx(t, re) + 1 : re;
                string Side(string e)
                {
                    if (collation.Contains("_CI")) e = "lower(" + e + ")";
                    if (collation.Contains("_AI")) e = "unaccent(" + e + ")";
                    return "(" + e + ") COLLATE ucs_basic";
                }
                string rep = Side(Text(t.Skip(ls).Take(le + 1 - ls))) + (IsW(t, Pv(t, i), "NOT") ? " NOT" : "") + " LIKE " + Side(Text(t.Skip(rs).Take(re - rs)).TrimEnd()) + " ";
                t.RemoveRange(ls, end - ls);
                var rt = Tokenize(rep);
                t.InsertRange(ls, rt);
                i = ls + rt.Count - 1;
            }
        }

        // WITH (NOLOCK, ...) goes; WITH (XLOCK/UPDLOCK) becomes FOR UPDATE and TOP n becomes LIMIT n, both at
        // the end of the (sub)query they stand in.
        static void HintsAndTop(List<Tok> t)
        {
            var tail = new SortedDictionary<int, string>();
            void Add(int at, string s) => tail[at] = tail.TryGetValue(at, out var o) ? (s.StartsWith(" LIMIT") ? s + o : o + s) : s;
            for (int i = 0; i < t.Count; i++)
            {
                // A WITH list holding any hint outside Hints stays as written, though SQL Server
                // accepts more table hints. Hints such as HOLDLOCK, TABLOCK or PAGLOCK are simply
                // dropped, so none of the locking SQL Server takes for them happens. Only XLOCK
                // and UPDLOCK lead to FOR UPDATE.
                if (IsW(t, i, "WITH") && IsS(t, Nx(t, i), "("))
                {
                    int end = Close(t, Nx(t, i));
                    var words = t.Skip(i + 1).Take(end - i).Where(x => x.Kind == K.Word).Select(x => x.Text).ToList();
                    if (words.Count == 0 || !words.All(Hints.Contains)) continue;
                    if (words.Any(w => w.Equals("XLOCK", StringComparison.OrdinalIgnoreCase) || w.Equals("UPDLOCK", StringComparison.OrdinalIgnoreCase)))
                        Add(QueryEnd(t, i), " FOR UPDATE");
                    for (int k = i; k <= end; k++) t[k] = new Tok(K.Space, k == i ? " " : "");
                }
                else if (IsW(t, i, "TOP") && (IsW(t, Pv(t, i), "SELECT") || IsW(t, Pv(t, i), "DISTINCT")))
                {
                    // Only the count after TOP is read, so TOP ... PERCENT and WITH TIES are not
                    // translated. TOP after UPDATE, DELETE or INSERT is left as it is, though SQL
                    // Server accepts all of these.
                    int n = Nx(t, i), end = n;
                    string count = t.Count > n ? t[n].Text : "";
                    if (IsS(t, n, "(")) { end = Close(t, n); count = Text(t.Skip(n + 1).Take(end - n - 1)); }
                    Add(QueryEnd(t, i), " LIMIT " + count);
                    for (int k = i; k <= end; k++) t[k] = new Tok(K.Space, k == i ? " " : "");
                }
            }
            foreach (var kv in tail.Reverse()) t.Insert(kv.Key, new Tok(K.Space, kv.Value + (kv.Key < t.Count ? " " : "")));
        }

        // ALTER TABLE t ADD a x, b y  ->  ADD a x, ADD b y;   ALTER COLUMN c type [NOT NULL]  ->  ALTER COLUMN c TYPE type
        static void AlterTable(List<Tok> t, Statement st)
        {
            int tb = Nx(t, Nx(t, -1));
            if (!IsW(t, tb, "TABLE")) return;
            int name = Nx(t, tb), op = Nx(t, name);
            while (IsS(t, op, ".")) { name = Nx(t, op); op = Nx(t, name); }
            string head = Text(t.Take(op));
            if (IsW(t, op, "ADD") && !IsW(t, Nx(t, op), "CONSTRAINT"))
            {
                var cols = Split(t, op + 1, t.Count);
                st.NewColumns = cols.Where(c => c.Count > 0).Select(c => c[0].Text).ToList();
                t.Clear();
                t.AddRange(Tokenize(head + string.Join(", ", cols.Select(c => "ADD " + Text(c)))));
            }
            else if (IsW(t, op, "ALTER") && IsW(t, Nx(t, op), "COLUMN"))
            {
                // When NOT NULL is absent only the type changes, so a NOT NULL column stays NOT
                // NULL. Under its default null setting, SQL Server makes the column nullable when
                // ALTER COLUMN omits NOT NULL.
                int col = Nx(t, Nx(t, op));
                var type = t.Skip(col + 1).ToList();
                bool notNull = false;
                int nn = Enumerable.Range(0, type.Count).FirstOrDefault(k => IsW(type, k, "NOT") && IsW(type, Nx(type, k), "NULL"), -1);
                if (nn >= 0) { notNull = true; type = type.Take(nn).ToList(); }
                else if (type.Count > 0 && IsW(type, Pv(type, type.Count), "NULL")) type = type.Take(Pv(type, type.Count)).ToList();
                string c = t[col].Text;
                t.Clear();
                t.AddRange(Tokenize(head + "ALTER COLUMN " + c + " TYPE " + Text(type).Trim() + (notNull ? ", ALTER COLUMN " + c + " SET NOT NULL" : "")));
            }
        }

        // The names SQL Server gives the columns of a SELECT: the alias, else the column of a column reference,
        // else none (""); "*" stands for a star item.
        static List<string> SelectNames(List<Tok> t, int select)
        {
            int i = Nx(t, select);
            if (IsW(t, i, "DISTINCT") || IsW(t, i, "ALL")) i = Nx(t, i);
            if (IsW(t, i, "TOP")) { i = Nx(t, i); i = IsS(t, i, "(") ? Nx(t, Close(t, i)) : Nx(t, i); }
            int end = i, d = 0;
            for (; end < t.Count; end++)
            {
                if (IsS(t, end, "(")) d++;
                if (IsS(t, end, ")")) d--;
                if (d == 0 && (IsW(t, end, "FROM") || IsW(t, end, "INTO") || IsW(t, end, "WHERE") || IsW(t, end, "ORDER") || IsW(t, end, "UNION") || IsW(t, end, "GROUP"))) break;
            }
            var names = new List<string>();
            foreach (var item in Split(t, i, end))
            {
                var s = item.Where(x => x.Kind != K.Space).ToList();
                while (s.Count >= 2 && IsS(s, 0, "(") && Close(s, 0) == s.Count - 1) s = s.GetRange(1, s.Count - 2);
                if (s.Count == 0) names.Add("");
                else if (IsS(s, s.Count - 1, "*")) names.Add("*");
                else if (s.Count >= 2 && IsW(s, s.Count - 2, "AS")) names.Add(s[^1].Kind == K.Str ? s[^1].Text.Trim('\'') : s[^1].Text);
                else if (s.Count >= 2 && s[^1].Kind == K.Word && !IsW(s, s.Count - 1, "END") && (s[^2].Kind is K.Word or K.Str or K.Num || IsS(s, s.Count - 2, ")")) && !IsS(s, s.Count - 2, ".")) names.Add(s[^1].Text);
                else if (s[^1].Kind == K.Word && Enumerable.Range(0, s.Count).All(k => k % 2 == 0 ? s[k].Kind == K.Word : IsS(s, k, "."))) names.Add(s[^1].Text);
                else names.Add("");
            }
            return names;
        }
    }
}
