using System.Threading;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Properties;
using BravoLia.Modules.Yelp.Clients;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Yelp.ViewModels;

public class YelpSyncPageViewModel : SocialMediaSyncPageViewModelBase
{
    private readonly DatabaseClient _database;

    protected override string AppName => "Yelp";
    public override int DelayAfterSync => Settings.Default.YelpSyncDelay;

    public bool UseProxy
    {
        get => Settings.Default.YelpUseProxy;
        set => Settings.Default.YelpUseProxy = value;
    }

    public YelpSyncPageViewModel(IConfiguration configuration)
    {
        _database = new(configuration);
    }

    protected override IDatabaseClient<SocialMediaCredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(SocialMediaCredentialsModel item, CancellationToken ct)
    {
        return new SyncClient(_database, item, UseProxy);
    }
}
