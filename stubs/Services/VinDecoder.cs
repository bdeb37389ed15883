// Stand-in for the VIN decoder site (RSP): the log-in page with its csrf-token meta tag, the log-in
// (token and credentials checked, a session cookie set) and the decoding of the vehicles it is given.
using System.Collections.Concurrent;

namespace BravoLia.Stubs.Services;

public record VinDecoderUser(string Username, string Password);

public record VinDecoderVehicle(string Vin, int Year, string Make, string Model, string Trim);

public partial class ServiceData
{
    public List<VinDecoderUser> VinDecoderUsers { get; set; } = new();
    public List<VinDecoderVehicle> VinDecoderVehicles { get; set; } = new();
    public int VinDecoderLogIns { get; set; }
}

internal static partial class Routes
{
    public static void MapVinDecoder(WebApplication app, ServiceData data)
    {
        var tokens = new ConcurrentDictionary<string, bool>();
        var sessions = new ConcurrentDictionary<string, string>();
        var g = app.MapGroup("/rsp");

        g.MapGet("/login", () =>
        {
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = true;
            return Results.Content($"<html><head><meta name=\"csrf-token\" content=\"{token}\"></head><body>Sign in</body></html>", "text/html");
        });

        g.MapPost("/login", (HttpContext context, VinDecoderUser login) =>
        {
            data.VinDecoderLogIns++;
            if (!tokens.TryRemove(context.Request.Headers["CSRF-Token"].ToString(), out _))
                return Results.Text("Invalid CSRF token", statusCode: StatusCodes.Status403Forbidden);
            var user = data.VinDecoderUsers.FirstOrDefault(u => u.Username == login.Username && u.Password == login.Password);
            if (user == null)
                return Results.Text("Invalid username or password", statusCode: StatusCodes.Status401Unauthorized);
            var session = Guid.NewGuid().ToString("N");
            sessions[session] = user.Username;
            context.Response.Cookies.Append("session", session);
            return Results.Ok();
        });

        g.MapGet("/vehicles/vinDecoder/{vin}", (HttpContext context, string vin) =>
        {
            if (!sessions.ContainsKey(context.Request.Cookies["session"] ?? ""))
                return Results.Text("Not signed in", statusCode: StatusCodes.Status401Unauthorized);
            var v = data.VinDecoderVehicles.FirstOrDefault(x => string.Equals(x.Vin, vin, StringComparison.OrdinalIgnoreCase));
            return v == null
                ? Results.Text($"Unable to decode VIN {vin}", statusCode: StatusCodes.Status404NotFound)
                : Results.Json(new { v.Year, v.Make, v.Model, v.Trim });
        });
    }
}
