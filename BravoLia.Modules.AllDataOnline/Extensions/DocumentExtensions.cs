using BravoLia.Modules.AllDataOnline.Models;
using BravoLia.Modules.AllDataOnline.ResponseModels;

namespace BravoLia.Modules.AllDataOnline.Extensions;

internal static class DocumentExtensions
{
    /// <summary>
    /// The keys of a page's orders (DocumentId, UpdatedOn), to check before fetching details.
    /// </summary>
    public static IEnumerable<RoExportModel> ToRepairOrder(this IEnumerable<Document> documents)
    {
        return documents.Select(x => new RoExportModel { DocumentId = x.DocumentId, UpdatedOn = x.UpdatedOn });
    }

    /// <summary>
    /// The keys of a page's customers; mapping is filled with the document each one came from.
    /// </summary>
    public static IEnumerable<CustomerExportModel> ToCustomers(this IEnumerable<Document> documents, Dictionary<CustomerExportModel, Document> mapping)
    {
        foreach (var document in documents.Where(x => x.CustomerId != null))
        {
            var customer = new CustomerExportModel { CustomerId = document.CustomerId!.Value, Name = document.CustomerName };
            mapping[customer] = document;
            yield return customer;
        }
    }

    public static IEnumerable<VehicleExportModel> ToVehicles(this IEnumerable<Document> documents, Dictionary<VehicleExportModel, Document> mapping)
    {
        foreach (var document in documents.Where(x => x.VehicleId != null))
        {
            var vehicle = new VehicleExportModel { VehicleId = document.VehicleId!.Value };
            mapping[vehicle] = document;
            yield return vehicle;
        }
    }

    public static RoExportModel? ToRepairOrder(this GetRepairOrderDetailResponseModel? detail, string bigID, long? updatedOn)
    {
        if (detail == null) return null;

        return new RoExportModel
        {
            BigID = bigID,
            DocumentId = detail.DocumentId,
            UpdatedOn = updatedOn,
            DocumentNumber = detail.DocumentNumber,
            DocumentType = detail.Type,
            Status = detail.Status,
            CustomerId = detail.Customer?.CustomerId,
            VehicleId = detail.Vehicle?.VehicleId,
            CreatedOn = detail.CreatedOn,
            LaborTotal = detail.LaborTotal,
            PartsTotal = detail.PartsTotal,
            Total = detail.Total
        };
    }

    public static CustomerExportModel? ToCustomer(this GetRepairOrderDetailResponseModel? detail, string bigID, string? customerName)
    {
        var c = detail?.Customer;
        if (c == null) return null;

        return new CustomerExportModel
        {
            BigID = bigID,
            CustomerId = c.CustomerId,
            Name = customerName,
            Email = c.Email,
            Phone = c.Phone,
            Address = c.Address,
            City = c.City,
            State = c.State,
            Zip = c.Zip
        };
    }

    public static VehicleExportModel? ToVehicle(this GetRepairOrderDetailResponseModel? detail, string bigID)
    {
        var v = detail?.Vehicle;
        if (v == null) return null;

        return new VehicleExportModel
        {
            BigID = bigID,
            VehicleId = v.VehicleId,
            CustomerId = detail!.Customer?.CustomerId,
            Year = v.Year,
            Make = v.Make,
            Model = v.Model,
            Vin = v.Vin,
            LicensePlate = v.LicensePlate,
            Mileage = v.Mileage
        };
    }
}
