// Stand-in for Seq's ingestion endpoint: keeps the events Serilog.Sinks.Seq posts to api/events/raw
// (CLEF: one JSON object a line) and answers as Seq does.
using System.Text.Json.Nodes;

namespace BravoLia.Stubs.Services;

public partial class ServiceData
{
    /// <summary>The log events received, each as its CLEF object (@t, @mt, @l, properties).</summary>
    public List<JsonObject> SeqEvents { get; set; } = new();
}

internal static partial class Routes
{
    public static void MapSeq(WebApplication app, ServiceData data)
    {
        app.MapPost("/api/events/raw", async (HttpRequest request) =>
        {
            if (request.ContentType?.StartsWith("application/vnd.serilog.clef") != true)
                return Results.StatusCode(StatusCodes.Status415UnsupportedMediaType);
            using var reader = new StreamReader(request.Body);
            var lines = (await reader.ReadToEndAsync()).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var events = new List<JsonObject>();
            foreach (var line in lines)
            {
                if (JsonNode.Parse(line) is not JsonObject e || !e.ContainsKey("@t"))
                    return Results.BadRequest(new { Error = $"Not a CLEF event: {line}" });
                events.Add(e);
            }
            lock (data.SeqEvents) data.SeqEvents.AddRange(events);
            return Results.Json(new { MinimumLevelAccepted = (string?)null }, statusCode: StatusCodes.Status201Created);
        });
    }
}
