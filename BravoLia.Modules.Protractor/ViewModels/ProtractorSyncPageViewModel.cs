using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Protractor.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Protractor.ViewModels;

public class ProtractorSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly IConfiguration _configuration;
    private readonly Clients.DatabaseClient _database;

    public ProtractorSyncPageViewModel(IConfiguration configuration)
    {
        _configuration = configuration;
        _database = new Clients.DatabaseClient(configuration);
    }

    protected override string AppName => "Protractor";

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) =>
        new Clients.SyncClient(_database, item, _configuration);
}
