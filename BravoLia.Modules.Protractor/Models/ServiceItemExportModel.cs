using System.Xml.Serialization;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Protractor.Models;

/// <summary>
/// A service item (vehicle) as the service's XML names it. BigID is not sent; the ServiceClient stamps it.
/// </summary>
public class ServiceItemExportModel : IHasBigID
{
    [XmlIgnore] public string BigID { get; set; }
    public string ID { get; set; }
    public DateTime LastModifiedTime { get; set; }
    public string ContactID { get; set; }
    public string VIN { get; set; }
    public int? Year { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string PlateNumber { get; set; }
    public int? Usage { get; set; }
}
