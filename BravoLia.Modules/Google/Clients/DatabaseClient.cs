/*
 * Reads and writes one social-media source's data through Dapper over SQL Server: credentials,
 * scrape parameters and validity flags in the V2Reports database, and scraped reviews through
 * helpers inherited from DatabaseClientBase. GetCredentialsAsync returns one credential row per
 * account and passes the list to SelectSavedCredentials before returning it. GetXPathAsync returns
 * the scrape parameters as a case-insensitive map. Reviews are read back with
 * GetExportedReviewsAsync and written with ExportReviewsAsync, and both use GetReviewPath so they
 * point at the same cache path per BigID.
 */
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;

namespace BravoLia.Modules.Google.Clients
{
    internal class DatabaseClient : DatabaseClientBase<SocialMediaCredentialsModel>, IDatabaseClient<SocialMediaCredentialsModel>
    {
        /// <summary>
        /// Connection string "CSI03", which backs the GetDbConnection override used by the base
        /// class.
        /// </summary>
        private readonly string _csi03ConnectionString;
        /// <summary>
        /// Connection string "V2Reports", used by every query this class runs directly.
        /// </summary>
        private readonly string _v2ReportConnectionString;

        protected override DbConnection GetDbConnection()
        {
            return new SqlConnection(_csi03ConnectionString);
        }

        private SqlConnection GetV2ReportConnection()
        {
            return new SqlConnection(_v2ReportConnectionString);
        }
        
        public DatabaseClient(IConfiguration configuration):base("Kukui")
        {
            _csi03ConnectionString = configuration.GetConnectionString("CSI03");
            _v2ReportConnectionString = configuration.GetConnectionString("V2Reports");
        }

        public async Task<IReadOnlyCollection<SocialMediaCredentialsModel>> GetCredentialsAsync(CancellationToken ct)
        {
            // The query keeps only row_number = 1 in each AccId partition ordered by BigID, so
            // each account yields its lowest-BigID row; for example AccId 7 with BigIDs 30 and 12
            // keeps 12. The LEFT JOIN leaves AccountFullName null when no Accounts row matches.
            using var connection = GetV2ReportConnection();
            const string commandText = """
                                       WITH added_row_number AS (
                                         SELECT
                                           AccId
                                       	,[Url]
                                       	,BigID as ActualBigId
                                       	,AccountFullName
                                       	,ROW_NUMBER() OVER(PARTITION BY AccId ORDER BY BigID) AS row_number
                                         FROM V2Reports.dbo.AcnmSMLoginInfo l
                                       	LEFT JOIN V2Reports.dbo.Accounts a on a.AccountId=l.AccId
                                       	WHERE AccId IS NOT NULL AND SMSite='KukuiReviewsURL'
                                       )
                                       SELECT
                                         *
                                       FROM added_row_number
                                       WHERE row_number = 1;
                                       """;
            // Dapper maps columns to properties by name, which is why BigID is aliased to
            // ActualBigId; the extra row_number column is ignored unless the model has a matching
            // property.
            var rows = await connection.QueryAsync<SocialMediaCredentialsModel>(commandText);
            // The token is not passed to the query, so cancellation is noticed only after the rows
            // have arrived.
            ct.ThrowIfCancellationRequested();
            
            var models = rows.ToList();
            SelectSavedCredentials(models);
            return models;
        }
        
        public async Task<IDictionary<string,string>> GetXPathAsync()
        {
            using var connection = GetV2ReportConnection();
            var componentValue = new
            {
                ScrapeComponent = nameof(Kukui)
            };

            var xPath = await connection.QueryAsync<SocialMediaXPathDto>("Get_ScrapeURLParameters",componentValue , commandType: CommandType.StoredProcedure);
            // ToDictionary throws if two rows share a ScrapeParam that differs only in case,
            // because keys compare OrdinalIgnoreCase.
            return xPath.ToDictionary(x => x.ScrapeParam, x => x.ScrapeValue,StringComparer.OrdinalIgnoreCase);
        }
        
        public async Task<int> SetKukuiUrlAsInvalid(IHasBigID item)
        {
            using var connection = GetV2ReportConnection();
            const string commandText = """
                                       UPDATE V2Reports.dbo.AcnmSMLoginInfo SET IsValid=0 WHERE SMSite='KukuiReviewsURL' AND AccId=@BigID
                                       """;

            // Dapper binds @BigID from the item's BigID property and compares it with AccId. The
            // result is the number of rows changed, 0 when no row matches.
            return await connection.ExecuteAsync(commandText, item);
        }
        
        /// <summary>
        /// Both the read and the export path pass this selector, so they use the same "reviews.jl"
        /// cache entry for a given BigID.
        /// </summary>
        private string GetReviewPath(string bigId) => GetCachePath(bigId, "reviews.jl");
        
        public IAsyncEnumerable<ReviewExportModel> GetExportedReviewsAsync(IHasBigID p, CancellationToken ct)
        {
            // Only Name, Rating and Comments are read, so models loaded here carry only those
            // three fields.
            const string commandText = """
                                       SELECT Name, Rating, Comments FROM [KukuiReviewScrapingData] WHERE AccountID=@BigID
                                       """;

            return GetExportedDataAsync<ReviewExportModel>(p, commandText, GetReviewPath, ct);
        }
        
        public async Task ExportReviewsAsync(IReadOnlyCollection<ReviewExportModel> items, CancellationToken ct)
        {
            // Parameter names match ReviewExportModel properties, which Dapper binds by name.
            const string commandText = """
                                       INSERT INTO [dbo].[KukuiReviewScrapingData]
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
            await ExportAsync(commandText, items, GetReviewPath, ct);
        }

        /// <summary>
        /// These explicit interface members forward to the base implementations so callers can
        /// reach them through IDatabaseClient.
        /// </summary>
        Task IDatabaseClient<SocialMediaCredentialsModel>.SaveCredentialsAsync(IEnumerable<SocialMediaCredentialsModel> source, CancellationToken ct) => base.SaveCredentialsAsync(source, ct);
        void IDatabaseClient<SocialMediaCredentialsModel>.Clear(IEnumerable<SocialMediaCredentialsModel> items) => base.Clear(items);
        IEnumerable<SocialMediaCredentialsModel> IDatabaseClient<SocialMediaCredentialsModel>.GetSavedCredentials() => base.GetSavedCredentials();
    }
}
