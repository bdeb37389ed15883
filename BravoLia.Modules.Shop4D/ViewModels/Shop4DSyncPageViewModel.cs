using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Shop4D.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Shop4D.ViewModels;

public class Shop4DSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly Clients.DatabaseClient _database;

    public Shop4DSyncPageViewModel(IConfiguration configuration)
    {
        _database = new Clients.DatabaseClient(configuration);
    }

    protected override string AppName => "Shop4D";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) =>
        new Clients.SyncClient(_database, item);
}
