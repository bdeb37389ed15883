/*
 * Runs one incremental sync of AutoLeap estimates into the database. It reads the stored
 * checkpoint for table "ro", logs in and loads what was already exported. It then streams estimate
 * pages from ServiceClient, converts each page to customers, vehicles, repair orders and items,
 * and feeds them into four batch exporters built with a chunk size of 100. After every exporter is
 * finished, the latest invoice time seen is saved as the new checkpoint.
 */
using BravoLia.Modules.AutoLeap.Extensions;
using BravoLia.Modules.AutoLeap.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;

namespace BravoLia.Modules.AutoLeap.Clients;

internal class SyncClient : ISyncClient
{
    private readonly DatabaseClient _database;
    private readonly ServiceClient _service;
    private readonly BigIdObject _queryParameter;
    private readonly string _appName = "AutoLeap";
    private readonly int _chunkSize = 100;
    
    public Action<string>? ReportProgress { get; set; }

    public SyncClient(DatabaseClient database, CredentialsModel account)
    {
        _database = database;
        _service = new ServiceClient(database, account);
        _queryParameter = new BigIdObject(account.BigID);
    }

    /// <summary>
    /// Repair orders are the only data this sync sends.
    /// </summary>
    public async Task SyncAsync(CancellationToken ct)
    {
        await SendRepairOrderAsync(ct);
    }

    private async Task SendRepairOrderAsync(CancellationToken ct)
    {
        ReportProgress?.Invoke("Sending repair orders...");
        const string tableName = "ro";

        // Read before logging in; a null result means no earlier run, and estimates are then
        // requested without a startDate.
        var start = await GetLastUpdatedOnAsync(tableName, ct);
        await _service.LoginAsync(ct);

        var bigID = _queryParameter.BigID;
        // Each set holds rows already exported for this BigID, and its comparer decides which rows
        // count as the same once the exporter is handed the set.
        var customers = await _database.GetExportedCustomersAsync(_queryParameter, ct)
            .ToHashSetAsync(new CustomerComparer(), ct);
        
        var vehicles = await _database.GetExportedVehiclesAsync(_queryParameter, ct)
            .ToHashSetAsync(new VehicleComparer(), ct);
        
        var orders = await _database.GetExportedOrdersAsync(_queryParameter, ct)
            .ToHashSetAsync(new RepairOrderComparer(), ct);
        
        var items = await _database.GetExportedItemsAsync(_queryParameter, ct)
            .ToHashSetAsync(new ItemComparer(), ct);
        
        // Each exporter gets its already-exported set, _chunkSize, and the database method it
        // writes through.
        var customerExporter = new BatchExporter<CustomerExportModel>(customers, _chunkSize)
        {
            ExportDataAsync = _database.ExportCustomersAsync
        };
        
        var vehicleExporter = new BatchExporter<VehicleExportModel>(vehicles, _chunkSize)
        {
            ExportDataAsync = _database.ExportVehiclesAsync
        };
        
        var roExporter = new BatchExporter<RoExportModel>(orders, _chunkSize)
        {
            ExportDataAsync = _database.ExportRepairOrdersAsync
        };
        
        var itemExporter = new BatchExporter<ItemsExportModel>(items, _chunkSize)
        {
            ExportDataAsync = _database.ExportItemsAsync
        };

        // Starts from the last sync time, so a run that gets no estimates keeps the checkpoint.
        var nowTimestamp = (long)(DateTimeUtils.ToMillisTimestamp(start) ?? 0);

        await foreach (var records in _service.GetEstimatesAsync(start, ct))
        {
            await customerExporter.AddRangeDataAsync(records.ToCustomers(bigID), ct);
            await vehicleExporter.AddRangeDataAsync(records.ToVehicles(bigID), ct);
            await roExporter.AddRangeDataAsync(records.ToRepairOrders(bigID), ct);
            await itemExporter.AddRangeDataAsync(records.ToItems(bigID), ct);
            // The checkpoint only moves forward: with a stored start of 1000 ms and a page whose
            // latest InvoiceDate is 1500, it becomes 1500, while a page with older or all-null
            // dates leaves it as it was.
            nowTimestamp = Math.Max(nowTimestamp, records.Max(x => x.InvoiceDate) ?? 0);
        }            

        // The exporters are finished before the checkpoint is saved, so an exception or
        // cancellation before this point leaves the stored time unchanged, and the next run
        // fetches from the old start.
        await customerExporter.FinalAsync(ct);
        await vehicleExporter.FinalAsync(ct);
        await roExporter.FinalAsync(ct);
        await itemExporter.FinalAsync(ct);
        
        // A timestamp that converts to null is stored as DateTime.MinValue.
        await SetLastUpdatedOnAsync(tableName, DateTimeUtils.FromMillisTimestamp(nowTimestamp) ?? DateTime.MinValue, ct);
    }

    private Task<DateTime?> GetLastUpdatedOnAsync(string tableName, CancellationToken ct)
    {
        return _database.GetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, ct);
    }

    private Task SetLastUpdatedOnAsync(string tableName, DateTime lastUpdated, CancellationToken ct)
    {
        return _database.SetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, lastUpdated, ct);
    }
}
