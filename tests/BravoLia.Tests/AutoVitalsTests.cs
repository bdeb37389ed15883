using BravoLia.Modules.AutoVitals.Models;
using BravoLia.Modules.AutoVitals.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;

namespace BravoLia.Tests;

public class AutoVitalsTests
{
    private static SiteReview Review(string name, string city) => new()
    {
        Name = name, City = city, State = "TX", Vehicle = "2019 Honda Civic", Service = "Oil change", Date = "05/01/2024", Rating = "4", Comment = $"{name} was happy",
    };

    private static string Url(StandIns s, int accId) => $"{s.Url}/reviews/autovitals.com/shop-{accId}";

    /// <summary>Seeds the AutoVitals XPaths and an AutoVitalsReview log-in for each account.</summary>
    private static async Task SeedAsync(StandIns s, params int[] accIds)
    {
        using var db = s.Open("V2Reports");
        var fields = new[] { "Name", "City", "State", "Vehicle", "Service", "Date", "Rating", "Comments" };
        await db.ExecuteAsync("INSERT INTO ScrapeURLParameters (ScrapeComponent, ScrapeParam, ScrapeValue) VALUES ('AutoVitals', @Param, @Value)",
            fields.Select(f => new { Param = f + "XPath", Value = $".//span[@class='{f.ToLower().TrimEnd('s')}']" })
                  .Append(new { Param = "ReviewsXPath", Value = "//div[@class='review']" }));
        await db.ExecuteAsync("INSERT INTO Accounts (AccountId, AccountFullName) VALUES (@Id, @Name)", accIds.Select(i => new { Id = i, Name = $"Shop {i}" }));
        await db.ExecuteAsync("INSERT INTO AcnmSMLoginInfo (AccId, SMSite, Url) VALUES (@Id, 'AutoVitalsReview', @Url)", accIds.Select(i => new { Id = i, Url = Url(s, i) }));
    }

    [Fact]
    public async Task Sync_WritesEveryFieldOfNewReviews_OnceOnly_AndAPageWithoutReviewsWritesNothing()
    {
        StandIns.ClearCache("AutoVitals");
        var data = new ServiceData
        {
            ReviewPages =
            {
                new() { Path = "autovitals.com/shop-1", Reviews = { Review("Ann", "Austin"), Review("Bob", "Dallas") } },
                new() { Path = "autovitals.com/shop-2", Reviews = { Review("Cid", "Waco") } },
                new() { Path = "autovitals.com/shop-3" },
            },
        };
        await using var s = await StandIns.StartAsync(data);
        await SeedAsync(s, 1, 2, 3);

        var vm = new AutoVitalsSyncPageViewModel(s.Configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);
        // Shop 3 is synced last: its page has no reviews, and its sync still ends normally.
        Assert.Equal("Shop 3: 0 new reviews exported", vm.Status);
        await vm.SyncAsync(default);

        using var db = s.Open("CSI03");
        var rows = (await db.QueryAsync<AutoVitalsReviewExportModel>("SELECT * FROM AutoVitalsScrapingData ORDER BY Id"))
            .Select(r => (r.AccountID, r.RequestURL, r.Name, r.City, r.State, r.Vehicle, r.Service, r.Date, r.Rating, r.Comments));
        var expected = new[] { (1, "Ann", "Austin"), (1, "Bob", "Dallas"), (2, "Cid", "Waco") }
            .Select(x => (x.Item1, Url(s, x.Item1), x.Item2, x.Item3, "TX", "2019 Honda Civic", "Oil change", "05/01/2024", "4", $"{x.Item2} was happy"));
        Assert.Equal(expected, rows);
    }
}
