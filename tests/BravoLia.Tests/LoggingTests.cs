using BravoLia.Modules.Commons.Utils;
using BravoLia.Stubs.Services;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Tests;

public class LoggingTests
{
    [Fact]
    public async Task TheShellsLogger_DeliversAnEventWithItsPropertiesToSeq()
    {
        await using var host = await ServicesHost.StartAsync(new ServiceData());
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Seq:ServerUrl"] = host.Url })
            .Build();

        using (var logger = LogUtils.GetAlriVanConfiguration(configuration).CreateLogger())
            logger.Information("Synced {Count} accounts", 3);

        var e = Assert.Single(host.Data.SeqEvents);
        Assert.Equal("Synced {Count} accounts", (string?)e["@mt"]);
        Assert.Equal(3, (int?)e["Count"]);
        Assert.Equal(typeof(LogUtils).Assembly.GetName().Version!.ToString(), (string?)e["Version"]);
        Assert.Equal(Environment.MachineName, (string?)e["MachineName"]);
        Assert.EndsWith(Environment.UserName, (string?)e["EnvironmentUserName"]);
    }
}
