// Stand-in for the Shopware shop-management service: a shop's lists (customers, repair orders,
// past recommendations, payments, vehicles), paged and filtered by updated_after, for the partner
// id and secret the shop is given.
using System.Globalization;
using System.Text.Json.Nodes;

namespace BravoLia.Stubs.Services;

public class ShopwareShop
{
    public string TenantId { get; set; } = "";
    public string ShopId { get; set; } = "";
    public string PartnerId { get; set; } = "";
    public string Secret { get; set; } = "";
    public int PageSize { get; set; } = 100;

    /// <summary>The records of each list, by its name (e.g. "repair_orders"), as the service sends them.</summary>
    public Dictionary<string, List<JsonObject>> Lists { get; set; } = new();
}

public partial class ServiceData
{
    public List<ShopwareShop> ShopwareShops { get; set; } = new();
}

internal static partial class Routes
{
    public static void MapShopware(WebApplication app, ServiceData data)
    {
        app.MapGet("/api/v1/tenants/{tenant}/shops/{shop}/{list}", (string tenant, string shop, string list, int? page, string? updated_after, HttpRequest request) =>
        {
            var account = data.ShopwareShops.FirstOrDefault(x => x.TenantId == tenant && x.ShopId == shop);
            if (account == null)
                return Results.NotFound();
            if (request.Headers["X-Api-Partner-Id"] != account.PartnerId || request.Headers["X-Api-Secret"] != account.Secret)
                return Results.Unauthorized();

            var after = updated_after == null ? (DateTime?)null : DateTime.Parse(updated_after, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            var records = account.Lists.GetValueOrDefault(list, new())
                .Where(x => after == null || DateTime.Parse((string)x["updated_at"]!, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal) > after)
                .ToList();
            var current = page ?? 1;
            return Results.Json(new
            {
                results = records.Skip((current - 1) * account.PageSize).Take(account.PageSize),
                current_page = current,
                total_pages = Math.Max(1, (records.Count + account.PageSize - 1) / account.PageSize),
                total_count = records.Count,
            });
        });
    }
}
