// Stand-in for Kukui's review pages: GET /kukui/{shop}/reviews answers an HTML page built from the
// shop's reviews, newest first, or, for a shop with RedirectTo set, a redirect to that address.
using System.Net;
using System.Text;

namespace BravoLia.Stubs.Services;

public class KukuiShop
{
    public string Slug { get; set; } = "";
    public string? RedirectTo { get; set; }
    public List<KukuiReview> Reviews { get; set; } = new();
}

public class KukuiReview
{
    public string Name { get; set; } = "";
    public int Rating { get; set; }
    public string Comment { get; set; } = "";
    public DateTime Date { get; set; }
}

public partial class ServiceData
{
    public List<KukuiShop> KukuiShops { get; set; } = new();
}

internal static partial class Routes
{
    public static void MapKukui(WebApplication app, ServiceData data)
    {
        var g = app.MapGroup("/kukui");
        g.MapGet("/", () => Results.Content("<html><body><h1>Kukui</h1></body></html>", "text/html"));
        g.MapGet("/{slug}/reviews", (string slug) =>
        {
            var shop = data.KukuiShops.FirstOrDefault(x => x.Slug == slug);
            if (shop is null) return Results.NotFound();
            if (shop.RedirectTo is not null) return Results.Redirect(shop.RedirectTo);

            var html = new StringBuilder($"<html><body><h1>{WebUtility.HtmlEncode(slug)}</h1>");
            foreach (var r in shop.Reviews.OrderByDescending(x => x.Date))
                html.Append($"""
                    <div class="review"><span class="author">{WebUtility.HtmlEncode(r.Name)}</span>
                    <span class="rating" data-rating="{r.Rating}"></span><time datetime="{r.Date:yyyy-MM-dd}">{r.Date:MMM d, yyyy}</time>
                    <p class="comment">{WebUtility.HtmlEncode(r.Comment)}</p></div>
                    """);
            return Results.Content(html.Append("</body></html>").ToString(), "text/html");
        });
    }
}
