using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.AutoLeap.Models;

public class CustomerExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string CustomerId { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
}

public class VehicleExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string VehicleId { get; set; }
    public string? CustomerId { get; set; }
    public int? Year { get; set; }
    public string? Make { get; set; }
    public string? Model { get; set; }
    public string? Vin { get; set; }
    public string? LicensePlate { get; set; }
    public int? Mileage { get; set; }
}

public class RoExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string RepairOrderId { get; set; }
    public int? OrderNumber { get; set; }
    public string? Status { get; set; }
    public string? CustomerId { get; set; }
    public string? VehicleId { get; set; }
    public DateTime? InvoiceDate { get; set; }
    public decimal? Total { get; set; }
}

/// <summary>
/// A line item (labor, part, fee...) of a repair order.
/// </summary>
public class ItemsExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string ItemId { get; set; }
    public string RepairOrderId { get; set; }
    public string? Type { get; set; }
    public string? Name { get; set; }
    public decimal? Quantity { get; set; }
    public decimal? Price { get; set; }
}
