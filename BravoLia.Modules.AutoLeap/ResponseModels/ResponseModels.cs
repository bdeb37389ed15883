using Newtonsoft.Json;

namespace BravoLia.Modules.AutoLeap.ResponseModels;

/// <summary>
/// Status false carries the service's Error text instead of a Response.
/// </summary>
public class LoginResponseModel
{
    public bool Status { get; set; }
    public string? Error { get; set; }
    public LoginResponse? Response { get; set; }
}

public class LoginResponse
{
    public string Token { get; set; }
}

public class RepairOrderResponseModel
{
    public RepairOrderResponse? Response { get; set; }
}

public class RepairOrderResponse
{
    public MetaData MetaData { get; set; }
    public List<Record>? Records { get; set; }
}

public class MetaData
{
    public bool IsLastPage { get; set; }
}

/// <summary>
/// An estimate or repair order. Ids are the service's document ids ("_id"); InvoiceDate is in
/// epoch milliseconds.
/// </summary>
public class Record
{
    [JsonProperty("_id")]
    public string Id { get; set; }
    public int? OrderNumber { get; set; }
    public string? Status { get; set; }
    public long? InvoiceDate { get; set; }
    public decimal? Total { get; set; }
    public Customer? Customer { get; set; }
    public Vehicle? Vehicle { get; set; }
    public List<LineItem> LineItems { get; set; } = new();
}

public class Customer
{
    [JsonProperty("_id")]
    public string Id { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
}

public class Vehicle
{
    [JsonProperty("_id")]
    public string Id { get; set; }
    public int? Year { get; set; }
    public string? Make { get; set; }
    public string? Model { get; set; }
    public string? Vin { get; set; }
    public string? LicensePlate { get; set; }
    public int? Mileage { get; set; }
}

public class LineItem
{
    [JsonProperty("_id")]
    public string Id { get; set; }
    public string? Type { get; set; }
    public string? Name { get; set; }
    public decimal? Quantity { get; set; }
    public decimal? Price { get; set; }
}
