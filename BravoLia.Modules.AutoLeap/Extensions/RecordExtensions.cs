using BravoLia.Modules.AutoLeap.Models;
using BravoLia.Modules.AutoLeap.ResponseModels;
using BravoLia.Modules.Commons.Utils;

namespace BravoLia.Modules.AutoLeap.Extensions;

internal static class RecordExtensions
{
    public static IEnumerable<CustomerExportModel> ToCustomers(this IEnumerable<Record> records, string bigID)
    {
        return records.Where(x => x.Customer != null).Select(x => x.Customer!).Select(c => new CustomerExportModel
        {
            BigID = bigID,
            CustomerId = c.Id,
            FirstName = c.FirstName,
            LastName = c.LastName,
            Email = c.Email,
            Phone = c.Phone,
            Address = c.Address,
            City = c.City,
            State = c.State,
            Zip = c.Zip
        });
    }

    public static IEnumerable<VehicleExportModel> ToVehicles(this IEnumerable<Record> records, string bigID)
    {
        return records.Where(x => x.Vehicle != null).Select(x => new VehicleExportModel
        {
            BigID = bigID,
            VehicleId = x.Vehicle!.Id,
            CustomerId = x.Customer?.Id,
            Year = x.Vehicle.Year,
            Make = x.Vehicle.Make,
            Model = x.Vehicle.Model,
            Vin = x.Vehicle.Vin,
            LicensePlate = x.Vehicle.LicensePlate,
            Mileage = x.Vehicle.Mileage
        });
    }

    public static IEnumerable<RoExportModel> ToRepairOrders(this IEnumerable<Record> records, string bigID)
    {
        return records.Select(x => new RoExportModel
        {
            BigID = bigID,
            RepairOrderId = x.Id,
            OrderNumber = x.OrderNumber,
            Status = x.Status,
            CustomerId = x.Customer?.Id,
            VehicleId = x.Vehicle?.Id,
            InvoiceDate = ((double?)x.InvoiceDate).FromMillisTimestamp(),
            Total = x.Total
        });
    }

    public static IEnumerable<ItemsExportModel> ToItems(this IEnumerable<Record> records, string bigID)
    {
        return records.SelectMany(x => x.LineItems.Select(i => new ItemsExportModel
        {
            BigID = bigID,
            ItemId = i.Id,
            RepairOrderId = x.Id,
            Type = i.Type,
            Name = i.Name,
            Quantity = i.Quantity,
            Price = i.Price
        }));
    }
}
