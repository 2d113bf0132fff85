// Stand-in for SQL Server's side of the TDS 7.4 protocol: packet framing and the tokens SQL Server answers with
// (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE, ERROR, RETURNSTATUS), the column types the programs unbox
// (INT, SMALLINT, DECIMAL, VARCHAR, DATETIME) and the packets a client sends (read by Session).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    sealed class ResultSet
    {
        public List<string> Names = new();
        public List<Type> Types = new();
        public List<object[]> Rows = new();
    }

    sealed class TdsWriter
    {
        // SQL_Latin1_General_CP1_CI_AS: VARCHAR text is code page 1252.
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly Encoding Ansi;
        static TdsWriter() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); Ansi = Encoding.GetEncoding(1252); }

        public const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttn = 0x20;
        readonly MemoryStream m = new();
        readonly BinaryWriter w;
        public TdsWriter() { w = new BinaryWriter(m, Encoding.Unicode); }

        void BVarchar(string s) { s ??= ""; w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void UsVarchar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void Token(byte type, Action<BinaryWriter> body)
        {
            var b = new MemoryStream();
            body(new BinaryWriter(b, Encoding.Unicode));
            w.Write(type); w.Write((ushort)b.Length); w.Write(b.ToArray());
        }

        public void EnvChange(byte type, string newValue, string oldValue) => Token(0xE3, b =>
        {
            b.Write(type);
            b.Write((byte)newValue.Length); b.Write(Encoding.Unicode.GetBytes(newValue));
            b.Write((byte)oldValue.Length); b.Write(Encoding.Unicode.GetBytes(oldValue));
        });
        public void EnvChange(byte type, byte[] newValue, byte[] oldValue) => Token(0xE3, b =>
        {
            b.Write(type);
            b.Write((byte)newValue.Length); b.Write(newValue);
            b.Write((byte)oldValue.Length); b.Write(oldValue);
        });

        /// <summary>
        /// Both versions below are fixed, whatever TDS version the login asked for, where SQL
        /// Server acknowledges the version it agreed on with the client.
        /// </summary>
        public void LoginAck() => Token(0xAD, b =>
        {
            b.Write((byte)1);
            b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });           // TDS 7.4
            string name = "Microsoft SQL Server";
            b.Write((byte)name.Length); b.Write(Encoding.Unicode.GetBytes(name));
            b.Write(new byte[] { 11, 0, 0x0B, 0xB8 });                // 11.0.3000
        });

        public void Error(int number, byte cls, string message, int line = 1) => Token(0xAA, b =>
        {
            b.Write(number); b.Write((byte)1); b.Write(cls);
            if (message.Length > 4000) message = message[..4000];
            b.Write((ushort)message.Length); b.Write(Encoding.Unicode.GetBytes(message));
            // Every error names this fixed server, not the instance's name as SQL Server gives.
            string server = "SQLSERVER-STANDIN";
            b.Write((byte)server.Length); b.Write(Encoding.Unicode.GetBytes(server));
            b.Write((byte)0);
            b.Write(line);
        });

        public void Done(byte token, ushort status, ushort curCmd, long count)
        {
            w.Write(token); w.Write(status); w.Write(curCmd); w.Write(count);
        }
        public void ReturnStatus(int value) { w.Write((byte)0x79); w.Write(value); }

        // Each column goes as SQL Server would send it: INT (also for COUNT and SUM of ints, which PostgreSQL makes
        // bigint), SMALLINT, DECIMAL(38, scale of the values), VARCHAR (MAX when a value exceeds 8000 bytes),
        // DATETIME (also for date), BIT, FLOAT.
        public void Result(ResultSet r)
        {
            int n = r.Names.Count;
            var kind = new char[n];
            var scale = new byte[n];
            var max = new bool[n];
            w.Write((byte)0x81); w.Write((ushort)n);
            for (int c = 0; c < n; c++)
            {
                var t = r.Types[c];
                w.Write(0); w.Write((ushort)0x0009);                    // user type; nullable, updatable unknown
                if (t == typeof(short)) { w.Write((byte)0x26); w.Write((byte)2); kind[c] = 'h'; }
                else if (t == typeof(int) || t == typeof(long)) { w.Write((byte)0x26); w.Write((byte)4); kind[c] = 'i'; }
                else if (t == typeof(decimal))
                {
                    scale[c] = (byte)r.Rows.Select(row => row[c] is decimal d ? d.Scale : 0).DefaultIfEmpty(0).Max();
                    // Precision is always 38 and scale the largest found in the rows, not the
                    // declared ones SQL Server sends; an empty result gets scale 0.
                    w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(scale[c]); kind[c] = 'd';
                }
                else if (t == typeof(DateTime)) { w.Write((byte)0x6F); w.Write((byte)8); kind[c] = 't'; }
                else if (t == typeof(bool)) { w.Write((byte)0x68); w.Write((byte)1); kind[c] = 'b'; }
                else if (t == typeof(double) || t == typeof(float)) { w.Write((byte)0x6D); w.Write((byte)8); kind[c] = 'f'; }
                else
                {
                    // Every other type, Unicode text included, goes as VARCHAR in code page 1252,
                    // so characters outside it are replaced, whereas SQL Server sends NVARCHAR
                    // columns as UTF-16.
                    for (int k = 0; k < r.Rows.Count; k++) if (r.Rows[k][c] is not DBNull) r.Rows[k][c] = Ansi.GetBytes(Convert.ToString(r.Rows[k][c], System.Globalization.CultureInfo.InvariantCulture));
                    max[c] = r.Rows.Any(row => row[c] is byte[] b && b.Length > 8000);
                    w.Write((byte)0xA7); w.Write(max[c] ? (ushort)0xFFFF : (ushort)8000); w.Write(Collation); kind[c] = 's';
                }
                BVarchar(r.Names[c]);
            }
            foreach (var row in r.Rows)
            {
                w.Write((byte)0xD1);
                for (int c = 0; c < n; c++)
                {
                    object v = row[c];
                    bool isNull = v is DBNull || v == null;
                    switch (kind[c])
                    {
                        case 'h': if (isNull) w.Write((byte)0); else { w.Write((byte)2); w.Write(Convert.ToInt16(v)); } break;
                        // A bigint outside the int range throws OverflowException while the
                        // response is built, where SQL Server would send the column as BIGINT.
                        case 'i': if (isNull) w.Write((byte)0); else { w.Write((byte)4); w.Write(checked((int)Convert.ToInt64(v))); } break;
                        case 'b': if (isNull) w.Write((byte)0); else { w.Write((byte)1); w.Write((bool)v ? (byte)1 : (byte)0); } break;
                        case 'f': if (isNull) w.Write((byte)0); else { w.Write((byte)8); w.Write(Convert.ToDouble(v)); } break;
                        case 't':
                            if (isNull) { w.Write((byte)0); break; }
                            var dt = (DateTime)v;
                            var days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                            w.Write((byte)8); w.Write(days); w.Write((uint)Math.Round((dt - dt.Date).Ticks * 300.0 / TimeSpan.TicksPerSecond));
                            break;
                        case 'd':
                            if (isNull) { w.Write((byte)0); break; }
                            var dec = (decimal)v;
                            var bi = new System.Numerics.BigInteger(Math.Abs(dec) * Pow10(scale[c]));
                            var mag = new byte[16];
                            var raw = bi.ToByteArray(isUnsigned: true, isBigEndian: false);
                            Array.Copy(raw, mag, Math.Min(raw.Length, 16));
                            w.Write((byte)17); w.Write(dec < 0 ? (byte)0 : (byte)1); w.Write(mag);
                            break;
                        default:
                            var bytes = isNull ? null : (byte[])v;
                            if (!max[c]) { if (isNull) w.Write((ushort)0xFFFF); else { w.Write((ushort)bytes.Length); w.Write(bytes); } }
                            else if (isNull) w.Write(ulong.MaxValue);
                            else { w.Write((ulong)bytes.Length); if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); } w.Write(0); }
                            break;
                    }
                }
            }
        }
        static decimal Pow10(int n) { decimal p = 1; for (int i = 0; i < n; i++) p *= 10; return p; }

        public bool IsEmpty => m.Length == 0;

        // Sends what was written as packets of the given type (0x04 tabular result), the last marked end of message.
        public void Send(NetworkStream s, int packetSize, byte type = 0x04)
        {
            var data = m.ToArray();
            int body = packetSize - 8, off = 0;
            byte id = 1;
            do
            {
                int len = Math.Min(body, data.Length - off);
                bool last = off + len >= data.Length;
                var p = new byte[len + 8];
                p[0] = type; p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((len + 8) >> 8); p[3] = (byte)(len + 8);
                // The header's SPID is the same for every session, where SQL Server gives each
                // session its own.
                p[4] = 0; p[5] = 0x33; p[6] = id++; p[7] = 0;
                Array.Copy(data, off, p, 8, len);
                s.Write(p, 0, p.Length);
                off += len;
            } while (off < data.Length);
            m.SetLength(0);
        }

        public void Raw(byte[] b) => w.Write(b);
    }
}
