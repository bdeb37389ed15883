using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Kukui.Models;
using HtmlAgilityPack;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace BravoLia.Modules.Kukui.Clients;

/// <summary>
/// Reads the reviews on an account's Kukui review page, in page order (newest first), with the
/// XPaths from the database: "Reviews" selects each review, "Name", "Rating", "Comment" and "Date"
/// are read inside it (elements or attributes).
/// </summary>
internal class ServiceClient(SocialMediaCredentialsModel account, bool useProxy)
{
    public async IAsyncEnumerable<ReviewExportModel> ParseAsync(IDictionary<string, string> xpaths, [EnumeratorCancellation] CancellationToken ct)
    {
        using var client = RestClientUtils.CreateRestClientForDownload(useProxy);
        var url = new Uri(account.URL);
        var response = await client.ExecuteGetAsync(new RestRequest(url), ct);

        // A redirect is followed only to another Kukui review page.
        while ((int)response.StatusCode is >= 300 and < 400)
        {
            var location = new Uri(url, response.GetHeaderValue("Location"));
            if (!IsReviewPage(location))
                throw new NotKukuiException(account.URL, location.ToString());

            url = location;
            response = await client.ExecuteGetAsync(new RestRequest(url), ct);
        }
        response.ThrowIfNotSuccessful(url.ToString());

        var document = new HtmlDocument();
        document.LoadHtml(response.Content);
        foreach (var node in document.DocumentNode.SelectNodes(xpaths["Reviews"]) ?? Enumerable.Empty<HtmlNode>())
        {
            yield return new ReviewExportModel
            {
                Name = Read(node, xpaths["Name"]),
                Rating = Read(node, xpaths["Rating"]),
                Comments = Read(node, xpaths["Comment"]),
                Date = Read(node, xpaths["Date"]),
                RequestURL = url.ToString(),
                AccountID = account.AccID,
            };
        }
    }

    /// <summary>A Kukui review page has "reviews" as one of its path segments.</summary>
    private static bool IsReviewPage(Uri uri) =>
        uri.Segments.Any(s => s.TrimEnd('/').Equals("reviews", StringComparison.OrdinalIgnoreCase));

    private static string Read(HtmlNode node, string xpath) =>
        HtmlEntity.DeEntitize((string)node.CreateNavigator().Evaluate($"string({xpath})")).Trim();
}
