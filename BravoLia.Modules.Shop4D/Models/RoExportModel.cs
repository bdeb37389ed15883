using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A repair order with its sales and summed discounts.
/// </summary>
internal class RoExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string RoNumber { get; set; }
    public string CustomerId { get; set; }
    public string VehicleId { get; set; }
    public DateTime? RoDate { get; set; }
    public DateTime? PayDate { get; set; }
    public string ServiceWriter { get; set; }
    public string Source { get; set; }
    public bool? PartsOnly { get; set; }
    public decimal? Labor { get; set; }
    public decimal? Parts { get; set; }
    public decimal? DiscountLabor { get; set; }
    public decimal? DiscountParts { get; set; }
}
