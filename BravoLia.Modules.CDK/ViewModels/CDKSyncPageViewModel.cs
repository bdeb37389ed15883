using BravoLia.Modules.CDK.Clients;
using BravoLia.Modules.CDK.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using Microsoft.Extensions.Configuration;
using Prism.Commands;
using Serilog;

namespace BravoLia.Modules.CDK.ViewModels;

public class CDKSyncPageViewModel : SyncPageViewModelBase<CredentialsModel>
{
    private readonly DatabaseClient _database;

    public CDKSyncPageViewModel(IConfiguration configuration)
    {
        _database = new DatabaseClient(configuration);
        AddDealerCommand = new DelegateCommand(async () =>
        {
            try
            {
                await AddDealerAsync(default);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to add the CDK dealer {BigID}", NewBigID);
                Status = ex.Message;
            }
        });
    }

    protected override string AppName => "CDK";

    // The new dealer's fields on the page.
    public string NewBigID { get; set; } = string.Empty;
    public string NewName { get; set; } = string.Empty;
    public string NewDealerId { get; set; } = string.Empty;
    public string NewUsername { get; set; } = string.Empty;
    public string NewPassword { get; set; } = string.Empty;
    public string NewBaseURL { get; set; } = string.Empty;

    public DelegateCommand AddDealerCommand { get; }

    /// <summary>
    /// Stores the new dealer's credentials and reloads the list.
    /// </summary>
    public async Task AddDealerAsync(CancellationToken ct)
    {
        await _database.InsertCredentialsAsync(new CredentialsModel
        {
            BigID = NewBigID,
            Name = NewName,
            DealerId = NewDealerId,
            Username = NewUsername,
            Password = NewPassword,
            BaseURL = NewBaseURL
        });
        Status = $"Dealer {NewBigID} added";
        await LoadAsync(ct);
    }

    protected override IDatabaseClient<CredentialsModel> GetDatabaseClient() => _database;

    protected override ISyncClient GetSyncClient(CredentialsModel item, CancellationToken ct) => new SyncClient(_database, item);
}
