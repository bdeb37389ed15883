using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A repair order's customer with its address.
/// </summary>
internal class CustomerExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string CustomerId { get; set; }
    public string CustomerFirstName { get; set; }
    public string CustomerLastName { get; set; }
    public string CustomerBusinessName { get; set; }
    public string Address { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Zip { get; set; }
}
