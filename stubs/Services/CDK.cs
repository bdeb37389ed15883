// Stand-in for CDK's dealer extract service: bulk and delta XML extracts of a dealer's customers,
// help employees and closed / history service repair orders, for dealers signing in with HTTP Basic
// credentials. GET /cdk/pip-extract/{extract}/bulk?dealerId=.. gives all of the dealer's records;
// .../delta?dealerId=..&deltaDate=.. only those changed since that time.
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace BravoLia.Stubs.Services;

public partial class ServiceData
{
    public List<CdkDealer> CdkDealers { get; set; } = new();
    public List<CdkRecord> CdkRecords { get; set; } = new();
}

public class CdkDealer
{
    public string DealerId { get; set; } = "";
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
}

public class CdkRecord
{
    public string DealerId { get; set; } = "";
    /// <summary>customer, help-employee, servicerodetailclosed or servicerodetailhistory.</summary>
    public string Extract { get; set; } = "";
    public DateTime ChangedOn { get; set; }
    /// <summary>Elements with plain text, by element name.</summary>
    public Dictionary<string, string> Fields { get; set; } = new();
    /// <summary>Elements with repeated values, each written as a &lt;V&gt; child.</summary>
    public Dictionary<string, List<string>> Values { get; set; } = new();
}

internal static partial class Routes
{
    // extract -> (document root, record element's namespace, record element)
    private static readonly Dictionary<string, (string Root, string Ns, string Item)> CdkExtracts = new()
    {
        ["customer"] = ("customers", "http://www.dmotorworks.com/pip-extract-customer", "Customer"),
        ["help-employee"] = ("help-employees", "http://www.dmotorworks.com/pip-extract-help-employee", "HelpEmployee"),
        ["servicerodetailclosed"] = ("servicerodetailclosed", "", "service-repair-order-closed"),
        ["servicerodetailhistory"] = ("servicerodetailhistory", "", "service-repair-order-history"),
    };

    public static void MapCDK(WebApplication app, ServiceData data)
    {
        var g = app.MapGroup("/cdk/pip-extract");
        g.MapGet("/{extract}/{kind}", (HttpRequest request, string extract, string kind, string dealerId, string? deltaDate) =>
        {
            if (!CdkSignedIn(request, data, dealerId)) return Results.Unauthorized();
            if (!CdkExtracts.TryGetValue(extract, out var shape) || kind is not ("bulk" or "delta")) return Results.NotFound();
            DateTime? since = kind == "delta" ? DateTime.Parse(deltaDate!, CultureInfo.InvariantCulture) : null;
            XNamespace ns = shape.Ns;
            var records = data.CdkRecords.ToList()
                .Where(r => r.DealerId == dealerId && r.Extract == extract && (since == null || r.ChangedOn >= since))
                .Select(r => new XElement(ns + shape.Item,
                    r.Fields.Select(f => new XElement(ns + f.Key, f.Value)),
                    r.Values.Select(v => new XElement(ns + v.Key, v.Value.Select(x => new XElement(ns + "V", x))))));
            var doc = new XElement(shape.Root, records, new XElement("errorcode", 0), new XElement("errormessage"));
            return Results.Text(doc.ToString(), "application/xml");
        });
    }

    private static bool CdkSignedIn(HttpRequest request, ServiceData data, string dealerId)
    {
        var header = request.Headers.Authorization.ToString();
        if (!header.StartsWith("Basic ")) return false;
        var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header["Basic ".Length..])).Split(':', 2);
        return pair.Length == 2 && data.CdkDealers.ToList()
            .Any(d => d.DealerId == dealerId && d.Username == pair[0] && d.Password == pair[1]);
    }
}
