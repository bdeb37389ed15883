/*
 * Pulls invoice pages from a remote service and stores them in the local database as six record
 * kinds: repair orders, customers, vehicles, parts, labors and sublets. SyncAsync runs
 * SendRepairOrdersAsync, which reads the stored sync time for table "ro" and loads the
 * already-exported rows of each kind into hash sets. It then streams pages from that time up to
 * now, converts each page six ways, and passes the results to one BatchExporter per kind. Finally
 * it finalizes every exporter and saves now as the next starting time. All database keys are
 * scoped by the account's BigID in _queryParameter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.ShopBoss.Models;
using BravoLia.Modules.ShopBoss.Extensions;

namespace BravoLia.Modules.ShopBoss.Clients
{
    internal class SyncClient : ISyncClient
    {
        public Action<string> ReportProgress { get; set; }
        private readonly DatabaseClient _database;
        private readonly ServiceClient _service;
        /// <summary>
        /// Its BigID scopes the exported-row queries, the sync-time key and every record built from
        /// a page.
        /// </summary>
        private readonly BigIdObject _queryParameter;

        private readonly string _appName = "ShopBoss";
        /// <summary>
        /// The same batch size is given to every exporter.
        /// </summary>
        private readonly int _chunkSize = 100;

        public SyncClient(DatabaseClient database, CredentialsModel account, string? baseUrl = null)
        {
            _database = database;
            // The service uses the same account as the query parameter, and a null baseUrl is
            // passed through unchanged.
            _service = new ServiceClient(account, baseUrl);
            _queryParameter = new BigIdObject(account.BigID);
        }

        public async Task SyncAsync(CancellationToken ct)
        {
            await SendRepairOrdersAsync(ct);
        }

        private async Task SendRepairOrdersAsync(CancellationToken ct)
        {
            ReportProgress?.Invoke("Sending repair orders...");

            // Constants
            string tableName = "ro";
            // Null when the database holds no time for this key; the value goes as is to
            // GetInvoiceAsync as the lower bound.
            DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
                        
            // Existing data
            var ros = await _database.GetExportedRoAsync(_queryParameter, ct).ToHashSetAsync(new RoComparer(), ct);
            var customers = await _database.GetExportedCustomersAsync(_queryParameter, ct).ToHashSetAsync(new CustomerComparer(), ct);
            var vehicles = await _database.GetExportedVehiclesAsync(_queryParameter, ct).ToHashSetAsync(new VehicleComparer(), ct);
            var parts = await _database.GetExportedParts(_queryParameter, ct).ToHashSetAsync(new PartComparer(), ct);
            var labors = await _database.GetExportedLabors(_queryParameter, ct).ToHashSetAsync(new LaborComparer(), ct);
            var sublets = await _database.GetExportedSublets(_queryParameter, ct).ToHashSetAsync(new SubletComparer(), ct);
            
            // Data exporters
            var roExporter = new BatchExporter<RoExportModel>(ros, _chunkSize)
            {
                ExportDataAsync = _database.ExportRoAsync
            };
            var customerExporter = new BatchExporter<CustomerExportModel>(customers, _chunkSize)
            {
                ExportDataAsync = _database.ExportCustomersAsync
            };
            var vehicleExporter = new BatchExporter<VehicleExportModel>(vehicles, _chunkSize)
            {
                ExportDataAsync = _database.ExportVehiclesAsync
            };
            var partExporter = new BatchExporter<PartExportModel>(parts, _chunkSize)
            {
                ExportDataAsync = _database.ExportPartsAsync
            };
            var laborExporter = new BatchExporter<LaborExportModel>(labors, _chunkSize)
            {
                ExportDataAsync = _database.ExportLaborsAsync
            };
            var subletExporter = new BatchExporter<SubletExportModel>(sublets, _chunkSize)
            {
                ExportDataAsync = _database.ExportSubletsAsync
            };

            // Fetching data in pages
            DateTime now = DateTime.UtcNow;
            // Each page is converted and handed to all six exporters before the next page is
            // awaited, so the kinds advance together page by page.
            await foreach (var page in _service.GetInvoiceAsync(start, now, ct))
            {
                await roExporter.AddRangeDataAsync(page.ToRepairOrders(_queryParameter.BigID), ct);
                await customerExporter.AddRangeDataAsync(page.ToCustomers(_queryParameter.BigID), ct);
                await vehicleExporter.AddRangeDataAsync(page.ToVehicles(_queryParameter.BigID), ct);
                await partExporter.AddRangeDataAsync(page.ToParts(_queryParameter.BigID), ct);
                await laborExporter.AddRangeDataAsync(page.ToLabors(_queryParameter.BigID), ct);
                await subletExporter.AddRangeDataAsync(page.ToSublets(_queryParameter.BigID), ct);
            }

            // Flush remaining data
            await roExporter.FinalAsync(ct);
            await customerExporter.FinalAsync(ct);
            await vehicleExporter.FinalAsync(ct);
            await partExporter.FinalAsync(ct);
            await laborExporter.FinalAsync(ct);
            await subletExporter.FinalAsync(ct);
           
            // This runs only after the fetch loop and every FinalAsync complete. If anything
            // throws or ct is cancelled first, the old time stays stored and the next run requests
            // the same window again.
            await SetLastUpdatedOnAsync(tableName, now, ct);
        }

        /// <summary>
        /// The key is the app name, BigID and table name. SetLastUpdatedOnAsync writes the same
        /// three-part key, so a change to one method must be matched in the other.
        /// </summary>
        private Task<DateTime?> GetLastUpdatedOnAsync(string tableName, CancellationToken ct)
        {
            return _database.GetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, ct);
        }

        private Task SetLastUpdatedOnAsync(string tableName, DateTime lastUpdated, CancellationToken ct)
        {
            return _database.SetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, lastUpdated, ct);
        }
    }
}
