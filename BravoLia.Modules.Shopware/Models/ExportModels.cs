using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shopware.Models
{
    public class CustomerExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public string ShopId { get; set; }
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

    public class RepairOrderExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int? Number { get; set; }
        public int? Shop_Id { get; set; }
        public int? Customer_Id { get; set; }
        public int? Vehicle_Id { get; set; }
        public int? Advisor_Id { get; set; }
        public int? Technician_Id { get; set; }
        public int? Status_Id { get; set; }
        public string State { get; set; }
        public string Customer_Source { get; set; }
        public string Preferred_Contact_Type { get; set; }
        public int? Odometer { get; set; }
        public bool? Taxable { get; set; }
        public decimal? Labor_Tax_Rate { get; set; }
        public decimal? Part_Tax_Rate { get; set; }
        public decimal? Hazmat_Tax_Rate { get; set; }
        public decimal? Sublet_Tax_Rate { get; set; }
        public int? Labor_Discount_Cents { get; set; }
        public decimal? Labor_Discount_Percentage { get; set; }
        public int? Part_Discount_Cents { get; set; }
        public decimal? Part_Discount_Percentage { get; set; }
        public int? Supply_Fee_Cents { get; set; }
        public string Integrator_Tags { get; set; }
        public string Started_At { get; set; }
        public string Due_In_At { get; set; }
        public string Due_Out_At { get; set; }
        public string Closed_At { get; set; }
        public string Picked_Up_At { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class ServiceExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int ServicInvoiceUniqueID { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        public int? Canned_Job_Id { get; set; }
        public int? Category_Id { get; set; }
        public bool? Completed { get; set; }
        public string Completed_At { get; set; }
        public string Last_Completed_At { get; set; }
        public int? Labor_Rate_Cents { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class ServiceHazmatsExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int ServiceID { get; set; }
        public string Name { get; set; }
        public decimal? Quantity { get; set; }
        public int? Fee_Cents { get; set; }
        public bool? Taxable { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class ServiceInspectionExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int ServiceID { get; set; }
        public string Name { get; set; }
        public string Detail { get; set; }
        public string State { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class ServiceLaborsExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int ServiceID { get; set; }
        public string Name { get; set; }
        public decimal? Hours { get; set; }
        public int? Technician_Id { get; set; }
        public bool? Taxable { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class ServiceSubletExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int ServiceID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Provider { get; set; }
        public int? Vendor_Id { get; set; }
        public string Invoice_Number { get; set; }
        public string Invoice_Date { get; set; }
        public int? Cost_Cents { get; set; }
        public int? Price_Cents { get; set; }
        public bool? Taxable { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class PastRecommendationExportModel : IHasBigID
    {
        public string BigID { get; set; }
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

    public class PaymentExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int? InvoiceUniqueID { get; set; }
        public string Payment_Type { get; set; }
        public int? Amount_Cents { get; set; }
        public string Notes { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }

    public class VehicleExportModel : IHasBigID
    {
        public string BigID { get; set; }
        public int Id { get; set; }
        public int? CustomerId { get; set; }
        public string Vin { get; set; }
        public int? Year { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Engine { get; set; }
        public string Created_At { get; set; }
        public string Updated_At { get; set; }
    }
}
