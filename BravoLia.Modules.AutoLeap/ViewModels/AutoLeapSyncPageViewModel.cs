using BravoLia.Modules.AutoLeap.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.AutoLeap.ViewModels;

public class AutoLeapSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly Clients.DatabaseClient _database;

    public AutoLeapSyncPageViewModel(IConfiguration configuration)
    {
        _database = new Clients.DatabaseClient(configuration);
    }

    protected override string AppName => "AutoLeap";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) =>
        new Clients.SyncClient(_database, item);
}
