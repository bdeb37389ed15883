namespace BravoLia.Modules.Commons.Interfaces;

public interface ISyncClient
{
    Action<string>? ReportProgress { get; set; }

    Task SyncAsync(CancellationToken ct);
}
