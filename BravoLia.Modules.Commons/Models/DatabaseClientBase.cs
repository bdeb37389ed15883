using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.Json;

using Dapper;

using BravoLia.Modules.Commons.Interfaces;

using Microsoft.Data.SqlClient;

using Newtonsoft.Json;

using Serilog;
using Serilog.Context;

namespace BravoLia.Modules.Commons.Models
{
    /// <summary>
    /// Base for per-app database clients. Keeps a JSON-lines settings file of selected credentials
    /// and a cache folder per account under the app's data folder.
    /// </summary>
    public abstract class DatabaseClientBase<CredentialsModel>
        where CredentialsModel : IHasBigID, ISelectable
    {
        /// <summary>
        /// Our internal data path
        /// C:\ProgramData\AlriVan\<AppName>
        /// </summary>
        protected string _dataDir;

        /// <summary>
        /// This is our app's saved data (like selections)
        /// </summary>
        protected string _settingsPath;

        /// <summary>
        /// The data folder is created up front, so every later path under it can be written without
        /// checking.
        /// </summary>
        public DatabaseClientBase(string appName)
        {
            // Create the folder that will contain all our offline data
            _dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"AlriVan", appName);
            if (!Directory.Exists(_dataDir))
                Directory.CreateDirectory(_dataDir);

            // Store our app's settings in this folder
            _settingsPath = Path.Combine(_dataDir, "settings.jl");
        }

        #region Credentials
        public void SelectSavedCredentials(IEnumerable<CredentialsModel> source)
        {
            // With no settings file yet, nothing is touched and the items keep their current
            // IsSelected values.
            if (!File.Exists(_settingsPath)) return;

            // Get a lookup of the ones the user selected
            var selectedLookup = new HashSet<string>();
            // Each line is one serialized credential. A blank line deserializes to null and is
            // skipped.
            foreach (var line in File.ReadLines(_settingsPath))
            {
                var item = JsonConvert.DeserializeObject<CredentialsModel>(line);
                if (item == null) continue;

                // Make sure we don't import duplicates
                if (selectedLookup.Contains(item.BigID))
                    continue;

                // Save all the selections on this item
                selectedLookup.Add(item.BigID);
            }

            // Select the ones that have been selected before
            foreach (var store in source)
            {
                // Every item in source is overwritten, so ones missing from the file end up
                // deselected.
                if (selectedLookup.Contains(store.BigID))
                    store.IsSelected = true;
                else
                    store.IsSelected = false;
            }
        }

        public IEnumerable<CredentialsModel> GetSavedCredentials()
        {
            // This throws if the settings file has never been saved, and it can yield null for
            // blank lines.
            foreach(var line in File.ReadLines(_settingsPath))
            {
                var item = JsonConvert.DeserializeObject<CredentialsModel>(line);
                yield return item;
            }
        }

        public async Task SaveCredentialsAsync(IEnumerable<CredentialsModel> source, CancellationToken ct)
        {
            // Only selected items are saved, so the file is the selection itself. It is replaced
            // on every save, never appended to.
            var result = source
                .Where(x => x.IsSelected)
                .Select(x => JsonConvert.SerializeObject(x));

            await File.WriteAllLinesAsync(_settingsPath, result, ct);
        }
        #endregion

        #region Cache
        /// <summary>
        /// Deletes the cache folder of each given account. Accounts with no folder are skipped.
        /// </summary>
        public void Clear(IEnumerable<CredentialsModel> source)
        {
            foreach (var item in source)
            {
                var itemDir = Path.Combine(_dataDir, item.BigID);
                if (!Directory.Exists(itemDir)) continue;
                Directory.Delete(itemDir, recursive: true);
            }
        }
        #endregion

        #region Applications Database
        /// <summary>
        /// The account's folder is created on demand, so callers can write to the returned path
        /// straight away.
        /// </summary>
        protected string GetCachePath(string bigID, string filename)
        {
            var itemDir = Path.Combine(_dataDir, bigID);
            if (!Directory.Exists(itemDir))
                Directory.CreateDirectory(itemDir);

            return Path.Combine(itemDir, filename);
        }

        /// <summary>
        /// Removes every account's cache folder but keeps files such as settings.jl in the data
        /// folder itself.
        /// </summary>
        public void ClearCache()
        {
            if (!Directory.Exists(_dataDir))
                return;

            foreach (var dir in Directory.GetDirectories(_dataDir))
                Directory.Delete(dir, true);
        }


        /// <summary>
        /// The first call for an account runs the query and caches the rows as JSON lines. Later
        /// calls read only the file, and the database is not queried again until the cache is
        /// cleared.
        /// </summary>
        protected async IAsyncEnumerable<T> GetExportedDataAsync<T>(IHasBigID parameter, string query, Func<string, string> GetPath, [EnumeratorCancellation] CancellationToken ct)
        {
            var path = GetPath(parameter.BigID);

            // If we don't have cached data yet
            if (File.Exists(path) == false)
            {
                // Fetch its data from the database
                using var connection = GetDbConnection();
                {
                    // The query gets no cancellation token and no time limit, so a slow query
                    // cannot be cancelled.
                    var result = await connection.QueryAsync<T>(query, parameter, commandTimeout: int.MaxValue);
                    // The rows go to a temporary file that is moved into place once complete, so a
                    // cancelled or failed write leaves no partial cache. If the query returns no
                    // rows, an empty file is still created, and later calls read it as an empty
                    // cache.
                    await File.WriteAllLinesAsync(path + ".tmp", result.Select(x => JsonConvert.SerializeObject(x)), ct);
                    File.Move(path + ".tmp", path, overwrite: true);
                }
            }

            // Read and return each line
            foreach (var line in await File.ReadAllLinesAsync(path, ct))
            {
                var item = JsonConvert.DeserializeObject<T>(line);
                yield return item;
            }
        }

        /// <summary>
        /// Runs the query once per item in a single transaction, then appends the items to the
        /// cache file. Everything goes to the file of the first item's BigID, so callers should
        /// pass items for one account only.
        /// </summary>
        protected async Task<int> ExportAsync<T>(string query, IEnumerable<T> items, Func<string, string> GetPath, CancellationToken ct)
            where T : IHasBigID
        {
            // An empty batch returns 0 without opening a connection or creating a file.
            if (!items.Any()) return 0;

            var path = GetPath(items.First().BigID);

            using var connection = GetDbConnection();
            await connection.OpenAsync(ct);

            using var transaction = await connection.BeginTransactionAsync(ct);
            try
            {
                var output = await connection.ExecuteAsync(query, items, transaction, commandTimeout: int.MaxValue);
                await transaction.CommitAsync(ct);
                // The cache is written only after the commit, and is not cancelled then, so it keeps
                // up with the rows written. If this write fails, the rows stay committed, and the
                // rollback in the catch below fails and is only logged.
                await File.AppendAllLinesAsync(path, items.Select(x => JsonConvert.SerializeObject(x)), CancellationToken.None);

                Log.Debug("{Count} items exported, File: {File}", output, Path.GetFileNameWithoutExtension(path));
                return output;
            }
            catch (SqlException sqlEx)
            {
                // This runs inside the still-open transaction, before the rollback, so the
                // per-item retries get undone with the rest.
                await LogIfTruncationError(query, items, path, connection, transaction, sqlEx);

                try
                {
                    await transaction.RollbackAsync(ct);
                }
                catch (Exception exRollback)
                {
                    // Throws an InvalidOperationException if the connection is closed or the transaction has already been rolled
                    // back on the server.
                    Log.Error(exRollback, "Failed during rollback");
                }

                throw;
            }
            catch
            {
                try
                {
                    await transaction.RollbackAsync(ct);
                }
                catch (Exception exRollback)
                {
                    // Throws an InvalidOperationException if the connection is closed or the transaction has already been rolled
                    // back on the server.
                    Log.Error(exRollback, "Failed during rollback");
                }

                throw;
            }
        }

        /// <summary>
        /// Only handles the "would be truncated" error. It replays the items one at a time and logs
        /// the first one that fails, with its JSON and the cache path.
        /// </summary>
        private static async Task LogIfTruncationError<T>(string query, IEnumerable<T> items, string path, DbConnection connection, DbTransaction transaction, SqlException ex)
            where T : IHasBigID
        {
            if (!ex.Message.StartsWith("String or binary data would be truncated"))
                return;

            //  Send the items one-by-one to the database to find the item that is causing the problem
            foreach (var item in items)
            {
                try
                {
                    await connection.ExecuteAsync(query, item, transaction, commandTimeout: int.MaxValue);
                }
                catch (Exception ex2)
                {
                    using var context1 = LogContext.PushProperty("Item", System.Text.Json.JsonSerializer.Serialize(item));
                    using var context2 = LogContext.PushProperty("Path", path);

                    Log.Error(ex2, "Failed to insert the item due to truncation");
                    return;
                }
            }
        }
        #endregion

        #region Last Update On

        public virtual async Task<int> SetLastUpdatedOnAsync(string appName, string bigID, string tableName, DateTime updatedOn, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // An upsert: it updates the row for the app, account and table, and inserts one when
            // nothing matched.
            var query =
@"UPDATE LastUpdateOnlineSms SET LastUpdatedOn=@LastUpdatedOn WHERE BigID=@BigID AND AppName=@AppName AND TableName=@TableName
IF @@ROWCOUNT = 0
   INSERT INTO LastUpdateOnlineSms (AppName, BigID, TableName, LastUpdatedOn) VALUES (@AppName, @BigID, @TableName, @LastUpdatedOn)";

            using var connection = GetDbConnection();
            return await connection.ExecuteAsync(query, new { BigID = bigID, AppName = appName, LastUpdatedOn = updatedOn, TableName = tableName });
        }

        public virtual async Task<DateTime?> GetLastUpdatedOnAsync(string appName, string bigID, string tableName, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Returns null when no row exists for this app, account and table.
            var query = "SELECT LastUpdatedOn FROM LastUpdateOnlineSms WHERE BigID=@BigID AND AppName=@AppName AND TableName=@TableName";

            using var connection = GetDbConnection();
            return await connection.ExecuteScalarAsync<DateTime?>(query, new { BigID = bigID, AppName = appName, TableName = tableName });
        }
        #endregion
        protected abstract DbConnection GetDbConnection();
    }
}
