using System.Collections.Generic;
using Newtonsoft.Json;

namespace BravoLia.Modules.Shopware.Responses
{
    internal class CustomerModel
    {
        public int Id { get; set; }
        public string First_Name { get; set; }
        public string Last_Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public bool? Marketing_Ok { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    internal class RepairOrderResponse
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("number")] public int? Number { get; set; }
        [JsonProperty("shop_id")] public int? ShopId { get; set; }
        [JsonProperty("customer_id")] public int? CustomerId { get; set; }
        [JsonProperty("vehicle_id")] public int? VehicleId { get; set; }
        [JsonProperty("advisor_id")] public int? AdvisorId { get; set; }
        [JsonProperty("technician_id")] public int? TechnicianId { get; set; }
        [JsonProperty("status_id")] public int? StatusId { get; set; }
        [JsonProperty("state")] public string State { get; set; }
        [JsonProperty("customer_source")] public string CustomerSource { get; set; }
        [JsonProperty("preferred_contact_type")] public string PreferredContactType { get; set; }
        [JsonProperty("odometer")] public int? Odometer { get; set; }
        [JsonProperty("taxable")] public bool? Taxable { get; set; }
        [JsonProperty("labor_tax_rate")] public decimal? LaborTaxRate { get; set; }
        [JsonProperty("part_tax_rate")] public decimal? PartTaxRate { get; set; }
        [JsonProperty("hazmat_tax_rate")] public decimal? HazmatTaxRate { get; set; }
        [JsonProperty("sublet_tax_rate")] public decimal? SubletTaxRate { get; set; }
        [JsonProperty("labor_discount_cents")] public int? LaborDiscountCents { get; set; }
        [JsonProperty("labor_discount_percentage")] public decimal? LaborDiscountPercentage { get; set; }
        [JsonProperty("part_discount_cents")] public int? PartDiscountCents { get; set; }
        [JsonProperty("part_discount_percentage")] public decimal? PartDiscountPercentage { get; set; }
        [JsonProperty("supply_fee_cents")] public int? SupplyFeeCents { get; set; }
        [JsonProperty("integrator_tags")] public List<IntegratorTag> IntegratorTags { get; set; } = new();
        [JsonProperty("started_at")] public string StartedAt { get; set; }
        [JsonProperty("due_in_at")] public string DueInAt { get; set; }
        [JsonProperty("due_out_at")] public string DueOutAt { get; set; }
        [JsonProperty("closed_at")] public string ClosedAt { get; set; }
        [JsonProperty("picked_up_at")] public string PickedUpAt { get; set; }
        [JsonProperty("created_at")] public string CreatedAt { get; set; }
        [JsonProperty("updated_at")] public string UpdatedAt { get; set; }
        [JsonProperty("services")] public List<ServiceModel> Services { get; set; }
    }

    internal class IntegratorTag
    {
        [JsonProperty("id")] public int Id { get; set; }
    }

    internal class ServiceModel
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("comment")] public string Comment { get; set; }
        [JsonProperty("canned_job_id")] public int? CannedJobId { get; set; }
        [JsonProperty("category_id")] public int? CategoryId { get; set; }
        [JsonProperty("completed")] public bool? Completed { get; set; }
        [JsonProperty("completed_at")] public string CompletedAt { get; set; }
        [JsonProperty("last_completed_at")] public string LastCompletedAt { get; set; }
        [JsonProperty("labor_rate_cents")] public int? LaborRateCents { get; set; }
        [JsonProperty("created_at")] public string CreatedAt { get; set; }
        [JsonProperty("updated_at")] public string UpdatedAt { get; set; }
        [JsonProperty("hazmats")] public List<HazmatModel> Hazmats { get; set; }
        [JsonProperty("inspections")] public List<InspectionModel> Inspections { get; set; }
        [JsonProperty("labors")] public List<LaborModel> Labors { get; set; }
        [JsonProperty("sublets")] public List<SubletModel> Sublets { get; set; }
    }

    internal class HazmatModel
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("quantity")] public decimal? Quantity { get; set; }
        [JsonProperty("fee_cents")] public int? FeeCents { get; set; }
        [JsonProperty("taxable")] public bool? Taxable { get; set; }
        [JsonProperty("created_at")] public string CreatedAt { get; set; }
        [JsonProperty("updated_at")] public string UpdatedAt { get; set; }
    }

    internal class InspectionModel
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("detail")] public string Detail { get; set; }
        [JsonProperty("state")] public string State { get; set; }
        [JsonProperty("created_at")] public string CreatedAt { get; set; }
        [JsonProperty("updated_at")] public string UpdatedAt { get; set; }
    }

    internal class LaborModel
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("hours")] public decimal? Hours { get; set; }
        [JsonProperty("technician_id")] public int? TechnicianId { get; set; }
        [JsonProperty("taxable")] public bool? Taxable { get; set; }
        [JsonProperty("created_at")] public string CreatedAt { get; set; }
        [JsonProperty("updated_at")] public string UpdatedAt { get; set; }
    }

    internal class SubletModel
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
        [JsonProperty("provider")] public string Provider { get; set; }
        [JsonProperty("vendor_id")] public int? VendorId { get; set; }
        [JsonProperty("invoice_number")] public string InvoiceNumber { get; set; }
        [JsonProperty("invoice_date")] public string InvoiceDate { get; set; }
        [JsonProperty("cost_cents")] public int? CostCents { get; set; }
        [JsonProperty("price_cents")] public int? PriceCents { get; set; }
        [JsonProperty("taxable")] public bool? Taxable { get; set; }
        [JsonProperty("created_at")] public string CreatedAt { get; set; }
        [JsonProperty("updated_at")] public string UpdatedAt { get; set; }
    }

    internal class PastRecomendationModel
    {
        public int Id { get; set; }
        public int? Vehicle_Id { get; set; }
        public string Description { get; set; }
        public bool? Approved { get; set; }
        public string Approval_Type { get; set; }
        public string Approval_At { get; set; }
        public int? Approver_Id { get; set; }
        public bool? Done { get; set; }
        public bool? Imported { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    internal class PaymentModel
    {
        public int Id { get; set; }
        public int? Repair_Order_Id { get; set; }
        public string Payment_Type { get; set; }
        public int? Amount_Cents { get; set; }
        public string Notes { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    internal class VehicleModel
    {
        public int Id { get; set; }
        public List<int> Customer_Ids { get; set; } = new();
        public string Vin { get; set; }
        public int? Year { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Engine { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }
}
