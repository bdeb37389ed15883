using System.Text.Json;
using System.Text.Json.Nodes;
using BravoLia.Modules.Shopware.Models;
using BravoLia.Modules.Shopware.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class ShopwareTests
{
    private static JsonObject J(object value) => JsonSerializer.SerializeToNode(value)!.AsObject();

    private static object Ro(int id, int vehicleId, string updatedAt) => new
    {
        id, number = 1000 + id, shop_id = 7, customer_id = 1, vehicle_id = vehicleId, state = "open", labor_tax_rate = 8.25,
        integrator_tags = new[] { new { id = 3 }, new { id = 4 } }, created_at = "2024-01-01T00:00:00Z", updated_at = updatedAt,
        services = new[]
        {
            new
            {
                id = id * 10, title = "Brakes", completed = true,
                hazmats = new[] { new { id = id * 100, name = "Oil", quantity = 1.5, fee_cents = 300 } },
                inspections = new[] { new { id = id * 100 + 1, name = "Tires", detail = "ok", state = "green" } },
                labors = new[] { new { id = id * 100 + 2, name = "Pads", hours = 1.25, technician_id = 9 } },
                sublets = new[] { new { id = id * 100 + 3, name = "Tow", cost_cents = 5000, price_cents = 7000 } },
            },
        },
    };

    private static ShopwareShop Shop() => new()
    {
        TenantId = "t1", ShopId = "s1", PartnerId = "partner", Secret = "secret", PageSize = 2,
        Lists = new()
        {
            ["customers"] = [.. Enumerable.Range(1, 3).Select(i => J(new { id = i, first_name = $"First{i}", last_name = "Last", updated_at = "2024-01-02T00:00:00Z" }))],
            ["repair_orders"] = [J(Ro(1, 10, "2024-01-02T00:00:00Z")), J(Ro(2, 10, "2024-01-02T00:00:00Z")), J(Ro(3, 11, "2024-01-02T00:00:00Z"))],
            ["past_recommendations"] = [J(new { id = 5, vehicle_id = 10, description = "Wipers", approved = false, updated_at = "2024-01-02T00:00:00Z" })],
            ["payments"] = [J(new { id = 6, repair_order_id = 1, payment_type = "card", amount_cents = 12345, updated_at = "2024-01-02T00:00:00Z" })],
            ["vehicles"] =
            [
                J(new { id = 10, customer_ids = new[] { 1, 2 }, vin = "VIN10", year = 2019, make = "Ford", updated_at = "2024-01-02T00:00:00Z" }),
                J(new { id = 11, customer_ids = Array.Empty<int>(), vin = "VIN11", updated_at = "2024-01-02T00:00:00Z" }),
            ],
        },
    };

    private static readonly string[] Tables =
    [
        "Customers", "RepairOrders", "Services", "ServiceHazmats", "ServiceInspections", "ServiceLabors", "ServiceSublets",
        "PastRecommendations", "Payments", "Vehicles",
    ];

    [Fact]
    public async Task Sync_ExportsEveryListOverPages_WithItsOwnCheckpoint_AndNothingTwice_AndLogsAnUnknownShop()
    {
        StandIns.ClearCache("Shopware");
        await using var s = await StandIns.StartAsync(new ServiceData { ShopwareShops = [Shop()] });
        using var db = s.Open("AutoRepairSMS");
        await db.ExecuteAsync(
            "INSERT INTO OnlineSmsCredentials (ApplicationName, BigID, URL, Other1, Other2, Username, Password) VALUES ('Shopware', @BigID, @URL, 't1', @Shop, 'partner', 'secret')",
            new[] { new { BigID = "100", URL = s.Url, Shop = "s1" }, new { BigID = "101", URL = s.Url, Shop = "s9" } });

        var vm = new ShopwareSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);
        Assert.Contains(StandIns.Errors("101"), e => e is HttpRequestException && e.Message.StartsWith($"{s.Url}/api/v1/tenants/t1/shops/s9/") && e.Message.EndsWith(" answered NotFound"));

        Task<int[]> CountsAsync() => StandIns.CountRowsAsync(db, Tables.Select(t => $"Shopware_{t}"), "100");
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 3, 3, 1, 1, 3 }, await CountsAsync());
        Assert.Equal("3,4", await db.ExecuteScalarAsync<string>("SELECT Integrator_Tags FROM Shopware_RepairOrders WHERE Id=1"));
        Assert.Equal([(10, (int?)1), (10, 2), (11, null)], await db.QueryAsync<(int, int?)>("SELECT Id, CustomerId FROM Shopware_Vehicles ORDER BY Id, CustomerId"));
        Assert.Equal(["customers", "payments", "recommendations", "ro", "vehicles"],
            await db.QueryAsync<string>("SELECT TableName FROM LastUpdateOnlineSms WHERE AppName='Shopware' AND BigID='100' ORDER BY TableName"));

        s.Data.ShopwareShops[0].Lists["repair_orders"][0] = J(Ro(1, 10, DateTime.UtcNow.AddDays(1).ToString("yyyy-MM-ddTHH:mm:ssZ")));
        await vm.SyncAsync(default);
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 3, 3, 1, 1, 3 }, await CountsAsync());
    }

    [Fact]
    public void RepairOrderUpdateComparer_MatchesTheSameOrderWithAChangedUpdatedAt()
    {
        var comparer = new RepairOrderUpdateComparer();
        var order = new RepairOrderExportModel { Id = 1, Updated_At = "2024-01-02T00:00:00Z" };

        Assert.True(comparer.Equals(order, new RepairOrderExportModel { Id = 1, Updated_At = "2024-01-03T00:00:00Z" }));
        Assert.False(comparer.Equals(order, new RepairOrderExportModel { Id = 1, Updated_At = "2024-01-02T00:00:00Z" }));
        Assert.False(comparer.Equals(order, new RepairOrderExportModel { Id = 2, Updated_At = "2024-01-03T00:00:00Z" }));
        Assert.False(comparer.Equals(order, new RepairOrderExportModel { Id = 1, Updated_At = "soon" }));
    }
}
