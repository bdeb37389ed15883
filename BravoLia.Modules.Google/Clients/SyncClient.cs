using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;
using HtmlAgilityPack;
using RestSharp;
using Serilog;

namespace BravoLia.Modules.Google.Clients;

/// <summary>
/// Scrapes the account's review page with the XPaths of the "Google" component: ReviewsXPath selects
/// each review, NameXPath, RatingXPath, CommentsXPath and DateXPath are read relative to it.
/// </summary>
internal class SyncClient : ISyncClient
{
    public Action<string> ReportProgress { get; set; }
    private readonly int _chunkSize = 100;
    private readonly DatabaseClient _database;
    private readonly SocialMediaCredentialsModel _account;
    private readonly bool _useProxy;
    private static IDictionary<string, string> _xpathDict;

    public SyncClient(DatabaseClient database, SocialMediaCredentialsModel account, bool useProxy)
    {
        _database = database;
        _account = account;
        _useProxy = useProxy;
    }

    public async Task SyncAsync(CancellationToken ct)
    {
        // Loaded by the first sync and shared by every later one.
        _xpathDict ??= await _database.GetXPathAsync();

        ReportProgress?.Invoke($"{_account.AccountFullName}: reading reviews");
        var response = await RestClientUtils.CreateRestClientForDownload(_useProxy).ExecuteGetAsync(new RestRequest(_account.URL), ct);
        response.ThrowIfNotSuccessful(_account.URL);
        var document = new HtmlDocument();
        document.LoadHtml(response.Content);

        var exported = await _database.GetExportedReviewsAsync(_account, ct).ToHashSetAsync(new ReviewItemComparer(), ct);
        var exporter = new BatchExporter<ReviewExportModel>(exported, _chunkSize) { ExportDataAsync = _database.ExportReviewsAsync };
        var count = 0;
        foreach (var node in document.DocumentNode.SelectNodes(_xpathDict["ReviewsXPath"]) ?? Enumerable.Empty<HtmlNode>())
        {
            var review = new ReviewExportModel
            {
                RequestURL = _account.URL,
                AccountID = _account.AccID,
                Name = Read(node, "NameXPath"),
                Rating = Read(node, "RatingXPath"),
                Comments = Read(node, "CommentsXPath"),
                Date = Read(node, "DateXPath"),
            };

            if (await exporter.AddDataAsync(review, ct))
                count++;
            else
                Log.Verbose("Entry exists, skipping {Name}", review.Name);
        }

        await exporter.FinalAsync(ct);
        ReportProgress?.Invoke($"{_account.AccountFullName}: {count} new reviews exported");
    }

    private static string Read(HtmlNode review, string param)
        => review.SelectSingleNode(_xpathDict[param]) is { } node ? HtmlEntity.DeEntitize(node.InnerText).Trim() : null;
}
