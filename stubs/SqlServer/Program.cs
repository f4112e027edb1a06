// Stands in for Microsoft SQL Server: a TDS (7.4) server and SQL Browser (SSRP, UDP 1434) that
// hands the SQL on to SQLite, one file <name>.db a database in its data folder.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>
/// Every --instance name shares this one port and one data folder, whereas each real SQL Server
/// instance is a separate server with its own port and its own databases.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        int port = 1433;
        string data = "sqldata";
        var instances = new List<string>();
        var scripts = new List<string[]>();
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--data": data = args[i + 1]; break;
                case "--instance": instances.Add(args[i + 1]); break;
                case "--script": scripts.Add(args[i + 1].Split('=', 2)); break;
                default: Console.Error.WriteLine($"unknown option {args[i]}"); return 2;
            }
        if (instances.Count == 0) instances.Add("MSSQLSERVER");
        var server = new Server(Path.GetFullPath(data), port, instances);
        Directory.CreateDirectory(server.Data);
        using (var c = server.Open("master")) { }
        // --script DB=FILE fills a database that doesn't exist yet from a script (parts split by GO lines).
        var fresh = scripts.Select(s => s[0]).Where(d => !server.Exists(d)).ToHashSet(StringComparer.OrdinalIgnoreCase);
        foreach (var script in scripts.Where(s => fresh.Contains(s[0])))
            using (var c = server.Open(script[0]))
                foreach (var part in System.Text.RegularExpressions.Regex.Split(File.ReadAllText(script[1]), @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    if (part.Trim().Length > 0)
                        using (var cmd = c.CreateCommand()) { cmd.CommandText = part; cmd.ExecuteNonQuery(); }
        var listener = new TcpListener(IPAddress.IPv6Any, port);
        try { listener.Server.DualMode = true; listener.Start(); }
        catch (SocketException) { listener = new TcpListener(IPAddress.Any, port); listener.Start(); }
        var udp = server.BindBrowser();
        if (udp != null) new Thread(() => server.Browse(udp)) { IsBackground = true }.Start();
        Console.WriteLine("listening");
        Console.Out.Flush();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            var s = new Session(server, client);
            new Thread(s.Run) { IsBackground = true }.Start();
        }
    }
}

sealed class Server(string data, int port, List<string> instances)
{
    public readonly string Data = data;
    public readonly object Gate = new();
    public readonly List<Session> Sessions = [];
    public readonly Dictionary<string, Session> SingleUser = new(StringComparer.OrdinalIgnoreCase);
    int nextSpid = 51;
    public int NewSpid() => Interlocked.Increment(ref nextSpid);

    public string DbName(string name)
    {
        if (name.Length == 0 || name.IndexOfAny(['/', '\\', ':', '\0']) >= 0 || name.StartsWith('.'))
            throw new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var hit = Directory.EnumerateFiles(Data, "*.db").Select(Path.GetFileNameWithoutExtension)
            .FirstOrDefault(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
        return hit ?? name;
    }

    public string DbPath(string name) => Path.Combine(Data, DbName(name) + ".db");
    public bool Exists(string name) => File.Exists(DbPath(name));

    public SqliteConnection Open(string name) => OpenFile(DbPath(name));

    public static SqliteConnection OpenFile(string path, bool create = true)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder
        {
            DataSource = path, Pooling = false, ForeignKeys = true,
            Mode = create ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadOnly,
        }.ToString());
        c.Open();
        return c;
    }

    /// <summary>
    /// Every instance reports the same fixed version and port and lists only tcp, where the real
    /// SQL Browser gives each instance its own port and actual version.
    /// </summary>
    string Record(string inst) =>
        $"ServerName;{Environment.MachineName};InstanceName;{inst};IsClustered;No;Version;15.0.2000.5;tcp;{port};;";

    public Socket BindBrowser()
    {
        try
        {
            var sock = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp) { DualMode = true };
            try { sock.Bind(new IPEndPoint(IPAddress.IPv6Any, 1434)); }
            catch (SocketException)
            {
                sock.Dispose();
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                sock.Bind(new IPEndPoint(IPAddress.Any, 1434));
            }
            sock.EnableBroadcast = true;
            return sock;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"warning: SQL Browser not started, UDP 1434: {e.Message}");
            return null;
        }
    }

    public void Browse(Socket sock)
    {
        var buf = new byte[2048];
        while (true)
        {
            try
            {
                EndPoint from = new IPEndPoint(sock.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                int n = sock.ReceiveFrom(buf, ref from);
                string text = null;
                // Only these three request kinds get an answer; a request for the dedicated admin
                // connection port, which the real SQL Browser answers, gets no reply here.
                if (n >= 1 && (buf[0] == 2 || buf[0] == 3))
                    text = string.Concat(instances.Select(Record));
                else if (n >= 2 && buf[0] == 4)
                {
                    var want = Encoding.ASCII.GetString(buf, 1, n - 1).TrimEnd('\0');
                    var inst = instances.FirstOrDefault(i => i.Equals(want, StringComparison.OrdinalIgnoreCase));
                    if (inst != null) text = Record(inst);
                }
                if (text == null) continue;
                var body = Encoding.ASCII.GetBytes(text);
                var reply = new byte[3 + body.Length];
                reply[0] = 5;
                System.Buffers.Binary.BinaryPrimitives.WriteUInt16LittleEndian(reply.AsSpan(1), (ushort)body.Length);
                body.CopyTo(reply, 3);
                sock.SendTo(reply, from);
            }
            catch (SocketException) { }
        }
    }
}

sealed class SqlError(int number, string message) : Exception(message)
{
    public readonly int Number = number;
}
