using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Google.Clients;
using BravoLia.Modules.Google.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class GoogleTests
{
    private static readonly string DataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "AlriVan", "Google");

    private static SiteReview Review(string name) => new() { Name = name, Rating = "5", Comment = $"{name} was happy", Date = "a week ago" };

    private static ReviewPage Page(int accId, params SiteReview[] reviews) => new() { Path = $"google.com/maps/place/shop-{accId}", Reviews = reviews.ToList() };

    /// <summary>Seeds the Google XPaths and a GoogleReview log-in per account (AccId 2 twice), plus a Yelp one.</summary>
    private static async Task SeedAsync(StandIns s)
    {
        using var db = s.Open("V2Reports");
        foreach (var (param, value) in new[] { ("ReviewsXPath", "//div[@class='review']"), ("NameXPath", ".//span[@class='name']"),
                     ("RatingXPath", ".//span[@class='rating']"), ("CommentsXPath", ".//span[@class='comment']"), ("DateXPath", ".//span[@class='date']") })
            await db.ExecuteAsync("INSERT INTO ScrapeURLParameters (ScrapeComponent, ScrapeParam, ScrapeValue) VALUES ('Google', @param, @value)", new { param, value });
        await db.ExecuteAsync("INSERT INTO Accounts (AccountId, BigID, AccountFullName) VALUES (@Id, @BigID, @Name)",
            Enumerable.Range(1, 5).Select(i => new { Id = i, BigID = $"{i}0", Name = $"Shop {i}" }));
        await db.ExecuteAsync("INSERT INTO AcnmSMLoginInfo (AccId, SMSite, Url) VALUES (@AccId, @Site, @Url)", new[] { 1, 2, 2, 3, 4, 5 }.Select(i => new
        {
            AccId = i, Site = i == 5 ? "YelpReview" : "GoogleReview", Url = $"{s.Url}/reviews/google.com/maps/place/shop-{i}",
        }));
    }

    [Fact]
    public async Task Sync_WritesTheTickedAccountsReviews_GoesOnAfterAFailingAccount_AndWritesNothingTwice()
    {
        StandIns.ClearCache("Google");
        // Shop 1's page is missing (404); shop 4 is not ticked.
        var data = new ServiceData { ReviewPages = { Page(2, Review("Ann"), Review("Bob")), Page(3, Review("Cid")), Page(4, Review("Dan")) } };
        await using var s = await StandIns.StartAsync(data);
        await SeedAsync(s);

        var vm = new GoogleSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        Assert.Equal([1, 2, 3, 4], vm.Items.Select(x => x.AccID));
        Assert.DoesNotContain(vm.Items, x => x.IsSelected);
        foreach (var item in vm.Items.Where(x => x.AccID < 4)) item.IsSelected = true;
        await vm.SyncAsync(default);

        using var db = s.Open("CSI03");
        async Task<List<(int, string, string, string, string, string)>> Rows() => (await db.QueryAsync<(int, string, string, string, string, string)>(
            "SELECT AccountID, Name, Rating, Comments, [Date], RequestURL FROM GoogleReviewScrapingData ORDER BY Id")).ToList();
        (int, string, string, string, string, string) Row(int accId, string name)
            => (accId, name, "5", $"{name} was happy", "a week ago", $"{s.Url}/reviews/google.com/maps/place/shop-{accId}");
        Assert.Equal([Row(2, "Ann"), Row(2, "Bob"), Row(3, "Cid")], await Rows());
        Assert.Equal("Shop 3: 1 new reviews exported", vm.Status);

        // A new page (and view model) loads the saved selection; only the review added since is written.
        data.ReviewPages[0].Reviews.Add(Review("Eve"));
        var again = new GoogleSyncPageViewModel(s.Configuration);
        await again.LoadAsync(default);
        Assert.Equal([1, 2, 3], again.Items.Where(x => x.IsSelected).Select(x => x.AccID));
        await again.SyncAsync(default);
        Assert.Equal([Row(2, "Ann"), Row(2, "Bob"), Row(3, "Cid"), Row(2, "Eve")], await Rows());
    }

    [Fact]
    public async Task DatabaseClient_ARefusedRowRollsBackTheWholeBatch_AndLeavesTheCacheUntouched()
    {
        StandIns.ClearCache("Google");
        await using var s = await StandIns.StartAsync();
        var client = new DatabaseClient(s.Configuration);
        await client.ExportReviewsAsync([new ReviewExportModel { AccountID = 7, Name = "Ann" }], default);
        var cache = Path.Combine(DataDir, "7", "reviews.jl");
        var before = File.ReadAllText(cache);

        // Name is NOT NULL, so the second row is refused.
        await Assert.ThrowsAsync<System.Data.SqlClient.SqlException>(() => client.ExportReviewsAsync(
            [new ReviewExportModel { AccountID = 7, Name = "Bob" }, new ReviewExportModel { AccountID = 7 }], default));

        using var db = s.Open("CSI03");
        Assert.Equal(["Ann"], await db.QueryAsync<string>("SELECT Name FROM GoogleReviewScrapingData"));
        Assert.Equal(before, File.ReadAllText(cache));
    }

    [Fact]
    public async Task DatabaseClient_CheckpointIsUpserted_ExportedReviewsAreReadOnceThenCached_ClearAndClearCacheDropThem()
    {
        StandIns.ClearCache("Google");
        await using var s = await StandIns.StartAsync();
        var client = new DatabaseClient(s.Configuration);
        using var db = s.Open("CSI03");

        var at = new DateTime(2024, 5, 1, 8, 30, 0);
        await client.SetLastUpdatedOnAsync("Google", "7", "Reviews", at.AddDays(-1), default);
        await client.SetLastUpdatedOnAsync("Google", "7", "Reviews", at, default);
        Assert.Equal(at, await client.GetLastUpdatedOnAsync("Google", "7", "Reviews", default));
        Assert.Null(await client.GetLastUpdatedOnAsync("Google", "7", "Other", default));
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM LastUpdateOnlineSms"));

        Task Insert(int accId, string name) => db.ExecuteAsync("INSERT INTO GoogleReviewScrapingData (Name, AccountID) VALUES (@name, @accId)", new { name, accId });
        async Task<string[]> Names(int accId) => await client.GetExportedReviewsAsync(new SocialMediaCredentialsModel { AccID = accId }, default).Select(x => x.Name).ToArrayAsync();
        await Insert(7, "Ann");
        Assert.Equal(["Ann"], await Names(7));
        await Insert(7, "Bob");
        await Insert(8, "Cid");
        Assert.Equal(["Ann"], await Names(7));
        client.Clear([new SocialMediaCredentialsModel { AccID = 7 }]);
        Assert.Equal(["Ann", "Bob"], await Names(7));
        Assert.Equal(["Cid"], await Names(8));
        await Insert(8, "Dan");
        Assert.Equal(["Cid"], await Names(8));

        await client.SaveCredentialsAsync([new SocialMediaCredentialsModel { AccID = 8, IsSelected = true }], default);
        client.ClearCache();
        Assert.Equal(["Cid", "Dan"], await Names(8));
        Assert.True(File.Exists(Path.Combine(DataDir, "settings.jl")));
    }
}
