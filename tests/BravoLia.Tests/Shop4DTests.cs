using System.Text.Json.Nodes;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Shop4D.Extensions;
using BravoLia.Modules.Shop4D.ResponseModels;
using BravoLia.Modules.Shop4D.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class Shop4DTests
{
    private static readonly string[] Tables = ["Contacts", "Customers", "Labors", "Parts", "RepairOrders", "Vehicles"];

    [Fact]
    public async Task Sync_ExportsOrdersMonthByMonthFromTheLastSync_OnceEach_AndAWrongKeyOrAddressFailsOnlyItsAccount()
    {
        StandIns.ClearCache("Shop4D");
        var data = new ServiceData { Shop4DShops = [new("S1", "key")] };
        // Two years back the first time: the order 800 days old is not asked for.
        data.Shop4DOrders.AddRange([Order("1", 700, "c1", "v1"), Order("2", 200, "c1", "v1"), Order("old", 800, "c9", "v9")]);
        await using var s = await StandIns.StartAsync(data);
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync("""
            INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, URL, Other1, Other2, Other3) VALUES
            ('Shop4D', '1', @Url, 'S1', 'Wrong key', 'bad'), ('Shop4D', '2', @Url, 'S1', 'Shop', 'key'), ('Shop4D', '3', @Wrong, 'S1', 'Moved', 'key')
            """, new { Url = s.Url + "/shop4d", Wrong = s.Url + "/shop4d-old" });
        var vm = new Shop4DSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        Assert.Equal(["1", "2", "3"], vm.Items.Select(i => i.BigID)); // the account with the wrong key goes first
        Task<int[]> Counts(string bigId) => StandIns.CountRowsAsync(db, Tables.Select(t => $"Shop4D_{t}"), bigId);

        await vm.SyncAsync(default);
        Assert.All(data.Shop4DRanges, r => Assert.True(r.End <= r.Start.AddMonths(1)));
        Assert.Equal((DateTime.Today.AddYears(-2), DateTime.Today), (data.Shop4DRanges[0].Start, data.Shop4DRanges[^1].End));
        // The customer of both orders, with its two contacts and its vehicle, is exported once.
        Assert.Equal(new[] { 2, 1, 2, 2, 2, 1 }, await Counts("2"));
        Assert.Equal(DateTime.Today, db.QuerySingle<DateTime>("SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE BigID='2'"));
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, await Counts("1"));
        Assert.Equal(0, db.ExecuteScalar<int>("SELECT COUNT(*) FROM LastUpdateOnlineSms WHERE BigID IN ('1', '3')"));
        Assert.Contains(StandIns.Errors("3"), e => e is HttpRequestException && e.Message.EndsWith(" answered NotFound"));

        // The next run starts at the saved date (moved back here over order 2): order 3 lands, order
        // 2 is not exported twice and order 4, older than the saved date, is not asked for.
        await db.ExecuteAsync("UPDATE LastUpdateOnlineSms SET LastUpdatedOn=@d", new { d = DateTime.Today.AddDays(-300) });
        data.Shop4DOrders.AddRange([Order("3", 100, "c2", "v2"), Order("4", 400, "c3", "v3")]);
        await vm.SyncAsync(default);
        Assert.Equal(new[] { 4, 2, 3, 3, 3, 2 }, await Counts("2"));
    }

    [Fact]
    public void RepairOrderExtensions_AnOrderWithoutCustomerGivesOnlyItsRepairOrder_DiscountListsAreSummed()
    {
        RepairOrderInfo[] orders = [new() { RoNumber = "1", Discount = new() { Labor = [10m, 5m] }, Vehicle = new(), LineItemDetail = [new() { Labor = [new()], Parts = [new()] }] }];
        var p = new BigIdObject("7");

        var ro = Assert.Single(orders.ToRepairOrders(p));
        Assert.Equal(("7", "1", 15m, null, null), (ro.BigID, ro.RoNumber, ro.DiscountLabor, ro.DiscountParts, ro.CustomerId));
        Assert.Empty(orders.ToCustomers(p));
        Assert.Empty(orders.ToContacts(p));
        Assert.Empty(orders.ToLabors(p));
        Assert.Empty(orders.ToParts(p));
        Assert.Empty(orders.ToVehicles(p));
    }

    private static Shop4DOrder Order(string ro, int daysAgo, string customer, string vehicle) => new("S1", JsonNode.Parse($$"""
        {
          "roNumber": "{{ro}}", "roDate": "{{DateTime.Today.AddDays(-daysAgo):s}}", "discount": { "labor": [10, 5] },
          "customer": { "customerId": "{{customer}}", "customerFirstName": "Ann",
                        "contact": [{ "contactType": "Phone", "contactData": "555-{{customer}}" }, { "contactType": "Email", "contactData": "{{customer}}@mail.test" }] },
          "vehicle": { "vehicleId": "{{vehicle}}", "customerId": "{{customer}}", "year": 2019 },
          "lineItemDetail": [{ "labor": [{ "description": "Brakes", "hours": 1.5 }], "parts": [{ "description": "Pad", "quantity": 2 }] }]
        }
        """)!.AsObject());
}
