/*
 * Pulls repair orders from the remote service, starting from the last stored sync date, and writes
 * the new ones with their customers and vehicles to the database. SendRepairOrderAsync loads the
 * already-exported records into hash sets and wraps each set in a BatchExporter that writes
 * through a matching database method. It then logs in, pages through the orders and requests
 * details only for unknown ones. Afterwards it logs out, finalizes the three exporters and stores
 * the new sync date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.VastOnline.Extensions;
using BravoLia.Modules.VastOnline.Models;
using BravoLia.Modules.VastOnline.ResponseModels;

namespace BravoLia.Modules.VastOnline.Clients;

internal class SyncClient : ISyncClient
{
    public Action<string>? ReportProgress { get; set; }

    private readonly string _appName = "VastOnline";
    private readonly int _chunkSize = 100;
    private readonly DatabaseClient _database;
    private readonly ServiceClient _service;
    private readonly BigIdObject _queryParameter;

    public SyncClient(DatabaseClient database, CredentialsModel account)
    {
        _database = database;
        _service = new ServiceClient(account);
        // Holds the account's BigID, which filters the database reads and is stamped on every
        // exported record.
        _queryParameter = new BigIdObject(account.BigID);
    }

    public async Task SyncAsync(CancellationToken ct)
    {
        await SendRepairOrderAsync(ct);
    }

    private async Task SendRepairOrderAsync(CancellationToken ct)
    {
        ReportProgress?.Invoke("Sending repair orders...");
        string tableName = "ro";
        // Per-table watermark, passed to the service as the starting point of the order query.
        DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
        HashSet<RoExportModel> ros = await _database.GetExportedRoAsync(_queryParameter, ct)
            .ToHashSetAsync(new RoComparer(), ct);
        HashSet<CustomerExportModel> customers = await _database.GetExportedCustomersAsync(_queryParameter, ct)
            .ToHashSetAsync(new CustomerComparer(), ct);
        HashSet<VehicleExportModel> vehicles = await _database.GetExportedVehiclesAsync(_queryParameter, ct)
            .ToHashSetAsync(new VehicleComparer(), ct);
        BatchExporter<RoExportModel> roExporter = new(ros, _chunkSize)
        {
            ExportDataAsync = _database.ExportRepairOrdersAsync
        };
        BatchExporter<CustomerExportModel> customerExporter = new(customers, _chunkSize)
        {
            ExportDataAsync = _database.ExportCustomersAsync
        };
        BatchExporter<VehicleExportModel> vehicleExporter = new(vehicles, _chunkSize)
        {
            ExportDataAsync = _database.ExportVehiclesAsync
        };
        // Captured before fetching so the saved watermark is not later than the data read;
        // DateTime.Today drops the time, so a run at 14:30 stores that day's midnight.
        DateTime now = DateTime.Today;
        await _service.LoginAsync(ct);
        await foreach (IReadOnlyCollection<RoModel> responses in _service.GetRepairOrdersAsync(start, ct))
        {
            IReadOnlyCollection<RoExportModel> responsesRo = responses.ToRepairOrders(_queryParameter.BigID);
            foreach (RoExportModel ro in responsesRo)
            {
                // The exporter is seeded with already-exported orders, so these are skipped before
                // the per-order details request.
                if (roExporter.Contains(ro))
                {
                    continue;
                }
                JobFullResponse details = await _service.GetRepairOrderDetailsAsync(ro.Document, ct);
                // The vehicle ID comes only from the details response, so it is set before the
                // order is queued.
                ro.VehicleID = details.Vehicle.VehicleID;
                await roExporter.AddDataAsync(ro, ct);
                CustomerExportModel customer = details.ToCustomer(_queryParameter.BigID);
                await customerExporter.AddDataAsync(customer, ct);
                VehicleExportModel vehicle = details.ToVehicle(_queryParameter.BigID);
                await vehicleExporter.AddDataAsync(vehicle, ct);
            }
        }
        await _service.LogoutAsync(ct);
        // The watermark is saved only after all three exporters finish, so a failure leaves the
        // old start date for the next run.
        await roExporter.FinalAsync(ct);
        await customerExporter.FinalAsync(ct);
        await vehicleExporter.FinalAsync(ct);
        await SetLastUpdatedOnAsync(tableName, now, ct);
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
