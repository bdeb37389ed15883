using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Properties;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Google.ViewModels;

public class GoogleSyncPageViewModel : SocialMediaSyncPageViewModelBase
{
    private readonly Clients.DatabaseClient _database;

    public GoogleSyncPageViewModel(IConfiguration configuration)
    {
        _database = new Clients.DatabaseClient(configuration);
    }

    protected override string AppName => "Google";

    public override int DelayAfterSync => Settings.Default.GoogleSyncDelay;

    protected override IDatabaseClient<SocialMediaCredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(SocialMediaCredentialsModel item, CancellationToken ct) =>
        new Clients.SyncClient(_database, item, Settings.Default.GoogleUseProxy);
}
