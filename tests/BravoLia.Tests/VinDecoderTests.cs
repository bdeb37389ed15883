using BravoLia.Modules.VinDecoder.Clients;
using BravoLia.Modules.VinDecoder.Models;
using BravoLia.Modules.VinDecoder.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class VinDecoderTests
{
    private static readonly string[] Vins = ["1HGCM82633A004352", "5YJSA1E26HF000337", "JT2BG22K0Y0123456"];
    private static readonly string CachePath =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlriVan", "VinDecoder", "NA");

    private static ServiceData Site() => new()
    {
        VinDecoderUsers = [new("rsp-user", "rsp-pass")],
        VinDecoderVehicles = [new(Vins[0], 2003, "Honda", "Accord", "EX"), new(Vins[1], 2017, "Tesla", "Model S", "75D")],
    };

    /// <summary>Queues the three VINs, then syncs the decoder's one account with the given password.</summary>
    private static async Task<StandIns> StartAndSyncAsync(string password, params string[] vins)
    {
        StandIns.ClearCache("VinDecoder");
        var s = await StandIns.StartAsync(Site(), new Dictionary<string, string?> { ["RSP:Username"] = "rsp-user", ["RSP:Password"] = password });
        s.Configuration["RSP:Url"] = $"{s.Url}/rsp";
        using (var db = s.Open("AutoRepairSMS"))
            await db.ExecuteAsync("INSERT INTO ACES_Vins (Vin, Vin10, Vin8) VALUES (@Vin, @Vin10, @Vin8)",
                vins.Select(v => new { Vin = v, Vin10 = v.Substring(9, 1), Vin8 = v[..8] }));
        await SyncAsync(s);
        return s;
    }

    private static async Task SyncAsync(StandIns s)
    {
        var vm = new VinDecoderSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        vm.Items.Single().IsSelected = true;
        await vm.SyncAsync(default);
    }

    private static List<string> Results(StandIns s)
    {
        using var db = s.Open("AutoRepairSMS");
        return db.Query<(string, string, int, string, string, string, bool)>(
                "SELECT Vin8, Vin10, [Year], AMake, AModel, ASubModel, Success FROM ACES_Info_From_API ORDER BY Vin8")
            .Select(r => r.ToString()).ToList();
    }

    [Fact]
    public async Task Sync_DecodesTheMissingVins_StoresFailuresUnsuccessful_AndClearsTheVinCache()
    {
        await using var s = await StartAndSyncAsync("rsp-pass", Vins);

        string[] expected = ["(1HGCM826, 3, 2003, Honda, Accord, EX, True)", "(5YJSA1E2, H, 2017, Tesla, Model S, 75D, True)", "(JT2BG22K, Y, 0, , , , False)"];
        Assert.Equal(expected, Results(s));
        Assert.False(Directory.Exists(CachePath));
        Assert.Equal(1, s.Data.VinDecoderLogIns);

        await SyncAsync(s);
        Assert.Equal(expected, Results(s));
    }

    [Theory]
    [InlineData("wrong")]
    [InlineData("")]
    public async Task Sync_WithCredentialsTheSiteRefusesOrEmpty_StoresNothing(string password)
    {
        await using var s = await StartAndSyncAsync(password, Vins);

        Assert.Empty(Results(s));
    }

    [Fact]
    public async Task Sync_WithNoWaitingVins_EndsWithoutLoggingIn()
    {
        await using var s = await StartAndSyncAsync("rsp-pass");

        Assert.Equal(0, s.Data.VinDecoderLogIns);
    }

    [Fact]
    public async Task LogIn_WithEmptyCredentials_ReturnsFalseWithoutARequest()
    {
        // Nothing listens on the discard port: a request would throw.
        var service = new ServiceClient(new CredentialsModel { Username = "", Password = "", Url = "http://127.0.0.1:9" }, false);

        Assert.False(await service.LoginAsync(default));
    }
}
