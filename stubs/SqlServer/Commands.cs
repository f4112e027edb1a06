// Part of the SQL Server stand-in (see Program.cs): the SQL commands, turned into SQLite ones and
// handed on to SQLite, with the server's own statements (logins, backup, restore) done here.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

sealed partial class Session
{
    const string N = @"(\[(?:[^\]]|\]\])+\]|""[^""]+""|[\w$#\\-]+)";
    const string A = @"(@\w+|N?'(?:[^']|'')*'|-?\d+)";
    const string ServerTables =
        "CREATE TABLE IF NOT EXISTS sys_server_principals(name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT NOT NULL);" +
        "CREATE TABLE IF NOT EXISTS sys_server_role_members(role TEXT COLLATE NOCASE, member TEXT COLLATE NOCASE, PRIMARY KEY(role, member));";
    const string DbTables =
        "CREATE TABLE IF NOT EXISTS sys_database_principals(name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT NOT NULL, login_name TEXT);" +
        "CREATE TABLE IF NOT EXISTS sys_database_role_members(role TEXT COLLATE NOCASE, member TEXT COLLATE NOCASE, PRIMARY KEY(role, member));";
    static readonly StringComparer CI = StringComparer.OrdinalIgnoreCase;
    static bool Eq(string a, string b) => CI.Equals(a, b);

    static IEnumerable<string> Split(string sql)
    {
        var cur = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i], next = i + 1 < sql.Length ? sql[i + 1] : '\0';
            if (c == '-' && next == '-') { while (i + 1 < sql.Length && sql[i + 1] != '\n') i++; continue; }
            if (c == '/' && next == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? sql.Length : end + 1;
                cur.Append(' ');
                continue;
            }
            if (c is '\'' or '"' or '[' or '`')
            {
                char close = c == '[' ? ']' : c;
                int j = i + 1;
                for (; j < sql.Length; j++)
                    if (sql[j] == close) { if (j + 1 < sql.Length && sql[j + 1] == close) j++; else break; }
                cur.Append(sql, i, Math.Min(j + 1, sql.Length) - i);
                i = j;
                continue;
            }
            cur.Append(c);
            if (c == ';' && SQLitePCL.raw.sqlite3_complete(cur.ToString()) != 0)
            {
                var s = cur.ToString().TrimEnd(';', ' ', '\t', '\r', '\n').Trim();
                cur.Clear();
                if (s.Length > 0) yield return s;
            }
        }
        var last = cur.ToString().Trim();
        if (last.Length > 0) yield return last;
    }

    static string Name(Match m, int g)
    {
        var v = m.Groups[g].Value;
        return v[0] == '[' ? v[1..^1].Replace("]]", "]") : v[0] == '"' ? v[1..^1] : v;
    }

    static string Arg(string v, Dictionary<string, object> prms)
    {
        if (v.StartsWith('@'))
            return prms.TryGetValue(v, out var o) ? Convert.ToString(o, CultureInfo.InvariantCulture)
                : throw new SqlError(137, $"Must declare the scalar variable \"{v}\".");
        if (v.StartsWith('N') || v.StartsWith('n')) v = v[1..];
        return v.StartsWith('\'') ? v[1..^1].Replace("''", "'") : v;
    }

    static string Local(string path) => Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;

    static Result Table(string[] names, Kind[] kinds, List<object[]> rows) => new()
    {
        Cols = names.Select((n, i) => new Col(n, kinds[i], 4)).ToArray(), Rows = rows, Count = rows.Count, CurCmd = 0xC1,
    };

    Result Execute(string s, Dictionary<string, object> prms)
    {
        const RegexOptions O = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        bool Is(string pattern, out Match m) => (m = Regex.Match(s, "^" + pattern + "$", O)).Success;
        Match m;
        // SET options are accepted and ignored here, so NOCOUNT and the like change nothing,
        // whereas SQL Server applies them to the session.
        if (Is(@"SET\s+\w+\s+(ON|OFF)", out _)) return new Result();
        if (Is(@"USE\s+" + N, out m))
        {
            var old = Db;
            Select(Name(m, 1));
            return new Result { Env = EnvDb(Db, old) };
        }
        // Clauses after the name, such as file or collation options, are ignored here, whereas SQL
        // Server applies them.
        if (Is(@"CREATE\s+DATABASE\s+" + N + @"(\s.*)?", out m))
        {
            lock (server.Gate)
            {
                if (server.Exists(Name(m, 1)))
                    throw new SqlError(1801, $"Database '{Name(m, 1)}' already exists. Choose a different database name.");
                using var c = server.Open(Name(m, 1));
            }
            return new Result();
        }
        // Writes a SQLite copy of the database rather than a SQL Server backup set, deletes any
        // file already at the path instead of appending to it, and ignores WITH options.
        if (Is(@"BACKUP\s+DATABASE\s+" + N + @"\s+TO\s+DISK\s*=\s*" + A + @"(\s.*)?", out m))
        {
            var db = Name(m, 1);
            var path = Local(Arg(m.Groups[2].Value, prms));
            if (!server.Exists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.Delete(path);
            using var src = server.Open(db);
            using var dst = Server.OpenFile(path);
            src.BackupDatabase(dst);
            return new Result();
        }
        // Options after the path, such as REPLACE or MOVE, are ignored here.
        if (Is(@"RESTORE\s+DATABASE\s+" + N + @"\s+FROM\s+DISK\s*=\s*" + A + @"(\s.*)?", out m))
        {
            Restore(Name(m, 1), Local(Arg(m.Groups[2].Value, prms)));
            return new Result();
        }
        if (Is(@"EXEC(?:UTE)?\s+(?:\[?master\]?\s*\.\s*(?:\[?dbo\]?)?\s*\.\s*)?\[?(xp_fileexist|xp_dirtree)\]?(\s.*)?", out m))
        {
            var args = Regex.Matches(m.Groups[2].Value, A).Select(x => Arg(x.Value, prms)).ToList();
            if (args.Count == 0) throw new SqlError(22027, $"Usage: EXECUTE {m.Groups[1].Value} <path>");
            var path = Local(args[0]);
            if (Eq(m.Groups[1].Value, "xp_fileexist"))
            {
                var parent = Path.GetDirectoryName(Path.GetFullPath(path));
                long F(bool b) => b ? 1 : 0;
                return Table(["File Exists", "File is a Directory", "Parent Directory Exists"], [Kind.Int, Kind.Int, Kind.Int],
                    [[F(File.Exists(path)), F(Directory.Exists(path)), F(parent != null && Directory.Exists(parent))]]);
            }
            bool files = args.Count > 2 && args[2] != "0";
            var rows = !Directory.Exists(path) ? new List<object[]>() : new DirectoryInfo(path).EnumerateFileSystemInfos()
                .Where(e => files || e is DirectoryInfo).OrderBy(e => e.Name, StringComparer.Ordinal)
                .Select(e => new object[] { e.Name, 1L, e is DirectoryInfo ? 0L : 1L }[..(files ? 3 : 2)]).ToList();
            return files ? Table(["subdirectory", "depth", "file"], [Kind.Text, Kind.Int, Kind.Int], rows)
                : Table(["subdirectory", "depth"], [Kind.Text, Kind.Int], rows);
        }
        // Only the name and FROM WINDOWS are kept: passwords and other options are ignored, and
        // unlike SQL Server, a Windows login is not checked against any account.
        if (Is(@"CREATE\s+LOGIN\s+" + N + @"(\s+FROM\s+WINDOWS)?(\s.*)?", out m))
        {
            var login = Name(m, 1);
            Master(c =>
            {
                if (Scalar(c, "SELECT count(*) FROM sys_server_principals WHERE name = @0", login) > 0)
                    throw new SqlError(15025, $"The server principal '{login}' already exists.");
                Scalar(c, "INSERT INTO sys_server_principals VALUES (@0, @1)", login, m.Groups[2].Success ? "U" : "S");
            });
            return new Result();
        }
        if (Is(@"DROP\s+LOGIN\s+" + N, out m))
        {
            var login = Name(m, 1);
            Master(c =>
            {
                if (Scalar(c, "DELETE FROM sys_server_principals WHERE name = @0 RETURNING 1", login) == 0)
                    throw new SqlError(15151, $"Cannot drop the login '{login}', because it does not exist or you do not have permission.");
                Scalar(c, "DELETE FROM sys_server_role_members WHERE member = @0", login);
            });
            return new Result();
        }
        // The role name is never checked, so an unknown role is accepted here, whereas SQL Server
        // rejects it.
        if (Is(@"ALTER\s+SERVER\s+ROLE\s+" + N + @"\s+(ADD|DROP)\s+MEMBER\s+" + N, out m))
        {
            string role = Name(m, 1), login = Name(m, 3);
            Master(c =>
            {
                if (Scalar(c, "SELECT count(*) FROM sys_server_principals WHERE name = @0", login) == 0)
                    throw new SqlError(15151, $"Cannot alter the server role '{role}', because the principal '{login}' does not exist or you do not have permission.");
                Scalar(c, Eq(m.Groups[2].Value, "ADD") ? "INSERT OR IGNORE INTO sys_server_role_members VALUES (@0, @1)"
                    : "DELETE FROM sys_server_role_members WHERE role = @0 AND member = @1", role, login);
            });
            return new Result();
        }
        if (Is(@"CREATE\s+USER\s+" + N + @"(?:\s+(?:FOR|FROM)\s+LOGIN\s+" + N + @")?(\s.*)?", out m))
        {
            string user = Name(m, 1), login = m.Groups[2].Success ? Name(m, 2) : user;
            Run(conn, DbTables);
            if (Scalar(conn, "SELECT count(*) FROM sys_database_principals WHERE name = @0", user) > 0)
                throw new SqlError(15023, $"User, group, or role '{user}' already exists in the current database.");
            string type = null;
            Master(c => type = Str(c, "SELECT type FROM sys_server_principals WHERE name = @0", login));
            if (type == null) throw new SqlError(15007, $"'{login}' is not a valid login or you do not have permission.");
            Scalar(conn, "INSERT INTO sys_database_principals VALUES (@0, @1, @2)", user, type, login);
            return new Result();
        }
        // As with server roles, the role name is not checked here.
        if (Is(@"ALTER\s+ROLE\s+" + N + @"\s+(ADD|DROP)\s+MEMBER\s+" + N, out m))
        {
            string role = Name(m, 1), user = Name(m, 3);
            Run(conn, DbTables);
            if (Scalar(conn, "SELECT count(*) FROM sys_database_principals WHERE name = @0", user) == 0)
                throw new SqlError(15151, $"Cannot {m.Groups[2].Value.ToLowerInvariant()} the principal '{user}', because it does not exist or you do not have permission.");
            Scalar(conn, Eq(m.Groups[2].Value, "ADD") ? "INSERT OR IGNORE INTO sys_database_role_members VALUES (@0, @1)"
                : "DELETE FROM sys_database_role_members WHERE role = @0 AND member = @1", role, user);
            return new Result();
        }
        if (Is(@"DROP\s+USER\s+" + N, out m))
        {
            var user = Name(m, 1);
            Run(conn, DbTables);
            if (Scalar(conn, "DELETE FROM sys_database_principals WHERE name = @0 RETURNING 1", user) == 0)
                throw new SqlError(15151, $"Cannot drop the user '{user}', because it does not exist or you do not have permission.");
            Scalar(conn, "DELETE FROM sys_database_role_members WHERE member = @0", user);
            return new Result();
        }
        // Only SINGLE_USER and MULTI_USER are handled; any other SET option of ALTER DATABASE
        // falls through to SQLite.
        if (Is(@"ALTER\s+DATABASE\s+" + N + @"\s+SET\s+(SINGLE_USER|MULTI_USER)(\s+WITH\s+ROLLBACK\s+IMMEDIATE)?", out m))
        {
            SetUserMode(Name(m, 1), Eq(m.Groups[2].Value, "SINGLE_USER"), m.Groups[3].Success);
            return new Result();
        }
        // Any statement that names sysprocesses gets this one answer, whatever its columns or
        // filters: the distinct host names of live sessions on the database other than the given
        // host, taken from @db and @host or else from the first two parameter values.
        if (s.Contains("sysprocesses", StringComparison.OrdinalIgnoreCase))
        {
            var vals = prms.Values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToList();
            string db = prms.TryGetValue("@db", out var d) ? d as string : vals.ElementAtOrDefault(0);
            string host = prms.TryGetValue("@host", out var h) ? h as string : vals.ElementAtOrDefault(1);
            lock (server.Gate)
                return Table(["hostname"], [Kind.Text], server.Sessions.Where(x => x.Alive && Eq(x.Db, db) && !Eq(x.Host, host))
                    .Select(x => x.Host).Distinct(CI).Order(CI).Select(x => new object[] { x }).ToList());
        }
        if (Regex.IsMatch(s, @"\bsys\]?\s*\.\s*\[?database_principals\b", O))
        {
            Run(conn, DbTables);
            s = Regex.Replace(s, @"\[?\bsys\]?\s*\.\s*\[?database_principals\]?", "sys_database_principals", O);
        }
        if (Regex.IsMatch(s, @"^(CREATE|ALTER)\s+TABLE\b", O)) s = Regex.Replace(s, @"\(\s*MAX\s*\)", "", O);
        // Everything else goes to SQLite as written, so T-SQL that SQLite lacks fails with a
        // SQLite error instead of SQL Server's.
        return Sqlite(s, prms);
    }

    public void Select(string name)
    {
        lock (server.Gate)
        {
            var db = server.DbName(name);
            if (server.SingleUser.TryGetValue(db, out var owner) && owner != this)
            {
                if (owner != null && owner.Alive && server.Sessions.Contains(owner))
                    throw new SqlError(924, $"Database '{db}' is already open and can only have one user at a time.");
                server.SingleUser[db] = this;
            }
            var c = server.Open(db);
            tx?.Dispose();
            tx = null;
            conn?.Dispose();
            conn = c;
            Db = db;
        }
    }

    void SetUserMode(string name, bool single, bool rollback)
    {
        lock (server.Gate)
        {
            if (!server.Exists(name))
                throw new SqlError(5011, $"User does not have permission to alter database '{name}', the database does not exist, or the database is not in a state that allows access checks.");
            var db = server.DbName(name);
            if (server.SingleUser.TryGetValue(db, out var owner) && owner != null && owner != this && owner.Alive && server.Sessions.Contains(owner))
                throw new SqlError(5064, $"Changes to the state or options of database '{db}' cannot be made at this time. The database is in single-user mode, and a user is currently connected to it.");
            if (!single) { server.SingleUser.Remove(db); return; }
            var others = server.Sessions.Where(x => x != this && x.Alive && Eq(x.Db, db)).ToList();
            if (others.Count > 0 && !rollback)
                throw new SqlError(5070, $"Database state cannot be changed while other users are using the database '{db}'");
            others.ForEach(x => x.Kill());
            server.SingleUser[db] = this;
        }
    }

    void Restore(string name, string path)
    {
        if (!File.Exists(path))
            throw new SqlError(3201, $"Cannot open backup device '{path}'. Operating system error 2(The system cannot find the file specified.).");
        // Only SQLite files, like the ones this stub's BACKUP writes, pass this check; a SQL
        // Server backup set gives error 3241 here, and an empty file skips the header check
        // entirely.
        var head = new byte[16];
        using (var f = File.OpenRead(path))
            if (f.Length > 0 && (f.Read(head) < 16 || Encoding.ASCII.GetString(head) != "SQLite format 3\0"))
                throw new SqlError(3241, $"The media family on device '{path}' is incorrectly formed. SQL Server cannot process this media family.");
        lock (server.Gate)
        {
            if (server.Sessions.Any(x => x != this && x.Alive && Eq(x.Db, name)))
                throw new SqlError(3101, "Exclusive access could not be obtained because the database is in use.");
            SqliteConnection.ClearAllPools();
            using var src = Server.OpenFile(path, false);
            using var dst = server.Open(name);
            src.BackupDatabase(dst);
        }
    }

    void Master(Action<SqliteConnection> action)
    {
        using var c = server.Open("master");
        Run(c, ServerTables);
        action(c);
    }

    SqliteCommand Command(SqliteConnection c, string sql, object[] args)
    {
        var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        if (c == conn) cmd.Transaction = tx;
        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@" + i, args[i] ?? DBNull.Value);
        return cmd;
    }

    void Run(SqliteConnection c, string sql)
    {
        using var cmd = Command(c, sql, []);
        cmd.ExecuteNonQuery();
    }

    long Scalar(SqliteConnection c, string sql, params object[] args)
    {
        using var cmd = Command(c, sql, args);
        return Convert.ToInt64(cmd.ExecuteScalar() ?? 0L);
    }

    string Str(SqliteConnection c, string sql, params object[] args)
    {
        using var cmd = Command(c, sql, args);
        return cmd.ExecuteScalar() as string;
    }

    Result Sqlite(string s, Dictionary<string, object> prms)
    {
        if (prms.Count > 0) s = Regex.Replace(s, @"@\w+", x => prms.ContainsKey(x.Value) ? x.Value.ToLowerInvariant() : x.Value);
        using var cmd = Command(conn, s, []);
        foreach (var (k, v) in prms) cmd.Parameters.AddWithValue(k.ToLowerInvariant(), v ?? DBNull.Value);
        using var r = cmd.ExecuteReader();
        int n = r.FieldCount;
        if (n == 0)
        {
            bool dml = Regex.IsMatch(s, @"^\s*(INSERT|UPDATE|DELETE|REPLACE)\b", RegexOptions.IgnoreCase);
            return new Result { Count = dml ? r.RecordsAffected : null, CurCmd = (byte)(dml ? 0xC3 : 0) };
        }
        var cols = new Col[n];
        for (int i = 0; i < n; i++)
        {
            string decl = null;
            try { decl = r.GetDataTypeName(i); } catch (Exception) { }
            if (decl == "BLOB") decl = null;
            cols[i] = new Col(r.GetName(i), KindOf(decl) ?? (Kind)(-1), decl?.Contains("BIGINT", StringComparison.OrdinalIgnoreCase) == true ? 8 : 4);
        }
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
            rows.Add(row);
        }
        for (int i = 0; i < n; i++)
        {
            var c = cols[i];
            if ((int)c.Kind < 0)
                c.Kind = rows.Select(x => x[i]).FirstOrDefault(v => v != null) switch
                { long => Kind.Int, double => Kind.Real, byte[] => Kind.Blob, _ => Kind.Text };
            foreach (var row in rows) row[i] = Cast(c.Kind, row[i]);
            // Integer columns are sized by their values here, with 8 bytes only when declared
            // BIGINT or when a value leaves the int range, whereas SQL Server sizes them by the
            // declared type alone.
            if (c.Kind == Kind.Int && rows.Any(x => x[i] is long l && (l > int.MaxValue || l < int.MinValue))) c.Size = 8;
            c.Max = rows.Any(x => x[i] is string t && t.Length > 4000 || x[i] is byte[] b && b.Length > 8000);
        }
        return new Result { Cols = cols, Rows = rows, Count = rows.Count, CurCmd = 0xC1 };
    }

    static Kind? KindOf(string decl)
    {
        var u = decl?.ToUpperInvariant() ?? "";
        string[] Words(string w) => w.Split(' ');
        if (u.Length == 0) return null;
        foreach (var (k, words) in new[] { (Kind.Int, "INT"), (Kind.Bit, "BIT BOOL"), (Kind.Date, "DATE TIME"),
                     (Kind.Text, "CHAR CLOB TEXT UNIQUEIDENTIFIER"), (Kind.Blob, "BLOB BINARY IMAGE"), (Kind.Real, "REAL FLOA DOUB DEC NUM MONEY") })
            if (Words(words).Any(u.Contains)) return k;
        return null;
    }

    static object Cast(Kind k, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        if (v == null) return null;
        switch (k)
        {
            case Kind.Int or Kind.Bit:
                return v switch { long l => l, double d => (long)d, string t when long.TryParse(t, out var x) => x, _ => null };
            case Kind.Real:
                return v switch { double d => d, long l => (double)l, string t when double.TryParse(t, NumberStyles.Float, inv, out var x) => x, _ => null };
            case Kind.Date:
                return v is string s && DateTime.TryParse(s, inv, DateTimeStyles.None, out var dt) ? dt : null;
            case Kind.Text:
                return v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, inv);
            default:
                return v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv));
        }
    }
}
