// Part of the SQL Server stand-in (see Program.cs): the TDS side, which reads the client's packets
// (pre-login, login, SQL batches, RPC calls) and writes the server's tokens and rows back.
using System.Buffers.Binary;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>
/// Each connection is a Session on its own thread, which reads one whole message, answers it and
/// sends the reply before reading again. Result columns are described from these few kinds of
/// SQLite value, not from the types a real SQL Server table declares.
/// </summary>
enum Kind { Int, Real, Text, Blob, Date, Bit }

sealed class Col(string name, Kind kind, int size = 0)
{
    public string Name = name;
    public Kind Kind = kind;
    public int Size = size;
    public bool Max;
}

sealed class Result
{
    public Col[] Cols;
    public List<object[]> Rows;
    public long? Count;
    public byte CurCmd;
    public byte[] Env;
}

sealed partial class Session(Server server, TcpClient client)
{
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    static readonly DateTime Epoch1900 = new(1900, 1, 1);
    readonly NetworkStream net = client.GetStream();
    readonly MemoryStream outBuf = new();
    readonly int spid = server.NewSpid();
    int packetSize = 4096;
    public string Host = "", User = "", Db, LoginDb;
    public volatile bool Killed;
    SqliteConnection conn;
    SqliteTransaction tx;

    public void Run()
    {
        lock (server.Gate) server.Sessions.Add(this);
        try
        {
            while (true)
            {
                var (type, status, msg) = ReadMessage();
                if (type < 0 || Killed) break;
                // A reset only rolls back the open transaction (when that bit asks for it) and
                // goes back to the login database, while the real server also drops temporary
                // objects and restores session settings.
                if ((status & 0x18) != 0 && conn != null) Reset((status & 0x08) != 0);
                try
                {
                    switch (type)
                    {
                        case 18: PreLogin(); break;
                        case 16: Login(msg); break;
                        case 1: Batch(Encoding.Unicode.GetString(msg, Headers(msg), msg.Length - Headers(msg))); break;
                        case 3: Rpc(msg); break;
                        case 14: Transaction(msg); break;
                        // Attention is answered at once and cancels nothing, since the previous
                        // request has already finished here; the real server stops whatever
                        // request is running.
                        case 6: Done(0xFD, 0x20, 0, null); Send(); break;
                    }
                }
                catch (Exception e) when (e is not (IOException or SocketException or ObjectDisposedException))
                {
                    outBuf.SetLength(0);
                    Error(e is SqlError se ? se.Number : 50000, e.Message);
                    Done(0xFD, 2, 0, null);
                    Send();
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine($"session {spid}: {e}"); }
        finally
        {
            lock (server.Gate)
            {
                server.Sessions.Remove(this);
                Db = null;
            }
            tx?.Dispose();
            conn?.Dispose();
            client.Dispose();
        }
    }

    public bool Alive
    {
        get
        {
            try { return !Killed && !(client.Client.Poll(0, SelectMode.SelectRead) && client.Client.Available == 0); }
            catch (Exception) { return false; }
        }
    }

    public void Kill()
    {
        Killed = true;
        Db = null;
        try { client.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
    }

    (int, int, byte[]) ReadMessage()
    {
        var ms = new MemoryStream();
        var head = new byte[8];
        int type = -1, status = 0;
        while (true)
        {
            if (!Fill(head)) return (-1, 0, null);
            if (type < 0) { type = head[0]; status = head[1]; }
            var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(head.AsSpan(2)) - 8];
            if (!Fill(body)) return (-1, 0, null);
            ms.Write(body);
            if ((head[1] & 1) != 0) return (type, status, ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        for (int got = 0, n; got < b.Length; got += n)
            if ((n = net.Read(b, got, b.Length - got)) <= 0) return false;
        return true;
    }

    static int Headers(byte[] m) => m.Length >= 4 ? (int)BinaryPrimitives.ReadUInt32LittleEndian(m) : 0;

    void Send()
    {
        var data = outBuf.ToArray();
        outBuf.SetLength(0);
        int max = packetSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var pkt = new byte[n + 8];
            pkt[0] = 4;
            pkt[1] = (byte)(off + n >= data.Length ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(pkt.AsSpan(2), (ushort)(n + 8));
            BinaryPrimitives.WriteUInt16BigEndian(pkt.AsSpan(4), (ushort)spid);
            pkt[6] = id++;
            Array.Copy(data, off, pkt, 8, n);
            net.Write(pkt);
            off += n;
        } while (off < data.Length);
    }

    void B(params byte[] b) => outBuf.Write(b);
    void U16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); outBuf.Write(s); }
    void U32(long v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(s, (uint)v); outBuf.Write(s); }
    void U64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); outBuf.Write(s); }
    void BVar(string s) { B((byte)s.Length); B(Encoding.Unicode.GetBytes(s)); }
    void USVar(string s) { U16(s.Length); B(Encoding.Unicode.GetBytes(s)); }

    static byte[] EnvChange(byte type, byte[] newV, byte[] oldV)
    {
        var b = new byte[4 + newV.Length + oldV.Length];
        b[0] = 0xE3;
        BinaryPrimitives.WriteUInt16LittleEndian(b.AsSpan(1), (ushort)(b.Length - 3));
        b[3] = type;
        newV.CopyTo(b, 4);
        oldV.CopyTo(b, 4 + newV.Length);
        return b;
    }

    static byte[] BStr(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];
    static byte[] EnvDb(string newDb, string oldDb) => EnvChange(1, BStr(newDb), BStr(oldDb ?? ""));

    void Done(byte token, int status, byte curCmd, long? count)
    {
        B(token);
        U16(status | (count.HasValue ? 0x10 : 0));
        U16(curCmd);
        U64(count ?? 0);
    }

    void Error(int number, string message)
    {
        var start = outBuf.Length;
        B(0xAA); U16(0); U32(number); B(1, 16);
        USVar(message); BVar(Environment.MachineName); BVar(""); U32(1);
        var end = outBuf.Length;
        outBuf.Position = start + 1;
        U16((int)(end - start - 3));
        outBuf.Position = end;
    }

    void PreLogin()
    {
        B(0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF);
        B(15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0);
        Send();
    }

    /// <summary>
    /// Any user gets in: the password and the other authentication fields are never read, unlike
    /// SQL Server, which refuses a login that fails authentication; only a SqlError from Select
    /// stops the login.
    /// </summary>
    void Login(byte[] m)
    {
        string Str(int at) => Encoding.Unicode.GetString(m, BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(at)),
            BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(at + 2)) * 2);
        Host = Str(36);
        User = Str(40);
        var db = Str(68);
        LoginDb = db.Length > 0 ? db : "master";
        var size = (int)Math.Clamp(BinaryPrimitives.ReadUInt32LittleEndian(m.AsSpan(8)), 512, 32767);
        try
        {
            Select(LoginDb);
        }
        catch (SqlError e)
        {
            Error(e.Number, e.Message);
            Error(18456, $"Login failed for user '{User}'.");
            Done(0xFD, 2, 0, null);
            Send();
            Killed = true;
            return;
        }
        B(EnvDb(Db, "master"));
        B(EnvChange(7, [5, .. Collation], [0]));
        B(EnvChange(4, BStr(size.ToString()), BStr(packetSize.ToString())));
        var prog = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        B(0xAD); U16(10 + prog.Length); B(1, 0x74, 0, 0, 4, (byte)(prog.Length / 2)); B(prog); B(15, 0, 0x07, 0xD0);
        Done(0xFD, 0, 0, null);
        Send();
        packetSize = size;
    }

    void Reset(bool endTran)
    {
        if (endTran)
        {
            try { tx?.Rollback(); } catch (SqliteException) { }
            tx = null;
        }
        if (!Db.Equals(LoginDb, StringComparison.OrdinalIgnoreCase))
            try { Select(LoginDb); } catch (SqlError) { }
        B(EnvChange(18, [0], [0]));
    }

    void Transaction(byte[] m)
    {
        int p = Headers(m);
        int req = BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(p));
        byte[] desc = [8, 1, 0, 0, 0, 0, 0, 0, (byte)spid];
        try
        {
            if (req == 5)
            {
                tx = conn.BeginTransaction();
                B(EnvChange(8, desc, [0]));
            }
            else if (req is 7 or 8)
            {
                if (req == 7) tx?.Commit(); else tx?.Rollback();
                tx?.Dispose();
                tx = null;
                B(EnvChange((byte)(req == 7 ? 9 : 10), [0], desc));
            }
            Done(0xFD, 0, 0, null);
        }
        catch (SqliteException e)
        {
            Error(50000, e.Message);
            Done(0xFD, 2, 0, null);
        }
        Send();
    }

    void Batch(string sql) => Respond(sql, new(StringComparer.OrdinalIgnoreCase), false);

    void Rpc(byte[] m)
    {
        int p = Headers(m);
        int nameLen = BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(p));
        p += 2;
        string proc = null;
        // Only procedure id 10 is recognised; any other id, such as sp_prepare or sp_execute that
        // the real server runs, becomes the text "unsupported procedure" and is not run as a
        // procedure.
        if (nameLen == 0xFFFF) { proc = BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(p)) == 10 ? "sp_executesql" : "?"; p += 2; }
        else { proc = Encoding.Unicode.GetString(m, p, nameLen * 2); p += nameLen * 2; }
        p += 2;
        var args = new List<(string, object)>();
        while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF)
        {
            var name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += 1 + m[p] * 2 + 1;
            args.Add((name, Value(m, ref p)));
        }
        var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        string sql;
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && args.Count > 0)
        {
            sql = args[0].Item2 as string ?? "";
            foreach (var (n, v) in args.Skip(2)) prms[n] = v;
        }
        else
        {
            var names = args.Select((a, i) => a.Item1.Length > 0 ? a.Item1 : "@p" + i).ToList();
            for (int i = 0; i < args.Count; i++) prms[names[i]] = args[i].Item2;
            sql = proc == "?" ? "unsupported procedure" : "EXEC " + proc + " " + string.Join(", ", names);
        }
        Respond(sql, prms, true);
    }

    static object Value(byte[] m, ref int p)
    {
        byte t = m[p++];
        int len, scale = 7;
        switch (t)
        {
            case 0x1F: return null;
            case 0x30 or 0x32: len = 1; break;
            case 0x34: len = 2; break;
            case 0x38 or 0x3A or 0x3B or 0x7A: len = 4; break;
            case 0x3C or 0x3D or 0x3E or 0x7F: len = 8; break;
            case 0x24 or 0x26 or 0x68 or 0x6D or 0x6E or 0x6F: p++; len = m[p++]; break;
            case 0x6A or 0x6C: scale = m[p + 2]; p += 3; len = m[p++]; break;
            case 0x28: len = m[p++]; break;
            case 0x29 or 0x2A or 0x2B: scale = m[p++]; len = m[p++]; break;
            case 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF:
            {
                int max = BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(p));
                p += t is 0xA5 or 0xAD ? 2 : 7;
                byte[] bytes;
                if (max == 0xFFFF)
                {
                    if (BinaryPrimitives.ReadUInt64LittleEndian(m.AsSpan(p)) == ulong.MaxValue) { p += 8; return null; }
                    p += 8;
                    var ms = new MemoryStream();
                    for (int n; (n = (int)BinaryPrimitives.ReadUInt32LittleEndian(m.AsSpan(p))) != 0; p += n) { p += 4; ms.Write(m, p, n); }
                    p += 4;
                    bytes = ms.ToArray();
                }
                else
                {
                    len = BinaryPrimitives.ReadUInt16LittleEndian(m.AsSpan(p));
                    p += 2;
                    if (len == 0xFFFF) return null;
                    bytes = m[p..(p + len)];
                    p += len;
                }
                return t switch { 0xE7 or 0xEF => Encoding.Unicode.GetString(bytes), 0xA7 or 0xAF => Encoding.Latin1.GetString(bytes), _ => bytes };
            }
            case 0x22 or 0x23 or 0x63:
            {
                p += t == 0x22 ? 4 : 9;
                len = (int)BinaryPrimitives.ReadUInt32LittleEndian(m.AsSpan(p));
                p += 4;
                if (len == -1) return null;
                var bytes = m[p..(p + len)];
                p += len;
                return t switch { 0x63 => Encoding.Unicode.GetString(bytes), 0x23 => Encoding.Latin1.GetString(bytes), _ => bytes };
            }
            default: throw new SqlError(8009, $"The incoming RPC parameter type 0x{t:X2} is not supported.");
        }
        if (len == 0 && t != 0x1F) return null;
        var v = m.AsSpan(p, len);
        p += len;
        long Int(ReadOnlySpan<byte> s) { long r = 0; for (int i = s.Length - 1; i >= 0; i--) r = r << 8 | s[i]; return r; }
        DateTime Date(ReadOnlySpan<byte> s) => DateTime.MinValue.AddDays(Int(s));
        TimeSpan Time(ReadOnlySpan<byte> s) => TimeSpan.FromTicks(Int(s) * (long)Math.Pow(10, 7 - scale));
        switch (t)
        {
            case 0x30 or 0x32 or 0x68: return (long)v[0];
            case 0x34: return (long)BinaryPrimitives.ReadInt16LittleEndian(v);
            case 0x38 or 0x7F or 0x26:
                return len switch { 1 => v[0], 2 => BinaryPrimitives.ReadInt16LittleEndian(v), 4 => BinaryPrimitives.ReadInt32LittleEndian(v), _ => BinaryPrimitives.ReadInt64LittleEndian(v) };
            case 0x3B or 0x3E or 0x6D: return len == 4 ? BinaryPrimitives.ReadSingleLittleEndian(v) : BinaryPrimitives.ReadDoubleLittleEndian(v);
            case 0x3C or 0x7A or 0x6E:
                return len == 4 ? BinaryPrimitives.ReadInt32LittleEndian(v) / 10000.0
                    : ((long)BinaryPrimitives.ReadInt32LittleEndian(v) << 32 | BinaryPrimitives.ReadUInt32LittleEndian(v[4..])) / 10000.0;
            case 0x24: return new Guid(v).ToString();
            case 0x6A or 0x6C:
            {
                var mag = new System.Numerics.BigInteger(v[1..], isUnsigned: true);
                // Decimal and numeric parameters become double, so digits beyond double precision
                // are lost where the real server keeps them exact; the date and time types below
                // are passed on as text.
                return (double)mag / Math.Pow(10, scale) * (v[0] == 0 ? -1 : 1);
            }
            case 0x3A or 0x3D or 0x6F:
                return Text(len == 4
                    ? Epoch1900.AddDays(BinaryPrimitives.ReadUInt16LittleEndian(v)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(v[2..]))
                    : Epoch1900.AddDays(BinaryPrimitives.ReadInt32LittleEndian(v)).AddTicks((long)Math.Round(BinaryPrimitives.ReadUInt32LittleEndian(v[4..]) * 10_000_000.0 / 300)));
            case 0x28: return Text(Date(v));
            case 0x29: return Time(v).ToString(@"hh\:mm\:ss\.fff");
            case 0x2A: return Text(Date(v[^3..]) + Time(v[..^3]));
            default:
                var off = TimeSpan.FromMinutes(BinaryPrimitives.ReadInt16LittleEndian(v[^2..]));
                return new DateTimeOffset(Date(v[^5..^2]) + Time(v[..^5]) + off, off).ToString("yyyy-MM-dd HH:mm:ss.fff zzz", CultureInfo.InvariantCulture);
        }
    }

    public static string Text(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    void Respond(string sql, Dictionary<string, object> prms, bool rpc)
    {
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        bool failed = false;
        var results = new List<Result>();
        try
        {
            foreach (var stmt in Split(sql))
            {
                var r = Execute(stmt, prms);
                if (r != null) results.Add(r);
            }
        }
        catch (Exception e)
        {
            failed = true;
            WriteResults(results, done, true);
            var text = e is SqliteException ? Regex.Replace(e.Message, @"^SQLite Error \d+: '(.*)'\.$", "$1", RegexOptions.Singleline) : e.Message;
            // A failure that is not a SqlError gets number 208 if SQLite reports a missing table
            // and 50000 otherwise, with SQLite's own text, not the real server's error number and
            // message.
            Error(e is SqlError se ? se.Number : text.StartsWith("no such table") ? 208 : 50000, text);
        }
        if (!failed) WriteResults(results, done, rpc);
        if (rpc)
        {
            B(0x79); U32(failed ? -6 : 0);
            Done(0xFE, failed ? 2 : 0, 0, null);
        }
        else if (failed || results.Count == 0) Done(0xFD, failed ? 2 : 0, 0, null);
        Send();
    }

    void WriteResults(List<Result> results, byte done, bool more)
    {
        for (int i = 0; i < results.Count; i++)
        {
            var r = results[i];
            if (r.Cols != null) WriteRows(r);
            if (r.Env != null) B(r.Env);
            Done(done, more || i < results.Count - 1 ? 1 : 0, r.CurCmd, r.Count);
        }
    }

    void WriteRows(Result r)
    {
        B(0x81); U16(r.Cols.Length);
        foreach (var c in r.Cols)
        {
            U32(0); U16(0x0001);
            // Types follow the value kind, not a declared column type: every Real is sent as
            // float, every Date as datetime, and text as nvarchar(4000) or nvarchar(max), where
            // the real server describes each column as declared.
            switch (c.Kind)
            {
                case Kind.Int: B(0x26, (byte)c.Size); break;
                case Kind.Real: B(0x6D, 8); break;
                case Kind.Bit: B(0x68, 1); break;
                case Kind.Date: B(0x6F, 8); break;
                case Kind.Text: B(0xE7); U16(c.Max ? 0xFFFF : 8000); B(Collation); break;
                default: B(0xA5); U16(c.Max ? 0xFFFF : 8000); break;
            }
            BVar(c.Name);
        }
        foreach (var row in r.Rows)
        {
            B(0xD1);
            for (int i = 0; i < r.Cols.Length; i++)
            {
                var c = r.Cols[i];
                var v = row[i];
                switch (c.Kind)
                {
                    case Kind.Int or Kind.Bit or Kind.Real or Kind.Date:
                        if (v == null) { B(0); break; }
                        if (c.Kind == Kind.Real) { B(8); U64(BitConverter.DoubleToInt64Bits((double)v)); }
                        else if (c.Kind == Kind.Bit) B(1, (byte)((long)v != 0 ? 1 : 0));
                        else if (c.Kind == Kind.Int) { B((byte)c.Size); if (c.Size == 4) U32((long)v); else U64((long)v); }
                        else
                        {
                            var d = (DateTime)v;
                            long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / 10_000_000);
                            var days = (d.Date - Epoch1900).Days;
                            if (ticks >= 300L * 86400) { days++; ticks = 0; }
                            B(8); U32(days); U32(ticks);
                        }
                        break;
                    default:
                        var bytes = v == null ? null : v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                        if (!c.Max) { U16(bytes?.Length ?? 0xFFFF); if (bytes != null) B(bytes); }
                        else if (bytes == null) U64(-1);
                        else { U64(bytes.Length); if (bytes.Length > 0) { U32(bytes.Length); B(bytes); } U32(0); }
                        break;
                }
            }
        }
    }
}
