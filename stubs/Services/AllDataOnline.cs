// Stand-in for the AllDataOnline shop-management service: /ADAG/sso/login checks the account and sets
// the session cookie, /ADAG/shopmgr/documents pages the account's documents newest update first
// (filtered by the type and status flags asked for), /ADAG/shopmgr/documents/{id} gives one
// document, /ADAG/sso/logout ends the session. Requests without a live session cookie are refused.
using System.Collections.Concurrent;

namespace BravoLia.Stubs.Services;

public class AllDataOnlineAccount
{
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
    public List<AllDataOnlineDocument> Documents { get; set; } = new();
}

/// <summary>Type: draft, estimate, repairOrder or invoice; Status: open, voided, inProgress,
/// notStarted, onHold or complete; UpdatedOn and CreatedOn in epoch milliseconds.</summary>
public class AllDataOnlineDocument
{
    public long DocumentId { get; set; }
    public string DocumentNumber { get; set; } = "";
    public string Type { get; set; } = "repairOrder";
    public string Status { get; set; } = "complete";
    public long UpdatedOn { get; set; }
    public long CreatedOn { get; set; }
    public decimal LaborTotal { get; set; }
    public decimal PartsTotal { get; set; }
    public decimal Total { get; set; }
    public AllDataOnlineCustomer? Customer { get; set; }
    public AllDataOnlineVehicle? Vehicle { get; set; }
}

public class AllDataOnlineCustomer
{
    public long CustomerId { get; set; }
    public string Name { get; set; } = "";
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
}

public class AllDataOnlineVehicle
{
    public long VehicleId { get; set; }
    public int? Year { get; set; }
    public string? Make { get; set; }
    public string? Model { get; set; }
    public string? Vin { get; set; }
    public string? LicensePlate { get; set; }
    public int? Mileage { get; set; }
}

public partial class ServiceData
{
    public List<AllDataOnlineAccount> AllDataOnlineAccounts { get; set; } = new();
    public int AllDataOnlinePageSize { get; set; } = 25;
    /// <summary>Pages of the document list that answer 503, as a server failing for a moment.</summary>
    public HashSet<int> AllDataOnlineFailingPages { get; } = new();
    /// <summary>How often each document's detail was asked for.</summary>
    public ConcurrentDictionary<long, int> AllDataOnlineDetailRequests { get; } = new();
}

internal static partial class Routes
{
    public static void MapAllDataOnline(WebApplication app, ServiceData data)
    {
        const string cookie = "ADAG_SESSION";
        var sessions = new ConcurrentDictionary<string, AllDataOnlineAccount>();
        AllDataOnlineAccount? Session(HttpContext c) =>
            c.Request.Cookies.TryGetValue(cookie, out var id) && sessions.TryGetValue(id, out var a) ? a : null;
        var unauthorized = Results.Text("Not logged in", statusCode: 401);

        var g = app.MapGroup("/ADAG");
        g.MapPost("/sso/login", (AllDataOnlineAccount body, HttpContext c) =>
        {
            var account = data.AllDataOnlineAccounts.FirstOrDefault(a => a.Username == body.Username && a.Password == body.Password);
            if (account == null) return Results.Text("Invalid username or password", statusCode: 401);
            var id = Guid.NewGuid().ToString("N");
            sessions[id] = account;
            c.Response.Cookies.Append(cookie, id, new CookieOptions { Path = "/", HttpOnly = true });
            return Results.Ok(new { account.Username });
        });
        g.MapGet("/sso/logout", (HttpContext c) =>
        {
            if (Session(c) == null) return unauthorized;
            sessions.TryRemove(c.Request.Cookies[cookie]!, out _);
            return Results.Text("Logged out");
        });
        g.MapGet("/shopmgr/documents", (HttpContext c, int page, string? sort) =>
        {
            var account = Session(c);
            if (account == null) return unauthorized;
            if (data.AllDataOnlineFailingPages.Contains(page)) return Results.StatusCode(503);
            bool Asked(string flag) => bool.TryParse(c.Request.Query[flag], out var b) && b;
            var docs = account.Documents.Where(d => Asked(d.Type) && Asked(d.Status));
            docs = sort == "update date desc" ? docs.OrderByDescending(d => d.UpdatedOn) : docs.OrderBy(d => d.DocumentId);
            var all = docs.ToList();
            var size = data.AllDataOnlinePageSize;
            var pageCount = (all.Count + size - 1) / size;
            return Results.Ok(new
            {
                pagination = new { page, pageCount, totalCount = all.Count, isLastPage = page >= pageCount - 1 },
                documents = all.Skip(page * size).Take(size).Select(d => new
                {
                    d.DocumentId, d.UpdatedOn, d.Customer?.CustomerId, CustomerName = d.Customer?.Name, d.Vehicle?.VehicleId
                })
            });
        });
        g.MapGet("/shopmgr/documents/{id:long}", (HttpContext c, long id) =>
        {
            var account = Session(c);
            if (account == null) return unauthorized;
            data.AllDataOnlineDetailRequests.AddOrUpdate(id, 1, (_, n) => n + 1);
            var doc = account.Documents.FirstOrDefault(d => d.DocumentId == id);
            return doc == null ? Results.NotFound() : Results.Ok(doc);
        });
    }
}
