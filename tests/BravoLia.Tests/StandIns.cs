using BravoLia.Stubs.Services;
using BravoLia.Stubs.SqlServer;
using Dapper;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace BravoLia.Tests;

/// <summary>
/// Starts the SQL Server and remote-services stand-ins on free ports, with fresh databases, and
/// the configuration the view models read.
/// </summary>
public sealed class StandIns : IAsyncDisposable
{
    private static readonly string[] Catalogs = ["V2Reports", "CSI03", "AutoRepairSMS", "AutoRepairSMSTransferInfo"];
    private static readonly Captured Events = new();
    private readonly string _dataDir;
    private readonly SqlServerStub _sql;
    private readonly ServicesHost _services;

    private StandIns(string dataDir, SqlServerStub sql, ServicesHost services, IDictionary<string, string?>? settings)
    {
        _dataDir = dataDir;
        _sql = sql;
        _services = services;
        var values = Catalogs.ToDictionary(c => $"ConnectionStrings:{c}", c => (string?)sql.ConnectionString(c));
        values["Seq:ServerUrl"] = services.Url;
        foreach (var setting in settings ?? new Dictionary<string, string?>())
            values[setting.Key] = setting.Value;
        Configuration = new ConfigurationBuilder().AddInMemoryCollection(values).Build();
    }

    public IConfiguration Configuration { get; }
    public string Url => _services.Url;
    public ServiceData Data => _services.Data;

    public static async Task<StandIns> StartAsync(ServiceData? data = null, IDictionary<string, string?>? settings = null)
    {
        var dataDir = Path.Combine(Path.GetTempPath(), "bravolia-tests", Guid.NewGuid().ToString("N"));
        var sql = new SqlServerStub(dataDir);
        sql.Start();
        var services = await ServicesHost.StartAsync(data ?? new ServiceData());
        return new StandIns(dataDir, sql, services, settings);
    }

    static StandIns()
    {
        Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().Enrich.FromLogContext().WriteTo.Sink(Events).CreateLogger();
    }

    /// <summary>The exceptions the program has logged as errors of the account so far.</summary>
    public static Exception?[] Errors(string bigId)
    {
        lock (Events)
            return [.. Events.Where(e => e.Level == LogEventLevel.Error && e.Properties.TryGetValue("BigID", out var v) && v.ToString() == $"\"{bigId}\"").Select(e => e.Exception)];
    }

    private sealed class Captured : List<LogEvent>, ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            lock (this) Add(logEvent);
        }
    }

    public SqlConnection Open(string catalog) => new(Configuration.GetConnectionString(catalog));

    /// <summary>The row count of each table; only the account's rows when bigId is given.</summary>
    public static async Task<int[]> CountRowsAsync(SqlConnection db, IEnumerable<string> tables, string? bigId = null)
    {
        var counts = new List<int>();
        foreach (var table in tables)
            counts.Add(await db.ExecuteScalarAsync<int>($"SELECT COUNT(*) FROM {table}" + (bigId == null ? "" : " WHERE BigID=@bigId"), new { bigId }));
        return [.. counts];
    }

    /// <summary>Deletes the module's cache folder, as the program keeps it between runs.</summary>
    public static void ClearCache(string appName)
    {
        var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlriVan", appName);
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
    }

    public async ValueTask DisposeAsync()
    {
        await _services.DisposeAsync();
        SqlConnection.ClearAllPools();
        _sql.Dispose();
        try { Directory.Delete(_dataDir, true); } catch (IOException) { }
    }
}
