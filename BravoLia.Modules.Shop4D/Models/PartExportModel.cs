using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A part line of a repair order.
/// </summary>
internal class PartExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string RoNumber { get; set; }
    public string Description { get; set; }
    public decimal? Quantity { get; set; }
    public decimal? Price { get; set; }
}
