using System.Xml.Serialization;
using BravoLia.Modules.Protractor.Models;

namespace BravoLia.Modules.Protractor.ResponseModels;

/// <summary>
/// One XML reply of the service: the records of each kind changed in the window asked.
/// </summary>
[XmlRoot("CRMDataSet")]
public class CRMDataSet
{
    [XmlArrayItem("Contact")] public List<ContactExportModel> Contacts { get; set; } = new();
    [XmlArrayItem("Invoice")] public List<InvoiceExportModel> Invoices { get; set; } = new();
    [XmlArrayItem("ServicePackage")] public List<ServicePackagesExportModel> ServicePackages { get; set; } = new();
    [XmlArrayItem("ServiceItem")] public List<ServiceItemExportModel> ServiceItems { get; set; } = new();
    [XmlArrayItem("Appointment")] public List<AppointmentExportModel> Appointments { get; set; } = new();
}
