namespace BravoLia.Modules.Shop4D.ResponseModels;

/// <summary>
/// A repair order as the service's JSON gives it; any part may be missing.
/// </summary>
internal class RepairOrderInfo
{
    public string RoNumber { get; set; }
    public DateTime? RoDate { get; set; }
    public DateTime? PayDate { get; set; }
    public string ServiceWriter { get; set; }
    public string Source { get; set; }
    public bool? PartsOnly { get; set; }
    public CustomerInfo Customer { get; set; }
    public VehicleInfo Vehicle { get; set; }
    public List<LineItemDetailInfo> LineItemDetail { get; set; }
    public DiscountInfo Discount { get; set; }
    public SalesInfo Sales { get; set; }
}

internal class CustomerInfo
{
    public string CustomerId { get; set; }
    public string CustomerFirstName { get; set; }
    public string CustomerLastName { get; set; }
    public string CustomerBusinessName { get; set; }
    public CustomerAddressInfo CustomerAddress { get; set; }
    public List<ContactInfo> Contact { get; set; }
}

internal class CustomerAddressInfo
{
    public string Address { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Zip { get; set; }
}

/// <summary>A phone number or e-mail address of a customer; ContactType says which.</summary>
internal class ContactInfo
{
    public string ContactType { get; set; }
    public string ContactData { get; set; }
    public string Other { get; set; }
}

internal class LineItemDetailInfo
{
    public List<LaborInfo> Labor { get; set; }
    public List<PartInfo> Parts { get; set; }
}

internal class LaborInfo
{
    public string Description { get; set; }
    public string Technician { get; set; }
    public bool? Approved { get; set; }
    public decimal? Hours { get; set; }
    public decimal? Price { get; set; }
}

internal class PartInfo
{
    public string Description { get; set; }
    public decimal? Quantity { get; set; }
    public decimal? Price { get; set; }
}

/// <summary>The order's discounts, one amount per discount given.</summary>
internal class DiscountInfo
{
    public List<decimal> Labor { get; set; }
    public List<decimal> Parts { get; set; }
}

internal class SalesInfo
{
    public decimal? Labor { get; set; }
    public decimal? Parts { get; set; }
}

internal class VehicleInfo
{
    public string VehicleId { get; set; }
    public string CustomerId { get; set; }
    public string Vin { get; set; }
    public int? Year { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string License { get; set; }
    public int? Mileage { get; set; }
}
