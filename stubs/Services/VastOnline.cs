// Stand-in for the VastOnline shop service: the log-in (a 302 setting a session cookie; a wrong
// password refused), the user's branch, the page count and the pages of a branch's jobs changed
// since the date asked, a job's full details (customer and vehicle) by its document, and log-out.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json.Nodes;

namespace BravoLia.Stubs.Services;

public record VastOnlineUser(string Username, string Password, string Branch);

public partial class ServiceData
{
    public List<VastOnlineUser> VastOnlineUsers { get; set; } = new();

    /// <summary>
    /// The jobs as the service sends them, each with its document, branch and dateUpdated; its
    /// "customer" and "vehicle" are sent only with its details.
    /// </summary>
    public List<JsonObject> VastOnlineJobs { get; set; } = new();

    public int VastOnlinePageSize { get; set; } = 25;

    /// <summary>Pages of the job search that answer 503, as a server failing for a moment.</summary>
    public HashSet<int> VastOnlineFailingPages { get; } = new();

    /// <summary>The documents whose details were asked for, in order.</summary>
    public ConcurrentQueue<string> VastOnlineDetailsAsked { get; } = new();
}

internal static partial class Routes
{
    private record VastOnlineLogin(string Username, string Password);

    private record VastOnlineJobQuery(string? BranchId, DateTime? UpdatedAfter, int Page);

    public static void MapVastOnline(WebApplication app, ServiceData data)
    {
        const string cookie = "vast_session";
        var sessions = new ConcurrentDictionary<string, VastOnlineUser>();
        VastOnlineUser? User(HttpContext c) => c.Request.Cookies.TryGetValue(cookie, out var t) && sessions.TryGetValue(t, out var u) ? u : null;
        List<JsonObject> Jobs(VastOnlineJobQuery q) => data.VastOnlineJobs
            .Where(j => (string?)j["branch"] == q.BranchId)
            .Where(j => q.UpdatedAfter == null || DateTime.Parse((string)j["dateUpdated"]!, CultureInfo.InvariantCulture) >= q.UpdatedAfter)
            .OrderBy(j => (string?)j["document"]).ToList();

        app.MapPost("/auth/authenticate/auth", (VastOnlineLogin login, HttpContext c) =>
        {
            var user = data.VastOnlineUsers.FirstOrDefault(u => u.Username == login.Username && u.Password == login.Password);
            if (user == null)
                return Results.Text("Invalid username or password", statusCode: 401);
            var token = Guid.NewGuid().ToString("N");
            sessions[token] = user;
            c.Response.Cookies.Append(cookie, token);
            return Results.Redirect("/");
        });
        app.MapGet("/auth/authenticate/logout/", (HttpContext c) =>
        {
            if (c.Request.Cookies.TryGetValue(cookie, out var token)) sessions.TryRemove(token, out _);
            return Results.Ok("Logged out");
        });

        var api = app.MapGroup("/blue/data/api")
            .AddEndpointFilter(async (ctx, next) => User(ctx.HttpContext) == null ? Results.Unauthorized() : await next(ctx));
        api.MapGet("/user/account/NapaHouse", (HttpContext c) =>
            Results.Json(new { data = new { employee = new { branch = new { branch = User(c)!.Branch } } } }));
        api.MapPost("/job/getpaginginfo", (VastOnlineJobQuery q) =>
            Results.Json(new { data = (Jobs(q).Count + data.VastOnlinePageSize - 1) / data.VastOnlinePageSize }));
        api.MapPost("/job/search", (VastOnlineJobQuery q) => data.VastOnlineFailingPages.Contains(q.Page) ? Results.StatusCode(503) : Results.Json(Jobs(q)
            .Skip((q.Page - 1) * data.VastOnlinePageSize).Take(data.VastOnlinePageSize)
            .Select(j => { var listed = j.DeepClone().AsObject(); listed.Remove("customer"); listed.Remove("vehicle"); return listed; })));
        api.MapGet("/job/full", (string document, HttpContext c) =>
        {
            data.VastOnlineDetailsAsked.Enqueue(document);
            var job = data.VastOnlineJobs.FirstOrDefault(j => (string?)j["document"] == document && (string?)j["branch"] == User(c)!.Branch);
            return job == null ? Results.NotFound() : Results.Json(job);
        });
    }
}
