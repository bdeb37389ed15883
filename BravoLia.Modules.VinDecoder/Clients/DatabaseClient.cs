/*
 * Supplies login details and VIN data for the VinDecoder module. Credentials come from the "RSP"
 * configuration section and are returned as one entry. VINs come from a stored procedure, but the
 * results are cached per BigID in a JSON-lines file. The first call for a BigID runs the query and
 * writes the file, and later calls read only the file. The export methods send insert models to a
 * second stored procedure, opening a new SQL connection for each call.
 */
using Dapper;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.VinDecoder.Models;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;

namespace BravoLia.Modules.VinDecoder.Clients
{
	internal class DatabaseClient(IConfiguration configuration) : DatabaseClientBase<CredentialsModel>("VinDecoder"), IDatabaseClient<CredentialsModel>
    {
        private readonly string _username = configuration.GetSection("RSP").GetValue<string>("Username");
        private readonly string _password = configuration.GetSection("RSP").GetValue<string>("Password");
        /// <summary>
        /// When the "RSP" section has no Url value, the default base address defined on
        /// ServiceClient is used.
        /// </summary>
        private readonly string _url = configuration.GetSection("RSP").GetValue("Url", ServiceClient.BASE_URL);
        private readonly string _connectionString = configuration.GetConnectionString("AutoRepairSMS");

        /// <summary>
        /// Each call returns a new, unopened connection that the caller must dispose; Dapper opens
        /// it when a query runs.
        /// </summary>
        protected override DbConnection GetDbConnection()
        {
            return new Microsoft.Data.SqlClient.SqlConnection(_connectionString);
        }

        public async Task<IReadOnlyCollection<CredentialsModel>> GetCredentialsAsync(CancellationToken ct)
        {
            // GetCredentials is a lazy iterator, so ToList materialises it on a thread-pool thread
            // before the base-class step runs on the list.
            var source = await Task.Run(() => GetCredentials().ToList());

            SelectSavedCredentials(source);

            return source;
        }

        private IEnumerable<CredentialsModel> GetCredentials()
        {
            // Yields exactly one entry, with BigID "NA" and not selected, so the collection always
            // has one item.
            yield return new CredentialsModel
            {
                BigID = "NA",
                IsSelected = false,
                Password = _password,
                Username = _username,
                Url = _url
            };
        }

        private string GetVinPath(string bigId)
        {
            return GetCachePath(bigId, "vins.jl");
        }

        public async IAsyncEnumerable<VinModel> GetVinsAsync(IHasBigID hasBigId, [EnumeratorCancellation] CancellationToken ct)
        {
            var filePath = GetVinPath(hasBigId.BigID);

            // The procedure runs only when no cache file exists; once written, the file is reused
            // on every later call for that BigID.
            if (!File.Exists(filePath))
            {
                using var connection = GetDbConnection();

                // The arguments are no parameters, no transaction, a command timeout of
                // int.MaxValue seconds and the stored-procedure command type.
                var items = await connection.QueryAsync<VinModel>("ACES_V8_Missing_Vins", null, null, int.MaxValue, CommandType.StoredProcedure);

                await File.AppendAllLinesAsync(filePath, items.Select(x => JsonConvert.SerializeObject(x)), ct);
            }

            // The whole file is read before the first item is yielded, so freshly queried rows are
            // also returned through the file.
            foreach (var line in await File.ReadAllLinesAsync(filePath, ct))
            {
                yield return JsonConvert.DeserializeObject<VinModel>(line);
            }
        }

        public async Task ExportVinAsync(VinInsertModel item)
        {
            using var connection = GetDbConnection();

            await connection.ExecuteAsync("ACES_Insert_Info_From_API", item, null, null, CommandType.StoredProcedure);
        }

        public async Task ExportVinAsync(IReadOnlyCollection<VinInsertModel> items, CancellationToken ct)
        {
            using var connection = GetDbConnection();

            // Given a collection, Dapper runs the procedure once per item and returns the sum of
            // affected rows.
            var affectedRows = await connection.ExecuteAsync("ACES_Insert_Info_From_API", items, null, null, CommandType.StoredProcedure);

            Serilog.Log.Debug("{Count} items inserted. Row affected: {AffectedRow}", items.Count, affectedRows);
        }
    }
}
