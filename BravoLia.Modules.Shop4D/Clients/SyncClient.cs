/*
 * Pulls repair orders from a remote service month by month and writes the contacts, customers,
 * labors, parts, orders and vehicles derived from them into the database in batches. Before
 * fetching, each entity kind's already-exported records are loaded into a hash set with its own
 * comparer. That set goes to a batch exporter of chunk size 100, whose export delegate is the
 * matching database method. Each month's orders feed all six exporters, and then every exporter is
 * finalized. Only after that is the table's last-updated mark moved to today, so a run that throws
 * earlier starts again from the previous mark.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Shop4D.Extensions;
using BravoLia.Modules.Shop4D.Models;

namespace BravoLia.Modules.Shop4D.Clients;

internal class SyncClient(DatabaseClient database, CredentialsModel account) : ISyncClient
{
    private readonly string _appName = "Shop4D";
    private readonly DatabaseClient _database = database;
    private readonly int _chunkSize = 100;

    /// <summary>
    /// Built once from the account's BigID and passed to every export query and order conversion,
    /// so the sync's reads and writes are scoped to this account.
    /// </summary>
    private readonly BigIdObject _queryParameter = new(account.BigID);
    private readonly ServiceClient _service = new(account);

    public Action<string>? ReportProgress { get; set; }

    public async Task SyncAsync(CancellationToken ct)
    {
        await SendRepairOrderAsync(ct);
    }

    private async Task SendRepairOrderAsync(CancellationToken ct)
    {
        ReportProgress?.Invoke("Sending repair orders...");

        var tableName = "ro";
        var start = await GetLastUpdatedOnAsync(tableName, ct);
        var contacts = await _database.GetExportedContactAsync(_queryParameter, ct)
            .ToHashSetAsync(new ContactComparer(), ct);
        var customers = await _database.GetExportedCustomersAsync(_queryParameter, ct)
            .ToHashSetAsync(new CustomerComparer(), ct);
        var labors = await _database.GetExportedLaborsAsync(_queryParameter, ct)
            .ToHashSetAsync(new LaborComparer(), ct);
        var parts = await _database.GetExportedPartsAsync(_queryParameter, ct)
            .ToHashSetAsync(new PartComparer(), ct);
        var ros = await _database.GetExportedRoAsync(_queryParameter, ct)
            .ToHashSetAsync(new RepairOrderComparer(), ct);
        var vehicles = await _database.GetExportedVehiclesAsync(_queryParameter, ct)
            .ToHashSetAsync(new VehicleComparer(), ct);

        var contactExporter = new BatchExporter<ContactExportModel>(contacts, _chunkSize)
        {
            ExportDataAsync = _database.ExportContactsAsync
        };

        var customerExporter = new BatchExporter<CustomerExportModel>(customers, _chunkSize)
        {
            ExportDataAsync = _database.ExportCustomersAsync
        };

        var laborExporter = new BatchExporter<LaborExportModel>(labors, _chunkSize)
        {
            ExportDataAsync = _database.ExportLaborsAsync
        };

        var partExporter = new BatchExporter<PartExportModel>(parts, _chunkSize)
        {
            ExportDataAsync = _database.ExportPartsAsync
        };

        var roExporter = new BatchExporter<RoExportModel>(ros, _chunkSize)
        {
            ExportDataAsync = _database.ExportRoAsync
        };

        var vehicleExporter = new BatchExporter<VehicleExportModel>(vehicles, _chunkSize)
        {
            ExportDataAsync = _database.ExportVehiclesAsync
        };

        // Captured once so the last range's end and the stored mark are the same value;
        // DateTime.Today has no time part.
        var now = DateTime.Today;
        // With no stored mark, a first run walks about two years of history, requesting orders one
        // range at a time.
        foreach (var range in DateTimeUtils.GetRangeByMonth(start ?? DateTime.Today.AddYears(-2), now, 1))
        {
            var orders = await _service.GetRepairOrdersAsync(range.Start, range.End, ct);
            await contactExporter.AddRangeDataAsync(orders.ToContacts(_queryParameter), ct);
            await customerExporter.AddRangeDataAsync(orders.ToCustomers(_queryParameter), ct);
            await laborExporter.AddRangeDataAsync(orders.ToLabors(_queryParameter), ct);
            await partExporter.AddRangeDataAsync(orders.ToParts(_queryParameter), ct);
            await roExporter.AddRangeDataAsync(orders.ToRepairOrders(_queryParameter), ct);
            await vehicleExporter.AddRangeDataAsync(orders.ToVehicles(_queryParameter), ct);
        }

        // Runs only after every month has been added, in the same entity order as the adds; the
        // mark below is written only if all six calls finish.
        await contactExporter.FinalAsync(ct);
        await customerExporter.FinalAsync(ct);
        await laborExporter.FinalAsync(ct);
        await partExporter.FinalAsync(ct);
        await roExporter.FinalAsync(ct);
        await vehicleExporter.FinalAsync(ct);

        await SetLastUpdatedOnAsync(tableName, now, ct);
    }

    /// <summary>
    /// Reads the mark keyed by app name, BigID and table name; the setter below uses the same three
    /// keys.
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
