using BravoLia.Modules.Protractor.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Tests;

public class ProtractorTests
{
    private static readonly Dictionary<string, Dictionary<string, string>> Records = new()
    {
        ["Contact"] = new() { ["FirstName"] = "Ann" },
        ["Invoice"] = new() { ["GrandTotal"] = "120.50" },
        ["ServicePackage"] = new() { ["Title"] = "Brakes" },
        ["ServiceItem"] = new() { ["Year"] = "2019" },
        ["Appointment"] = new() { ["Description"] = "Oil change" },
    };

    [Fact]
    public async Task Sync_ExportsEachKindChangedInTheLast30Days_AndNothingTwice()
    {
        StandIns.ClearCache("Protractor");
        var data = new ServiceData { ProtractorApiKey = "key" };
        data.ProtractorRecords.AddRange(Records.Select(r => new ProtractorRecord("c1", r.Key, r.Key + "-1", DateTime.Today.AddDays(-29), r.Value)));
        data.ProtractorRecords.Add(new("c1", "Invoice", "too-old", DateTime.Today.AddDays(-31)));
        data.ProtractorRecords.Add(new("c2", "Invoice", "other-shop", DateTime.Today.AddDays(-1)));
        await using var s = await StandIns.StartAsync(data);
        var configuration = new ConfigurationBuilder().AddConfiguration(s.Configuration).AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Protractor:Url"] = s.Url + "/protractor",
            ["Protractor:ApiKey"] = "key",
        }).Build();
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync("INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, Other1, Other2) VALUES ('Protractor', '42', 'c1', 'Shop')");
        var vm = new ProtractorSyncPageViewModel(configuration);
        await vm.LoadAsync(default);
        vm.Items.Single().IsSelected = true;

        await vm.SyncAsync(default);
        T One<T>(string column, string kind) => db.QuerySingle<T>($"SELECT {column} FROM Protractor_{kind}s WHERE BigID='42' AND ID='{kind}-1'");
        Assert.Equal(("Ann", 120.50m, "Brakes", 2019, "Oil change"),
            (One<string>("FirstName", "Contact"), One<decimal>("GrandTotal", "Invoice"), One<string>("Title", "ServicePackage"), One<int>("Year", "ServiceItem"), One<string>("Description", "Appointment")));
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, await StandIns.CountRowsAsync(db, Records.Keys.Select(k => $"Protractor_{k}s")));
        Assert.True(db.QuerySingle<DateTime>("SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE AppName='Protractor' AND BigID='42'") > DateTime.UtcNow.AddMinutes(-5));

        // The next run is made to reach back over the first run's records: only the new change lands.
        await db.ExecuteAsync("UPDATE LastUpdateOnlineSms SET LastUpdatedOn=@d", new { d = DateTime.Today.AddDays(-30) });
        data.ProtractorRecords.Add(new("c1", "Contact", "Contact-2", DateTime.Today.AddDays(-1)));
        await vm.SyncAsync(default);
        Assert.Equal(new[] { 2, 1, 1, 1, 1 }, await StandIns.CountRowsAsync(db, Records.Keys.Select(k => $"Protractor_{k}s")));
    }
}
