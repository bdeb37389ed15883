using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BravoLia.Modules.CDK.Extensions;
using BravoLia.Modules.CDK.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;

namespace BravoLia.Modules.CDK.Clients;

/// <summary>
/// Syncs one dealer's customers, help employees and repair orders. Each extract is taken in bulk
/// when CDK_Updates has no time for it (the dealer's rows are then replaced), and as a delta since
/// that time after (only new keys are added).
/// </summary>
internal class SyncClient(DatabaseClient database, CredentialsModel account) : ISyncClient
{
    private readonly DatabaseClient _database = database;
    private readonly int _chunkSize = 100;
    private readonly BigIdObject _queryParameter = new(account.BigID);
    private readonly ServiceClient _service = new(account);

    public Action<string>? ReportProgress { get; set; }

    public async Task SyncAsync(CancellationToken ct)
    {
        ReportProgress?.Invoke("Sending customers...");
        await SendAsync("Customer", async since => (await _service.GetCustomersAsync(since, ct)).ToCustomers(_queryParameter),
            _database.DeleteAllCustomers, _database.GetExportedCustomerAsync, new CustomerComparer(), _database.ExportCustomersAsync, ct);

        ReportProgress?.Invoke("Sending help employees...");
        await SendAsync("HelpEmployee", async since => (await _service.GetHelpEmployeesAsync(since, ct)).ToHelpEmployee(_queryParameter),
            _database.DeleteAllEmployees, _database.GetExportedHelpEmployeeAsync, new HelpEmployeeComparer(), _database.ExportEmployeesAsync, ct);

        ReportProgress?.Invoke("Sending repair orders...");
        await SendAsync("SROD", async since => (await _service.GetRepairOrdersAsync(since, ct)).ToRepairOrder(_queryParameter),
            _database.DeleteAllRepairOrders, _database.GetExportedRoAsync, new RoComparer(), _database.ExportRepairOrdersAsync, ct);
    }

    private async Task SendAsync<T>(string pip, Func<DateTime?, Task<IEnumerable<T>>> download,
        Func<IHasBigID, Task<int>> deleteAll, Func<IHasBigID, CancellationToken, IAsyncEnumerable<T>> getExported,
        IEqualityComparer<T> comparer, Func<IReadOnlyCollection<T>, CancellationToken, Task> export, CancellationToken ct)
    {
        // Taken before the download, so changes made while it runs come again in the next delta.
        var now = DateTime.Now;
        var since = _database.GetLastUpdated(_queryParameter.BigID, pip);
        var items = await download(since);
        // The rows go only once the bulk download has succeeded.
        if (since == null)
            await deleteAll(_queryParameter);

        var exported = await getExported(_queryParameter, ct).ToHashSetAsync(comparer, ct);
        var exporter = new BatchExporter<T>(exported, _chunkSize) { ExportDataAsync = export };
        await exporter.AddRangeDataAsync(items, ct);
        await exporter.FinalAsync(ct);

        await _database.SetLastUpdatedAsync(_queryParameter.BigID, pip, now);
    }
}
