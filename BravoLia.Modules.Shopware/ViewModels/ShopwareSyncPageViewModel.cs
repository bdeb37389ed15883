using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Shopware.Clients;
using BravoLia.Modules.Shopware.Models;
using Microsoft.Extensions.Configuration;

namespace BravoLia.Modules.Shopware.ViewModels;

public class ShopwareSyncPageViewModel(IConfiguration configuration) : SyncPageViewModelBase<CredentialsModel>
{
	private readonly DatabaseClient _database = new(configuration);

	protected override string AppName => "Shopware";

	protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

	protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) => new SyncClient(_database, item);
}
