// Stand-in for the review sites the scrapers fetch (Google's and AutoVitals' review pages): each
// page in ServiceData.ReviewPages is served as HTML at /reviews/<its Path>, one
// <div class="review"> per review, each field in an element whose class names it.
using System.Net;
using System.Text;

namespace BravoLia.Stubs.Services;

public partial class ServiceData
{
    public List<ReviewPage> ReviewPages { get; set; } = new();
}

public class ReviewPage
{
    /// <summary>The page's path under /reviews, e.g. "google.com/maps/place/shop-1".</summary>
    public string Path { get; set; } = "";
    public string Title { get; set; } = "";
    public List<SiteReview> Reviews { get; set; } = new();
}

/// <summary>A review as a page shows it; City, State, Vehicle and Service only on AutoVitals' pages.</summary>
public class SiteReview
{
    public string? Name { get; set; }
    public string? Rating { get; set; }
    public string? Comment { get; set; }
    public string? Date { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Vehicle { get; set; }
    public string? Service { get; set; }
}

internal static partial class Routes
{
    public static void MapReviewPages(WebApplication app, ServiceData data)
    {
        app.MapGroup("/reviews").MapGet("/{**path}", (string path) =>
        {
            var page = data.ReviewPages.FirstOrDefault(p => string.Equals(p.Path.Trim('/'), path.Trim('/'), StringComparison.OrdinalIgnoreCase));
            if (page == null) return Results.NotFound();

            var html = new StringBuilder($"<!DOCTYPE html><html><head><title>{WebUtility.HtmlEncode(page.Title)}</title></head><body><h1>{WebUtility.HtmlEncode(page.Title)}</h1>");
            foreach (var r in page.Reviews)
            {
                html.Append("<div class=\"review\">");
                foreach (var (name, value) in new[] { ("name", r.Name), ("rating", r.Rating), ("date", r.Date), ("city", r.City),
                             ("state", r.State), ("vehicle", r.Vehicle), ("service", r.Service), ("comment", r.Comment) })
                    if (value != null) html.Append($"<span class=\"{name}\">{WebUtility.HtmlEncode(value)}</span>");
                html.Append("</div>");
            }
            return Results.Content(html.Append("</body></html>").ToString(), "text/html; charset=utf-8");
        });
    }
}
