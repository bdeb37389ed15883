using System.Data.Common;

using BravoLia.Modules.AutoLeap.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;

using Dapper;

using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.AutoLeap.Clients;

/// <summary>
/// Credentials, exported rows and checkpoints of AutoLeap, all in AutoRepairSMS.
/// </summary>
internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("AutoLeap"), IDatabaseClient<CredentialsModel>
{
    private readonly string _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;

    protected override DbConnection GetDbConnection() => new SqlConnection(_autoRepairConnectionString);

    public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        await using var connection = new SqlConnection(_autoRepairConnectionString);
        var credentials = (await connection.QueryAsync<CredentialsModel>(
            "SELECT BigID, Username, Password, URL FROM OnlineSmsCredentials WHERE ApplicationName='AutoLeap'")).ToList();
        ct.ThrowIfCancellationRequested();
        SelectSavedCredentials(credentials);
        return credentials;
    }

    /// <summary>
    /// Each table has its own cache file per BigID, shared by its GetExported and Export methods.
    /// </summary>
    private string GetCustomerPath(string bigId) => GetCachePath(bigId, "customers.jl");
    private string GetVehiclePath(string bigId) => GetCachePath(bigId, "vehicles.jl");
    private string GetRoPath(string bigId) => GetCachePath(bigId, "ro.jl");
    private string GetItemPath(string bigId) => GetCachePath(bigId, "items.jl");

    /// <summary>
    /// Only the key columns are read back.
    /// </summary>
    public IAsyncEnumerable<CustomerExportModel> GetExportedCustomersAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT CustomerId FROM [AutoLeap_Customers] WHERE BigID=@BigID";
        return GetExportedDataAsync<CustomerExportModel>(p, query, GetCustomerPath, ct);
    }

    public IAsyncEnumerable<VehicleExportModel> GetExportedVehiclesAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT VehicleId FROM [AutoLeap_Vehicles] WHERE BigID=@BigID";
        return GetExportedDataAsync<VehicleExportModel>(p, query, GetVehiclePath, ct);
    }

    public IAsyncEnumerable<RoExportModel> GetExportedOrdersAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT RepairOrderId FROM [AutoLeap_RepairOrders] WHERE BigID=@BigID";
        return GetExportedDataAsync<RoExportModel>(p, query, GetRoPath, ct);
    }

    public IAsyncEnumerable<ItemsExportModel> GetExportedItemsAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT ItemId, RepairOrderId FROM [AutoLeap_Items] WHERE BigID=@BigID";
        return GetExportedDataAsync<ItemsExportModel>(p, query, GetItemPath, ct);
    }

    public async Task ExportCustomersAsync(IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AutoLeap_Customers]
                       ([CustomerId],[FirstName],[LastName],[Email],[Phone],[Address],[City],[State],[Zip],[BigID])
                 VALUES
                       (@CustomerId,@FirstName,@LastName,@Email,@Phone,@Address,@City,@State,@Zip,@BigID)
            """;
        await ExportAsync(query, items, GetCustomerPath, ct);
    }

    public async Task ExportVehiclesAsync(IReadOnlyCollection<VehicleExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AutoLeap_Vehicles]
                       ([VehicleId],[CustomerId],[Year],[Make],[Model],[Vin],[LicensePlate],[Mileage],[BigID])
                 VALUES
                       (@VehicleId,@CustomerId,@Year,@Make,@Model,@Vin,@LicensePlate,@Mileage,@BigID)
            """;
        await ExportAsync(query, items, GetVehiclePath, ct);
    }

    public async Task ExportRepairOrdersAsync(IReadOnlyCollection<RoExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AutoLeap_RepairOrders]
                       ([RepairOrderId],[OrderNumber],[Status],[CustomerId],[VehicleId],[InvoiceDate],[Total],[BigID])
                 VALUES
                       (@RepairOrderId,@OrderNumber,@Status,@CustomerId,@VehicleId,@InvoiceDate,@Total,@BigID)
            """;
        await ExportAsync(query, items, GetRoPath, ct);
    }

    public async Task ExportItemsAsync(IReadOnlyCollection<ItemsExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AutoLeap_Items]
                       ([ItemId],[RepairOrderId],[Type],[Name],[Quantity],[Price],[BigID])
                 VALUES
                       (@ItemId,@RepairOrderId,@Type,@Name,@Quantity,@Price,@BigID)
            """;
        await ExportAsync(query, items, GetItemPath, ct);
    }

    Task IDatabaseClient<CredentialsModel>.SaveCredentialsAsync(IEnumerable<CredentialsModel> source, CancellationToken ct)
    {
        return base.SaveCredentialsAsync(source, ct);
    }

    void IDatabaseClient<CredentialsModel>.Clear(IEnumerable<CredentialsModel> items)
    {
        base.Clear(items);
    }

    IEnumerable<CredentialsModel> IDatabaseClient<CredentialsModel>.GetSavedCredentials()
    {
        return base.GetSavedCredentials();
    }
}
