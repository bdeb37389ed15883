using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using Microsoft.Extensions.Configuration;
using System.Data.Common;

namespace BravoLia.Modules.Google.Clients;
using Commons = BravoLia.Modules.Commons.Models;

internal class DatabaseClient : DatabaseClientBase<SocialMediaCredentialsModel>,
                                IDatabaseClient<SocialMediaCredentialsModel>
{
    private readonly string _csi03ConnectionString;
    private readonly string _v2ReportConnectionString;

    public DatabaseClient(IConfiguration configuration)
        : base("Google")
    {
        _csi03ConnectionString = configuration.GetConnectionString("CSI03");
        _v2ReportConnectionString = configuration.GetConnectionString("V2Reports");
    }

    protected override DbConnection GetDbConnection() => new System.Data.SqlClient.SqlConnection(_csi03ConnectionString);

    private System.Data.SqlClient.SqlConnection GetV2ReportConnection() => new System.Data.SqlClient.SqlConnection(_v2ReportConnectionString);

    public async Task<IReadOnlyCollection<SocialMediaCredentialsModel>> GetCredentialsAsync(CancellationToken ct)
    {
        using var connection = GetV2ReportConnection();

        const string sql = """
            WITH added_row_number AS (
              SELECT
                AccId
            	,[Url]
            	,BigID as ActualBigId
            	,AccountFullName
            	,ROW_NUMBER() OVER(PARTITION BY AccId ORDER BY BigID) AS row_number
              FROM V2Reports.dbo.AcnmSMLoginInfo l
            	LEFT JOIN V2Reports.dbo.Accounts a on a.AccountId=l.AccId
            	WHERE AccId IS NOT NULL AND SMSite='GoogleReview' and [URL] LIKE '%google.com%'
            )
            SELECT
              *
            FROM added_row_number
            WHERE row_number = 1;
            """;

        var list = (await connection.QueryAsync<SocialMediaCredentialsModel>(sql))
                   .ToList();

        ct.ThrowIfCancellationRequested();

        SelectSavedCredentials(list);

        return list;
    }

    public async Task<IDictionary<string, string>> GetXPathAsync()
    {
        using var connection = GetV2ReportConnection();

        return (await connection.QueryAsync<Commons.SocialMediaXPathDto>("Get_ScrapeURLParameters",
                                                                         new {ScrapeComponent = "Google"},
                                                                         commandType: System.Data.CommandType.StoredProcedure))
               .ToDictionary(x => x.ScrapeParam,
                             x => x.ScrapeValue,
                             StringComparer.OrdinalIgnoreCase);
    }

    private string GetReviewPath(string bigId) => GetCachePath(bigId, "reviews.jl");

    public IAsyncEnumerable<Commons.ReviewExportModel> GetExportedReviewsAsync(IHasBigID p, CancellationToken ct)
    {
        const string sql = """
                           SELECT Name, Rating, Comments FROM [GoogleReviewScrapingData] WHERE AccountID=@BigID
                           """;

        return GetExportedDataAsync<Commons.ReviewExportModel>(p, sql, GetReviewPath, ct);
    }

    public async Task ExportReviewsAsync(IReadOnlyCollection<Commons.ReviewExportModel> items, CancellationToken ct)
    {
        const string sql = """
                           INSERT INTO [dbo].[GoogleReviewScrapingData]
                                      ([RequestURL]
                                      ,[Name]
                                      ,[Date]
                                      ,[Rating]
                                      ,[Comments]
                                      ,[AccountID])
                                VALUES
                                      (@RequestURL
                                      ,@Name
                                      ,@Date
                                      ,@Rating
                                      ,@Comments
                                      ,@AccountID)
                           """;

        await ExportAsync(sql, items, GetReviewPath, ct);
    }

    async Task IDatabaseClient<SocialMediaCredentialsModel>.SaveCredentialsAsync(IEnumerable<SocialMediaCredentialsModel> source, CancellationToken ct)
        => await base.SaveCredentialsAsync(source, ct);

    void IDatabaseClient<SocialMediaCredentialsModel>.Clear(IEnumerable<SocialMediaCredentialsModel> items) => base.Clear(items);

    IEnumerable<SocialMediaCredentialsModel>? IDatabaseClient<SocialMediaCredentialsModel>.GetSavedCredentials() => base.GetSavedCredentials();
}
