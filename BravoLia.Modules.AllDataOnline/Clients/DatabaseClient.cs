using System.Data.Common;

using BravoLia.Modules.AllDataOnline.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;

using Dapper;

using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.AllDataOnline.Clients;

/// <summary>
/// Credentials, exported rows and checkpoints of AllDataOnline, all in AutoRepairSMS.
/// </summary>
internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("AllDataOnline"), IDatabaseClient<CredentialsModel>
{
    private readonly string _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;

    protected override DbConnection GetDbConnection() => new SqlConnection(_autoRepairConnectionString);

    public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        await using var connection = new SqlConnection(_autoRepairConnectionString);
        var credentials = (await connection.QueryAsync<CredentialsModel>(
            "SELECT BigID, Username, Password, URL FROM OnlineSmsCredentials WHERE ApplicationName='AllDataOnline'")).ToList();
        ct.ThrowIfCancellationRequested();
        SelectSavedCredentials(credentials);
        return credentials;
    }

    /// <summary>
    /// Each table has its own cache file per BigID, shared by its GetExported and Export methods.
    /// </summary>
    private string GetRoPath(string bigId) => GetCachePath(bigId, "ro.jl");
    private string GetCustomerPath(string bigId) => GetCachePath(bigId, "customers.jl");
    private string GetVehiclePath(string bigId) => GetCachePath(bigId, "vehicles.jl");

    /// <summary>
    /// Only the key columns are read back.
    /// </summary>
    public IAsyncEnumerable<RoExportModel> GetExportedRoAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT DocumentId, UpdatedOn FROM [AllDataOnline_RO] WHERE BigID=@BigID";
        return GetExportedDataAsync<RoExportModel>(p, query, GetRoPath, ct);
    }

    public IAsyncEnumerable<CustomerExportModel> GetExportedCustomersAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT CustomerId FROM [AllDataOnline_Customers] WHERE BigID=@BigID";
        return GetExportedDataAsync<CustomerExportModel>(p, query, GetCustomerPath, ct);
    }

    public IAsyncEnumerable<VehicleExportModel> GetExportedVehiclesAsync(IHasBigID p, CancellationToken ct)
    {
        const string query = "SELECT VehicleId FROM [AllDataOnline_Vehicles] WHERE BigID=@BigID";
        return GetExportedDataAsync<VehicleExportModel>(p, query, GetVehiclePath, ct);
    }

    public async Task ExportRoAsync(IReadOnlyCollection<RoExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AllDataOnline_RO]
                       ([DocumentId],[UpdatedOn],[DocumentNumber],[DocumentType],[Status],[CustomerId],[VehicleId],[CreatedOn],[LaborTotal],[PartsTotal],[Total],[BigID])
                 VALUES
                       (@DocumentId,@UpdatedOn,@DocumentNumber,@DocumentType,@Status,@CustomerId,@VehicleId,@CreatedOn,@LaborTotal,@PartsTotal,@Total,@BigID)
            """;
        await ExportAsync(query, items, GetRoPath, ct);
    }

    public async Task ExportCustomersAsync(IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AllDataOnline_Customers]
                       ([CustomerId],[Name],[Email],[Phone],[Address],[City],[State],[Zip],[BigID])
                 VALUES
                       (@CustomerId,@Name,@Email,@Phone,@Address,@City,@State,@Zip,@BigID)
            """;
        await ExportAsync(query, items, GetCustomerPath, ct);
    }

    public async Task ExportVehiclesAsync(IReadOnlyCollection<VehicleExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[AllDataOnline_Vehicles]
                       ([VehicleId],[CustomerId],[Year],[Make],[Model],[Vin],[LicensePlate],[Mileage],[BigID])
                 VALUES
                       (@VehicleId,@CustomerId,@Year,@Make,@Model,@Vin,@LicensePlate,@Mileage,@BigID)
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
