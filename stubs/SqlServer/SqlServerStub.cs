// Stand-in for Microsoft SQL Server: the public entry point — a TCP listener on 127.0.0.1 that serves each catalog from a SQLite file.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

namespace BravoLia.Stubs.SqlServer;

/// <summary>
/// A stand-in for Microsoft SQL Server speaking TDS 7.4 without encryption. Each catalog (Database=) is the SQLite file
/// dataDir/Catalog.db, created on first use from schemaDir/Catalog.sql (T-SQL split by GO lines).
/// </summary>
public sealed class SqlServerStub : IDisposable
{
    private readonly string dataDir;
    private readonly string? schemaDir;
    private readonly TcpListener listener;
    private readonly ConcurrentDictionary<string, object> catalogLocks = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<Session, byte> sessions = new();
    private Thread? acceptThread;
    private volatile bool stopped;

    public SqlServerStub(string dataDir, string? schemaDir = null, int port = 0)
    {
        this.dataDir = Path.GetFullPath(dataDir);
        this.schemaDir = schemaDir ?? FindSchemaDir();
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    /// <summary>The TCP port (known after Start).</summary>
    public int Port { get; private set; }

    public void Start()
    {
        Directory.CreateDirectory(dataDir);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "sqlserver-stub-accept" };
        acceptThread.Start();
    }

    /// <summary>A connection string that works for Microsoft.Data.SqlClient and System.Data.SqlClient.</summary>
    public string ConnectionString(string catalog) =>
        $"Server=127.0.0.1,{Port};Database={catalog};User ID=sa;Password=x;Encrypt=False;TrustServerCertificate=True";

    public void Dispose()
    {
        stopped = true;
        try { listener.Stop(); } catch { }
        foreach (var s in sessions.Keys) s.Dispose();
        acceptThread?.Join(2000);
        SqliteConnection.ClearAllPools();
    }

    private void AcceptLoop()
    {
        while (!stopped)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { if (stopped) return; continue; }
            client.NoDelay = true;
            var session = new Session(this, client);
            sessions[session] = 0;
            new Thread(() => { try { session.Run(); } finally { sessions.TryRemove(session, out _); } })
                { IsBackground = true, Name = "sqlserver-stub-session" }.Start();
        }
    }

    private static string? FindSchemaDir()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "database");
                if (Directory.Exists(candidate)) return candidate;
            }
        return null;
    }

    /// <summary>Opens a connection to the catalog's SQLite file, creating it from the schema on first use.</summary>
    internal SqliteConnection OpenCatalog(string catalog)
    {
        if (catalog.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || catalog.Contains(".."))
            throw new SqlError($"Invalid catalog name '{catalog}'.", 4060);
        var path = Path.Combine(dataDir, catalog + ".db");
        lock (catalogLocks.GetOrAdd(catalog, _ => new object()))
            if (!File.Exists(path)) CreateCatalog(catalog, path);
        return Open(path);
    }

    private static SqliteConnection Open(string path)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, DefaultTimeout = 60, Pooling = false }.ToString());
        c.Open();
        Functions.Register(c);
        using var cmd = c.CreateCommand();
        cmd.CommandText = "PRAGMA busy_timeout = 60000; PRAGMA foreign_keys = ON;";
        cmd.ExecuteNonQuery();
        return c;
    }

    private void CreateCatalog(string catalog, string path)
    {
        var tmp = path + ".creating";
        File.Delete(tmp);
        using (var c = Open(tmp))
        {
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA journal_mode = WAL; CREATE TABLE IF NOT EXISTS __stub_procs (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT);";
                cmd.ExecuteNonQuery();
            }
            var file = schemaDir == null ? null : Path.Combine(schemaDir, catalog + ".sql");
            if (file != null && File.Exists(file))
            {
                var engine = new Engine(c);
                foreach (var batch in SplitGo(File.ReadAllText(file)))
                {
                    try { engine.RunBatch(batch); }
                    catch (Exception e)
                    {
                        c.Close();
                        File.Delete(tmp);
                        throw new InvalidOperationException($"{Path.GetFileName(file)}: {e.Message}\n--- in batch:\n{batch}", e);
                    }
                }
            }
        }
        File.Move(tmp, path);
        foreach (var ext in new[] { "-wal", "-shm" })
            if (File.Exists(tmp + ext)) File.Delete(tmp + ext);
    }

    /// <summary>Splits a script at lines holding only GO.</summary>
    internal static IEnumerable<string> SplitGo(string script)
    {
        var current = new System.Text.StringBuilder();
        foreach (var line in script.Split('\n'))
        {
            if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
            {
                if (current.ToString().Trim().Length > 0) yield return current.ToString();
                current.Clear();
            }
            else current.Append(line).Append('\n');
        }
        if (current.ToString().Trim().Length > 0) yield return current.ToString();
    }
}
