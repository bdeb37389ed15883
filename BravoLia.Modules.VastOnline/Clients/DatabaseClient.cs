/*
 * Reads and writes this module's rows in a SQL Server database through Dapper. It loads stored
 * account credentials, looks up last-update timestamps, and, for one BigID, streams back
 * previously exported repair orders, customers and vehicles and inserts new batches of each. Each
 * export type pairs a SQL statement with a per-BigID cache file name and passes both to base-class
 * helpers, so the read and write paths for one type use the same cache path. Every method here
 * opens its own connection from the one connection string, so the calls share no open connection.
 */
using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.VastOnline.Models;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BravoLia.Modules.VastOnline.Clients
{
    /// <summary>
    /// The base class is built with a fixed module name, and the explicit interface members at the
    /// end forward straight to it.
    /// </summary>
    internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("VastOnline"), IDatabaseClient<CredentialsModel>
    {
        /// <summary>
        /// The null-forgiving operator only silences the compiler, and nothing checks the value
        /// here, so a missing connection-string entry is not caught at construction.
        /// </summary>
        private readonly string _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;

        /// <summary>
        /// This override makes the base-class helpers connect to the same database as the queries
        /// in this class.
        /// </summary>
        protected override DbConnection GetDbConnection() => new SqlConnection(_autoRepairConnectionString);

        public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
        {
            // Dapper opens the closed connection for the query itself, and `await using` disposes
            // it asynchronously when the method returns.
            await using var connection = new SqlConnection(_autoRepairConnectionString);
            // The aliases rename the URL and Other2 columns to BaseURL and Name, so Dapper maps
            // them onto the matching CredentialsModel properties by name.
            IEnumerable<CredentialsModel> rows = await connection.QueryAsync<CredentialsModel>(
                """
                SELECT BigID, Username, Password, URL as BaseURL, Other2 as Name FROM OnlineSmsCredentials WHERE ApplicationName='VastOnline'
                """);
            // The token is not passed to the query, so cancellation cannot stop it; the token is
            // only checked after all rows have arrived.
            ct.ThrowIfCancellationRequested();
            // The rows are materialized once, so the list handed to SelectSavedCredentials is the
            // same list the caller receives.
            var credentials = rows.ToList();
            SelectSavedCredentials(credentials);
            return credentials;
        }

        /// <summary>
        /// Returns null when no row matches the BigID and PIP pair, because QueryFirstOrDefault
        /// yields default(DateTime?). With several matches it returns whichever row the server
        /// sends first.
        /// </summary>
        public DateTime? GetLastUpdated(string bigID, string pip)
        {
            using var connection = new SqlConnection(_autoRepairConnectionString);
            // The anonymous object's property names must match the @BigID and @Pip placeholders,
            // because Dapper binds parameters by name.
            var param = new { BigID = bigID, Pip = pip };
            return connection.
                QueryFirstOrDefault<DateTime?>("SELECT LastUpdated FROM [CDK_Updates] WHERE BigID=@BigID and PIP=@Pip", param);
        }


        /// <summary>
        /// Each file name is combined with the BigID by the base helper, so one BigID gets three
        /// separate cache files.
        /// </summary>
        private string GetRoPath(string bigId) => GetCachePath(bigId, "ro.jl");
        private string GetCustomerPath(string bigId) => GetCachePath(bigId, "customers.jl");
        private string GetVehiclePath(string bigId) => GetCachePath(bigId, "vehicles.jl");


        /// <summary>
        /// The query selects only Document, DateUpdated and Acct, so every other RoExportModel
        /// property keeps its default value in the results.
        /// </summary>
        public IAsyncEnumerable<RoExportModel> GetExportedRoAsync(IHasBigID p, CancellationToken ct)
        {
            const string query = """
                SELECT Document,DateUpdated,Acct FROM [VastOnline_RO] WHERE BigID=@BigID
                """;
            return GetExportedDataAsync<RoExportModel>(p, query, GetRoPath, ct);
        }

        /// <summary>
        /// Only CustomerID and LastModifiedDate are read back, which is enough to identify a
        /// customer and see when it last changed.
        /// </summary>
        public IAsyncEnumerable<CustomerExportModel> GetExportedCustomersAsync(IHasBigID p, CancellationToken ct)
        {
            const string query = """
                SELECT CustomerID,LastModifiedDate FROM [VastOnline_Customers] WHERE BigID=@BigID
                """;
            return GetExportedDataAsync<CustomerExportModel>(p, query, GetCustomerPath, ct);
        }

        /// <summary>
        /// Only VehicleID is read back, so the results identify vehicles and carry no other
        /// details.
        /// </summary>
        public IAsyncEnumerable<VehicleExportModel> GetExportedVehiclesAsync(IHasBigID p, CancellationToken ct)
        {
            const string query = """
                SELECT VehicleID FROM [VastOnline_Vehicles] WHERE BigID=@BigID
                """;
            return GetExportedDataAsync<VehicleExportModel>(p, query, GetVehiclePath, ct);
        }

        /// <summary>
        /// Every @ placeholder must match a RoExportModel property name for Dapper to bind it. Each
        /// placeholder must also sit in the same position as its column, so adding a column means
        /// editing both lists in step.
        /// </summary>
        public async Task ExportRepairOrdersAsync(IReadOnlyCollection<RoExportModel> items, CancellationToken ct)
        {
            const string query = """
                INSERT INTO [dbo].[VastOnline_RO]
                           ([Acct]
                           ,[VehicleID]
                           ,[Document]
                           ,[DateUpdated]
                           ,[DateTime]
                           ,[Goods]
                           ,[TotalLabour]
                           ,[TotalTax]
                           ,[Deposit]
                           ,[PaymentBatch]
                           ,[PromiseDate]
                           ,[TransactionTypeId]
                           ,[CustName]
                           ,[Year]
                           ,[Make]
                           ,[Model]
                           ,[RegNo]
                           ,[Branch]
                           ,[StartDate]
                           ,[HoursPlanned]
                           ,[Reason]
                           ,[AwStatus]
                           ,[Status]
                           ,[ReservedInvoice]
                           ,[StatusCode]
                           ,[Stmt]
                           ,[NationalAcct]
                           ,[Climit]
                           ,[CreditLimitPercent]
                           ,[Balances]
                           ,[CreatedByEmployee]
                           ,[ObjectState]
                           ,[Tel]
                           ,[CreditLimitType]
                           ,[BigID])
                     VALUES
                           (@Acct
                           ,@VehicleID
                           ,@Document
                           ,@DateUpdated
                           ,@DateTime
                           ,@Goods
                           ,@TotalLabour
                           ,@TotalTax
                           ,@Deposit
                           ,@PaymentBatch
                           ,@PromiseDate
                           ,@TransactionTypeId
                           ,@CustName
                           ,@Year
                           ,@Make
                           ,@Model
                           ,@RegNo
                           ,@Branch
                           ,@StartDate
                           ,@HoursPlanned
                           ,@Reason
                           ,@AwStatus
                           ,@Status
                           ,@ReservedInvoice
                           ,@StatusCode
                           ,@Stmt
                           ,@NationalAcct
                           ,@Climit
                           ,@CreditLimitPercent
                           ,@Balances
                           ,@CreatedByEmployee
                           ,@ObjectState
                           ,@Tel
                           ,@CreditLimitType
                           ,@BigID)
                """;
            // Uses GetRoPath, the same path function as GetExportedRoAsync, so exported repair
            // orders and their cache file stay keyed to the same BigID.
            await ExportAsync(query, items, GetRoPath, ct);
        }

        /// <summary>
        /// Same binding rule as the repair-order insert: the @ names must match CustomerExportModel
        /// properties and keep the column order.
        /// </summary>
        public async Task ExportCustomersAsync(IReadOnlyCollection<CustomerExportModel> items, CancellationToken ct)
        {
            const string query = """
                INSERT INTO [dbo].[VastOnline_Customers]
                           ([CustomerID]
                           ,[LastModifiedDate]
                           ,[Name]
                           ,[Address1]
                           ,[Address2]
                           ,[City]
                           ,[State]
                           ,[Zip]
                           ,[Phone1]
                           ,[Phone2]
                           ,[Phone3]
                           ,[Email1]
                           ,[Email2]
                           ,[BigID])
                     VALUES
                           (@CustomerID
                           ,@LastModifiedDate
                           ,@Name
                           ,@Address1
                           ,@Address2
                           ,@City
                           ,@State
                           ,@Zip
                           ,@Phone1
                           ,@Phone2
                           ,@Phone3
                           ,@Email1
                           ,@Email2
                           ,@BigID)
                """;
            // Shares GetCustomerPath with GetExportedCustomersAsync for the cache file.
            await ExportAsync(query, items, GetCustomerPath, ct);
        }

        /// <summary>
        /// Same binding rule: the @ names must match VehicleExportModel properties and keep the
        /// column order.
        /// </summary>
        public async Task ExportVehiclesAsync(IReadOnlyCollection<VehicleExportModel> items, CancellationToken ct)
        {
            const string query = """
                INSERT INTO [dbo].[VastOnline_Vehicles]
                           ([VehicleID]
                           ,[Year]
                           ,[Make]
                           ,[Model]
                           ,[SubModel]
                           ,[Mileage]
                           ,[State]
                           ,[VehicleNo]
                           ,[Engine]
                           ,[License]
                           ,[Vin]
                           ,[DateCreated]
                           ,[BigID])
                     VALUES
                           (@VehicleID
                           ,@Year
                           ,@Make
                           ,@Model
                           ,@SubModel
                           ,@Mileage
                           ,@State
                           ,@VehicleNo
                           ,@Engine
                           ,@License
                           ,@Vin
                           ,@DateCreated
                           ,@BigID)
                """;
            // Shares GetVehiclePath with GetExportedVehiclesAsync for the cache file.
            await ExportAsync(query, items, GetVehiclePath, ct);
        }

        /// <summary>
        /// This explicit implementation is reachable only through the interface and adds no
        /// behavior to the base method.
        /// </summary>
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

}
