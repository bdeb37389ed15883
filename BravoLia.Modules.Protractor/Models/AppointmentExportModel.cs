using System.Xml.Serialization;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Protractor.Models;

/// <summary>
/// An appointment as the service's XML names it. BigID is not sent; the ServiceClient stamps it.
/// </summary>
public class AppointmentExportModel : IHasBigID
{
    [XmlIgnore] public string BigID { get; set; }
    public string ID { get; set; }
    public DateTime LastModifiedTime { get; set; }
    public string ContactID { get; set; }
    public string ServiceItemID { get; set; }
    public DateTime? StartTime { get; set; }
    public DateTime? EndTime { get; set; }
    public string Description { get; set; }
}
