/*
 * Deduplicates items into chunks and sends each full chunk to an injected IDatabaseExporter. The
 * required Processed set records every accepted item. Chunks hold chunkSize items (default 100)
 * and are cleared after export, and FinalAsync sends whatever is left.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Commons.Models;

public class DatabaseBatchExport<T>
{
    private readonly int _size;
    private readonly List<T> _chunk;
    public IDatabaseExporter<T> Exporter { get; }
    public required HashSet<T> Processed { get; init; }

    public DatabaseBatchExport(IDatabaseExporter<T> exporter, int chunkSize = 100)
    {
        _size = chunkSize;
        _chunk = new(chunkSize);
        Exporter = exporter;
    }

    public bool Contains(T item)
    {
        return Processed.Contains(item);
    }

    /// <summary>
    /// Returns false without buffering when Processed already holds the item, including items the
    /// caller put into the set before this instance existed.
    /// </summary>
    public async ValueTask<bool> AddDataAsync(T item, CancellationToken ct)
    {
        if (!Processed.Add(item))
        {
            return false;
        }

        _chunk.Add(item);
        if (_chunk.Count >= _size)
        {
            await Exporter.ExportDataAsync(_chunk, ct);
            _chunk.Clear();
        }

        return true;
    }

    public async ValueTask AddRangeDataAsync(IEnumerable<T> items, CancellationToken ct)
    {
        foreach (var item in items)
        {
            await AddDataAsync(item, ct);
        }
    }

    public async ValueTask FinalAsync(CancellationToken ct)
    {
        if (_chunk.Count > 0)
        {
            await Exporter.ExportDataAsync(_chunk, ct);
            _chunk.Clear();
        }
    }
}
