using BravoLia.Modules.Commons.Models;

using Newtonsoft.Json;

namespace BravoLia.Modules.AllDataOnline.ResponseModels;

/// <summary>
/// The paging block of every list; Page starts at zero.
/// </summary>
public class Pagination
{
    public int Page { get; set; }
    public int PageCount { get; set; }
    public int TotalCount { get; set; }
    public bool IsLastPage { get; set; }
}

public class GetCustomerResponseModel
{
    public Pagination Pagination { get; set; }
    public List<Customer> Customers { get; set; } = new();
}

public class Customer
{
    public long CustomerId { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
}

public class Vehicle
{
    public long VehicleId { get; set; }
    public int? Year { get; set; }
    public string? Make { get; set; }
    public string? Model { get; set; }
    public string? Vin { get; set; }
    public string? LicensePlate { get; set; }
    public int? Mileage { get; set; }
}

public class GetRepairOrderResponseModel
{
    public Pagination Pagination { get; set; }
    public List<Document> Documents { get; set; } = new();
}

/// <summary>
/// A list entry; UpdatedOn is in epoch milliseconds.
/// </summary>
public class Document
{
    public long DocumentId { get; set; }
    public long? UpdatedOn { get; set; }
    public long? CustomerId { get; set; }
    public string? CustomerName { get; set; }
    public long? VehicleId { get; set; }
}

/// <summary>
/// A document with its customer's contact and its vehicle; the customer's name comes from the list.
/// </summary>
public class GetRepairOrderDetailResponseModel
{
    public long DocumentId { get; set; }
    public string? DocumentNumber { get; set; }
    public string? Type { get; set; }
    public string? Status { get; set; }

    [JsonConverter(typeof(MillisecondEpochConverter))]
    public DateTime? CreatedOn { get; set; }

    public decimal? LaborTotal { get; set; }
    public decimal? PartsTotal { get; set; }
    public decimal? Total { get; set; }
    public Customer? Customer { get; set; }
    public Vehicle? Vehicle { get; set; }
}
