using BravoLia.Modules.ShopBoss.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class ShopBossTests
{
    private static readonly string[] Tables = ["RepairOrders", "Customers", "Vehicles", "Parts", "Labors", "Sublets"];

    private static ShopBossOrder Order(int roId, DateTime dateIn) => new()
    {
        RoId = roId, CustomerId = roId + 100, VehId = roId + 200, TotalRo = 99.5m, DateIn = dateIn, TimeIn = "09:30",
        Customer = new("Ann", "Lee", Email: "ann@example.com"), Vehicle = new("2019", "Ford", "Focus", Vin: $"VIN{roId}"),
        Parts = [new("P1", "Pads", 2), new("P2", "Rotor", 1)], Labors = ["Brakes"], Sublets = ["Tow"],
    };

    [Fact]
    public async Task Sync_ExportsInvoicesOfEveryWindow_SkipsEmptyOnes_AndNothingTwice_WhileAWrongKeyFailsOnlyItsAccount()
    {
        StandIns.ClearCache("ShopBoss");
        // Windows of the first run: days -60..-45 (none), -45..-30, -30..-15 (none), -15..0, then today.
        var shop = new ShopBossShop { ShopId = "77", Key = "right",
            Orders = [Order(1, DateTime.Today.AddDays(-40)), Order(2, DateTime.Today.AddDays(-35)), Order(3, DateTime.Today.AddDays(-5)), Order(4, DateTime.UtcNow.Date)] };
        await using var s = await StandIns.StartAsync(new ServiceData { ShopBossShops = [shop] });
        s.Configuration["ShopBoss:BaseUrl"] = s.Url;
        using (var v2 = s.Open("V2Reports"))
            await v2.ExecuteAsync("INSERT INTO Accounts (AccountId, BigID, AccountFullName, ShopBossShopID, ShopBossKey) VALUES (@Id, @BigID, 'Shop', '77', @Key)",
                new[] { new { Id = 1, BigID = "SB1", Key = "wrong" }, new { Id = 2, BigID = "SB2", Key = "right" }, new { Id = 3, BigID = "SB3", Key = "" } });

        var vm = new ShopBossSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        Assert.Equal(["SB1", "SB2"], vm.Items.Select(x => x.BigID));
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);

        using var db = s.Open("AutoRepairSMSTransferInfo");
        Task<int[]> CountsAsync() => StandIns.CountRowsAsync(db, Tables.Select(t => $"ShopBoss_{t}"));
        Assert.Equal(new[] { 4, 4, 4, 8, 4, 4 }, await CountsAsync());
        Assert.Equal(("Ann", "VIN1", 99.5m), await db.QuerySingleAsync<(string, string, decimal)>(
            "SELECT c.CustomerFirst, v.Vin, r.TotalRO FROM ShopBoss_RepairOrders r JOIN ShopBoss_Customers c ON c.CustomerID=r.CustomerID JOIN ShopBoss_Vehicles v ON v.VehID=r.VehID WHERE r.ROID=1"));
        Assert.Equal(["SB2"], await db.QueryAsync<string>("SELECT DISTINCT BigID FROM ShopBoss_Parts"));
        using var sms = s.Open("AutoRepairSMS");
        Assert.Equal(["SB2"], await sms.QueryAsync<string>("SELECT BigID FROM LastUpdateOnlineSms WHERE AppName='ShopBoss' AND TableName='ro'"));
        Assert.Single(StandIns.Errors("SB1"));
        Assert.Empty(StandIns.Errors("SB2"));

        // The second run asks again from the day before the last sync, which holds order 4.
        await vm.SyncAsync(default);
        Assert.Equal(new[] { 4, 4, 4, 8, 4, 4 }, await CountsAsync());
        Assert.Empty(StandIns.Errors("SB2"));
    }

    [Fact]
    public async Task Sync_GoesOnPastAWindowWhoseOrderListIsEmpty()
    {
        StandIns.ClearCache("ShopBoss");
        // Days -60..-45 and -30..-15 answer an empty list, without the no-invoices message.
        var shop = new ShopBossShop { ShopId = "78", Key = "k", ListsEmptyWindows = true, Orders = [Order(5, DateTime.Today.AddDays(-40)), Order(6, DateTime.Today.AddDays(-5))] };
        await using var s = await StandIns.StartAsync(new ServiceData { ShopBossShops = [shop] });
        s.Configuration["ShopBoss:BaseUrl"] = s.Url;
        using (var v2 = s.Open("V2Reports"))
            await v2.ExecuteAsync("INSERT INTO Accounts (AccountId, BigID, AccountFullName, ShopBossShopID, ShopBossKey) VALUES (4, 'SB4', 'Shop', '78', 'k')");

        var vm = new ShopBossSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        vm.Items.Single().IsSelected = true;
        await vm.SyncAsync(default);

        using var db = s.Open("AutoRepairSMSTransferInfo");
        Assert.Equal([5, 6], await db.QueryAsync<int>("SELECT ROID FROM ShopBoss_RepairOrders ORDER BY ROID"));
        Assert.Empty(StandIns.Errors("SB4"));
    }
}
