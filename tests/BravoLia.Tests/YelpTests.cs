using BravoLia.Modules.Yelp.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class YelpTests
{
    private static async Task<YelpSyncPageViewModel> SyncAsync(StandIns s, string alias)
    {
        using (var db = s.Open("V2Reports"))
            db.Execute("INSERT INTO AcnmSMLoginInfo (AccId, SMSite, Url, IsValid) VALUES (5, 'yelp', @Url, 1)",
                new { Url = $"{s.Url}/yelp.com/biz/{alias}" });
        var vm = new YelpSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        vm.Items.Single().IsSelected = true;
        await vm.SyncAsync(default);
        return vm;
    }

    private static int Count(StandIns s) => s.Open("CSI03").ExecuteScalar<int>("SELECT COUNT(*) FROM YelpScrapingData");

    [Fact]
    public async Task Sync_ExportsReviewsOverSeveralFeedPages_WithCityAndState_AndNothingTwice()
    {
        StandIns.ClearCache("Yelp");
        var reviews = Enumerable.Range(1, 23).Select(i => new YelpReview
            { Name = $"User {i}.", Location = "San Diego, CA", Rating = i % 5 + 1, Text = $"Visit {i}", Date = new DateTime(2024, 1, 1).AddDays(i) });
        await using var s = await StandIns.StartAsync(new ServiceData { YelpBusinesses = { new() { Alias = "main-street-auto", Reviews = reviews.ToList() } } });

        var vm = await SyncAsync(s, "main-street-auto");
        Assert.Equal("23 new reviews exported", vm.Status);
        var row = s.Open("CSI03").QuerySingle("SELECT * FROM YelpScrapingData WHERE Name='User 23.'");
        Assert.Equal(("San Diego", "CA", "4", "1/24/2024", "Visit 23", 5), ((string)row.City, (string)row.State, (string)row.Rating, (string)row.Date, (string)row.Comments, (int)row.AccountID));
        Assert.Equal(23, Count(s));

        await vm.SyncAsync(default);
        Assert.Equal("0 new reviews exported", vm.Status);
        Assert.Equal(23, Count(s));
    }

    [Fact]
    public async Task Sync_OfABusinessWithNoReviews_WritesNothingAndEndsWithoutError()
    {
        StandIns.ClearCache("Yelp");
        await using var s = await StandIns.StartAsync(new ServiceData { YelpBusinesses = { new() { Alias = "new-shop" } } });

        var vm = await SyncAsync(s, "new-shop");

        Assert.Equal("0 new reviews exported", vm.Status);
        Assert.Equal(0, Count(s));
    }
}
