using System.Collections.Concurrent;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace BravoLia.Tests;

/// <summary>
/// Routes the program's static Serilog logger into memory, so a test can find the errors logged
/// for one account (by its BigID, which the page's view model logs). Call Start before syncing.
/// </summary>
internal sealed class LogCapture : ILogEventSink
{
    private static readonly LogCapture Instance = new();
    private readonly ConcurrentQueue<LogEvent> _events = new();

    static LogCapture() => Log.Logger = new LoggerConfiguration().WriteTo.Sink(Instance).CreateLogger();

    public static void Start() { }

    public void Emit(LogEvent logEvent) => _events.Enqueue(logEvent);

    public static List<Exception?> ErrorsFor(string bigId) =>
        [.. Instance._events.Where(e => e.Level == LogEventLevel.Error && e.Properties.TryGetValue("BigID", out var v)
            && v is ScalarValue { Value: string id } && id == bigId).Select(e => e.Exception)];
}
