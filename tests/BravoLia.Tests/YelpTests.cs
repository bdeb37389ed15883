using BravoLia.Modules.Yelp.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class YelpTests
{
    private static async Task<YelpSyncPageViewModel> SyncAsync(StandIns s, params string[] aliases)
    {
        using (var db = s.Open("V2Reports"))
            db.Execute("INSERT INTO AcnmSMLoginInfo (AccId, SMSite, Url, IsValid) VALUES (@AccId, 'yelp', @Url, 1)",
                aliases.Select((alias, i) => new { AccId = 5 + i, Url = $"{s.Url}/yelp.com/biz/{alias}" }));
        var vm = new YelpSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);
        return vm;
    }

    private static int Count(StandIns s) => s.Open("CSI03").ExecuteScalar<int>("SELECT COUNT(*) FROM YelpScrapingData");

    [Fact]
    public async Task Sync_ExportsReviewsOverSeveralFeedPages_WithCityAndState_AndNothingTwice_AndLogsAMissingFeed()
    {
        StandIns.ClearCache("Yelp");
        var reviews = Enumerable.Range(1, 23).Select(i => new YelpReview
            { Name = $"User {i}.", Location = "San Diego, CA", Rating = i % 5 + 1, Text = $"Visit {i}", Date = new DateTime(2024, 1, 1).AddDays(i) });
        await using var s = await StandIns.StartAsync(new ServiceData { YelpBusinesses = { new() { Alias = "main-street-auto", Reviews = reviews.ToList() } } });

        var vm = await SyncAsync(s, "main-street-auto", "closed-shop");
        Assert.Equal("23 new reviews exported", vm.Status);
        Assert.Contains(StandIns.Errors("6"), e => e is HttpRequestException
            && e.Message == $"{s.Url}/yelp.com/biz/closed-shop/review_feed?sort_by=date_desc&start=0 answered NotFound");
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
