using System.Data.Common;
using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Shop4D.Models;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Shop4D.Clients;

/// <summary>
/// Credentials, exported rows and sync times all live in AutoRepairSMS; the accounts are the
/// OnlineSmsCredentials rows of ApplicationName 'Shop4D'.
/// </summary>
internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("Shop4D"), IDatabaseClient<CredentialsModel>
{
    private readonly string _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;

    protected override DbConnection GetDbConnection() => new SqlConnection(_autoRepairConnectionString);

    public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        await using var connection = new SqlConnection(_autoRepairConnectionString);
        // The aliases map the shared columns onto CredentialsModel's property names.
        var items = (await connection.QueryAsync<CredentialsModel>(
            "SELECT BigID, URL as BaseURL, Other1 as ShopId, Other2 as Name, Other3 as ApiKey FROM OnlineSmsCredentials WHERE ApplicationName='Shop4D'")).ToList();
        ct.ThrowIfCancellationRequested();
        SelectSavedCredentials(items);
        return items;
    }

    /// <summary>
    /// Each table has its own cache file per BigID, shared by its GetExported and Export methods.
    /// </summary>
    private string GetContactPath(string bigId) => GetCachePath(bigId, "contacts.jl");
    private string GetCustomerPath(string bigId) => GetCachePath(bigId, "customers.jl");
    private string GetLaborPath(string bigId) => GetCachePath(bigId, "labors.jl");
    private string GetPartPath(string bigId) => GetCachePath(bigId, "parts.jl");
    private string GetRoPath(string bigId) => GetCachePath(bigId, "ro.jl");
    private string GetVehiclePath(string bigId) => GetCachePath(bigId, "vehicles.jl");

    /// <summary>
    /// Only the columns the comparers look at are read back.
    /// </summary>
    public IAsyncEnumerable<ContactExportModel> GetExportedContactAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<ContactExportModel>(p, "SELECT CustomerId, ContactType, ContactData FROM [Shop4D_Contacts] WHERE BigID=@BigID", GetContactPath, ct);

    public IAsyncEnumerable<CustomerExportModel> GetExportedCustomersAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<CustomerExportModel>(p, "SELECT CustomerId FROM [Shop4D_Customers] WHERE BigID=@BigID", GetCustomerPath, ct);

    public IAsyncEnumerable<LaborExportModel> GetExportedLaborsAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<LaborExportModel>(p, "SELECT RoNumber, Description, Technician FROM [Shop4D_Labors] WHERE BigID=@BigID", GetLaborPath, ct);

    public IAsyncEnumerable<PartExportModel> GetExportedPartsAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<PartExportModel>(p, "SELECT RoNumber, Description FROM [Shop4D_Parts] WHERE BigID=@BigID", GetPartPath, ct);

    public IAsyncEnumerable<RoExportModel> GetExportedRoAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<RoExportModel>(p, "SELECT RoNumber FROM [Shop4D_RepairOrders] WHERE BigID=@BigID", GetRoPath, ct);

    public IAsyncEnumerable<VehicleExportModel> GetExportedVehiclesAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<VehicleExportModel>(p, "SELECT VehicleId FROM [Shop4D_Vehicles] WHERE BigID=@BigID", GetVehiclePath, ct);

    public async Task ExportContactsAsync(IReadOnlyCollection<ContactExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Shop4D_Contacts]
                       ([CustomerId],[ContactType],[ContactData],[Other],[BigID])
                 VALUES
                       (@CustomerId,@ContactType,@ContactData,@Other,@BigID)
            """;
        await ExportAsync(query, items, GetContactPath, ct);
    }

    public async Task ExportCustomersAsync(IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Shop4D_Customers]
                       ([CustomerId],[CustomerFirstName],[CustomerLastName],[CustomerBusinessName],[Address],[City],[State],[Zip],[BigID])
                 VALUES
                       (@CustomerId,@CustomerFirstName,@CustomerLastName,@CustomerBusinessName,@Address,@City,@State,@Zip,@BigID)
            """;
        await ExportAsync(query, items, GetCustomerPath, ct);
    }

    public async Task ExportLaborsAsync(IReadOnlyCollection<LaborExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Shop4D_Labors]
                       ([RoNumber],[Description],[Technician],[Approved],[Hours],[Price],[BigID])
                 VALUES
                       (@RoNumber,@Description,@Technician,@Approved,@Hours,@Price,@BigID)
            """;
        await ExportAsync(query, items, GetLaborPath, ct);
    }

    public async Task ExportPartsAsync(IReadOnlyCollection<PartExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Shop4D_Parts]
                       ([RoNumber],[Description],[Quantity],[Price],[BigID])
                 VALUES
                       (@RoNumber,@Description,@Quantity,@Price,@BigID)
            """;
        await ExportAsync(query, items, GetPartPath, ct);
    }

    public async Task ExportRoAsync(IReadOnlyCollection<RoExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Shop4D_RepairOrders]
                       ([RoNumber],[CustomerId],[VehicleId],[RoDate],[PayDate],[ServiceWriter],[Source],[PartsOnly],[Labor],[Parts],[DiscountLabor],[DiscountParts],[BigID])
                 VALUES
                       (@RoNumber,@CustomerId,@VehicleId,@RoDate,@PayDate,@ServiceWriter,@Source,@PartsOnly,@Labor,@Parts,@DiscountLabor,@DiscountParts,@BigID)
            """;
        await ExportAsync(query, items, GetRoPath, ct);
    }

    public async Task ExportVehiclesAsync(IReadOnlyCollection<VehicleExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Shop4D_Vehicles]
                       ([VehicleId],[CustomerId],[Vin],[Year],[Make],[Model],[License],[Mileage],[BigID])
                 VALUES
                       (@VehicleId,@CustomerId,@Vin,@Year,@Make,@Model,@License,@Mileage,@BigID)
            """;
        await ExportAsync(query, items, GetVehiclePath, ct);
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
