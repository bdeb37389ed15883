namespace BravoLia.Modules.Commons.Interfaces;

public interface IDatabaseClient<T>
{
    Task<IReadOnlyCollection<T>> GetCredentialsAsync(CancellationToken ct);

    Task SaveCredentialsAsync(IEnumerable<T> source, CancellationToken ct);

    void Clear(IEnumerable<T> items);

    IEnumerable<T>? GetSavedCredentials();
}
