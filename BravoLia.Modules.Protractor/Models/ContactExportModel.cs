using System.Xml.Serialization;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Protractor.Models;

/// <summary>
/// A contact (customer) as the service's XML names it. BigID is not sent; the ServiceClient stamps it.
/// </summary>
public class ContactExportModel : IHasBigID
{
    [XmlIgnore] public string BigID { get; set; }
    public string ID { get; set; }
    public DateTime LastModifiedTime { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Company { get; set; }
    public string Address { get; set; }
    public string City { get; set; }
    public string Province { get; set; }
    public string PostalCode { get; set; }
    public string Phone { get; set; }
    public string Email { get; set; }
}
