// Stand-in for the AutoLeap shop service (under /autoleap; an account's URL points there): /login checks
// the account and returns a token (or status false with an error), /estimates/orderList pages the
// account's estimates by page and limit, sorted by the field asked for and filtered by isArchived and
// startDate (yyyy-MM-dd, on the invoice date). Requests without a live token in the Authorization
// header are refused.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json.Serialization;

namespace BravoLia.Stubs.Services;

public class AutoLeapAccount
{
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
    public List<AutoLeapEstimate> Estimates { get; set; } = new();
}

/// <summary>InvoiceDate in epoch milliseconds.</summary>
public class AutoLeapEstimate
{
    [JsonPropertyName("_id")] public string Id { get; set; } = "";
    public int OrderNumber { get; set; }
    public string Status { get; set; } = "invoiced";
    public long? InvoiceDate { get; set; }
    public bool IsArchived { get; set; }
    public decimal Total { get; set; }
    public AutoLeapCustomer? Customer { get; set; }
    public AutoLeapVehicle? Vehicle { get; set; }
    public List<AutoLeapLineItem> LineItems { get; set; } = new();
}

public class AutoLeapCustomer
{
    [JsonPropertyName("_id")] public string Id { get; set; } = "";
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
}

public class AutoLeapVehicle
{
    [JsonPropertyName("_id")] public string Id { get; set; } = "";
    public int? Year { get; set; }
    public string? Make { get; set; }
    public string? Model { get; set; }
    public string? Vin { get; set; }
    public string? LicensePlate { get; set; }
    public int? Mileage { get; set; }
}

public class AutoLeapLineItem
{
    [JsonPropertyName("_id")] public string Id { get; set; } = "";
    public string Type { get; set; } = "labor";
    public string? Name { get; set; }
    public decimal Quantity { get; set; }
    public decimal Price { get; set; }
}

public partial class ServiceData
{
    public List<AutoLeapAccount> AutoLeapAccounts { get; set; } = new();
}

internal static partial class Routes
{
    public static void MapAutoLeap(WebApplication app, ServiceData data)
    {
        var tokens = new ConcurrentDictionary<string, AutoLeapAccount>();
        var g = app.MapGroup("/autoleap");
        g.MapPost("/login", (AutoLeapAccount body) =>
        {
            var account = data.AutoLeapAccounts.FirstOrDefault(a => a.Username == body.Username && a.Password == body.Password);
            if (account == null) return Results.Ok(new { status = false, error = "Invalid email or password" });
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = account;
            return Results.Ok(new { status = true, response = new { token } });
        });
        g.MapGet("/estimates/orderList", (HttpContext c, int page, int limit, string? sortField, int? sortOrder, bool? isArchived, string? startDate) =>
        {
            if (!tokens.TryGetValue(c.Request.Headers.Authorization.ToString(), out var account))
                return Results.Json(new { status = false, error = "Unauthorized" }, statusCode: 401);
            var list = account.Estimates.Where(e => isArchived == null || e.IsArchived == isArchived);
            if (startDate != null)
            {
                var from = new DateTimeOffset(DateTime.ParseExact(startDate, "yyyy-MM-dd", CultureInfo.InvariantCulture), TimeSpan.Zero).ToUnixTimeMilliseconds();
                list = list.Where(e => e.InvoiceDate >= from);
            }
            if (sortField == "invoiceDate")
                list = sortOrder == -1 ? list.OrderByDescending(e => e.InvoiceDate) : list.OrderBy(e => e.InvoiceDate);
            var all = list.ToList();
            var records = all.Skip((page - 1) * limit).Take(limit).ToList();
            return Results.Ok(new
            {
                status = true,
                response = new { metaData = new { page, limit, total = all.Count, isLastPage = page * limit >= all.Count }, records }
            });
        });
    }
}
