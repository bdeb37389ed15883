using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using HtmlAgilityPack;

using RestSharp;

using Serilog;

using BravoLia.Modules.AutoVitals.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;

namespace BravoLia.Modules.AutoVitals.Clients
{
    /// <summary>
    /// Scrapes the account's review page with the XPaths of the "AutoVitals" component: ReviewsXPath
    /// selects each review, NameXPath, CityXPath, StateXPath, VehicleXPath, ServiceXPath, DateXPath,
    /// RatingXPath and CommentsXPath are read relative to it.
    /// </summary>
    class SyncClient : ISyncClient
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

            var exported = await _database.GetExportedReviewsAsync(_account, ct).ToHashSetAsync(new AutoVitalsReviewItemComparer(), ct);
            var exporter = new BatchExporter<AutoVitalsReviewExportModel>(exported, _chunkSize) { ExportDataAsync = _database.ExportReviewsAsync };
            var count = 0;
            foreach (var node in document.DocumentNode.SelectNodes(_xpathDict["ReviewsXPath"]) ?? Enumerable.Empty<HtmlNode>())
            {
                var review = new AutoVitalsReviewExportModel
                {
                    RequestURL = _account.URL,
                    AccountID = _account.AccID,
                    Name = Read(node, "NameXPath"),
                    City = Read(node, "CityXPath"),
                    State = Read(node, "StateXPath"),
                    Vehicle = Read(node, "VehicleXPath"),
                    Service = Read(node, "ServiceXPath"),
                    Date = Read(node, "DateXPath"),
                    Rating = Read(node, "RatingXPath"),
                    Comments = Read(node, "CommentsXPath"),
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
        {
            var node = review.SelectSingleNode(_xpathDict[param]);
            return node == null ? null : HtmlEntity.DeEntitize(node.InnerText).Trim();
        }
    }
}
