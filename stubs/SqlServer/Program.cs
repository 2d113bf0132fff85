// Stand-in for the host accounting system's SQL Server: a TDS server on 127.0.0.1 that Mono's
// System.Data.SqlClient logs into (SQL Server authentication, no encryption). Each Initial Catalog is a
// PostgreSQL 15 database, made from schema.sql the first time a login names it; the login's user and password
// are checked by PostgreSQL. It serves SQL batches, RPC sp_executesql and transaction requests, runs each batch
// in autocommit and each statement of a client transaction inside a savepoint, and answers a failing statement
// with an ERROR token, keeping the session.
//   dotnet SqlServer.dll [--port 1433] [--pg "Host=127.0.0.1;Port=5439"]   (start.sh starts both)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    static class Program
    {
        public static string PgBase = "Host=127.0.0.1;Port=5439";
        static readonly object CreateLock = new();
        // Per database: the spelling of each column name the DDL gave (PostgreSQL keeps them lower-cased).
        public static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> Spellings = new();

        static void Main(string[] args)
        {
            int port = 1433;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--pg") PgBase = args[i + 1];
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + port + ", PostgreSQL at " + PgBase);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }

        // Opens the catalog's database as the login's user, making the database first if it does not exist.
        public static NpgsqlConnection Open(string catalog, string user, string password)
        {
            var csb = new NpgsqlConnectionStringBuilder(PgBase)
            {
                Database = string.IsNullOrEmpty(catalog) ? "master" : catalog.ToLowerInvariant(),
                Username = user, Password = password, SearchPath = "dbo,public", Enlist = false, Pooling = false, CommandTimeout = 0
            };
            for (int attempt = 0; ; attempt++)
            {
                var c = new NpgsqlConnection(csb.ConnectionString);
                try { c.Open(); }
                catch (PostgresException e) when (e.SqlState == "3D000" && attempt == 0)
                {
                    c.Dispose();
                    lock (CreateLock) Create(csb);
                    continue;
                }
                var names = Spellings.GetOrAdd(csb.Database, _ => new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                using (var cmd = new NpgsqlCommand("SELECT name FROM public.standin_names", c))
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) names.TryAdd(r.GetString(0), r.GetString(0));
                return c;
            }
        }

        static void Create(NpgsqlConnectionStringBuilder csb)
        {
            var admin = new NpgsqlConnectionStringBuilder(csb.ConnectionString) { Database = "postgres" };
            using (var c = new NpgsqlConnection(admin.ConnectionString))
            {
                c.Open();
                try { new NpgsqlCommand("CREATE DATABASE \"" + csb.Database.Replace("\"", "\"\"") + "\"", c).ExecuteNonQuery(); }
                catch (PostgresException e) when (e.SqlState == "42P04") { return; }
            }
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
            try
            {
                using var d = new NpgsqlConnection(csb.ConnectionString);
                d.Open();
                new NpgsqlCommand(schema, d).ExecuteNonQuery();
                foreach (var st in Translator.Statements(schema))
                    if (st.FirstOrDefault(x => x.Kind == K.Word).Text?.ToUpperInvariant() == "CREATE" && st.Any(x => x.Kind == K.Word && x.Text.ToUpperInvariant() == "TABLE"))
                        Record(d, csb.Database, Translator.Translate(st, null).NewColumns);
            }
            catch
            {
                NpgsqlConnection.ClearAllPools();
                using var c = new NpgsqlConnection(admin.ConnectionString);
                c.Open();
                new NpgsqlCommand("DROP DATABASE IF EXISTS \"" + csb.Database.Replace("\"", "\"\"") + "\"", c).ExecuteNonQuery();
                throw;
            }
        }

        public static void Record(NpgsqlConnection c, string db, List<string> columns)
        {
            var names = Spellings.GetOrAdd(db, _ => new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase));
            foreach (var n in columns ?? new List<string>())
                if (names.TryAdd(n, n))
                    using (var cmd = new NpgsqlCommand("INSERT INTO public.standin_names (name) VALUES ($1) ON CONFLICT DO NOTHING", c))
                    {
                        cmd.Parameters.Add(new NpgsqlParameter { Value = n });
                        cmd.ExecuteNonQuery();
                    }
        }
    }

    sealed class Session
    {
        readonly TcpClient client;
        readonly NetworkStream s;
        int packetSize = 4096;
        NpgsqlConnection pg;
        NpgsqlTransaction tx;
        long txId;
        string db;

        public Session(TcpClient c) { client = c; s = c.GetStream(); }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var msg = Read(out byte type, out byte status);
                    if (msg == null) break;
                    // A reset-connection flag only rolls back an open transaction here, while SQL
                    // Server also resets the rest of the session's state.
                    if ((status & 0x08) != 0 && tx != null) { tx.Rollback(); tx = null; }
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(msg)) return; break;
                        case 0x01: Execute(Encoding.Unicode.GetString(msg, Headers(msg), msg.Length - Headers(msg)), null, false); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: Transaction(msg); break;
                        // An attention gets DONE_ATTN at once; each request has already run to
                        // completion before the next message is read, so nothing is cancelled,
                        // unlike SQL Server, which stops the running request.
                        case 0x06: var w = new TdsWriter(); w.Done(0xFD, TdsWriter.DoneAttn, 0, 0); w.Send(s, packetSize); break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.WriteLine("session ended: " + e); }
            finally { try { tx?.Dispose(); pg?.Dispose(); } catch { } client.Close(); }
        }

        // One message: the payloads of packets up to the one marked end of message.
        byte[] Read(out byte type, out byte status)
        {
            var body = new MemoryStream();
            var h = new byte[8];
            type = status = 0;
            do
            {
                if (!Fill(h, 8)) return null;
                type = h[0]; status = h[1];
                int len = (h[2] << 8 | h[3]) - 8;
                var p = new byte[len];
                if (!Fill(p, len)) return null;
                body.Write(p);
            } while ((h[1] & 1) == 0);
            return body.ToArray();
        }
        bool Fill(byte[] b, int n)
        {
            for (int o = 0; o < n;) { int r = s.Read(b, o, n - o); if (r <= 0) return false; o += r; }
            return true;
        }
        static int Headers(byte[] m) => m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;

        void PreLogin()
        {
            // VERSION, ENCRYPTION = not supported, INSTOPT, THREADID, MARS = off
            var opts = new (byte, byte[])[] { (0, new byte[] { 11, 0, 0x0B, 0xB8, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[4]), (4, new byte[] { 0 }) };
            var w = new TdsWriter();
            int off = opts.Length * 5 + 1;
            foreach (var (tok, data) in opts) { w.Raw(new byte[] { tok, (byte)(off >> 8), (byte)off, 0, (byte)data.Length }); off += data.Length; }
            w.Raw(new byte[] { 0xFF });
            foreach (var (_, data) in opts) w.Raw(data);
            w.Send(s, packetSize);
        }

        bool Login(byte[] m)
        {
            packetSize = Math.Clamp(BitConverter.ToInt32(m, 8), 512, 32767);
            string Str(int at) => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
            var pw = new byte[BitConverter.ToUInt16(m, 46) * 2];
            for (int i = 0; i < pw.Length; i++) { int b = m[BitConverter.ToUInt16(m, 44) + i] ^ 0xA5; pw[i] = (byte)((b << 4 | b >> 4) & 0xFF); }
            string user = Str(40), password = Encoding.Unicode.GetString(pw);
            db = Str(68);
            var w = new TdsWriter();
            try { pg = Program.Open(db, user, password); }
            catch (Exception e)
            {
                // Only an authentication SQLSTATE (class 28) answers 18456; any other failure,
                // such as a broken schema.sql, answers 4060 with PostgreSQL's message appended,
                // where SQL Server gives only its own text.
                bool auth = e is PostgresException pe && pe.SqlState.StartsWith("28");
                Console.WriteLine("login failed: " + e.Message);
                w.Error(auth ? 18456 : 4060, 14, auth ? "Login failed for user '" + user + "'." : "Cannot open database \"" + db + "\" requested by the login. " + e.Message);
                w.Done(0xFD, TdsWriter.DoneError, 0, 0);
                w.Send(s, 4096);
                return false;
            }
            w.EnvChange(1, db, "master");
            w.EnvChange(7, TdsWriter.Collation, new byte[0]);
            w.LoginAck();
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
            w.Send(s, 4096);
            return true;
        }

        void Transaction(byte[] m)
        {
            int p = Headers(m);
            ushort request = BitConverter.ToUInt16(m, p);
            var w = new TdsWriter();
            try
            {
                var id = BitConverter.GetBytes(txId);
                // Only begin (5), commit (7) and rollback (8) are handled; SQL Server's other
                // transaction-manager requests, such as save or promote, end here in error 50000.
                if (request == 5) { tx?.Rollback(); tx = pg.BeginTransaction(); id = BitConverter.GetBytes(++txId); w.EnvChange(8, id, new byte[0]); }
                else if (request == 7) { var t = tx; tx = null; t?.Commit(); w.EnvChange(9, new byte[0], id); }
                else if (request == 8) { var t = tx; tx = null; t?.Rollback(); w.EnvChange(10, new byte[0], id); }
                else throw new NotSupportedException("Transaction request " + request + " is not supported by the SQL Server stand-in.");
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                w.Error(e is PostgresException pe ? Number(pe.SqlState) : 50000, 16, e is PostgresException p2 ? p2.MessageText : e.Message);
                w.Done(0xFD, TdsWriter.DoneError, 0, 0);
            }
            w.Send(s, packetSize);
        }

        void Rpc(byte[] m)
        {
            int p = Headers(m);
            ushort nameLen = BitConverter.ToUInt16(m, p); p += 2;
            string proc;
            // Only sp_executesql runs, by name or by procedure ID 10; any other procedure, even
            // one SQL Server has such as sp_prepare, answers error 2812 as if it did not exist.
            if (nameLen == 0xFFFF) { proc = BitConverter.ToUInt16(m, p) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(m, p); p += 2; }
            else { proc = Encoding.Unicode.GetString(m, p, nameLen * 2); p += nameLen * 2; }
            p += 2;
            var prms = new List<(string Name, object Value)>();
            try
            {
                while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF && m[p] != 0xFE)
                {
                    int nl = m[p++];
                    string name = Encoding.Unicode.GetString(m, p, nl * 2); p += nl * 2 + 1;
                    prms.Add((name, Value(m, ref p)));
                }
                if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || prms.Count == 0)
                    throw new TranslationException("Could not find stored procedure '" + proc + "'.");
            }
            catch (Exception e)
            {
                var w = new TdsWriter();
                w.Error(2812, 16, e.Message);
                w.Done(0xFE, TdsWriter.DoneError, 0, 0);
                w.Send(s, packetSize);
                return;
            }
            var values = new Dictionary<string, object>();
            foreach (var (name, value) in prms.Skip(2)) values[name.ToLowerInvariant()] = value;
            Execute((string)prms[0].Value, values, true);
        }

        // One RPC parameter value with its TYPE_INFO: the character types and INTN.
        static object Value(byte[] m, ref int p)
        {
            byte type = m[p++];
            if (type is 0xE7 or 0xEF or 0xA7 or 0xAF)
            {
                ushort max = BitConverter.ToUInt16(m, p); p += 2 + 5;
                var enc = type is 0xE7 or 0xEF ? Encoding.Unicode : TdsWriter.Ansi;
                if (max != 0xFFFF)
                {
                    ushort len = BitConverter.ToUInt16(m, p); p += 2;
                    if (len == 0xFFFF) return null;
                    p += len;
                    return enc.GetString(m, p - len, len);
                }
                ulong total = BitConverter.ToUInt64(m, p); p += 8;
                if (total == ulong.MaxValue) return null;
                var b = new MemoryStream();
                for (int chunk; (chunk = BitConverter.ToInt32(m, p)) != 0; p += chunk) { p += 4; b.Write(m, p, chunk); }
                p += 4;
                return enc.GetString(b.ToArray());
            }
            if (type is 0x63 or 0x23)
            {
                p += 4 + 5;
                int len = BitConverter.ToInt32(m, p); p += 4;
                if (len < 0) return null;
                p += len;
                return (type == 0x63 ? Encoding.Unicode : TdsWriter.Ansi).GetString(m, p - len, len);
            }
            if (type == 0x26)
            {
                p++;
                int len = m[p++];
                p += len;
                return len switch { 0 => null, 1 => (object)(int)m[p - 1], 2 => (int)BitConverter.ToInt16(m, p - 2), 4 => BitConverter.ToInt32(m, p - 4), _ => BitConverter.ToInt64(m, p - 8) };
            }
            // Other parameter types, such as dates, decimals or bits, which SQL Server accepts,
            // throw here, and Rpc reports them as error 2812 naming the type.
            throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported by the SQL Server stand-in.");
        }

        void Execute(string sql, Dictionary<string, object> values, bool rpc)
        {
            var w = new TdsWriter();
            byte token = rpc ? (byte)0xFF : (byte)0xFD;
            var statements = Translator.Statements(sql);
            for (int k = 0; k < statements.Count; k++)
            {
                ushort more = k < statements.Count - 1 || rpc ? TdsWriter.DoneMore : (ushort)0;
                Statement st = null;
                try
                {
                    st = Translator.Translate(statements[k], values?.Keys);
                    var (rs, count) = Run(st, values);
                    ushort cmd = st.Verb switch { "SELECT" => 0xC1, "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
                    if (rs != null) { w.Result(rs); w.Done(token, (ushort)(more | TdsWriter.DoneCount), 0xC1, rs.Rows.Count); }
                    else w.Done(token, (ushort)(more | (count >= 0 ? TdsWriter.DoneCount : 0)), cmd, Math.Max(count, 0));
                }
                catch (Exception e) when (e is not IOException)
                {
                    var pe = e as PostgresException;
                    Console.WriteLine("error " + (pe?.SqlState ?? e.GetType().Name) + ": " + (pe?.MessageText ?? e.Message) + " | " + (st?.Sql ?? sql));
                    // The reported line is the statement's position in the batch, not its source
                    // line as SQL Server gives, and a failed translation always comes back as
                    // error 102 at severity 15 whatever its cause.
                    w.Error(pe != null ? Number(pe.SqlState) : 102, (byte)(pe != null ? 16 : 15), pe?.MessageText ?? e.Message, k + 1);
                    w.Done(token, (ushort)(more | TdsWriter.DoneError), 0, 0);
                }
            }
            if (statements.Count == 0 && !rpc) w.Done(0xFD, 0, 0, 0);
            // The return status is always 0 and output parameters are never sent back, unlike SQL
            // Server, which returns them after sp_executesql.
            if (rpc) { w.ReturnStatus(0); w.Done(0xFE, 0, 0xE0, 0); }
            w.Send(s, packetSize);
        }

        (ResultSet, int) Run(Statement st, Dictionary<string, object> values)
        {
            using var cmd = new NpgsqlCommand(st.Sql, pg, tx);
            foreach (var name in st.Parameters)
            {
                object v = values[name];
                cmd.Parameters.Add(v is int ? new NpgsqlParameter { Value = v } : new NpgsqlParameter { Value = v ?? DBNull.Value, NpgsqlDbType = NpgsqlDbType.Unknown });
            }
            tx?.Save("standin");
            try
            {
                ResultSet rs = null;
                int count;
                using (var r = cmd.ExecuteReader())
                {
                    if (r.FieldCount > 0)
                    {
                        rs = new ResultSet();
                        var pgNames = new List<string>();
                        for (int i = 0; i < r.FieldCount; i++) { rs.Types.Add(r.GetFieldType(i)); pgNames.Add(r.GetName(i)); }
                        while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rs.Rows.Add(row); }
                        rs.Names = Names(st.Names, pgNames);
                    }
                    r.Close();
                    count = r.RecordsAffected;
                }
                tx?.Release("standin");
                if (st.NewColumns != null) Program.Record(pg, pg.Database, st.NewColumns);
                return (rs, count);
            }
            catch (PostgresException)
            {
                tx?.Rollback("standin");
                throw;
            }
        }

        // The T-SQL names where the query gives them; a star's columns and the rest spelled as the DDL spelled them.
        List<string> Names(List<string> tsql, List<string> pgNames)
        {
            var spell = Program.Spellings.GetOrAdd(pg.Database, _ => new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase));
            string Spell(string n) => spell.TryGetValue(n, out var s) ? s : n;
            if (tsql != null && !tsql.Contains("*") && tsql.Count == pgNames.Count) return tsql;
            if (tsql != null && tsql.Count(x => x == "*") == 1 && pgNames.Count >= tsql.Count - 1)
            {
                int star = tsql.IndexOf("*"), span = pgNames.Count - (tsql.Count - 1);
                return pgNames.Select((n, i) => i < star ? tsql[i] : i < star + span ? Spell(n) : tsql[i - span + 1]).ToList();
            }
            return pgNames.Select(Spell).ToList();
        }

        /// <summary>
        /// Each listed SQLSTATE maps to the SQL Server error number of the same meaning; every
        /// other PostgreSQL error reaches the client as 50000, and all of them carry PostgreSQL's
        /// message text.
        /// </summary>
        static int Number(string sqlState) => sqlState switch
        {
            "23505" => 2627, "42P07" => 2714, "42701" => 2705, "42P01" => 208, "42703" => 207, "42601" => 102,
            "22P02" => 245, "23502" => 515, "42883" => 195, "22001" => 8152, "40P01" => 1205, _ => 50000
        };
    }
}
