using BravoLia.Modules.AllDataOnline.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.AllDataOnline.ViewModels;

public class AllDataOnlineSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly Clients.DatabaseClient _database;

    public AllDataOnlineSyncPageViewModel(IConfiguration configuration)
    {
        _database = new Clients.DatabaseClient(configuration);
    }

    protected override string AppName => "AllDataOnline";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) =>
        new Clients.SyncClient(_database, item);
}
