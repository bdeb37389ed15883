using System.Security.Authentication;
using BravoLia.Modules.AllDataOnline.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;
using Microsoft.Data.SqlClient;

namespace BravoLia.Tests;

public class AllDataOnlineTests
{
    private const long T0 = 1_717_200_000_000;


    private static AllDataOnlineAccount Account(string user, long firstId, int count) => new()
    {
        Username = user,
        Password = "pw",
        Documents = Enumerable.Range(0, count).Select(i => new AllDataOnlineDocument
        {
            DocumentId = firstId + i, DocumentNumber = $"RO{firstId + i}", UpdatedOn = T0 + i * 60_000, CreatedOn = T0, Total = firstId + i,
            Customer = new() { CustomerId = firstId + i % 2, Name = $"Customer {i % 2}", Email = $"c{i % 2}@shop.test" },
            Vehicle = new() { VehicleId = firstId + i % 3, Year = 2015, Make = "Ford", Vin = $"VIN{firstId + i % 3}" }
        }).ToList()
    };

    private static async Task<StandIns> StartAsync(params (string BigID, string User, string Password)[] accounts)
    {
        StandIns.ClearCache("AllDataOnline");
        var s = await StandIns.StartAsync(new ServiceData { AllDataOnlinePageSize = 2 });
        s.Data.AllDataOnlineAccounts.AddRange([Account("shop1", 100, 5), Account("shop2", 200, 3)]);
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync("INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, Username, Password, URL) VALUES ('AllDataOnline', @BigID, @User, @Password, @Url)",
            accounts.Select(a => new { a.BigID, a.User, a.Password, s.Url }));
        return s;
    }

    private static async Task SyncAsync(StandIns s)
    {
        var vm = new AllDataOnlineSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);
    }

    private static async Task<int[]> CountsAsync(SqlConnection db, params string[] bigIDs)
    {
        var counts = new List<int>();
        foreach (var bigID in bigIDs)
            counts.AddRange(await StandIns.CountRowsAsync(db, ["AllDataOnline_RO", "AllDataOnline_Customers", "AllDataOnline_Vehicles"], bigID));
        return counts.ToArray();
    }

    [Fact]
    public async Task Sync_ExportsEachDocumentOnceWithOneDetailFetch_SavesTheCheckpoint_AndReexportsAChangedOrder()
    {
        await using var s = await StartAsync(("ADO-1", "shop1", "pw"), ("ADO-2", "shop2", "pw"));
        using var db = s.Open("AutoRepairSMS");

        await SyncAsync(s);

        Assert.Equal(new[] { 5, 2, 3, 3, 2, 3 }, await CountsAsync(db, "ADO-1", "ADO-2"));
        Assert.Equal(8, s.Data.AllDataOnlineDetailRequests.Count);
        Assert.All(s.Data.AllDataOnlineDetailRequests.Values, n => Assert.Equal(1, n));
        Assert.Equal("Customer 1", await db.ExecuteScalarAsync<string>("SELECT Name FROM AllDataOnline_Customers WHERE CustomerId=101"));
        Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(T0 + 4 * 60_000).UtcDateTime,
            await db.ExecuteScalarAsync<DateTime>("SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE AppName='AllDataOnline' AND BigID='ADO-1' AND TableName='ro'"));

        var changed = s.Data.AllDataOnlineAccounts[0].Documents[2];
        changed.UpdatedOn = T0 + 10 * 60_000;
        changed.Total = 99;
        s.Data.AllDataOnlineDetailRequests.Clear();
        await SyncAsync(s);

        Assert.Equal(new[] { 6, 2, 3, 3, 2, 3 }, await CountsAsync(db, "ADO-1", "ADO-2"));
        Assert.Equal(new[] { 102m, 99m }, await db.QueryAsync<decimal>("SELECT Total FROM AllDataOnline_RO WHERE DocumentId=102 ORDER BY Id"));
        Assert.Equal([102L], s.Data.AllDataOnlineDetailRequests.Keys);
    }

    [Fact]
    public async Task Sync_AWrongPasswordLogsAnAuthenticationException_AndTheNextAccountStillSyncs()
    {
        await using var s = await StartAsync(("ADO-3", "shop1", "wrong"), ("ADO-4", "shop2", "pw"));
        using var db = s.Open("AutoRepairSMS");

        await SyncAsync(s);

        Assert.Contains(StandIns.Errors("ADO-3"), e => e is AuthenticationException);
        Assert.Equal(new[] { 0, 0, 0, 3, 2, 3 }, await CountsAsync(db, "ADO-3", "ADO-4"));
    }

    [Fact]
    public async Task Sync_AFailedPageFailsTheAccountWithoutACheckpoint_AndAnAccountWithoutOrdersSyncs()
    {
        await using var s = await StartAsync(("ADO-5", "shop1", "pw"), ("ADO-6", "shop3", "pw"));
        s.Data.AllDataOnlineAccounts.Add(Account("shop3", 300, 0));
        s.Data.AllDataOnlineFailingPages.Add(1);
        using var db = s.Open("AutoRepairSMS");

        await SyncAsync(s);

        Assert.IsType<HttpRequestException>(Assert.Single(StandIns.Errors("ADO-5")));
        Assert.Empty(StandIns.Errors("ADO-6"));
        Assert.Equal(["ADO-6"], await db.QueryAsync<string>("SELECT BigID FROM LastUpdateOnlineSms WHERE AppName='AllDataOnline'"));

        s.Data.AllDataOnlineFailingPages.Clear();
        await SyncAsync(s);
        Assert.Equal(new[] { 5, 2, 3 }, await CountsAsync(db, "ADO-5"));
    }
}
