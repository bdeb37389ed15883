using System.Collections.Generic;
using System.Linq;
using BravoLia.Modules.ShopBoss.Models;

namespace BravoLia.Modules.ShopBoss.Extensions;

/// <summary>
/// Turns a page of orders into the rows of each ShopBoss table; the customer, vehicle and lines
/// take their keys from the order that holds them.
/// </summary>
internal static class RepairorderExtensions
{
    public static IReadOnlyCollection<RoExportModel> ToRepairOrders(this IEnumerable<Repairorder> page, string bigID) =>
        page.Select(x => new RoExportModel
        {
            ROID = x.ROID,
            CustomerID = x.CustomerID,
            VehID = x.VehID,
            TotalRO = x.TotalRO,
            VehicleMiles = x.VehicleMiles,
            MilesOut = x.MilesOut,
            DateIn = x.DateIn,
            TimeIn = x.TimeIn,
            DiscountAmt = x.DiscountAmt,
            BigID = bigID
        }).ToList();

    public static IReadOnlyCollection<CustomerExportModel> ToCustomers(this IEnumerable<Repairorder> page, string bigID) =>
        page.Where(x => x.Customer != null).Select(x => new CustomerExportModel
        {
            CustomerID = x.CustomerID,
            CustomerFirst = x.Customer.CustomerFirst,
            CustomerLast = x.Customer.CustomerLast,
            CustomerAddress = x.Customer.CustomerAddress,
            CustomerCity = x.Customer.CustomerCity,
            CustomerState = x.Customer.CustomerState,
            CustomerZip = x.Customer.CustomerZip,
            CustomerPhone = x.Customer.CustomerPhone,
            CellPhone = x.Customer.CellPhone,
            Email = x.Customer.Email,
            BigID = bigID
        }).ToList();

    public static IReadOnlyCollection<VehicleExportModel> ToVehicles(this IEnumerable<Repairorder> page, string bigID) =>
        page.Where(x => x.Vehicle != null).Select(x => new VehicleExportModel
        {
            VehID = x.VehID,
            CustomerID = x.CustomerID,
            VehYear = x.Vehicle.VehYear,
            VehMake = x.Vehicle.VehMake,
            VehModel = x.Vehicle.VehModel,
            VehLicense = x.Vehicle.VehLicense,
            VehState = x.Vehicle.VehState,
            Vin = x.Vehicle.Vin,
            VehEngine = x.Vehicle.VehEngine,
            BigID = bigID
        }).ToList();

    public static IReadOnlyCollection<PartExportModel> ToParts(this IEnumerable<Repairorder> page, string bigID) =>
        page.SelectMany(x => x.Parts ?? [], (x, p) => new PartExportModel
        {
            BigID = bigID,
            ShopID = x.ShopID,
            ROID = x.ROID,
            PartNumber = p.PartNumber,
            PartDesc = p.PartDesc,
            Quantity = p.Quantity
        }).ToList();

    public static IReadOnlyCollection<LaborExportModel> ToLabors(this IEnumerable<Repairorder> page, string bigID) =>
        page.SelectMany(x => x.Labors ?? [], (x, l) => new LaborExportModel
        {
            BigID = bigID,
            ShopID = x.ShopID,
            ROID = x.ROID,
            Labor = l
        }).ToList();

    public static IReadOnlyCollection<SubletExportModel> ToSublets(this IEnumerable<Repairorder> page, string bigID) =>
        page.SelectMany(x => x.Sublets ?? [], (x, s) => new SubletExportModel
        {
            BigID = bigID,
            ShopID = x.ShopID,
            ROID = x.ROID,
            SubletDesc = s
        }).ToList();
}
