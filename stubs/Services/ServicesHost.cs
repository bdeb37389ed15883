// Stand-in for the remote services the modules reach (shop systems, review sites, the VIN decoder,
// Seq's ingestion endpoint): one ASP.NET Core host on 127.0.0.1, a route group per service, each
// answering from the ServiceData it is started with.
using System.Text.Json;

namespace BravoLia.Stubs.Services;

public sealed class ServicesHost : IAsyncDisposable
{
    private readonly WebApplication _app;

    private ServicesHost(WebApplication app, ServiceData data)
    {
        _app = app;
        Data = data;
    }

    public ServiceData Data { get; }

    /// <summary>The base address, e.g. http://127.0.0.1:5123 (no trailing slash).</summary>
    public string Url => _app.Urls.First();

    /// <summary>Starts the services on the port (0 picks a free one).</summary>
    public static async Task<ServicesHost> StartAsync(ServiceData data, int port = 0)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add($"http://127.0.0.1:{port}");
        Routes.Map(app, data);
        await app.StartAsync();
        return new ServicesHost(app, data);
    }

    public async ValueTask DisposeAsync() => await _app.DisposeAsync();
}

/// <summary>
/// The data the services answer from; each service adds its part in its own file. Given at start
/// as a JSON file, or handed in by a test.
/// </summary>
public partial class ServiceData
{
    public static ServiceData Load(string path)
        => JsonSerializer.Deserialize<ServiceData>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
}

internal static partial class Routes
{
    public static void Map(WebApplication app, ServiceData data)
    {
        MapShopBoss(app, data);
        MapKukui(app, data);
        MapYelp(app, data);
        MapProtractor(app, data);
        MapShop4D(app, data);
        MapReviewPages(app, data);
        MapCDK(app, data);
        MapAllDataOnline(app, data);
        MapAutoLeap(app, data);
        MapShopware(app, data);
        MapVastOnline(app, data);
        MapSeq(app, data);
        MapVinDecoder(app, data);
    }
}
