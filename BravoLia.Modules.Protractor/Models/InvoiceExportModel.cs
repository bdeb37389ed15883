using System.Xml.Serialization;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Protractor.Models;

/// <summary>
/// An invoice as the service's XML names it. BigID is not sent; the ServiceClient stamps it.
/// </summary>
public class InvoiceExportModel : IHasBigID
{
    [XmlIgnore] public string BigID { get; set; }
    public string ID { get; set; }
    public DateTime LastModifiedTime { get; set; }
    public string InvoiceNumber { get; set; }
    public string ContactID { get; set; }
    public string ServiceItemID { get; set; }
    public DateTime? InvoiceTime { get; set; }
    public string ServiceAdvisor { get; set; }
    public string Technician { get; set; }
    public decimal? PartsTotal { get; set; }
    public decimal? LaborTotal { get; set; }
    public decimal? GrandTotal { get; set; }
}
