using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Yelp.Models;
using BravoLia.Modules.Yelp.Responses;
using RestSharp;

namespace BravoLia.Modules.Yelp.Clients;

/// <summary>
/// Reads the business's review feed (the account's URL + "/review_feed", newest first, paged by
/// its start index) and exports the reviews not exported before.
/// </summary>
internal class SyncClient : ISyncClient
{
    public Action<string> ReportProgress { get; set; }
    private readonly int _chunkSize = 100;
    private readonly DatabaseClient _database;
    private readonly SocialMediaCredentialsModel _account;
    private readonly bool _useProxy;

    public SyncClient(DatabaseClient database, SocialMediaCredentialsModel account, bool useProxy)
    {
        _database = database;
        _account = account;
        _useProxy = useProxy;
    }

    public async Task SyncAsync(CancellationToken ct)
    {
        var exported = await _database.GetExportedReviewsAsync(_account, ct).ToHashSetAsync(new ReviewItemComparer(), ct);
        var exporter = new BatchExporter<ReviewExportModel>(exported, _chunkSize) { ExportDataAsync = _database.ExportReviewsAsync };

        var count = 0;
        await foreach (var item in GetReviewsAsync(ct))
        {
            if (await exporter.AddDataAsync(item, ct))
                count++;
        }
        await exporter.FinalAsync(ct);

        ReportProgress?.Invoke($"{count} new reviews exported");
    }

    private async IAsyncEnumerable<YelpReviewExportModel> GetReviewsAsync([EnumeratorCancellation] CancellationToken ct)
    {
        using var client = RestClientUtils.CreateRestClient(new Uri(_account.URL).GetLeftPart(UriPartial.Path).TrimEnd('/') + "/review_feed", _useProxy);
        var start = 0;
        while (true)
        {
            var request = new RestRequest().AddQueryParameter("sort_by", "date_desc").AddQueryParameter("start", start);
            var requestUrl = client.BuildUri(request).ToString();
            var result = await client.ExecuteGetAsync<YelpReviewResponse>(request, ct);
            result.ThrowIfNotSuccessful(requestUrl);
            var response = result.Data;

            foreach (var review in response.Reviews)
            {
                // DisplayLocation reads "City, ST".
                var location = review.User.DisplayLocation?.Split(',', 2, StringSplitOptions.TrimEntries) ?? [];
                yield return new YelpReviewExportModel
                {
                    Name = review.User.MarkupDisplayName,
                    City = location.ElementAtOrDefault(0) ?? string.Empty,
                    State = location.ElementAtOrDefault(1) ?? string.Empty,
                    Date = review.LocalizedDate,
                    Rating = review.Rating.ToString(),
                    Comments = review.Comment?.Text,
                    RequestURL = requestUrl,
                    AccountID = _account.AccID,
                };
            }

            start += response.Reviews.Count;
            if (response.Reviews.Count == 0 || start >= response.Pagination.TotalResults)
                yield break;
        }
    }
}
