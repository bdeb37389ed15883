using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.ShopBoss.Clients;
using BravoLia.Modules.ShopBoss.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.ShopBoss.ViewModels;

public class ShopBossSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly DatabaseClient _database;
    private readonly IConfiguration _configuration;

    public ShopBossSyncPageViewModel(IConfiguration configuration)
    {
        _configuration = configuration;
        _database = new DatabaseClient(configuration);
    }

    protected override string AppName => "ShopBoss";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    /// <summary>"ShopBoss:BaseUrl" points the service client elsewhere than its fixed address.</summary>
    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) =>
        new SyncClient(_database, item, _configuration["ShopBoss:BaseUrl"]);
}
