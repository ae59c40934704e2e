using System.Runtime.CompilerServices;
using MySql.Data.MySqlClient;
using Renci.SshNet;

namespace BelteLor.Tests;

/// <summary>
/// Makes and removes the rows and remote files a test needs, on the same servers and accounts as
/// the app; every value goes in as a parameter.
/// </summary>
internal sealed class TestData : IDisposable
{
    /// <summary>
    /// Random starting points keep parallel or repeated runs from reusing values still held by
    /// leftover rows. Ids start at a multiple of 1000, from 1,000,000 to 899,999,000.
    /// </summary>
    private static int _nextId = Random.Shared.Next(1_000, 900_000) * 1_000;
    /// <summary>
    /// Numbers start from 10,000 to 59,999, so "D5" gives five digits as long as they stay below
    /// 100,000.
    /// </summary>
    private static int _nextArticle = Random.Shared.Next(10_000, 60_000);

    private readonly List<(string Table, string Column, object Value)> _rows = new();
    private readonly List<string> _remoteFiles = new();
    private readonly List<string> _remoteDirs = new();
    private SftpClient _sftp;

    /// <summary>
    /// Runs and tests use servers on this machine; only an explicit setting points elsewhere.
    /// </summary>
    [ModuleInitializer]
    internal static void UseLocalServers()
    {
        // Only unset variables get the local default, so a value set outside the process wins.
        foreach (var name in new[] { "BELTELOR_DB_HOST", "BELTELOR_SFTP_HOST" })
            if (Environment.GetEnvironmentVariable(name) == null)
                Environment.SetEnvironmentVariable(name, "127.0.0.1");
        // The host key of the sshd that .ci/run starts.
        if (Environment.GetEnvironmentVariable("BELTELOR_SFTP_KNOWN_HOSTS") == null)
        {
            // The line is "host key", built from the host variable, so it must come after the loop
            // above has set that variable.
            string knownHosts = Path.Combine(AppContext.BaseDirectory, "known_hosts");
            File.WriteAllText(knownHosts, Environment.GetEnvironmentVariable("BELTELOR_SFTP_HOST") + " " +
                File.ReadAllText("/tmp/beltelor-sshd/host_ed25519.pub"));
            Environment.SetEnvironmentVariable("BELTELOR_SFTP_KNOWN_HOSTS", knownHosts);
        }
        // The app reads its template and writes its caches relative to its own folder.
        Environment.CurrentDirectory = AppContext.BaseDirectory;
    }

    /// <summary>
    /// Interlocked keeps the counters correct when tests run in parallel. No value is returned
    /// twice in one process.
    /// </summary>
    public static int NewId() => Interlocked.Increment(ref _nextId);
    public static string NewArticleNumber() => Interlocked.Increment(ref _nextArticle).ToString("D5");

    private static MySqlConnection Open()
    {
        var sb = new MySqlConnectionStringBuilder
        {
            Server = Environment.GetEnvironmentVariable("BELTELOR_DB_HOST"),
            Port = 3306,
            UserID = "<db-user>",
            Password = "<db-password>",
            Database = "lg",
        };
        var conn = new MySqlConnection(sb.ToString());
        conn.Open();
        return conn;
    }

    /// <summary>
    /// Each public property of the anonymous object becomes a parameter named "@" plus the property
    /// name. A null value goes in as DBNull, which is sent as SQL NULL.
    /// </summary>
    private static MySqlCommand Command(MySqlConnection conn, string sql, object values)
    {
        var cmd = new MySqlCommand(sql, conn);
        if (values != null)
            foreach (var p in values.GetType().GetProperties())
                cmd.Parameters.AddWithValue("@" + p.Name, p.GetValue(values) ?? DBNull.Value);
        return cmd;
    }

    public static int Execute(string sql, object values = null)
    {
        using var conn = Open();
        using var cmd = Command(conn, sql, values);
        return cmd.ExecuteNonQuery();
    }

    public static object Scalar(string sql, object values = null)
    {
        using var conn = Open();
        using var cmd = Command(conn, sql, values);
        return cmd.ExecuteScalar();
    }

    /// <summary>Inserts a row and removes it again on Dispose.</summary>
    public long Insert(string table, string keyColumn, object values)
    {
        // The property names become back-quoted column names. Table and column names go into the
        // SQL text; only the values are parameters.
        var names = values.GetType().GetProperties().Select(p => p.Name).ToList();
        using var conn = Open();
        using var cmd = Command(conn,
            $"insert into `{table}` ({string.Join(", ", names.Select(n => "`" + n + "`"))}) " +
            $"values ({string.Join(", ", names.Select(n => "@" + n))})", values);
        cmd.ExecuteNonQuery();
        // The key recorded for deletion is the given value when the key column is among the
        // properties, otherwise the auto-increment id. The method returns LastInsertedId either
        // way.
        object key = names.Contains(keyColumn)
            ? values.GetType().GetProperty(keyColumn)!.GetValue(values)
            : cmd.LastInsertedId;
        _rows.Add((table, keyColumn, key));
        return cmd.LastInsertedId;
    }

    /// <summary>Removes a row the code under test made, on Dispose.</summary>
    public void Forget(string table, string keyColumn, object key) => _rows.Add((table, keyColumn, key));

    /// <summary>
    /// An article with its own waregroup, unit and colour rows; returns the article number.
    /// </summary>
    public string Article(double price, string size = "12", string header = "Perle", string headerEn = "Bead",
        string unit = "Stück", string unitEn = "pieces", string color = "Rot", string colorEn = "red")
    {
        int id = NewId();
        string number = NewArticleNumber();
        // One id serves the waregroup, unit and colour rows, so the article's three foreign keys
        // point at rows made just for it.
        Insert("waregroup", "waregroup_id", new { waregroup_id = id, header, header_en = headerEn });
        Insert("units", "unit_id", new { unit_id = id, name = unit, name_en = unitEn });
        Insert("colors", "color_id", new { color_id = id, name = color, name_en = colorEn });
        Insert("article", "articlenumber",
            new { articlenumber = number, size, price, waregroup_id = id, unit_id = id, color_id = id });
        return number;
    }

    /// <summary>
    /// Example: Cart(("00012", 2)) gives [{"articleNumber":"00012","amount":2}]. Article numbers
    /// are not escaped.
    /// </summary>
    public static string Cart(params (string Article, int Amount)[] lines) =>
        "[" + string.Join(",", lines.Select(l => $"{{\"articleNumber\":\"{l.Article}\",\"amount\":{l.Amount}}}")) + "]";

    public const string CustomerDe = "{\"forename\":\"Anna\",\"surname\":\"Berg\",\"language\":\"de\"}";
    public const string Payment = "{\"method\":\"paypal\"}";

    public int Order(string cart, int status = 0, DateTime? created = null, DateTime? queued = null,
        string customer = CustomerDe)
    {
        // The cast assumes orders.id fits in an int. created defaults to a fixed time, so results
        // do not depend on the clock.
        return (int)Insert("orders", "id", new
        {
            customer, cart, payment = Payment, status,
            created = created ?? new DateTime(2024, 3, 1, 9, 0, 0), queued,
        });
    }

    public SftpClient Sftp
    {
        get
        {
            // The client connects on first use, so a test that never touches remote files needs no
            // SFTP server. The one connection is reused until Dispose.
            if (_sftp == null)
            {
                _sftp = new SftpClient(Environment.GetEnvironmentVariable("BELTELOR_SFTP_HOST"), "deploy-user",
                    "<SFTP_PASSWORD>");
                _sftp.Connect();
            }
            return _sftp;
        }
    }

    /// <summary>Writes a remote file (and removes it on Dispose).</summary>
    public void RemoteFile(string path, string content)
    {
        using var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content));
        Sftp.UploadFile(stream, path);
        _remoteFiles.Add(path);
    }

    public void RemoteDir(string path)
    {
        Sftp.CreateDirectory(path);
        _remoteDirs.Add(path);
    }

    public void ForgetRemote(string path) => _remoteFiles.Add(path);
    public void ForgetRemoteDir(string path) => _remoteDirs.Add(path);

    public void Dispose()
    {
        // Rows are deleted in reverse order of insertion, so an article goes before the waregroup,
        // unit and colour rows it refers to.
        foreach (var (table, column, value) in Enumerable.Reverse(_rows))
            Execute($"delete from `{table}` where `{column}` = @key", new { key = value });
        // The existence check lets Dispose go on when the code under test already removed the
        // file.
        foreach (var file in _remoteFiles)
            if (Sftp.Exists(file))
                Sftp.DeleteFile(file);
        // Directories are removed after the files, in reverse order, so nested directories go
        // before their parents.
        foreach (var dir in Enumerable.Reverse(_remoteDirs))
            if (Sftp.Exists(dir))
                Sftp.DeleteDirectory(dir);
        // The loops above read Sftp only when something remote was recorded, so a test without
        // remote files never connects.
        _sftp?.Dispose();
    }
}
