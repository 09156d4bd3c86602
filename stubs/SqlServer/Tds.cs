// Stand-in for Microsoft SQL Server (see TdsServer.cs): the TDS 7.4 wire forms, data types and tokens (MS-TDS).
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Text;
using SqlEngine;

namespace SqlServer
{
    /// <summary>A TDS TYPE_INFO: type code, length, precision/scale and collation.</summary>
    sealed class TdsType
    {
        public byte Code, Prec, Scale;
        public int Len;
        public byte[] Coll;
        public TdsType(byte code, int len = 0, byte[] coll = null) { Code = code; Len = len; Coll = coll; }
        public bool Plp => Len == 0xFFFF && Code >= 0xA5;
        public bool Unicode => Code == 0xE7 || Code == 0xEF || Code == 0x63;
        public bool Chars => Unicode || Code == 0xA7 || Code == 0xAF || Code == 0x23;
        static readonly DateTime Base = new DateTime(1900, 1, 1);
        /// <summary>Default collation Chinese_PRC_CI_AS (code page 936), as the Chinese servers of these parts had.</summary>
        public static readonly byte[] DefaultCollation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        public static TdsType Read(BinaryReader r)
        {
            var t = new TdsType(r.ReadByte());
            switch (t.Code)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: t.Len = r.ReadByte(); break;
                case 0x6A: case 0x6C: t.Len = r.ReadByte(); t.Prec = r.ReadByte(); t.Scale = r.ReadByte(); break;
                case 0xA5: case 0xAD: t.Len = r.ReadUInt16(); break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: t.Len = r.ReadUInt16(); t.Coll = r.ReadBytes(5); break;
                case 0x23: case 0x63: t.Len = r.ReadInt32(); t.Coll = r.ReadBytes(5); break;
                case 0x22: t.Len = r.ReadInt32(); break;
                // Any other type code throws error 8009 here, while SQL Server also accepts
                // further TDS 7.4 types in requests, such as the fixed-length integer types and
                // the date, time and datetime2 types.
                default: throw new SqlEngineException("TDS data type 0x" + t.Code.ToString("X2") + " is not supported", 8009);
            }
            return t;
        }

        public void Write(BinaryWriter w)
        {
            w.Write(Code);
            if (Code == 0x6A || Code == 0x6C) { w.Write((byte)Len); w.Write(Prec); w.Write(Scale); }
            else if (Code >= 0xA5) { w.Write((ushort)Len); if (Chars) w.Write(Coll ?? DefaultCollation); }
            else w.Write((byte)Len);
        }

        Encoding Encoding => Unicode ? Encoding.Unicode
            : Encoding.GetEncoding(CultureInfo.GetCultureInfo(BitConverter.ToInt32(Coll, 0) & 0xFFFFF).TextInfo.ANSICodePage);

        public object ReadValue(BinaryReader r)
        {
            if (Code >= 0xA5 || Code == 0x22 || Code == 0x23 || Code == 0x63)
            {
                byte[] b;
                if (Plp) b = ReadPlp(r);
                else { int n = Code < 0x64 ? r.ReadInt32() : r.ReadUInt16(); b = n == -1 || n == 0xFFFF && Code >= 0xA5 ? null : r.ReadBytes(n); }
                if (b == null) return DBNull.Value;
                return Chars ? (object)Encoding.GetString(b) : b;
            }
            int len = r.ReadByte();
            if (len == 0) return DBNull.Value;
            switch (Code)
            {
                case 0x26: return len == 1 ? r.ReadByte() : len == 2 ? r.ReadInt16() : len == 4 ? r.ReadInt32() : (object)r.ReadInt64();
                case 0x68: return r.ReadByte() != 0;
                case 0x6D: return len == 4 ? (double)r.ReadSingle() : r.ReadDouble();
                case 0x6E: return (len == 4 ? r.ReadInt32() : ((long)r.ReadInt32() << 32) | r.ReadUInt32()) / 10000m;
                case 0x24: return new Guid(r.ReadBytes(16));
                case 0x6F:
                    if (len == 4) return Base.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16());
                    int days = r.ReadInt32();
                    return Base.AddDays(days).AddMilliseconds((int)((r.ReadUInt32() * 10.0 + 0.5) / 3));
                default: // decimal, numeric
                    bool positive = r.ReadByte() == 1;
                    var data = new int[4];
                    for (int i = 0; i < (len - 1) / 4; i++) data[i] = r.ReadInt32();
                    return new SqlDecimal(Prec, Scale, positive, data).Value;
            }
        }

        static byte[] ReadPlp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (int n; (n = r.ReadInt32()) > 0;) ms.Write(r.ReadBytes(n), 0, n);
            return ms.ToArray();
        }

        public void WriteValue(BinaryWriter w, object v)
        {
            bool nul = v == null || v is DBNull;
            if (Code >= 0xA5)
            {
                byte[] b = nul ? null : Chars ? Encoding.GetBytes(v is DateTime d0 ? d0.ToString("yyyy-MM-dd HH:mm:ss.fff")
                    : Convert.ToString(v, CultureInfo.InvariantCulture)) : v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString());
                if (!Plp) { w.Write((ushort)(b == null ? 0xFFFF : b.Length)); if (b != null) w.Write(b); }
                else if (b == null) w.Write(ulong.MaxValue);
                else { w.Write((ulong)b.Length); if (b.Length > 0) { w.Write(b.Length); w.Write(b); } w.Write(0); }
                return;
            }
            w.Write((byte)(nul ? 0 : Code == 0x6A || Code == 0x6C ? 17 : Len));
            if (nul) return;
            var c = CultureInfo.InvariantCulture;
            switch (Code)
            {
                case 0x26:
                    if (Len == 1) w.Write(Convert.ToByte(v, c)); else if (Len == 2) w.Write(Convert.ToInt16(v, c));
                    else if (Len == 4) w.Write(Convert.ToInt32(v, c)); else w.Write(Convert.ToInt64(v, c));
                    break;
                case 0x68: w.Write((byte)(Convert.ToBoolean(v is string s0 ? (object)(s0 != "0" && s0 != "" && s0.ToLower() != "false") : v, c) ? 1 : 0)); break;
                case 0x6D: if (Len == 4) w.Write(Convert.ToSingle(v, c)); else w.Write(Convert.ToDouble(v, c)); break;
                case 0x6E:
                    long m = (long)Math.Round(Convert.ToDecimal(v, c) * 10000);
                    if (Len == 4) w.Write((int)m); else { w.Write((int)(m >> 32)); w.Write((uint)m); }
                    break;
                case 0x24: w.Write((v is Guid g ? g : new Guid(v.ToString())).ToByteArray()); break;
                case 0x6F:
                    DateTime d = v is string s ? Database.ParseDate(s) : Convert.ToDateTime(v, c);
                    if (Len == 4) { w.Write((ushort)(d - Base).Days); w.Write((ushort)d.TimeOfDay.TotalMinutes); break; }
                    long u = (long)Math.Round((d - Base).Ticks * 3 / 100000.0);
                    w.Write((int)Math.Floor(u / 25920000.0)); w.Write((uint)(u - (long)Math.Floor(u / 25920000.0) * 25920000));
                    break;
                default:
                    var dec = SqlDecimal.ConvertToPrecScale(new SqlDecimal(Convert.ToDecimal(v, c)), 38, Scale);
                    w.Write((byte)(dec.IsPositive ? 1 : 0));
                    foreach (int i in dec.Data) w.Write(i);
                    break;
            }
        }

        /// <summary>The type a result column is sent as, from the engine's column type (and the longest value).</summary>
        public static TdsType Of(DataColumn col)
        {
            // Column types here come from the .NET type of the column and from its values.
            // Decimals always get precision 38, and every other column becomes NVARCHAR or
            // VARBINARY of 8000 bytes or MAX. SQL Server instead sends each column's declared
            // type.
            Type t = col.DataType;
            if (t == typeof(int)) return new TdsType(0x26, 4);
            if (t == typeof(long)) return new TdsType(0x26, 8);
            if (t == typeof(short)) return new TdsType(0x26, 2);
            if (t == typeof(byte)) return new TdsType(0x26, 1);
            if (t == typeof(bool)) return new TdsType(0x68, 1);
            if (t == typeof(double) || t == typeof(float)) return new TdsType(0x6D, 8);
            if (t == typeof(DateTime)) return new TdsType(0x6F, 8);
            if (t == typeof(Guid)) return new TdsType(0x24, 16);
            int max = 0;
            foreach (DataRow row in col.Table.Rows)
            {
                object v = row[col];
                if (v is decimal m) max = Math.Max(max, (decimal.GetBits(m)[3] >> 16) & 0xFF);
                else if (v is byte[] b) max = Math.Max(max, b.Length);
                else if (!(v is DBNull)) max = Math.Max(max, 2 * Convert.ToString(v, CultureInfo.InvariantCulture).Length);
            }
            if (t == typeof(decimal)) return new TdsType(0x6A, 17) { Prec = 38, Scale = (byte)max };
            return new TdsType(t == typeof(byte[]) ? (byte)0xA5 : (byte)0xE7, max > 8000 ? 0xFFFF : 8000);
        }

        /// <summary>The DbType of a parameter sent with this type.</summary>
        public DbType DbType
        {
            get
            {
                switch (Code)
                {
                    case 0x26: return Len == 1 ? DbType.Byte : Len == 2 ? DbType.Int16 : Len == 4 ? DbType.Int32 : DbType.Int64;
                    case 0x68: return DbType.Boolean;
                    case 0x6D: return DbType.Double;
                    case 0x6E: return DbType.Currency;
                    case 0x6F: return DbType.DateTime;
                    case 0x24: return DbType.Guid;
                    case 0x6A: case 0x6C: return DbType.Decimal;
                    default: return Chars ? (Unicode ? DbType.String : DbType.AnsiString) : DbType.Binary;
                }
            }
        }
    }

    /// <summary>A reply being built: the token stream, sent in packets of the session's size.</summary>
    sealed class Reply
    {
        public readonly MemoryStream Data = new MemoryStream();
        public readonly BinaryWriter W;
        public Reply() { W = new BinaryWriter(Data, Encoding.Unicode); }

        public void BVarChar(string s) { s = s ?? ""; W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }

        /// <summary>A token with a ushort length before its body.</summary>
        public void Token(byte type, Action body)
        {
            W.Write(type);
            long at = Data.Position;
            W.Write((ushort)0);
            body();
            long end = Data.Position;
            Data.Position = at;
            W.Write((ushort)(end - at - 2));
            Data.Position = end;
        }

        public void EnvChange(byte type, string now, string old) => Token(0xE3, () => { W.Write(type); BVarChar(now); BVarChar(old); });
        public void EnvChange(byte type, byte[] now, byte[] old) => Token(0xE3, () => { W.Write(type); W.Write((byte)now.Length); W.Write(now); W.Write((byte)old.Length); W.Write(old); });

        public void Done(byte token, ushort status, long count, ushort cmd = 0)
        {
            W.Write(token); W.Write(status); W.Write(cmd); W.Write(count);
        }

        public void Error(int number, string message, byte severity = 16) => Token(0xAA, () =>
        {
            W.Write(number); W.Write((byte)1); W.Write(severity);
            UsVarChar(message.Length > 4000 ? message.Substring(0, 4000) : message);
            // The server name here is fixed, the procedure name is empty, and the line number is
            // always 1, where SQL Server reports its instance name and the line in the batch that
            // raised the error.
            BVarChar("SqlServer"); BVarChar(""); W.Write(1);
        });

        public void Table(DataTable t)
        {
            var types = new TdsType[t.Columns.Count];
            W.Write((byte)0x81);
            W.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = TdsType.Of(t.Columns[i]);
                W.Write(0); W.Write((ushort)0x0009);
                types[i].Write(W);
                BVarChar(t.Columns[i].ColumnName);
            }
            foreach (DataRow row in t.Rows)
            {
                W.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++) types[i].WriteValue(W, row[i]);
            }
        }

        public void ReturnValue(int ordinal, string name, TdsType type, object value)
        {
            W.Write((byte)0xAC); W.Write((ushort)ordinal); BVarChar(name); W.Write((byte)1); W.Write(0); W.Write((ushort)1);
            type.Write(W);
            type.WriteValue(W, value);
        }

        public void Send(Stream s, int packetSize, byte type = 4)
        {
            byte[] all = Data.ToArray();
            int room = packetSize - 8, pos = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(room, all.Length - pos);
                bool last = pos + n >= all.Length;
                var p = new byte[n + 8];
                // Header bytes 4 and 5 (the session id) and byte 7 (the window) stay zero in this
                // stub, whereas SQL Server writes the session's SPID into bytes 4 and 5 of each
                // packet it sends.
                p[0] = type; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Buffer.BlockCopy(all, pos, p, 8, n);
                s.Write(p, 0, p.Length);
                pos += n;
            } while (pos < all.Length);
            s.Flush();
        }
    }
}
