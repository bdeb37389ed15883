using BravoLia.Modules.AutoLeap.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;
using Microsoft.Data.SqlClient;

namespace BravoLia.Tests;

public class AutoLeapTests
{
    private const long T0 = 1_717_200_000_000, Hour = 3_600_000;


    private static AutoLeapEstimate Estimate(int i, long invoiceDate) => new()
    {
        Id = $"ro{i}", OrderNumber = 1000 + i, InvoiceDate = invoiceDate, Total = 50,
        Customer = new() { Id = $"c{i % 5}", FirstName = "Ann", LastName = $"Lee{i % 5}" },
        Vehicle = new() { Id = $"v{i % 7}", Year = 2018, Make = "Toyota", Vin = $"VIN{i % 7}" },
        LineItems = [new() { Id = $"l{i}a", Name = "Labor", Quantity = 1, Price = 40 }, new() { Id = $"l{i}b", Type = "part", Name = "Filter", Quantity = 1, Price = 10 }]
    };

    private static async Task<StandIns> StartAsync(params (string BigID, string User, string Password)[] accounts)
    {
        StandIns.ClearCache("AutoLeap");
        var s = await StandIns.StartAsync();
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync("INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, Username, Password, URL) VALUES ('AutoLeap', @BigID, @User, @Password, @Url)",
            accounts.Select(a => new { a.BigID, a.User, a.Password, Url = s.Url + "/autoleap" }));
        return s;
    }

    private static async Task SyncAsync(StandIns s)
    {
        var vm = new AutoLeapSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);
    }

    private static Task<int[]> CountsAsync(SqlConnection db, string bigID)
        => StandIns.CountRowsAsync(db, ["AutoLeap_Customers", "AutoLeap_Vehicles", "AutoLeap_RepairOrders", "AutoLeap_Items"], bigID);

    [Fact]
    public async Task Sync_ExportsEstimatesOverSeveralPagesOnce_AndARefusedLogInLogsTheServicesError()
    {
        await using var s = await StartAsync(("AL-1", "shop1", "wrong"), ("AL-2", "shop1", "pw"));
        s.Data.AutoLeapAccounts.Add(new() { Username = "shop1", Password = "pw", Estimates = Enumerable.Range(0, 35).Select(i => Estimate(i, T0 + i * Hour)).ToList() });
        using var db = s.Open("AutoRepairSMS");

        await SyncAsync(s);

        Assert.Contains(StandIns.Errors("AL-1"), e => e?.Message == "Invalid email or password");
        Assert.Equal(new[] { 0, 0, 0, 0 }, await CountsAsync(db, "AL-1"));
        Assert.Equal(new[] { 5, 7, 35, 70 }, await CountsAsync(db, "AL-2"));

        await SyncAsync(s);

        Assert.Equal(new[] { 5, 7, 35, 70 }, await CountsAsync(db, "AL-2"));
    }

    [Fact]
    public async Task Sync_SavesTheNewestInvoiceDate_AndTheNextSyncAsksOnlyFromThatDay()
    {
        await using var s = await StartAsync(("AL-3", "shop3", "pw"));
        var estimates = new List<AutoLeapEstimate> { Estimate(1, T0 + 24 * Hour), Estimate(2, T0 + 75 * Hour) };
        s.Data.AutoLeapAccounts.Add(new() { Username = "shop3", Password = "pw", Estimates = estimates });
        using var db = s.Open("AutoRepairSMS");

        await SyncAsync(s);
        Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(T0 + 75 * Hour).UtcDateTime,
            await db.ExecuteScalarAsync<DateTime>("SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE AppName='AutoLeap' AND BigID='AL-3' AND TableName='ro'"));

        estimates.AddRange([Estimate(0, T0), Estimate(3, T0 + 96 * Hour)]);
        await SyncAsync(s);

        Assert.Equal(new[] { "ro1", "ro2", "ro3" }, await db.QueryAsync<string>("SELECT RepairOrderId FROM AutoLeap_RepairOrders ORDER BY RepairOrderId"));

        // A run that lists no estimates keeps the checkpoint where it was.
        estimates.ForEach(e => e.IsArchived = true);
        await SyncAsync(s);
        Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(T0 + 96 * Hour).UtcDateTime,
            await db.ExecuteScalarAsync<DateTime>("SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE AppName='AutoLeap' AND BigID='AL-3' AND TableName='ro'"));
    }
}
