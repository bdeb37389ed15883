/*
 * Buffers unique items into chunks of the given size and passes each full chunk to the
 * ExportDataAsync delegate. The caller's set remembers every accepted item, so duplicates are
 * dropped across chunks; FinalAsync flushes the partial remainder.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BravoLia.Modules.Commons.Models;

public class BatchExporter<T>(HashSet<T> processed, int size)
{
    private readonly int _size = size;
    protected readonly List<T> _chunk = new(size);
    protected readonly HashSet<T> _processed = processed;

    public Func<IReadOnlyCollection<T>, CancellationToken, Task> ExportDataAsync { get; init; } = null!;

    public bool Contains(T item)
    {
        return _processed.Contains(item);
    }

    /// <summary>
    /// Example with size 3: adding a, b, a, c returns true, true, false, true, and the fourth call
    /// exports [a, b, c] before clearing.
    /// </summary>
    public async ValueTask<bool> AddDataAsync(T item, CancellationToken ct)
    {
        if (!_processed.Add(item))
        {
            return false;
        }

        _chunk.Add(item);
        if (_chunk.Count >= _size)
        {
            await ExportDataAsync.Invoke(_chunk, ct);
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
            await ExportDataAsync(_chunk, ct);
            _chunk.Clear();
        }
    }
}
