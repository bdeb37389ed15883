using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Yelp.Clients
{
    internal class DatabaseClient : DatabaseClientBase<SocialMediaCredentialsModel>, IDatabaseClient<SocialMediaCredentialsModel>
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

        public DatabaseClient(IConfiguration configuration) : base("Yelp")
        {
            _csi03ConnectionString = configuration.GetConnectionString("CSI03");
            _v2ReportConnectionString = configuration.GetConnectionString("V2Reports");
        }

        public async Task<IReadOnlyCollection<SocialMediaCredentialsModel>> GetCredentialsAsync(CancellationToken ct)
		{
			using var connection = GetV2ReportConnection();
			const string query =
				"""
				WITH added_row_number AS (
				  SELECT
				    AccId
					,[Url]
					,BigID as ActualBigId
					,AccountFullName
					,ROW_NUMBER() OVER(PARTITION BY AccId ORDER BY BigID) AS row_number
				  FROM V2Reports.dbo.AcnmSMLoginInfo l
					LEFT JOIN V2Reports.dbo.Accounts a on a.AccountId=l.AccId
					WHERE AccId IS NOT NULL AND SMSite='yelp' and [URL] LIKE '%yelp.com%/biz/%'
				)
				SELECT
				  *
				FROM added_row_number
				WHERE row_number = 1;
				""";

            var items = await connection.QueryAsync<SocialMediaCredentialsModel>(query);

            ct.ThrowIfCancellationRequested();

            var res = items.ToList();

            SelectSavedCredentials(res);

            return res;
        }

        public async Task<IDictionary<string, string>> GetXPathAsync()
        {
            using var connection = GetV2ReportConnection();
            var items = await connection.QueryAsync<SocialMediaXPathDto>("Get_ScrapeURLParameters",
	            new { ScrapeComponent = "Yelp" },
                commandType: CommandType.StoredProcedure);

            return items.ToDictionary(x => x.ScrapeParam, x => x.ScrapeValue, StringComparer.OrdinalIgnoreCase);
        }

        private string GetReviewPath(string bigId) => GetCachePath(bigId, "reviews.jl");

        public IAsyncEnumerable<ReviewExportModel> GetExportedReviewsAsync(IHasBigID p, CancellationToken ct)
        {
            const string sql = "SELECT Name, Rating, Comments FROM [YelpScrapingData] WHERE AccountID=@BigID";

            return GetExportedDataAsync<ReviewExportModel>(p, sql, GetReviewPath, ct);
        }

        public async Task ExportReviewsAsync(IReadOnlyCollection<ReviewExportModel> items, CancellationToken ct)
        {
            const string sql = """
	            INSERT INTO [dbo].[YelpScrapingData]
	                       ([RequestURL]
	                       ,[Name]
	                       ,[City]
	                       ,[State]
	                       ,[Date]
	                       ,[Rating]
	                       ,[Comments]
	                       ,[AccountID])
	                 VALUES
	                       (@RequestURL
	                       ,@Name
	                       ,@City
	                       ,@State
	                       ,@Date
	                       ,@Rating
	                       ,@Comments
	                       ,@AccountID)
	            """;

            await ExportAsync(sql, items, GetReviewPath, ct);
        }
    }
}
