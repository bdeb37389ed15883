using System.Xml.Serialization;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Protractor.Models;

/// <summary>
/// A service package (job) of an invoice as the service's XML names it. BigID is not sent; the ServiceClient stamps it.
/// </summary>
public class ServicePackagesExportModel : IHasBigID
{
    [XmlIgnore] public string BigID { get; set; }
    public string ID { get; set; }
    public DateTime LastModifiedTime { get; set; }
    public string InvoiceID { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public decimal? LaborHours { get; set; }
    public decimal? Total { get; set; }
}
