/*
 * Decodes every VIN the database holds for one account through an online decoder service and hands
 * the results to a batch exporter that writes them with database.ExportVinAsync. SyncAsync loads
 * the VINs, logs in once, then decodes them one by one, turning both decoded and rejected VINs
 * into VinInsertModel records. After the loop it awaits the exporter's FinalAsync and then calls
 * database.Clear for the account.
 */
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.VinDecoder.Models;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace BravoLia.Modules.VinDecoder.Clients;

internal class SyncClient : ISyncClient, IDisposable
{
    private readonly ServiceClient _service;
    private CredentialsModel account;
    private DatabaseClient database;

    public SyncClient(DatabaseClient database, CredentialsModel account, bool useProxy)
    {
        this.database = database;
        this.account = account;
        _service = new ServiceClient(this.account, useProxy);
    }

    public Action<string> ReportProgress { get; set; }

    public async Task SyncAsync(CancellationToken ct)
    {
        var vins = await database.GetVinsAsync(account, ct).ToListAsync(ct);
        // With no VINs the method returns before logging in, so nothing is exported and Clear is
        // not called.
        if (vins.Count == 0) return;
        // A failed login stops the whole sync before any VIN is decoded.
        if (!await _service.LoginAsync(ct))
            throw new AuthenticationException("The decoder site's username or password is empty");

        var valid = 0;
        var invalid = 0;

        var current = 0;
        var total = vins.Count;

        BatchExporter<VinInsertModel> exporter = new(new HashSet<VinInsertModel>(), 20)
        {
            ExportDataAsync = database.ExportVinAsync
        };
        foreach (var vin in vins)
        {
            current++;
            try
            {
                // Only the service call gets the trimmed VIN; the stored records use Vin10 and
                // Vin8 as they are.
                var data = await _service.DecodeVinAsync(vin.Vin.Trim(), ct);

                // A null result or empty year is still exported, with Success false and Year 0, so
                // the rejection is stored.
                if (data == null || string.IsNullOrEmpty(data.Year))
                {
                    invalid++;
                    Log.Warning("({0}/{1}) Invalid vin: {2}", current, total, vin.Vin);
                    var result = new VinInsertModel
                    {
                        AMake = "",
                        AModel = "",
                        ASubModel = "",
                        Success = false,
                        Vin10 = vin.Vin10,
                        Vin8 = vin.Vin8,
                        Year = 0
                    };
                    await exporter.AddDataAsync(result, ct);
                    continue;
                }

                valid++;
                Log.Debug("({0}/{1}) Vin decoded: {2}", current, total, vin.Vin);
                var r = new VinInsertModel
                {
                    AMake = data.Make,
                    AModel = data.Model,
                    ASubModel = data.Trim,
                    Success = true,
                    Vin10 = vin.Vin10,
                    Vin8 = vin.Vin8,
                    Year = int.Parse(data.Year)
                };

                await exporter.AddDataAsync(r, ct);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to decode vin: {VIN}", vin.Vin);
            }
        }

        await exporter.FinalAsync(ct);

        Log.Information("{0} invalid vin(s), {1} vin(s) decoded", invalid, valid);

        database.Clear([account]);
    }

    /// <summary>
    /// Only the service client is disposed here; the database client is passed in by the caller.
    /// </summary>
    public void Dispose() => _service.Dispose();
}
