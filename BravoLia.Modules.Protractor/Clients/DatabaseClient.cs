using System.Data.Common;
using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Protractor.Models;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Protractor.Clients;

/// <summary>
/// Credentials, exported rows and sync times all live in AutoRepairSMS; the accounts are the
/// OnlineSmsCredentials rows of ApplicationName 'Protractor'.
/// </summary>
internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("Protractor"), IDatabaseClient<CredentialsModel>
{
    private readonly string _autoRepairConnectionString = configuration.GetConnectionString("AutoRepairSMS")!;

    protected override DbConnection GetDbConnection() => new SqlConnection(_autoRepairConnectionString);

    public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        await using var connection = new SqlConnection(_autoRepairConnectionString);
        // The aliases map the shared columns onto CredentialsModel's property names.
        var items = (await connection.QueryAsync<CredentialsModel>(
            "SELECT BigID, Other1 as ConnectionId, Other2 as Name FROM OnlineSmsCredentials WHERE ApplicationName='Protractor'")).ToList();
        ct.ThrowIfCancellationRequested();
        SelectSavedCredentials(items);
        return items;
    }

    /// <summary>
    /// Each table has its own cache file per BigID, shared by its GetExported and Export methods.
    /// </summary>
    private string GetContactPath(string bigId) => GetCachePath(bigId, "contacts.jl");
    private string GetInvoicePath(string bigId) => GetCachePath(bigId, "invoices.jl");
    private string GetPackagePath(string bigId) => GetCachePath(bigId, "packages.jl");
    private string GetServiceItemPath(string bigId) => GetCachePath(bigId, "serviceitems.jl");
    private string GetAppointmentPath(string bigId) => GetCachePath(bigId, "appointments.jl");

    /// <summary>
    /// Only ID and LastModifiedTime, what the comparers look at, are read back.
    /// </summary>
    public IAsyncEnumerable<ContactExportModel> GetExportedContactsAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<ContactExportModel>(p, "SELECT ID, LastModifiedTime FROM [Protractor_Contacts] WHERE BigID=@BigID", GetContactPath, ct);

    public IAsyncEnumerable<InvoiceExportModel> GetExportedInvoicesAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<InvoiceExportModel>(p, "SELECT ID, LastModifiedTime FROM [Protractor_Invoices] WHERE BigID=@BigID", GetInvoicePath, ct);

    public IAsyncEnumerable<ServicePackagesExportModel> GetExportedPackagesAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<ServicePackagesExportModel>(p, "SELECT ID, LastModifiedTime FROM [Protractor_ServicePackages] WHERE BigID=@BigID", GetPackagePath, ct);

    public IAsyncEnumerable<ServiceItemExportModel> GetExportedServiceItemsAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<ServiceItemExportModel>(p, "SELECT ID, LastModifiedTime FROM [Protractor_ServiceItems] WHERE BigID=@BigID", GetServiceItemPath, ct);

    public IAsyncEnumerable<AppointmentExportModel> GetExportedAppointmentsAsync(IHasBigID p, CancellationToken ct)
        => GetExportedDataAsync<AppointmentExportModel>(p, "SELECT ID, LastModifiedTime FROM [Protractor_Appointments] WHERE BigID=@BigID", GetAppointmentPath, ct);

    public async Task ExportContactsAsync(IReadOnlyCollection<ContactExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Protractor_Contacts]
                       ([ID],[LastModifiedTime],[FirstName],[LastName],[Company],[Address],[City],[Province],[PostalCode],[Phone],[Email],[BigID])
                 VALUES
                       (@ID,@LastModifiedTime,@FirstName,@LastName,@Company,@Address,@City,@Province,@PostalCode,@Phone,@Email,@BigID)
            """;
        await ExportAsync(query, items, GetContactPath, ct);
    }

    public async Task ExportInvoicesAsync(IReadOnlyCollection<InvoiceExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Protractor_Invoices]
                       ([ID],[LastModifiedTime],[InvoiceNumber],[ContactID],[ServiceItemID],[InvoiceTime],[ServiceAdvisor],[Technician],[PartsTotal],[LaborTotal],[GrandTotal],[BigID])
                 VALUES
                       (@ID,@LastModifiedTime,@InvoiceNumber,@ContactID,@ServiceItemID,@InvoiceTime,@ServiceAdvisor,@Technician,@PartsTotal,@LaborTotal,@GrandTotal,@BigID)
            """;
        await ExportAsync(query, items, GetInvoicePath, ct);
    }

    public async Task ExportPackagesAsync(IReadOnlyCollection<ServicePackagesExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Protractor_ServicePackages]
                       ([ID],[LastModifiedTime],[InvoiceID],[Title],[Description],[LaborHours],[Total],[BigID])
                 VALUES
                       (@ID,@LastModifiedTime,@InvoiceID,@Title,@Description,@LaborHours,@Total,@BigID)
            """;
        await ExportAsync(query, items, GetPackagePath, ct);
    }

    public async Task ExportServicesAsync(IReadOnlyCollection<ServiceItemExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Protractor_ServiceItems]
                       ([ID],[LastModifiedTime],[ContactID],[VIN],[Year],[Make],[Model],[PlateNumber],[Usage],[BigID])
                 VALUES
                       (@ID,@LastModifiedTime,@ContactID,@VIN,@Year,@Make,@Model,@PlateNumber,@Usage,@BigID)
            """;
        await ExportAsync(query, items, GetServiceItemPath, ct);
    }

    public async Task ExportAppointmentsAsync(IReadOnlyCollection<AppointmentExportModel> items, CancellationToken ct)
    {
        const string query = """
            INSERT INTO [dbo].[Protractor_Appointments]
                       ([ID],[LastModifiedTime],[ContactID],[ServiceItemID],[StartTime],[EndTime],[Description],[BigID])
                 VALUES
                       (@ID,@LastModifiedTime,@ContactID,@ServiceItemID,@StartTime,@EndTime,@Description,@BigID)
            """;
        await ExportAsync(query, items, GetAppointmentPath, ct);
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
