using System.Data.Common;
using System.IO.Compression;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Utils;
using Dapper;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;

namespace BravoLia.Tests;

public class CommonsTests
{
    private class Recorder : IDatabaseExporter<int>
    {
        public List<int[]> Chunks { get; } = new();
        public bool Fail { get; set; }

        public Task ExportDataAsync(IReadOnlyCollection<int> items, CancellationToken ct)
        {
            if (Fail) throw new InvalidOperationException("export failed");
            Chunks.Add(items.ToArray());
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task BatchExporter_ExportsFullChunksThenTheRest_AndSharesItsProcessedSet()
    {
        var chunks = new List<int[]>();
        var processed = new HashSet<int> { 1 };
        var exporter = new BatchExporter<int>(processed, 3) { ExportDataAsync = (items, _) => { chunks.Add(items.ToArray()); return Task.CompletedTask; } };

        await exporter.AddRangeDataAsync([1, 2, 3, 4, 5, 6, 2], default);
        Assert.Equal([[2, 3, 4]], chunks);
        await exporter.FinalAsync(default);

        Assert.Equal([[2, 3, 4], [5, 6]], chunks);
        Assert.Equal([1, 2, 3, 4, 5, 6], processed.Order());
        Assert.True(new BatchExporter<int>(processed, 3).Contains(6));
    }

    [Fact]
    public async Task DatabaseBatchExport_RefusesAnItemAgainEvenAfterAFailedExport()
    {
        var recorder = new Recorder { Fail = true };
        var export = new DatabaseBatchExport<int>(recorder, 2) { Processed = new HashSet<int>() };

        Assert.True(await export.AddDataAsync(1, default));
        await Assert.ThrowsAsync<InvalidOperationException>(async () => await export.AddDataAsync(2, default));

        recorder.Fail = false;
        Assert.False(await export.AddDataAsync(2, default));
        await export.AddRangeDataAsync([3, 4, 5], default);
        await export.FinalAsync(default);

        Assert.Equal([[1, 2, 3], [4, 5]], recorder.Chunks);
    }

    [Fact]
    public void DateTimeUtils_RangesAreClippedAtTheEnd_AndEmptyWhenStartIsNotBeforeEnd()
    {
        var months = DateTimeUtils.GetRangeByMonth(new DateTime(2024, 1, 1), new DateTime(2024, 8, 1), 3).ToList();
        Assert.Equal(
            [new(new DateTime(2024, 1, 1), new DateTime(2024, 4, 1)), new(new DateTime(2024, 4, 1), new DateTime(2024, 7, 1)), new DateTimeRange(new DateTime(2024, 7, 1), new DateTime(2024, 8, 1))],
            months);

        var days = DateTimeUtils.GetRangeByDay(new DateOnly(2024, 2, 27), new DateOnly(2024, 3, 2), 2).ToList();
        Assert.Equal([new(new DateOnly(2024, 2, 27), new DateOnly(2024, 2, 29)), new(new DateOnly(2024, 2, 29), new DateOnly(2024, 3, 2))], days);

        Assert.Empty(DateTimeUtils.GetRangeByMonth(new DateOnly(2024, 5, 1), new DateOnly(2024, 5, 1)));
        Assert.Empty(DateTimeUtils.GetRangeByDay(new DateTime(2024, 5, 2), new DateTime(2024, 5, 1)));
    }

    [Fact]
    public void DateTimeUtils_MillisecondTimestampsReadBackAsTheSameTime()
    {
        var time = new DateTime(2024, 3, 5, 10, 20, 30, 250, DateTimeKind.Utc);
        double? timestamp = DateTimeUtils.ToMillisTimestamp(time);

        Assert.Equal(1709634030250d, timestamp);
        Assert.Equal(time, timestamp.FromMillisTimestamp());
        Assert.Null(((double?)null).FromMillisTimestamp());
    }

    private class Stamped
    {
        [JsonConverter(typeof(MillisecondEpochConverter))] public DateTime Millis { get; set; }
        [JsonConverter(typeof(MicrosecondEpochConverter))] public DateTime Micros { get; set; }
    }

    [Fact]
    public void EpochConverters_ATimeTheyWriteReadsBackAsTheSameTime()
    {
        var time = new DateTime(2024, 3, 5, 10, 20, 30, DateTimeKind.Utc).AddTicks(2_505_000);
        var json = JsonConvert.SerializeObject(new Stamped { Millis = time, Micros = time });

        Assert.Equal("{\"Millis\":1709634030250.5,\"Micros\":1709634030250500}", json);
        var back = JsonConvert.DeserializeObject<Stamped>(json)!;
        Assert.Equal(time, back.Millis);
        Assert.Equal(time, back.Micros);
        Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1, 500), JsonConvert.DeserializeObject<Stamped>("{\"Millis\":1500}")!.Millis);
    }

    [Fact]
    public void ReviewItemComparer_MatchesOnNameRatingAndComments()
    {
        var comparer = new ReviewItemComparer();
        var review = new ReviewExportModel { Name = "Ann", Rating = "5", Comments = "Great", Date = "today", AccountID = 1 };
        var set = new HashSet<ReviewExportModel>([review], comparer);

        Assert.Contains(new ReviewExportModel { Name = "Ann", Rating = "5", Comments = "Great", Date = "yesterday", AccountID = 2 }, set);
        Assert.DoesNotContain(new ReviewExportModel { Name = "Ann", Rating = "4", Comments = "Great" }, set);
        Assert.DoesNotContain(new ReviewExportModel { Name = "ann", Rating = "5", Comments = "Great" }, set);
        Assert.DoesNotContain(new ReviewExportModel { Name = "Ann", Rating = "5", Comments = "Great!" }, set);
    }

    private class Account : IHasBigID, ISelectable
    {
        public string BigID { get; set; } = "";
        public bool IsSelected { get; set; }
    }

    /// <summary>A cached row whose name, when written to the cache, can stand for the user's Cancel.</summary>
    private class Row
    {
        public static CancellationTokenSource? CancelAt;
        private string _name = "";
        public string Name { get { if (_name == "Bob") CancelAt?.Cancel(); return _name; } set => _name = value; }
    }

    private class CacheClient(string connectionString) : DatabaseClientBase<Account>("CommonsTests")
    {
        protected override DbConnection GetDbConnection() => new SqlConnection(connectionString);

        public Task<List<Row>> RowsAsync(CancellationToken ct) => GetExportedDataAsync<Row>(new Account { BigID = "1" },
            "SELECT Name FROM GoogleReviewScrapingData WHERE AccountID=@BigID", id => GetCachePath(id, "rows.jl"), ct).ToListAsync(ct).AsTask();
    }

    [Fact]
    public async Task DatabaseClientBase_AFirstReadCancelledWhileCachingLeavesNoPartialCache()
    {
        StandIns.ClearCache("CommonsTests");
        await using var s = await StandIns.StartAsync();
        using (var db = s.Open("CSI03"))
            await db.ExecuteAsync("INSERT INTO GoogleReviewScrapingData (Name, AccountID) VALUES (@Name, 1)", new[] { "Ann", "Bob", "Cid" }.Select(Name => new { Name }));
        var client = new CacheClient(s.Open("CSI03").ConnectionString);

        using (Row.CancelAt = new CancellationTokenSource())
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.RowsAsync(Row.CancelAt.Token));
        Row.CancelAt = null;

        Assert.Equal(["Ann", "Bob", "Cid"], (await client.RowsAsync(default)).Select(r => r.Name));
    }

    [Fact]
    public void ProxyExtensionGenerator_CallsAtOnceForOneProxyEachGetAWholePackage()
    {
        var host = "proxy-" + Guid.NewGuid().ToString("N");
        try
        {
            var paths = new string[40];
            Parallel.For(0, paths.Length, i => paths[i] = ProxyExtensionGenerator.CreateChromeExtensions(host, "3128", "user", "pass"));

            using var zip = ZipFile.OpenRead(Assert.Single(paths.Distinct()));
            Assert.Equal(["background.js", "manifest.json"], zip.Entries.Select(e => e.Name).Order());
        }
        finally
        {
            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ProxyAuthCache", host + "_3128"), true);
        }
    }
}
