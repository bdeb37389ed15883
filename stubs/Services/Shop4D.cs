// Stand-in for the Shop4D repair-order service: answers a shop's repair orders whose roDate falls
// in the range asked [startDate, endDate), as JSON; a wrong shop id or API key is refused.
using System.Text.Json.Nodes;

namespace BravoLia.Stubs.Services;

public record Shop4DShop(string ShopId, string ApiKey);

public record Shop4DRange(DateTime Start, DateTime End);

/// <summary>A repair order of a shop, as the service's JSON gives it (with its roDate).</summary>
public record Shop4DOrder(string ShopId, JsonObject Order);

public partial class ServiceData
{
    public List<Shop4DShop> Shop4DShops { get; set; } = new();
    public List<Shop4DOrder> Shop4DOrders { get; set; } = new();

    /// <summary>The date ranges asked with valid keys, in order.</summary>
    public List<Shop4DRange> Shop4DRanges { get; set; } = new();
}

internal static partial class Routes
{
    public static void MapShop4D(WebApplication app, ServiceData data)
    {
        var g = app.MapGroup("/shop4d");
        g.MapGet("/api/repairorders", (HttpRequest request, DateTime startDate, DateTime endDate) =>
        {
            string shopId = request.Headers["ShopId"], apiKey = request.Headers["ApiKey"];
            if (!data.Shop4DShops.Any(s => s.ShopId == shopId && s.ApiKey == apiKey)) return Results.Unauthorized();
            data.Shop4DRanges.Add(new(startDate, endDate));
            var orders = data.Shop4DOrders.Where(o => o.ShopId == shopId).Select(o => o.Order)
                .Where(o => o["roDate"]!.GetValue<DateTime>() is var date && date >= startDate && date < endDate);
            return Results.Json(orders.ToList());
        });
    }
}
