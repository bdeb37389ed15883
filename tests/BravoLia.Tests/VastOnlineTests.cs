using System.Security.Authentication;
using System.Text.Json;
using System.Text.Json.Nodes;
using BravoLia.Modules.VastOnline.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class VastOnlineTests
{
    private static JsonObject Job(string document, int vehicleId, DateTime updated) => JsonSerializer.SerializeToNode(new
    {
        acct = $"A{document}", document, branch = "B1", dateUpdated = updated.ToString("s"), dateTime = updated.ToString("s"),
        goods = 120.5, totalLabour = 80, custName = "Ann Lee", make = "Ford", status = "Open", objectState = 1,
        customer = new { customerID = $"C{document}", lastModifiedDate = updated.ToString("s"), name = "Ann Lee", city = "Springfield", email1 = "ann@example.com" },
        vehicle = new { vehicleID = vehicleId, year = "2019", make = "Ford", model = "Focus", mileage = 42000, vin = $"VIN{vehicleId}" },
    })!.AsObject();

    [Fact]
    public async Task Sync_ExportsEachNewJobOverPages_WithItsCustomerAndVehicle_FetchingDetailsOnce_WhileAWrongPasswordFailsOnlyItsAccount()
    {
        StandIns.ClearCache("VastOnline");
        var data = new ServiceData
        {
            VastOnlineUsers = [new("napa", "secret", "B1")], VastOnlinePageSize = 2,
            // J3 changed today, so the second run (from today's midnight) lists it again.
            VastOnlineJobs = [Job("J1", 10, DateTime.Today.AddDays(-3)), Job("J2", 11, DateTime.Today.AddDays(-2)), Job("J3", 10, DateTime.Today.AddHours(1))],
        };
        await using var s = await StandIns.StartAsync(data);
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync(
            "INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, URL, Username, Password, Other2) VALUES ('VastOnline', @BigID, @Url, 'napa', @Password, 'Napa House')",
            new[] { new { BigID = "VO1", s.Url, Password = "wrong" }, new { BigID = "VO2", s.Url, Password = "secret" } });

        var vm = new VastOnlineSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);

        Task<int[]> CountsAsync() => StandIns.CountRowsAsync(db, ["VastOnline_RO", "VastOnline_Customers", "VastOnline_Vehicles"]);
        Assert.Equal(new[] { 3, 3, 2 }, await CountsAsync());
        Assert.Equal([("J1", "VIN10", "VO2"), ("J2", "VIN11", "VO2"), ("J3", "VIN10", "VO2")], await db.QueryAsync<(string, string, string)>(
            "SELECT r.Document, v.Vin, r.BigID FROM VastOnline_RO r JOIN VastOnline_Vehicles v ON v.VehicleID=r.VehicleID ORDER BY r.Document"));
        Assert.Equal(["J1", "J2", "J3"], data.VastOnlineDetailsAsked);
        Assert.IsType<AuthenticationException>(Assert.Single(StandIns.Errors("VO1")));
        Assert.Empty(StandIns.Errors("VO2"));

        await vm.SyncAsync(default);
        Assert.Equal(new[] { 3, 3, 2 }, await CountsAsync());
        Assert.Equal(["J1", "J2", "J3"], data.VastOnlineDetailsAsked);
        Assert.Empty(StandIns.Errors("VO2"));
    }

    [Fact]
    public async Task Sync_AFailedPageFailsTheAccountWithoutASyncMark_SoTheNextRunExportsItsOlderJobs()
    {
        StandIns.ClearCache("VastOnline");
        var data = new ServiceData
        {
            VastOnlineUsers = [new("napa", "secret", "B1")], VastOnlinePageSize = 2,
            VastOnlineJobs = [Job("J1", 10, DateTime.Today.AddDays(-3)), Job("J2", 11, DateTime.Today.AddDays(-2)), Job("J3", 12, DateTime.Today.AddDays(-1))],
        };
        data.VastOnlineFailingPages.Add(2);
        await using var s = await StandIns.StartAsync(data);
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync("INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, URL, Username, Password, Other2) VALUES ('VastOnline', 'VO3', @Url, 'napa', 'secret', 'Napa House')", new { s.Url });

        var vm = new VastOnlineSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        vm.Items.Single().IsSelected = true;
        await vm.SyncAsync(default);
        Assert.IsType<HttpRequestException>(Assert.Single(StandIns.Errors("VO3")));

        data.VastOnlineFailingPages.Clear();
        await vm.SyncAsync(default);
        Assert.Equal(["J1", "J2", "J3"], await db.QueryAsync<string>("SELECT Document FROM VastOnline_RO ORDER BY Document"));
    }
}
