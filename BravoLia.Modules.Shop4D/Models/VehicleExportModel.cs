using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A repair order's vehicle.
/// </summary>
internal class VehicleExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string VehicleId { get; set; }
    public string CustomerId { get; set; }
    public string Vin { get; set; }
    public int? Year { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string License { get; set; }
    public int? Mileage { get; set; }
}
