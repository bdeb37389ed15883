using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A labor line of a repair order.
/// </summary>
internal class LaborExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string RoNumber { get; set; }
    public string Description { get; set; }
    public string Technician { get; set; }
    public bool? Approved { get; set; }
    public decimal? Hours { get; set; }
    public decimal? Price { get; set; }
}
