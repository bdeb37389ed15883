// 007 shares the namespace BravoLia.Modules.Google.Clients with 006, so it is referenced under an alias.
extern alias Kukui;
using Kukui::BravoLia.Modules.Kukui.ViewModels;
using BravoLia.Stubs.Services;
using Dapper;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Tests;

public class KukuiTests
{
    private static KukuiReview Review(string name, string date) =>
        new() { Name = name, Rating = 5, Comment = $"Great work & fair prices, {name}", Date = DateTime.Parse(date) };

    private static void Seed(StandIns s, params (int AccId, string Url)[] accounts)
    {
        using var db = s.Open("V2Reports");
        db.Execute("INSERT INTO ScrapeURLParameters (ScrapeComponent, ScrapeParam, ScrapeValue) VALUES ('Kukui', @P, @V)", new[]
        {
            new { P = "Reviews", V = "//div[@class='review']" }, new { P = "Name", V = ".//span[@class='author']" },
            new { P = "Rating", V = ".//span[@class='rating']/@data-rating" }, new { P = "Comment", V = ".//p[@class='comment']" },
            new { P = "Date", V = ".//time/@datetime" },
        });
        db.Execute("INSERT INTO AcnmSMLoginInfo (AccId, SMSite, Url, IsValid) VALUES (@AccId, 'KukuiReviewsURL', @Url, 1)",
            accounts.Select(a => new { a.AccId, a.Url }));
    }

    private static async Task<KukuiSyncPageViewModel> SyncAllAsync(IConfiguration configuration)
    {
        var vm = new KukuiSyncPageViewModel(configuration);
        await vm.LoadAsync(default);
        foreach (var item in vm.Items) item.IsSelected = true;
        await vm.SyncAsync(default);
        return vm;
    }

    private static List<string> Names(StandIns s, int accId) =>
        s.Open("CSI03").Query<string>("SELECT Name FROM KukuiReviewScrapingData WHERE AccountID=@accId ORDER BY Id", new { accId }).ToList();

    [Fact]
    public async Task Sync_ExportsThePageReviews_ThenOnlyTheNewerOnesAboveTheFirstExported()
    {
        StandIns.ClearCache("Kukui");
        var shop = new KukuiShop { Slug = "main-street-auto", Reviews = { Review("Ann", "2024-03-01"), Review("Bob", "2024-02-01") } };
        await using var s = await StandIns.StartAsync(new ServiceData { KukuiShops = { shop } });
        Seed(s, (7, $"{s.Url}/kukui/main-street-auto/reviews"));

        await SyncAllAsync(s.Configuration);
        Assert.Equal(["Ann", "Bob"], Names(s, 7));
        var row = s.Open("CSI03").QuerySingle("SELECT * FROM KukuiReviewScrapingData WHERE Name='Ann'");
        Assert.Equal(("5", "2024-03-01", "Great work & fair prices, Ann"), ((string)row.Rating, (string)row.Date, (string)row.Comments));

        // Two newer reviews on top, and one older below the exported ones, which is never reached.
        shop.Reviews.AddRange([Review("Cid", "2024-04-01"), Review("Dee", "2024-05-01"), Review("Eve", "2023-01-01")]);
        await SyncAllAsync(s.Configuration);
        Assert.Equal(["Ann", "Bob", "Dee", "Cid"], Names(s, 7));
    }

    [Fact]
    public async Task Sync_FollowsARedirectToAReviewPage_MarksOneElsewhereInvalidAndUnticked_AndLogsAMissingPage()
    {
        StandIns.ClearCache("Kukui");
        var data = new ServiceData { KukuiShops =
        {
            new() { Slug = "old-name", RedirectTo = "/kukui/new-name/reviews" },
            new() { Slug = "new-name", Reviews = { Review("Ann", "2024-03-01") } },
            new() { Slug = "closed", RedirectTo = "/kukui/" },
        } };
        await using var s = await StandIns.StartAsync(data);
        Seed(s, (7, $"{s.Url}/kukui/old-name/reviews"), (8, $"{s.Url}/kukui/closed/reviews"), (9, $"{s.Url}/kukui/gone/reviews"));

        var vm = await SyncAllAsync(s.Configuration);

        Assert.Equal(["Ann"], Names(s, 7));
        Assert.Empty(Names(s, 8));
        Assert.Contains(StandIns.Errors("9"), e => e is HttpRequestException && e.Message == $"{s.Url}/kukui/gone/reviews answered NotFound");
        Assert.Equal([(7, true), (8, false), (9, true)], s.Open("V2Reports").Query<(int, bool)>("SELECT AccId, IsValid FROM AcnmSMLoginInfo ORDER BY AccId"));
        Assert.False(vm.Items.Single(x => x.AccID == 8).IsSelected);
        var reloaded = new KukuiSyncPageViewModel(s.Configuration);
        await reloaded.LoadAsync(default);
        Assert.Equal([(7, true), (8, false), (9, true)], reloaded.Items.OrderBy(x => x.AccID).Select(x => (x.AccID, x.IsSelected)));
    }
}
