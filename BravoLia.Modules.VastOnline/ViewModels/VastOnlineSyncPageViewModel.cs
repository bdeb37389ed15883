using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.VastOnline.Clients;
using BravoLia.Modules.VastOnline.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.VastOnline.ViewModels;

public class VastOnlineSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly DatabaseClient _database;

    public VastOnlineSyncPageViewModel(IConfiguration configuration)
    {
        _database = new DatabaseClient(configuration);
    }

    protected override string AppName => "VastOnline";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) => new SyncClient(_database, item);
}
