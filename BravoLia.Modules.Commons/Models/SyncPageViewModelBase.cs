using System.Collections.ObjectModel;

using BravoLia.Modules.Commons.Interfaces;

using Prism.Commands;
using Prism.Mvvm;

using Serilog;
using Serilog.Context;

namespace BravoLia.Modules.Commons.Models;

/// <summary>
/// The view model of a module's sync page: lists the module's accounts with the saved selection
/// ticked and syncs the ticked ones one after another.
/// </summary>
public abstract class SyncPageViewModelBase<T> : BindableBase
    where T : IHasBigID, ISelectable
{
    private CancellationTokenSource? _cts;
    private string _status = string.Empty;
    private bool _isBusy;

    protected SyncPageViewModelBase()
    {
        LoadCommand = new DelegateCommand(() => RunAsync(LoadAsync));
        SyncCommand = new DelegateCommand(() => RunAsync(SyncAsync));
        CancelCommand = new DelegateCommand(() => _cts?.Cancel());
        ClearCommand = new DelegateCommand(() => GetDatabaseClient().Clear(Items.Where(x => x.IsSelected).ToList()));
    }

    protected abstract string AppName { get; }

    /// <summary>Milliseconds waited after each account's sync.</summary>
    public virtual int DelayAfterSync => 0;

    public ObservableCollection<T> Items { get; } = new();

    public string Status
    {
        get => _status;
        set => SetProperty(ref _status, value);
    }

    public bool IsBusy
    {
        get => _isBusy;
        set => SetProperty(ref _isBusy, value);
    }

    public DelegateCommand LoadCommand { get; }
    public DelegateCommand SyncCommand { get; }
    public DelegateCommand CancelCommand { get; }
    public DelegateCommand ClearCommand { get; }

    protected abstract IDatabaseClient<T> GetDatabaseClient();

    protected abstract ISyncClient GetSyncClient(T item, CancellationToken ct);

    public async Task LoadAsync(CancellationToken ct)
    {
        var items = await GetDatabaseClient().GetCredentialsAsync(ct);
        Items.Clear();
        foreach (var item in items)
            Items.Add(item);
    }

    public async Task SyncAsync(CancellationToken ct)
    {
        var database = GetDatabaseClient();
        await database.SaveCredentialsAsync(Items, ct);

        foreach (var item in Items.Where(x => x.IsSelected).ToList())
        {
            ct.ThrowIfCancellationRequested();
            using var context = LogContext.PushProperty("BigID", item.BigID);
            try
            {
                var client = GetSyncClient(item, ct);
                using var disposable = client as IDisposable;
                client.ReportProgress = text => Status = text;
                Log.Information("Syncing {AppName} account {BigID}", AppName, item.BigID);
                await client.SyncAsync(ct);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                Log.Error(ex, "Failed to sync {AppName} account {BigID}", AppName, item.BigID);
            }

            await Task.Delay(DelayAfterSync, ct);
        }

        // Saved again, so an account that its sync unticked stays unticked.
        await database.SaveCredentialsAsync(Items, ct);
    }

    private async void RunAsync(Func<CancellationToken, Task> action)
    {
        if (IsBusy) return;
        IsBusy = true;
        _cts = new CancellationTokenSource();
        try
        {
            await action(_cts.Token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "{AppName} page action failed", AppName);
            Status = ex.Message;
        }
        finally
        {
            IsBusy = false;
        }
    }
}
