// Stand-in for Microsoft SQL Server, which cannot run here: a small TDS 7.4 server on 127.0.0.1 that Mono's own
// System.Data.SqlClient reaches unchanged (SQL authentication, no encryption). Each login's Initial Catalog opens that
// catalog of the SqlEngine (SQLite, T-SQL dialect), one engine database per client session. It runs SQL batches, RPC
// calls of stored procedures and of sp_executesql/sp_prepexec/sp_execute, and transaction manager requests.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SqlEngine;

namespace SqlServer
{
    /// <summary>
    /// Accepts TCP connections on the loopback address and runs each on a background thread as a
    /// Session. A Session reads TDS messages packet by packet and dispatches them by packet type to
    /// prelogin, login, SQL batch, RPC or transaction-manager handling. It writes the reply tokens
    /// back in packets of the size negotiated at login. The Database opened at login serves every
    /// later request of that session and is disposed when the connection ends. A failing request
    /// becomes an ERROR token followed by an error DONE, and the read loop goes on. Stop closes the
    /// listener, which ends the accept loop, and closes every tracked client.
    /// </summary>
    public class TdsServer
    {
        TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();
        public int Port { get; private set; }

        /// <summary>SqlServer.exe [port] [schema folder ...]; data folder: setting SqlEngine.DataFolder or SQLENGINE_DATA.</summary>
        public static void Main(string[] args)
        {
            for (int i = 1; i < args.Length; i++) Database.SchemaFolders.Add(Path.GetFullPath(args[i]));
            var server = new TdsServer();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 1433);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port + ", data folder " + Path.GetFullPath(Database.DataFolder));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts listening on 127.0.0.1 (port 0: a free port, see Port).</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients) foreach (TcpClient c in clients) c.Close();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    c.NoDelay = true;
                    lock (clients) clients.Add(c);
                    new Thread(() => { new Session(c.GetStream()).Run(); lock (clients) clients.Remove(c); c.Close(); }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }
    }

    /// <summary>One client connection: reads requests, answers with token streams.</summary>
    sealed class Session
    {
        static int lastId, lastHandle;
        readonly Stream stream;
        readonly int id = Interlocked.Increment(ref lastId);
        int packetSize = 4096;
        long tx;
        Database db;
        readonly Dictionary<int, string> prepared = new Dictionary<int, string>();

        public Session(Stream s) { stream = s; }

        public void Run()
        {
            try
            {
                byte type, status;
                for (byte[] msg; (msg = Read(out type, out status)) != null;)
                {
                    var o = new Reply();
                    var r = new BinaryReader(new MemoryStream(msg), Encoding.Unicode);
                    // A reset-connection request here only rolls back the open transaction and
                    // forgets prepared handles, whereas real SQL Server also resets session
                    // settings and drops temporary objects.
                    if ((status & 0x18) != 0 && db != null)
                    {
                        if ((status & 0x08) != 0) { db.Rollback(); prepared.Clear(); }
                        o.EnvChange(18, new byte[0], new byte[0]);
                    }
                    long mark = o.Data.Length;
                    try
                    {
                        switch (type)
                        {
                            case 0x12: Prelogin(o); break;
                            case 0x10: Login(r, o); break;
                            case 0x01: Skip(r); Batch(o, Encoding.Unicode.GetString(r.ReadBytes(msg.Length))); break;
                            case 0x03: Skip(r); Rpc(r, o); break;
                            case 0x0E: Skip(r); Transaction(r, o); break;
                            case 0x06: o.Done(0xFD, 0x20, 0); break;
                            default: throw new SqlEngineException("TDS packet type " + type + " is not supported", 8009);
                        }
                    }
                    catch (Exception ex)
                    {
                        o.Data.SetLength(mark); // drop a half-written reply
                        o.Error((ex as SqlEngineException)?.Number ?? 50000, ex.Message);
                        o.Done(type == 3 ? (byte)0xFE : (byte)0xFD, 0x02, 0);
                    }
                    o.Send(stream, packetSize);
                    if (type == 0x10 && db != null) packetSize = Math.Max(512, BitConverter.ToInt32(msg, 8));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally { db?.Dispose(); }
        }

        /// <summary>One message: the packets up to the one with the end-of-message status bit.</summary>
        byte[] Read(out byte type, out byte status)
        {
            var ms = new MemoryStream();
            type = status = 0;
            var head = new byte[8];
            do
            {
                if (!Fill(head)) return null;
                type = head[0];
                status |= head[1];
                var body = new byte[(head[2] << 8 | head[3]) - 8];
                if (!Fill(body)) return null;
                ms.Write(body, 0, body.Length);
            } while ((head[1] & 1) == 0);
            return ms.ToArray();
        }

        bool Fill(byte[] b)
        {
            for (int n, at = 0; at < b.Length; at += n)
                if ((n = stream.Read(b, at, b.Length - at)) <= 0) return false;
            return true;
        }

        static int Peek(Stream s) { int b = s.ReadByte(); s.Position--; return b; }

        static void Skip(BinaryReader r) { r.BaseStream.Position = r.ReadInt32(); } // ALL_HEADERS

        void Prelogin(Reply o)
        {
            // options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off), then their data
            byte[][] data = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, BitConverter.GetBytes(id), new byte[] { 0 } };
            int at = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                o.W.Write((byte)i); o.W.Write((byte)(at >> 8)); o.W.Write((byte)at); o.W.Write((byte)0); o.W.Write((byte)data[i].Length);
                at += data[i].Length;
            }
            o.W.Write((byte)0xFF);
            foreach (byte[] d in data) o.W.Write(d);
        }

        /// <summary>
        /// Only the Initial Catalog and the packet size are taken from the login record, and the
        /// user name and password are never read, so any credentials are accepted where real SQL
        /// Server would reject wrong ones.
        /// </summary>
        void Login(BinaryReader r, Reply o)
        {
            string catalog = Field(r, 68);
            if (catalog.Length == 0) catalog = "master";
            try { db = Database.OpenCatalog(catalog, Dialect.TSql); }
            catch (Exception ex)
            {
                o.Error(4060, "Cannot open database \"" + catalog + "\" requested by the login. The login failed. (" + ex.Message + ")", 11);
                o.Done(0xFD, 0x02, 0);
                return;
            }
            o.EnvChange(1, catalog, "master");
            o.EnvChange(7, TdsType.DefaultCollation, new byte[0]);
            o.Token(0xAD, () =>
            {
                o.W.Write((byte)1); o.W.Write(new byte[] { 0x74, 0, 0, 4 });
                o.BVarChar("Microsoft SQL Server"); o.W.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            int size = BitConverter.ToInt32(((MemoryStream)r.BaseStream).ToArray(), 8);
            o.EnvChange(4, Math.Max(512, size).ToString(), "4096");
            o.Done(0xFD, 0, 0);
        }

        static string Field(BinaryReader r, int at)
        {
            r.BaseStream.Position = at;
            int offset = r.ReadUInt16(), length = r.ReadUInt16();
            r.BaseStream.Position = offset;
            return Encoding.Unicode.GetString(r.ReadBytes(length * 2));
        }

        static readonly Regex TranText = new Regex(@"^\s*(BEGIN\s+TRAN|COMMIT|ROLLBACK)\w*(\s+(TRAN|TRANSACTION|WORK)\b)?\s*;?\s*$", RegexOptions.IgnoreCase);

        /// <summary>Runs T-SQL text; a batch of only BEGIN TRAN, COMMIT or ROLLBACK drives the engine's transaction.</summary>
        SqlResult Execute(string sql, List<SqlParam> ps)
        {
            Match m = TranText.Match(sql);
            if (!m.Success) return db.Execute(sql, ps, Dialect.TSql);
            string verb = m.Groups[1].Value.ToUpperInvariant();
            if (verb.StartsWith("BEGIN")) db.BeginTransaction(); else if (verb == "COMMIT") db.Commit(); else db.Rollback();
            return new SqlResult();
        }

        /// <summary>Runs a request and writes its result sets and counts; tells the client when the transaction began or ended.</summary>
        SqlResult Run(Reply o, bool inProc, Func<SqlResult> run, string sql = "")
        {
            bool was = db.InTransaction;
            SqlResult res;
            try { res = run(); }
            finally
            {
                if (!was && db.InTransaction) o.EnvChange(8, BitConverter.GetBytes(++tx), new byte[0]);
                else if (was && !db.InTransaction) o.EnvChange(Regex.IsMatch(sql, @"\bROLLBACK\b", RegexOptions.IgnoreCase) ? (byte)10 : (byte)9, new byte[0], BitConverter.GetBytes(tx));
            }
            byte done = inProc ? (byte)0xFF : (byte)0xFD;
            foreach (int n in res.Counts) o.Done(done, 0x11, n);
            foreach (DataTable t in res.Tables) { o.Table(t); o.Done(done, 0x01, t.Rows.Count, 0xC1); }
            return res;
        }

        void Batch(Reply o, string sql)
        {
            Run(o, false, () => Execute(sql, null), sql);
            o.Done(0xFD, 0, 0);
        }

        void Transaction(BinaryReader r, Reply o)
        {
            int request = r.ReadUInt16();
            if (request == 5) { db.BeginTransaction(); o.EnvChange(8, BitConverter.GetBytes(++tx), new byte[0]); }
            else if (request == 7 || request == 8)
            {
                // Real SQL Server's rollback request with a savepoint name rolls back to that
                // savepoint; here a non-empty name raises error 8009 instead.
                if (request == 8 && r.ReadByte() > 0) throw new SqlEngineException("ROLLBACK to a savepoint is not supported", 8009);
                if (request == 7) db.Commit(); else db.Rollback();
                o.EnvChange((byte)(request + 2), new byte[0], BitConverter.GetBytes(tx));
            }
            else if (request != 9) throw new SqlEngineException("transaction request " + request + " is not supported", 8009);
            o.Done(0xFD, 0, 0);
        }

        sealed class RpcParam { public string Name; public bool Output; public TdsType Type; public object Value; }

        void Rpc(BinaryReader r, Reply o)
        {
            var calls = new List<Tuple<string, int, List<RpcParam>>>();
            Stream s = r.BaseStream;
            while (s.Position < s.Length)
            {
                int n = r.ReadUInt16(), procId = 0;
                string name = null;
                if (n == 0xFFFF) procId = r.ReadUInt16(); else name = Encoding.Unicode.GetString(r.ReadBytes(n * 2));
                r.ReadUInt16(); // option flags
                var ps = new List<RpcParam>();
                while (s.Position < s.Length && Peek(s) < 0x80)
                {
                    var p = new RpcParam { Name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)), Output = (r.ReadByte() & 1) != 0 };
                    p.Type = TdsType.Read(r);
                    p.Value = p.Type.ReadValue(r);
                    ps.Add(p);
                }
                if (s.Position < s.Length) s.Position++; // batch separator
                calls.Add(Tuple.Create(name, procId, ps));
            }
            for (int i = 0; i < calls.Count; i++) Call(o, calls[i].Item1, calls[i].Item2, calls[i].Item3, i == calls.Count - 1);
        }

        /// <summary>One RPC: sp_executesql (10), sp_prepexec (13), sp_execute (12), sp_unprepare (15) or a stored procedure.</summary>
        void Call(Reply o, string name, int procId, List<RpcParam> ps, bool last)
        {
            if (name != null && name.TrimStart('[').StartsWith("sp_executesql", StringComparison.OrdinalIgnoreCase)) procId = 10;
            int first = procId == 10 ? 2 : procId == 13 ? 3 : procId == 12 ? 1 : 0;
            var args = new List<SqlParam>();
            for (int i = first; i < ps.Count; i++)
                args.Add(new SqlParam(ps[i].Name, ps[i].Value) { Type = ps[i].Type.DbType, Direction = ps[i].Output ? ParameterDirection.InputOutput : ParameterDirection.Input });
            SqlResult res;
            try
            {
                switch (procId)
                {
                    case 0: res = Run(o, true, () => db.ExecuteProcedure(name, args), name); break;
                    case 10: res = Run(o, true, () => Execute((string)ps[0].Value, args), (string)ps[0].Value); break;
                    case 13:
                        int handle = Interlocked.Increment(ref lastHandle);
                        prepared[handle] = (string)ps[2].Value;
                        ps[0].Value = handle;
                        res = Run(o, true, () => Execute((string)ps[2].Value, args), (string)ps[2].Value);
                        break;
                    case 12:
                        string sql;
                        if (!prepared.TryGetValue(Convert.ToInt32(ps[0].Value), out sql)) throw new SqlEngineException("Could not find prepared statement with handle " + ps[0].Value + ".", 8179);
                        res = Run(o, true, () => Execute(sql, args), sql);
                        break;
                    case 15: prepared.Remove(Convert.ToInt32(ps[0].Value)); res = new SqlResult(); break;
                    default: throw new SqlEngineException("system procedure " + procId + " is not supported", 2812);
                }
            }
            catch (Exception ex)
            {
                o.Error((ex as SqlEngineException)?.Number ?? 50000, ex.Message);
                o.Done(0xFE, (ushort)(last ? 0x02 : 0x03), 0);
                return;
            }
            o.W.Write((byte)0x79); o.W.Write(res.ReturnValue ?? 0);
            for (int i = 0; i < ps.Count; i++)
                if (ps[i].Output) o.ReturnValue(i, ps[i].Name, ps[i].Type, i < first ? ps[i].Value : args[i - first].Value);
            o.Done(0xFE, (ushort)(last ? 0 : 1), 0);
        }
    }
}
