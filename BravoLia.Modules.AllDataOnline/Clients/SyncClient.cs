/*
 * Pulls repair orders changed since the last recorded run from the remote service and exports
 * them, along with the customers and vehicles they reference, into the database. SyncAsync reads
 * the stored watermark, logs in, and loads the records the database reports as exported into three
 * batch exporters. It then pages through repair orders, fetching details for each new record
 * through a per-page wrapper. After logout the exporters are finalized and the newest UpdatedOn
 * seen is stored as the next watermark. The account's BigID scopes every read and write.
 */
using BravoLia.Modules.AllDataOnline.Extensions;
using BravoLia.Modules.AllDataOnline.Models;
using BravoLia.Modules.AllDataOnline.ResponseModels;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;

namespace BravoLia.Modules.AllDataOnline.Clients
{
    internal class SyncClient : ISyncClient
    {
        public Action<string>? ReportProgress { get; set; }

        private readonly DatabaseClient _database;
        private readonly ServiceClient _service;

        private readonly BigIdObject _queryParameter;

        private readonly string _appName = "AllDataOnline";
        /// <summary>
        /// Batch size handed to each of the three BatchExporter instances.
        /// </summary>
        private readonly int _chunkSize = 100;

        public SyncClient(
            DatabaseClient database,
            CredentialsModel account)
        {
            _database = database;
            _service = new ServiceClient(account);
            // The BigID is used as the query parameter for exported lookups, stamped onto every
            // converted model, and used as part of the watermark key.
            _queryParameter = new BigIdObject(account.BigID);
        }

        public async Task SyncAsync(CancellationToken ct)
        {
            await SendRepairOrderAsync(ct);
        }

        private async Task SendRepairOrderAsync(CancellationToken ct)
        {
            ReportProgress?.Invoke("Sending repair orders...");

            var tableName = "ro";
            // The watermark is keyed by app name, BigID and table "ro". It is null when nothing
            // has been stored yet.
            DateTime? lastUpdatedOn = await GetLastUpdatedOnAsync(tableName, ct);
            double? startTimestamp = DateTimeUtils.ToMillisTimestamp(lastUpdatedOn);

            await _service.LoginAsync(ct);

            HashSet<CustomerExportModel> customers = await _database
                .GetExportedCustomersAsync(_queryParameter, ct)
                .ToHashSetAsync(new CustomerComparer(), ct);

            HashSet<VehicleExportModel> vehicles = await _database
                .GetExportedVehiclesAsync(_queryParameter, ct)
                .ToHashSetAsync(new VehicleComparer(), ct);

            // Seeding each exporter with the already exported set lets Contains skip those records
            // below. Each comparer decides what counts as the same record.
            var registered = await _database
                .GetExportedRoAsync(_queryParameter, ct)
                .ToHashSetAsync(new RoComparer(), ct);

            var customerExporter = new BatchExporter<CustomerExportModel>(customers, _chunkSize)
            {
                ExportDataAsync = _database.ExportCustomersAsync
            };

            var vehicleExporter = new BatchExporter<VehicleExportModel>(vehicles, _chunkSize)
            {
                ExportDataAsync = _database.ExportVehiclesAsync
            };

            var roExporter = new BatchExporter<RoExportModel>(registered, _chunkSize)
            {
                ExportDataAsync = _database.ExportRoAsync
            };

            // If the service yields no pages, this stays 0, and 0 is the value converted and
            // stored at the end.
            long nowTimestamp = 0;

            await foreach (IReadOnlyCollection<Document> documents in _service.GetRepairOrdersAsync(startTimestamp, ct))
            {
                // One wrapper per page is shared by the three loops below, so the detail calls for
                // a page's documents all go through the same instance.
                var cached = new ServiceClientCached(_service);

                foreach (RoExportModel item in documents.ToRepairOrder())
                {
                    if (roExporter.Contains(item)) continue;

                    var response = 
                        await cached.GetRepairOrderDetailsAsync(item.DocumentId, ct);
                    // The list entry's UpdatedOn is carried into the detailed model. A null
                    // conversion is skipped and not exported.
                    RoExportModel? rep = response.ToRepairOrder(_queryParameter.BigID, item.UpdatedOn);

                    if (rep == null) continue;
                    await roExporter.AddDataAsync(rep, ct);
                }

                // ToCustomers fills this map so each customer can be traced back to the document
                // whose details and CustomerName build its export model.
                var cMapping = new Dictionary<CustomerExportModel, Document>();
                foreach (CustomerExportModel customer in documents.ToCustomers(cMapping))
                {
                    if (customerExporter.Contains(customer)) continue;

                    Document d = cMapping[customer];
                    var response = 
                        await cached.GetRepairOrderDetailsAsync(d.DocumentId, ct);
                    CustomerExportModel? cus = response.ToCustomer(_queryParameter.BigID, d.CustomerName);

                    if (cus == null) continue;
                    await customerExporter.AddDataAsync(cus, ct);
                }

                var vMapping = new Dictionary<VehicleExportModel, Document>();
                foreach (VehicleExportModel vehicle in documents.ToVehicles(vMapping))
                {
                    if (vehicleExporter.Contains(vehicle)) continue;

                    Document d = vMapping[vehicle];
                    var response =
                        await cached.GetRepairOrderDetailsAsync(d.DocumentId, ct);
                    // Unlike customers, vehicles are built from the details and BigID alone.
                    VehicleExportModel? veh = response.ToVehicle(_queryParameter.BigID);

                    if (veh == null) continue;
                    await vehicleExporter.AddDataAsync(veh, ct);
                }

                // The newest UpdatedOn seen on any page is kept for the next run. A page with no
                // record that has UpdatedOn leaves it as it was.
                nowTimestamp = Math.Max(nowTimestamp, documents.Max(x => x.UpdatedOn) ?? 0);
            }

            // The service session ends before the exporters are finalized, so the final writes
            // touch only the database.
            await _service.LogoutAsync(ct);

            await customerExporter.FinalAsync(ct);
            await vehicleExporter.FinalAsync(ct);
            await roExporter.FinalAsync(ct);

            // The watermark is written only after all three FinalAsync calls return. If any of
            // them throws, it is not advanced and the next run starts from the old value.
            DateTime updatedOn = DateTimeUtils.FromMillisTimestamp(nowTimestamp) ?? DateTime.MinValue;
            await SetLastUpdatedOnAsync(tableName, updatedOn, ct);
        }

        private Task<DateTime?> GetLastUpdatedOnAsync(
            string tableName,
            CancellationToken ct)
        {
            // Reads the stored watermark for this app, BigID and table.
            return _database.GetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, ct);
        }

        private Task SetLastUpdatedOnAsync(
            string tableName,
            DateTime lastUpdated,
            CancellationToken ct)
        {
            // Stores the watermark under the same app, BigID and table key that
            // GetLastUpdatedOnAsync reads.
            return _database.SetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, lastUpdated, ct);
        }
    }
}
