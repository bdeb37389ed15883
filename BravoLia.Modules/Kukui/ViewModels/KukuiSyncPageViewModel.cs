using System.Threading;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Properties;
using BravoLia.Modules.Google.Clients;
using BravoLia.Modules.Kukui.Clients;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Kukui.ViewModels;

public class KukuiSyncPageViewModel : SocialMediaSyncPageViewModelBase
{
    private readonly DatabaseClient _database;

    protected override string AppName => "Kukui";
    public override int DelayAfterSync => Settings.Default.KukuiSyncDelay;

    public KukuiSyncPageViewModel(IConfiguration configuration)
    {
        _database = new(configuration);
    }

    protected override IDatabaseClient<SocialMediaCredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(SocialMediaCredentialsModel item, CancellationToken ct)
    {
        return new SyncClient(_database, item, Settings.Default.KukuiUseProxy);
    }
}
