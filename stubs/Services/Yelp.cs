// Stand-in for Yelp's business review feed: GET /yelp.com/biz/{alias}/review_feed?start=N answers
// the business's reviews, newest first, ten from index N, with the pagination, in the feed's JSON shape.
namespace BravoLia.Stubs.Services;

public class YelpBusiness
{
    public string Alias { get; set; } = "";
    public List<YelpReview> Reviews { get; set; } = new();
}

public class YelpReview
{
    public string Name { get; set; } = "";
    public string Location { get; set; } = "";
    public int Rating { get; set; }
    public string Text { get; set; } = "";
    public DateTime Date { get; set; }
}

public partial class ServiceData
{
    public List<YelpBusiness> YelpBusinesses { get; set; } = new();
}

internal static partial class Routes
{
    public static void MapYelp(WebApplication app, ServiceData data)
    {
        const int pageSize = 10;
        var g = app.MapGroup("/yelp.com/biz");
        g.MapGet("/{alias}/review_feed", (string alias, int? start) =>
        {
            var business = data.YelpBusinesses.FirstOrDefault(x => x.Alias == alias);
            if (business is null) return Results.NotFound();

            var from = start ?? 0;
            var reviews = business.Reviews.OrderByDescending(x => x.Date).Skip(from).Take(pageSize).Select(r => new
            {
                user = new { markupDisplayName = r.Name, displayLocation = r.Location },
                comment = new { text = r.Text, language = "en" },
                localizedDate = r.Date.ToString("M/d/yyyy"),
                rating = r.Rating,
            });
            return Results.Json(new
            {
                pagination = new { resultsPerPage = pageSize, startResult = from, totalResults = business.Reviews.Count },
                reviews,
            });
        });
    }
}
