/*
 * Copies data from a remote service into a local database, one kind of record at a time, resuming
 * from a stored timestamp per table. SyncAsync runs five steps in a fixed order. Each step reads
 * its stored timestamp and loads the rows already exported into a hash set that uses a
 * type-specific comparer. It then streams pages from the ServiceClient, converts each page with
 * extension methods scoped by the account's query parameter, feeds the rows to a BatchExporter,
 * flushes it, and finally saves a new timestamp. All steps share one database client, one service
 * client and one query parameter.
 */
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Shopware.Extensions;
using BravoLia.Modules.Shopware.Models;

namespace BravoLia.Modules.Shopware.Clients;

internal class SyncClient : ISyncClient
{
	private readonly DatabaseClient _database;

	private readonly ServiceClient _service;

	private readonly QueryParameter _queryParameter;

	/// <summary>
	/// Fixed app key under which every timestamp is stored; changing it points all steps at a
	/// different set of stored timestamps.
	/// </summary>
	private readonly string _appName = "Shopware";

	/// <summary>
	/// Chunk size given to every BatchExporter created in this class.
	/// </summary>
	private readonly int _chunkSize = 100;

	/// <summary>
	/// Optional callback; each step calls it once with a status message before starting, and with
	/// no handler set the calls do nothing.
	/// </summary>
	public Action<string>? ReportProgress { get; set; }

	/// <summary>
	/// The service client is built from the same account, and the query parameter takes its BigID
	/// and ShopID, so all reads and writes here are tied to that one account.
	/// </summary>
	public SyncClient(DatabaseClient database, CredentialsModel account)
	{
		_database = database;
		_service = new ServiceClient(account);
		_queryParameter = new(account.BigID, account.ShopID);
	}

	/// <summary>
	/// Steps run one after another; if one throws, the later steps don't run, and the failed step's
	/// timestamp stays as it was, since each step saves it only at its end.
	/// </summary>
	public async Task SyncAsync(CancellationToken ct)
	{
		await SendCustomersAsync(ct);
		await SendRepairOrdersAsync(ct);
		await SendPastRecommendationsAsync(ct);
		await SendPaymentsAsync(ct);
		await SendVehicleAsync(ct);
	}

	private async Task SendCustomersAsync(CancellationToken ct)
	{
		ReportProgress?.Invoke("Sending customers...");
		string tableName = "customers";
		// Where nothing is stored yet, start may be null; it is passed to the service as is.
		DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
		// The comparer decides which exported rows count as equal, so the set holds one entry per
		// key as that comparer defines it.
		HashSet<CustomerExportModel> existing =
			await _database.GetExportedCustomersAsync(_queryParameter, ct)
				.ToHashSetAsync(new CustomerComparer(), ct);
		var customerExporter = new BatchExporter<CustomerExportModel>(existing, _chunkSize)
		{
			ExportDataAsync = _database.ExportCustomersAsync,
		};
		// Read before paging starts, so the saved timestamp never moves past records that change
		// while pages are being read; the next run asks again from this point.
		DateTime now = DateTime.UtcNow;
		await foreach (var page in _service.GetCustomersAsync(start, ct))
		{
			await customerExporter.AddRangeDataAsync(page.ToCustomers(_queryParameter), ct);
		}
		// Flushes whatever the exporter still holds; the timestamp is saved only after this
		// succeeds.
		await customerExporter.FinalAsync(ct);
		// If anything above throws, this line is not reached and the next run starts from the old
		// timestamp.
		await SetLastUpdatedOnAsync(tableName, now, ct);
	}

	private async Task SendRepairOrdersAsync(CancellationToken ct)
	{
		ReportProgress?.Invoke("Sending repair orders...");
		// One timestamp, "ro", covers all six record kinds below, because they all come from the
		// same repair-order pages.
		string tableName = "ro";
		DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
		// Six sets are loaded, one per record kind, each with its own comparer.
		HashSet<RepairOrderExportModel> ros =
			await _database.GetExportedRoAsync(_queryParameter, ct)
				.ToHashSetAsync(new RepairOrderComparer(), ct);
		HashSet<ServiceExportModel> services =
			await _database.GetExportedServicesAsync(_queryParameter, ct)
				.ToHashSetAsync(new ServiceComparer(), ct);
		HashSet<ServiceHazmatsExportModel> hazmats =
			await _database.GetExportedServiceHazmatsAsync(_queryParameter, ct)
				.ToHashSetAsync(new ServiceHazmatComparer(), ct);
		HashSet<ServiceInspectionExportModel> inspections =
			await _database.GetExportedServiceInspectionsAsync(_queryParameter, ct)
				.ToHashSetAsync(new ServiceInspectionComparer(), ct);
		HashSet<ServiceLaborsExportModel> labors =
			await _database.GetExportedServiceLaborsAsync(_queryParameter, ct)
				.ToHashSetAsync(new ServiceLaborComparer(), ct);
		HashSet<ServiceSubletExportModel> sublets =
			await _database.GetExportedServiceSubletsAsync(_queryParameter, ct)
				.ToHashSetAsync(new ServiceSubletComparer(), ct);
		var roExporter = new BatchExporter<RepairOrderExportModel>(ros, _chunkSize)
		{
			ExportDataAsync = _database.ExportRoAsync,
		};
		var serviceExporter = new BatchExporter<ServiceExportModel>(services, _chunkSize)
		{
			ExportDataAsync = _database.ExportServicesAsync,
		};
		var hazmatExporter = new BatchExporter<ServiceHazmatsExportModel>(hazmats, _chunkSize)
		{
			ExportDataAsync = _database.ExportServiceHazmatsAsync,
		};
		var inspectionExporter = new BatchExporter<ServiceInspectionExportModel>(inspections, _chunkSize)
		{
			ExportDataAsync = _database.ExportServiceInspectionsAsync,
		};
		var laborExporter = new BatchExporter<ServiceLaborsExportModel>(labors, _chunkSize)
		{
			ExportDataAsync = _database.ExportServiceLaborsAsync,
		};
		var subletExporter = new BatchExporter<ServiceSubletExportModel>(sublets, _chunkSize)
		{
			ExportDataAsync = _database.ExportServiceSubletsAsync,
		};
		DateTime now = DateTime.UtcNow;
		// Each page is converted six times, once per record kind, and every exporter receives its
		// share of that same page.
		await foreach (var page in _service.GetRepairOrdersAsync(start, ct))
		{
			await roExporter.AddRangeDataAsync(page.ToRepairOrders(_queryParameter), ct);
			await serviceExporter.AddRangeDataAsync(page.ToServices(_queryParameter), ct);
			await hazmatExporter.AddRangeDataAsync(page.ToHazmats(_queryParameter), ct);
			await inspectionExporter.AddRangeDataAsync(page.ToInspections(_queryParameter), ct);
			await laborExporter.AddRangeDataAsync(page.ToLabors(_queryParameter), ct);
			await subletExporter.AddRangeDataAsync(page.ToSublets(_queryParameter), ct);
		}
		// All six exporters are flushed in turn before the shared timestamp is saved; a failure in
		// any flush leaves "ro" unchanged for all six.
		await roExporter.FinalAsync(ct);
		await serviceExporter.FinalAsync(ct);
		await hazmatExporter.FinalAsync(ct);
		await inspectionExporter.FinalAsync(ct);
		await laborExporter.FinalAsync(ct);
		await subletExporter.FinalAsync(ct);
		await SetLastUpdatedOnAsync(tableName, now, ct);
	}

	private async Task SendPastRecommendationsAsync(CancellationToken ct)
	{
		ReportProgress?.Invoke("Sending past recommendations...");
		string tableName = "recommendations";
		// Same pattern as customers, keyed by "recommendations".
		DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
		HashSet<PastRecommendationExportModel> existing =
			await _database.GetPastRecommendationsAsync(_queryParameter, ct)
				.ToHashSetAsync(new PastRecomendationComparer(), ct);
		var recommendationsExporter = new BatchExporter<PastRecommendationExportModel>(existing, _chunkSize)
		{
			ExportDataAsync = _database.ExportPastRecommendationsAsync,
		};
		DateTime now = DateTime.UtcNow;
		await foreach (var page in _service.GetPastRecomendationsAsync(start, ct))
		{
			await recommendationsExporter.AddRangeDataAsync(page.ToPastRecommendations(_queryParameter), ct);
		}
		await recommendationsExporter.FinalAsync(ct);
		await SetLastUpdatedOnAsync(tableName, now, ct);
	}

	private async Task SendPaymentsAsync(CancellationToken ct)
	{
		ReportProgress?.Invoke("Sending payments...");
		string tableName = "payments";
		// Same pattern, keyed by "payments".
		DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
		HashSet<PaymentExportModel> existing =
			await _database.GetExportedPaymentsAsync(_queryParameter, ct)
				.ToHashSetAsync(new PaymentComparer(), ct);
		var paymentExporter = new BatchExporter<PaymentExportModel>(existing, _chunkSize)
		{
			ExportDataAsync = _database.ExportPaymentsAsync,
		};
		DateTime now = DateTime.UtcNow;
		await foreach (var page in _service.GetPaymentsAsync(start, ct))
		{
			await paymentExporter.AddRangeDataAsync(page.ToPayments(_queryParameter), ct);
		}
		await paymentExporter.FinalAsync(ct);
		await SetLastUpdatedOnAsync(tableName, now, ct);
	}

	private async Task SendVehicleAsync(CancellationToken ct)
	{
		ReportProgress?.Invoke("Sending vehicles...");
		string tableName = "vehicles";
		// Same pattern, keyed by "vehicles".
		DateTime? start = await GetLastUpdatedOnAsync(tableName, ct);
		HashSet<VehicleExportModel> existing =
			await _database.GetExportedVehiclesAsync(_queryParameter, ct)
				.ToHashSetAsync(new VehicleComparer(), ct);
		var vehicleExporter = new BatchExporter<VehicleExportModel>(existing, _chunkSize)
		{
			ExportDataAsync = _database.ExportVehiclesAsync,
		};
		DateTime now = DateTime.UtcNow;
		await foreach (var page in _service.GetVehiclesAsync(start, ct))
		{
			await vehicleExporter.AddRangeDataAsync(page.ToVehicles(_queryParameter), ct);
		}
		await vehicleExporter.FinalAsync(ct);
		await SetLastUpdatedOnAsync(tableName, now, ct);
	}

	/// <summary>
	/// Reads the timestamp stored for this app, the account's BigID and the given table; ShopID is
	/// not part of the key.
	/// </summary>
	private async Task<DateTime?> GetLastUpdatedOnAsync(string tableName, CancellationToken ct)
	{
		return await _database.GetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, ct);
	}

	/// <summary>
	/// Writes under the same key; each step calls this only after its exporters have been flushed.
	/// </summary>
	private async Task SetLastUpdatedOnAsync(string tableName, DateTime lastUpdated, CancellationToken ct)
	{
		await _database.SetLastUpdatedOnAsync(_appName, _queryParameter.BigID, tableName, lastUpdated, ct);
	}
}
