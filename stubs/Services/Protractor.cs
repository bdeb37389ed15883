// Stand-in for the Protractor CRM data service: answers a shop's (connection id's) contacts,
// invoices, service packages, service items and appointments changed in the window asked, as the
// XML the module parses; a wrong API key is refused.
using System.Xml.Linq;

namespace BravoLia.Stubs.Services;

/// <summary>
/// A record of one kind (Contact, Invoice, ServicePackage, ServiceItem or Appointment) of a shop:
/// its ID, when it last changed and its other fields by element name.
/// </summary>
public record ProtractorRecord(string ConnectionId, string Kind, string ID, DateTime LastModifiedTime, Dictionary<string, string>? Fields = null);

public partial class ServiceData
{
    public string ProtractorApiKey { get; set; } = "";
    public List<ProtractorRecord> ProtractorRecords { get; set; } = new();
}

internal static partial class Routes
{
    private static readonly string[] ProtractorKinds = ["Contact", "Invoice", "ServicePackage", "ServiceItem", "Appointment"];

    public static void MapProtractor(WebApplication app, ServiceData data)
    {
        var g = app.MapGroup("/protractor");
        g.MapGet("/GetCRMData", (string connectionId, string apiKey, DateTime syncTime, int durationMinutes) =>
        {
            if (apiKey != data.ProtractorApiKey) return Results.Unauthorized();
            var end = syncTime.AddMinutes(durationMinutes);
            var records = data.ProtractorRecords
                .Where(r => r.ConnectionId == connectionId && r.LastModifiedTime >= syncTime && r.LastModifiedTime < end).ToList();
            var xml = new XElement("CRMDataSet", ProtractorKinds.Select(kind => new XElement(kind + "s",
                records.Where(r => r.Kind == kind).Select(r => new XElement(kind,
                    new XElement("ID", r.ID),
                    new XElement("LastModifiedTime", r.LastModifiedTime.ToString("s")),
                    (r.Fields ?? new()).Select(f => new XElement(f.Key, f.Value)))))));
            return Results.Text(xml.ToString(), "application/xml");
        });
    }
}
