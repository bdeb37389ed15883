using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.AllDataOnline.Models;

/// <summary>
/// A row of AllDataOnline_RO. UpdatedOn is the list entry's change time in epoch milliseconds.
/// </summary>
public class RoExportModel : IHasBigID
{
    public string BigID { get; set; }
    public long DocumentId { get; set; }
    public long? UpdatedOn { get; set; }
    public string? DocumentNumber { get; set; }
    public string? DocumentType { get; set; }
    public string? Status { get; set; }
    public long? CustomerId { get; set; }
    public long? VehicleId { get; set; }
    public DateTime? CreatedOn { get; set; }
    public decimal? LaborTotal { get; set; }
    public decimal? PartsTotal { get; set; }
    public decimal? Total { get; set; }
}

public class CustomerExportModel : IHasBigID
{
    public string BigID { get; set; }
    public long CustomerId { get; set; }
    public string? Name { get; set; }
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
    public long VehicleId { get; set; }
    public long? CustomerId { get; set; }
    public int? Year { get; set; }
    public string? Make { get; set; }
    public string? Model { get; set; }
    public string? Vin { get; set; }
    public string? LicensePlate { get; set; }
    public int? Mileage { get; set; }
}
