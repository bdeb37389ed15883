/*
 * Reads and writes ShopBoss data in SQL Server through Dapper, using three connection strings:
 * V2Reports for account credentials, AutoRepairSMS for last-updated markers, and the transfer-info
 * string, which is handed to the base class. There are six entity kinds: customers, vehicles,
 * repair orders, parts, labors and sublets. For each kind, one method reads back the key columns
 * already stored for a BigID and another inserts rows. Both methods of a kind pass the same cache
 * path selector to shared base helpers. Last-updated markers are stored per BigID, app name and
 * table name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.ShopBoss.Models;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.ShopBoss.Clients;

internal class DatabaseClient : DatabaseClientBase<CredentialsModel>, IDatabaseClient<CredentialsModel>
{
    /// <summary>
    /// Only GetCredentialsAsync reads this, and it opens its own connection on it instead of going
    /// through the overrides.
    /// </summary>
    private readonly string _v2ReportConnection;
    /// <summary>
    /// Used through GetSmsDbConnection by both last-updated methods.
    /// </summary>
    private readonly string _smsConnection;
    /// <summary>
    /// Used only through the GetDbConnection override, so base-class work that asks for a
    /// connection runs against this database.
    /// </summary>
    private readonly string _smsTransferConnection;

    public DatabaseClient(IConfiguration configuration) : base("ShopBoss")
    {
        _v2ReportConnection = configuration.GetConnectionString("V2Reports");
        _smsConnection = configuration.GetConnectionString("AutoRepairSMS");
        _smsTransferConnection = configuration.GetConnectionString("AutoRepairSMSTransferInfo");
    }

    /// <summary>
    /// Each call returns a new connection that is not yet open; the caller must dispose it.
    /// </summary>
    protected override DbConnection GetDbConnection()
    {
        return new SqlConnection(_smsTransferConnection);
    }

    protected DbConnection GetSmsDbConnection()
    {
        return new SqlConnection(_smsConnection);
    }

    public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        await using var connection = new SqlConnection(_v2ReportConnection);
        // The aliases rename ShopBossShopID and ShopBossKey to ShopID and Key so Dapper maps them
        // onto CredentialsModel by name. The isnull(...,'')<>'' tests drop accounts whose shop ID
        // or key is null or empty.
        var credentials = (await connection.QueryAsync<CredentialsModel>(
            "SELECT AccountFullName,BigID,ShopBossShopID as ShopID, ShopBossKey as [Key] FROM Accounts WHERE isnull(ShopBossShopID,'')<>'' AND isnull(ShopBossKey,'')<>''")).ToList();
        // The token is not passed to the query, so cancellation is only noticed after every row
        // has been read.
        ct.ThrowIfCancellationRequested();
        // The same list instance is passed on and then returned, so whatever
        // SelectSavedCredentials does to it reaches the caller.
        SelectSavedCredentials(credentials);
        return credentials;
    }

    /// <summary>
    /// Each entity kind gets its own file name under the BigID's cache location. The read method
    /// and the export method of a kind use the same selector, so the two must be changed together.
    /// </summary>
    private string GetCustomerPath(string bigId) => GetCachePath(bigId, "customers.jl");
    private string GetVehiclePath(string bigId) => GetCachePath(bigId, "vehicles.jl");
    private string GetRoPath(string bigId) => GetCachePath(bigId, "ro.jl");
    private string GetPartPath(string bigId) => GetCachePath(bigId, "parts.jl");
    private string GetLaborPath(string bigId) => GetCachePath(bigId, "labors.jl");
    private string GetSubletPath(string bigId) => GetCachePath(bigId, "sublets.jl");
    
    public IAsyncEnumerable<CustomerExportModel> GetExportedCustomersAsync(BigIdObject p, CancellationToken ct)
    {
        // Only CustomerID is selected for the BigID, so the rows identify customers already stored
        // rather than carrying their data.
        const string query = @"SELECT CustomerID FROM [ShopBoss_Customers] WHERE BigID=@BigID";
        return GetExportedDataAsync<CustomerExportModel>(p, query, GetCustomerPath, ct);
    }

    public IAsyncEnumerable<VehicleExportModel> GetExportedVehiclesAsync(BigIdObject p, CancellationToken ct)
    {
        const string query = @"SELECT VehID FROM [ShopBoss_Vehicles] WHERE BigID=@BigID";
        return GetExportedDataAsync<VehicleExportModel>(p, query, GetVehiclePath, ct);
    }

    public IAsyncEnumerable<RoExportModel> GetExportedRoAsync(BigIdObject p, CancellationToken ct)
    {
        const string query = @"SELECT ROID FROM [ShopBoss_RepairOrders] WHERE BigID=@BigID";
        return GetExportedDataAsync<RoExportModel>(p, query, GetRoPath, ct);
    }

    public IAsyncEnumerable<PartExportModel> GetExportedParts(BigIdObject p, CancellationToken ct)
    {
        // Parts have no single ID column, so ROID, ShopID and PartNumber are the only columns read
        // back.
        const string query = @"SELECT ROID, ShopID, PartNumber FROM [ShopBoss_Parts] WHERE BigID=@BigID";
        return GetExportedDataAsync<PartExportModel>(p, query, GetPartPath, ct);
    }

    public IAsyncEnumerable<LaborExportModel> GetExportedLabors(BigIdObject p, CancellationToken ct)
    {
        const string query = @"SELECT ROID, ShopID, Labor FROM [ShopBoss_Labors] WHERE BigID=@BigID";
        return GetExportedDataAsync<LaborExportModel>(p, query, GetLaborPath, ct);
    }

    public IAsyncEnumerable<SubletExportModel> GetExportedSublets(BigIdObject p, CancellationToken ct)
    {
        const string query = @"SELECT ROID, ShopID, SubletDesc FROM [ShopBoss_Sublets] WHERE BigID=@BigID";
        return GetExportedDataAsync<SubletExportModel>(p, query, GetSubletPath, ct);
    }
    
    public async Task ExportCustomersAsync(IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct)
    {
        // Each @ name must match a property of CustomerExportModel; the model's BigID property
        // feeds the [Bigid] column.
        const string query = @"INSERT INTO [dbo].[ShopBoss_Customers]
           ([CustomerID]
           ,[CustomerFirst]
           ,[CustomerLast]
           ,[CustomerAddress]
           ,[CustomerCity]
           ,[CustomerState]
           ,[CustomerZip]
           ,[CustomerPhone]
           ,[CellPhone]
           ,[email]
           ,[Bigid])
     VALUES
           (@CustomerID
           ,@CustomerFirst
           ,@CustomerLast
           ,@CustomerAddress
           ,@CustomerCity
           ,@CustomerState
           ,@CustomerZip
           ,@CustomerPhone
           ,@CellPhone
           ,@email
           ,@BigID)";
        await ExportAsync(query, items, GetCustomerPath, ct);
    }
    
    public async Task ExportVehiclesAsync(IReadOnlyCollection<VehicleExportModel> items, CancellationToken ct)
    {
        const string query = @"INSERT INTO [dbo].[ShopBoss_Vehicles]
           ([VehID]
           ,[CustomerID]
           ,[VehYear]
           ,[VehMake]
           ,[VehModel]
           ,[VehLicense]
           ,[VehState]
           ,[Vin]
           ,[VehEngine]
           ,[Bigid])
     VALUES
           (@VehID
           ,@CustomerID
           ,@VehYear
           ,@VehMake
           ,@VehModel
           ,@VehLicense
           ,@VehState
           ,@Vin
           ,@VehEngine
           ,@BigID)";
        await ExportAsync(query, items, GetVehiclePath, ct);
    }

    public async Task ExportRoAsync(IReadOnlyCollection<RoExportModel> items, CancellationToken ct)
    {
        const string query = @"INSERT INTO [dbo].[ShopBoss_RepairOrders]
           ([ROID]
           ,[CustomerID]
           ,[VehID]
           ,[TotalRO]
           ,[VehicleMiles]
           ,[MilesOut]
           ,[DateIn]
           ,[TimeIn]
           ,[DiscountAmt]
           ,[Bigid])
     VALUES
           (@ROID
           ,@CustomerID
           ,@VehID
           ,@TotalRO
           ,@VehicleMiles
           ,@MilesOut
           ,@DateIn
           ,@TimeIn
           ,@DiscountAmt
           ,@BigID)";
        await ExportAsync(query, items, GetRoPath, ct);
    }

    public async Task ExportPartsAsync(IReadOnlyCollection<PartExportModel> items, CancellationToken ct)
    {
        // Here BigID and ShopID lead the column list. The column order only has to agree with the
        // VALUES order, not with the model.
        const string query = @"INSERT INTO [dbo].[ShopBoss_Parts]
           ([BigID]
           ,[ShopID]
           ,[ROID]
           ,[PartNumber]
           ,[PartDesc]
           ,[Quantity])
     VALUES
           (@BigID
           ,@ShopID
           ,@ROID
           ,@PartNumber
           ,@PartDesc
           ,@Quantity)";
        await ExportAsync(query, items, GetPartPath, ct);
    }

    public async Task ExportLaborsAsync(IReadOnlyCollection<LaborExportModel> items, CancellationToken ct)
    {
        const string query = @"INSERT INTO [dbo].[ShopBoss_Labors]
           ([BigID]
           ,[ShopID]
           ,[ROID]
           ,[Labor])
     VALUES
           (@BigID
           ,@ShopID
           ,@ROID
           ,@Labor)";
        await ExportAsync(query, items, GetLaborPath, ct);
    }

    public async Task ExportSubletsAsync(IReadOnlyCollection<SubletExportModel> items, CancellationToken ct)
    {
        const string query = @"INSERT INTO [dbo].[ShopBoss_Sublets]
           ([BigID]
           ,[ShopID]
           ,[ROID]
           ,[SubletDesc])
     VALUES
           (@BigID
           ,@ShopID
           ,@ROID
           ,@SubletDesc)";
        await ExportAsync(query, items, GetSubletPath, ct);
    }

    public override async Task<int> SetLastUpdatedOnAsync(string appName, string bigID, string tableName, DateTime updatedOn, CancellationToken ct)
    {
        // Cancellation is checked once before the connection is created. The token is not given to
        // Dapper, so a statement already running is not cancelled.
        ct.ThrowIfCancellationRequested();
        await using var connection = GetSmsDbConnection();
        // This is an upsert keyed on BigID, AppName and TableName: the UPDATE runs first, and the
        // INSERT runs only when the UPDATE touched no row. The returned count covers the whole
        // batch. The first call for a key gives 0 updated plus 1 inserted, which is 1. Later calls
        // give the number of rows updated.
        const string query = """
            UPDATE LastUpdateOnlineSms SET LastUpdatedOn=@LastUpdatedOn WHERE BigID=@BigID AND AppName=@AppName AND TableName=@TableName
            IF @@ROWCOUNT = 0
               INSERT INTO LastUpdateOnlineSms (AppName, BigID, TableName, LastUpdatedOn) VALUES (@AppName, @BigID, @TableName, @LastUpdatedOn)
            """;
        return await connection.ExecuteAsync(query, new {LastUpdatedOn = updatedOn, BigID = bigID, AppName = appName, TableName = tableName});
    }

    public override async Task<DateTime?> GetLastUpdatedOnAsync(string appName, string bigID, string tableName, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        await using var connection = GetSmsDbConnection();
        const string query = """
            SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE BigID=@BigID AND AppName=@AppName AND TableName=@TableName
            """;
        // ExecuteScalarAsync yields null when no row matches, and that comes back as a null
        // DateTime?. A null LastUpdatedOn column also gives null.
        return await connection.ExecuteScalarAsync<DateTime?>(query, new {BigID = bigID, AppName = appName, TableName = tableName});
    }
}
