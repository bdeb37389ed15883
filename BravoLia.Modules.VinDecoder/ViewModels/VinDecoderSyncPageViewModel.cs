using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Properties;
using BravoLia.Modules.VinDecoder.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.VinDecoder.ViewModels;

public class VinDecoderSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly Clients.DatabaseClient _database;

    public VinDecoderSyncPageViewModel(IConfiguration configuration)
    {
        _database = new Clients.DatabaseClient(configuration);
    }

    protected override string AppName => "VinDecoder";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) =>
        new Clients.SyncClient(_database, item, Settings.Default.VinDecoderUseProxy);
}
