namespace BravoLia.Modules.VastOnline.ResponseModels;

/// <summary>The page count of a job search.</summary>
internal class PaginationResponseModel
{
    public int Data { get; set; }
}

/// <summary>A job as the search pages list it.</summary>
public class RoModel
{
    public string Acct { get; set; }
    public string Document { get; set; }
    public DateTime DateUpdated { get; set; }
    public DateTime DateTime { get; set; }
    public decimal? Goods { get; set; }
    public decimal? TotalLabour { get; set; }
    public decimal? TotalTax { get; set; }
    public decimal? Deposit { get; set; }
    public string PaymentBatch { get; set; }
    public DateTime? PromiseDate { get; set; }
    public int? TransactionTypeId { get; set; }
    public string CustName { get; set; }
    public string Year { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string RegNo { get; set; }
    public string Branch { get; set; }
    public DateTime? StartDate { get; set; }
    public decimal? HoursPlanned { get; set; }
    public string Reason { get; set; }
    public string AwStatus { get; set; }
    public string Status { get; set; }
    public string ReservedInvoice { get; set; }
    public string StatusCode { get; set; }
    public string Stmt { get; set; }
    public string NationalAcct { get; set; }
    public decimal? Climit { get; set; }
    public decimal? CreditLimitPercent { get; set; }
    public decimal? Balances { get; set; }
    public string CreatedByEmployee { get; set; }
    public int? ObjectState { get; set; }
    public string Tel { get; set; }
    public string CreditLimitType { get; set; }
}

/// <summary>A job's full details: its customer and vehicle.</summary>
internal class JobFullResponse
{
    public JobCustomer Customer { get; set; }
    public JobVehicle Vehicle { get; set; }
}

internal class JobCustomer
{
    public string CustomerID { get; set; }
    public DateTime LastModifiedDate { get; set; }
    public string Name { get; set; }
    public string Address1 { get; set; }
    public string Address2 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Zip { get; set; }
    public string Phone1 { get; set; }
    public string Phone2 { get; set; }
    public string Phone3 { get; set; }
    public string Email1 { get; set; }
    public string Email2 { get; set; }
}

internal class JobVehicle
{
    public int VehicleID { get; set; }
    public string Year { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string SubModel { get; set; }
    public int? Mileage { get; set; }
    public string State { get; set; }
    public string VehicleNo { get; set; }
    public string Engine { get; set; }
    public string License { get; set; }
    public string Vin { get; set; }
    public DateTime? DateCreated { get; set; }
}
