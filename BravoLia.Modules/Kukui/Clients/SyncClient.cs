/*
 * Syncs the reviews of one account. The scrape-parameter map is loaded once into a static field
 * shared by every instance. Reviews already stored are loaded into a set, and newly parsed reviews
 * are passed to a BatchExporter that writes batches through DatabaseClient.ExportReviewsAsync.
 * Parsing stops at the first review the exporter does not add. A NotKukuiException marks the
 * account's URL invalid and deselects the account.
 */
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Google.Clients;
using BravoLia.Modules.Kukui.Models;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BravoLia.Modules.Kukui.Clients;

internal class SyncClient : ISyncClient
{
    public Action<string> ReportProgress { get; set; }
    private readonly int _chunkSize = 100;
    private readonly DatabaseClient _database;
    private readonly ServiceClient _service;
    private readonly SocialMediaCredentialsModel _account;
    /// <summary>
    /// Static, so the first SyncAsync call fills it and later instances reuse it.
    /// </summary>
    private static System.Collections.Generic.IDictionary<string, string> _xpathDict;
    
    public SyncClient(DatabaseClient database, SocialMediaCredentialsModel account, bool useProxy)
    {
        _database = database;
        _service = new ServiceClient(account, useProxy);
        _account = account;
    }

    public async Task SyncAsync(CancellationToken ct)
    {
        if (_xpathDict is null)
        {
            _xpathDict = await _database.GetXPathAsync();
        }

        // The set uses ReviewItemComparer, so reviews already stored count as duplicates under
        // that comparer and not by reference.
        var exported = await _database.GetExportedReviewsAsync(_account,ct).ToHashSetAsync(new ReviewItemComparer(),ct);
        var exporter = new BatchExporter<ReviewExportModel>(exported, _chunkSize) { ExportDataAsync = _database.ExportReviewsAsync };
        try
        {
            await foreach (var item in _service.ParseAsync(_xpathDict,ct))
            {
                var added = await exporter.AddDataAsync(item, ct);

                // When AddDataAsync returns false, the break ends parsing entirely, so reviews
                // after that point are not read.
                if (!added)
                {
                    Log.Verbose("Entry exists, Skipping after {Name}", item.Name);
                    break;
                }
            }

            // FinalAsync is reached after both a break and normal exhaustion, but it is skipped
            // when NotKukuiException is thrown.
            await exporter.FinalAsync(ct);
        }
        catch (NotKukuiException e)
        {
            Log.Warning(e, "Not a valid kukui url, marking it as invalid");
            await _database.SetKukuiUrlAsInvalid(_account);
            // The flag is cleared only on the in-memory model; the database change is the IsValid
            // update above.
            _account.IsSelected = false;
        }
    }
}
