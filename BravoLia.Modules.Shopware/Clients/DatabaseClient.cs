using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Shopware.Models;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System.Data.Common;

namespace BravoLia.Modules.Shopware.Clients;

/// <summary>
/// Shopware's accounts come from OnlineSmsCredentials; its rows go to the Shopware_* tables of
/// AutoRepairSMS, each with a cache file per account.
/// </summary>
internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("Shopware"), IDatabaseClient<CredentialsModel>
{
	private readonly string _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;

	protected override DbConnection GetDbConnection() => new SqlConnection(_autoRepairConnectionString);

	public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
	{
		await using var connection = new SqlConnection(_autoRepairConnectionString);
		var items = (await connection.QueryAsync<CredentialsModel>(
			"SELECT BigID, URL, Other1 as TenantID, Other2 as ShopID, Username as PartnerID, Password as Secret FROM OnlineSmsCredentials WHERE ApplicationName='Shopware'"))
			.ToList();
		ct.ThrowIfCancellationRequested();
		SelectSavedCredentials(items);
		return items;
	}

	public IAsyncEnumerable<CustomerExportModel> GetExportedCustomersAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<CustomerExportModel>(p, "Id", "Shopware_Customers", ct);

	public IAsyncEnumerable<RepairOrderExportModel> GetExportedRoAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<RepairOrderExportModel>(p, "Id, Vehicle_Id", "Shopware_RepairOrders", ct);

	public IAsyncEnumerable<ServiceExportModel> GetExportedServicesAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<ServiceExportModel>(p, "Id", "Shopware_Services", ct);

	public IAsyncEnumerable<ServiceHazmatsExportModel> GetExportedServiceHazmatsAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<ServiceHazmatsExportModel>(p, "Id", "Shopware_ServiceHazmats", ct);

	public IAsyncEnumerable<ServiceInspectionExportModel> GetExportedServiceInspectionsAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<ServiceInspectionExportModel>(p, "Id", "Shopware_ServiceInspections", ct);

	public IAsyncEnumerable<ServiceLaborsExportModel> GetExportedServiceLaborsAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<ServiceLaborsExportModel>(p, "Id", "Shopware_ServiceLabors", ct);

	public IAsyncEnumerable<ServiceSubletExportModel> GetExportedServiceSubletsAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<ServiceSubletExportModel>(p, "Id", "Shopware_ServiceSublets", ct);

	public IAsyncEnumerable<PastRecommendationExportModel> GetPastRecommendationsAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<PastRecommendationExportModel>(p, "Id", "Shopware_PastRecommendations", ct);

	public IAsyncEnumerable<PaymentExportModel> GetExportedPaymentsAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<PaymentExportModel>(p, "Id", "Shopware_Payments", ct);

	public IAsyncEnumerable<VehicleExportModel> GetExportedVehiclesAsync(IHasBigID p, CancellationToken ct)
		=> GetExported<VehicleExportModel>(p, "Id, CustomerId", "Shopware_Vehicles", ct);

	public Task ExportCustomersAsync(IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct) => Export(items, "Shopware_Customers", ct);
	public Task ExportRoAsync(IReadOnlyCollection<RepairOrderExportModel> items, CancellationToken ct) => Export(items, "Shopware_RepairOrders", ct);
	public Task ExportServicesAsync(IReadOnlyCollection<ServiceExportModel> items, CancellationToken ct) => Export(items, "Shopware_Services", ct);
	public Task ExportServiceHazmatsAsync(IReadOnlyCollection<ServiceHazmatsExportModel> items, CancellationToken ct) => Export(items, "Shopware_ServiceHazmats", ct);
	public Task ExportServiceInspectionsAsync(IReadOnlyCollection<ServiceInspectionExportModel> items, CancellationToken ct) => Export(items, "Shopware_ServiceInspections", ct);
	public Task ExportServiceLaborsAsync(IReadOnlyCollection<ServiceLaborsExportModel> items, CancellationToken ct) => Export(items, "Shopware_ServiceLabors", ct);
	public Task ExportServiceSubletsAsync(IReadOnlyCollection<ServiceSubletExportModel> items, CancellationToken ct) => Export(items, "Shopware_ServiceSublets", ct);
	public Task ExportPastRecommendationsAsync(IReadOnlyCollection<PastRecommendationExportModel> items, CancellationToken ct) => Export(items, "Shopware_PastRecommendations", ct);
	public Task ExportPaymentsAsync(IReadOnlyCollection<PaymentExportModel> items, CancellationToken ct) => Export(items, "Shopware_Payments", ct);
	public Task ExportVehiclesAsync(IReadOnlyCollection<VehicleExportModel> items, CancellationToken ct) => Export(items, "Shopware_Vehicles", ct);

	/// <summary>
	/// Reads the key columns of the account's rows; the table's name is its cache file's name.
	/// </summary>
	private IAsyncEnumerable<T> GetExported<T>(IHasBigID p, string columns, string table, CancellationToken ct)
		=> GetExportedDataAsync<T>(p, $"SELECT {columns} FROM [{table}] WHERE BigID=@BigID", bigId => GetCachePath(bigId, $"{table}.jl"), ct);

	/// <summary>
	/// Inserts every property of the export model into the column of the same name.
	/// </summary>
	private Task<int> Export<T>(IReadOnlyCollection<T> items, string table, CancellationToken ct) where T : IHasBigID
	{
		var columns = typeof(T).GetProperties().Select(x => x.Name).ToList();
		var query = $"INSERT INTO [{table}] ({string.Join(",", columns)}) VALUES ({string.Join(",", columns.Select(x => "@" + x))})";
		return ExportAsync(query, items, bigId => GetCachePath(bigId, $"{table}.jl"), ct);
	}

	Task IDatabaseClient<CredentialsModel>.SaveCredentialsAsync(IEnumerable<CredentialsModel> source, CancellationToken ct) => base.SaveCredentialsAsync(source, ct);

	void IDatabaseClient<CredentialsModel>.Clear(IEnumerable<CredentialsModel> items) => base.Clear(items);

	IEnumerable<CredentialsModel> IDatabaseClient<CredentialsModel>.GetSavedCredentials() => base.GetSavedCredentials();
}
