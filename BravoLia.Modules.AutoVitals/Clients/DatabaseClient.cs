using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using Dapper;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Collections.Generic;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.AutoVitals.Models;

namespace BravoLia.Modules.AutoVitals.Clients
{
    class DatabaseClient : DatabaseClientBase<SocialMediaCredentialsModel>, IDatabaseClient<SocialMediaCredentialsModel>
    {
        private readonly string _csi03ConnectionString;
        private readonly string _v2ReportConnectionString;

        protected override DbConnection GetDbConnection()
        {
            return new SqlConnection(_csi03ConnectionString);
        }

        private SqlConnection GetV2ReportConnection()
        {
            return new SqlConnection(_v2ReportConnectionString);
        }

        public DatabaseClient(IConfiguration configuration) : base("AutoVitals")
        {
            _csi03ConnectionString = configuration.GetConnectionString("CSI03");
            _v2ReportConnectionString = configuration.GetConnectionString("V2Reports");
        }

        public async Task<IReadOnlyCollection<SocialMediaCredentialsModel>> GetCredentialsAsync(CancellationToken ct)
        {
            using var connection = GetV2ReportConnection();

            var sql = @"WITH added_row_number AS (
  SELECT
    AccId
	,[Url]
	,BigID as ActualBigId
	,AccountFullName
	,ROW_NUMBER() OVER(PARTITION BY AccId ORDER BY BigID) AS row_number
  FROM V2Reports.dbo.AcnmSMLoginInfo l
	LEFT JOIN V2Reports.dbo.Accounts a on a.AccountId=l.AccId
	WHERE AccId IS NOT NULL AND SMSite='AutoVitalsReview'
)
SELECT
  *
FROM added_row_number
WHERE row_number = 1;";

            var items = await connection.QueryAsync<SocialMediaCredentialsModel>(sql);
            ct.ThrowIfCancellationRequested();

            var result = items.ToList();
            SelectSavedCredentials(result);
            return result;
        }

        public async Task<IDictionary<string, string>> GetXPathAsync()
        {
            using var connection = GetV2ReportConnection();

            const string rtn = @"Get_ScrapeURLParameters";
            var list = await connection.QueryAsync<SocialMediaXPathDto>(rtn, new { ScrapeComponent = "AutoVitals" }, commandType: CommandType.StoredProcedure);
            return list.ToDictionary(x => x.ScrapeParam, x => x.ScrapeValue, StringComparer.OrdinalIgnoreCase);
        }

        private string GetReviewPath(string bigId)
        {
            return GetCachePath(bigId, "reviews.jl");
        }

        public IAsyncEnumerable<AutoVitalsReviewExportModel> GetExportedReviewsAsync(IHasBigID p, CancellationToken ct)
        {
            var sql = @"SELECT * FROM [dbo].[AutoVitalsScrapingData] WHERE AccountID=@BigID";
            return GetExportedDataAsync<AutoVitalsReviewExportModel>(p, sql, GetReviewPath, ct);
        }

        public async Task ExportReviewsAsync(IReadOnlyCollection<AutoVitalsReviewExportModel> items, CancellationToken ct)
        {
            var sql = @"INSERT INTO [dbo].[AutoVitalsScrapingData]
           ([RequestURL]
           ,[Name]
           ,[City]
           ,[State]
           ,[Vehicle]
           ,[Service]
           ,[Date]
           ,[Rating]
           ,[Comments]
           ,[AccountID])
     VALUES
           (@RequestURL
           ,@Name
           ,@City
           ,@State
           ,@Vehicle
           ,@Service
           ,@Date
           ,@Rating
           ,@Comments
           ,@AccountID)";
            await ExportAsync(sql, items, GetReviewPath, ct);
        }
    }
}
