namespace BravoLia.Modules.Commons.Interfaces;

public interface IDatabaseExporter<T>
{
    Task ExportDataAsync(IReadOnlyCollection<T> items, CancellationToken ct);
}
