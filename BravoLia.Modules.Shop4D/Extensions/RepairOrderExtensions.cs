using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Shop4D.Models;
using BravoLia.Modules.Shop4D.ResponseModels;

namespace BravoLia.Modules.Shop4D.Extensions;

/// <summary>
/// Each conversion is a lazy iterator: nothing is read from the source until the result is
/// enumerated, and enumerating it twice walks the source twice. The BigID is read from p for every
/// row at enumeration time, not when the method is called, so all rows carry whatever value p holds
/// then. No conversion removes duplicates; a customer appearing on several repair orders is
/// exported once per order, together with its contacts.
/// </summary>
internal static class RepairOrderExtensions
{

    /// <summary>
    /// Converts a collection of RepairOrderInfo objects to ContactExportModel objects.
    /// </summary>
    /// <param name="source">The RepairOrderInfo collection to convert.</param>
    /// <param name="p">The IHasBigID object containing the BigID.</param>
    /// <returns>An IEnumerable of ContactExportModel objects.</returns>
    public static IEnumerable<ContactExportModel> ToContacts(this IEnumerable<RepairOrderInfo> source, IHasBigID p)
    {
        // For each RepairOrderInfo in the source collection...
        foreach (var item in source)
        {
            // If the customer and contact data exist...
            if (item.Customer != null && item.Customer.Contact != null)
            {
                // For each contact in the contact data...
                foreach (var contact in item.Customer.Contact)
                {
                    // Yield a new ContactExportModel.
                    yield return new ContactExportModel
                    {
                        BigID = p.BigID,
                        ContactData = contact.ContactData,
                        ContactType = contact.ContactType,
                        // Get the customer ID from the customer data.
                        CustomerId = item.Customer.CustomerId,
                        Other = contact.Other
                    };
                }
            }
        }
    }

    /// <summary>
    /// Converts a collection of RepairOrderInfo objects to a collection of CustomerExportModel objects.
    /// </summary>
    /// <param name="source">The RepairOrderInfo collection to convert.</param>
    /// <param name="p">The IHasBigID object containing the BigID.</param>
    /// <returns>An IEnumerable of CustomerExportModel objects.</returns>
    public static IEnumerable<CustomerExportModel> ToCustomers(this IEnumerable<RepairOrderInfo> source, IHasBigID p)
    {
        // For each RepairOrderInfo in the source collection...
        foreach (var item in source)
        {
            // Only orders with a customer produce a row. A customer without an address still
            // produces a row, with Address, City, State and Zip left null.
            if (item.Customer is not null)
            {
                // Yield a new CustomerExportModel object.
                yield return new CustomerExportModel
                {
                    Address = item.Customer.CustomerAddress?.Address,
                    CustomerId = item.Customer.CustomerId,
                    BigID = p.BigID,
                    City = item.Customer.CustomerAddress?.City,
                    CustomerBusinessName = item.Customer.CustomerBusinessName,
                    CustomerFirstName = item.Customer.CustomerFirstName,
                    CustomerLastName = item.Customer.CustomerLastName,
                    // Get the state from the customer address.
                    State = item.Customer.CustomerAddress?.State,
                    // Get the zip from the customer address.
                    Zip = item.Customer.CustomerAddress?.Zip
                };
            }
        }
    }

    /// <summary>
    /// Converts a collection of RepairOrderInfo objects to LaborExportModel objects.
    /// </summary>
    /// <param name="source">The RepairOrderInfo collection to convert.</param>
    /// <param name="p">The IHasBigID object containing the BigID.</param>
    /// <returns>An IEnumerable of LaborExportModel objects.</returns>
    public static IEnumerable<LaborExportModel> ToLabors(this IEnumerable<RepairOrderInfo> source, IHasBigID p)
    {
        // For each RepairOrderInfo in the source collection...
        foreach (var ro in source)
        {
            // If the customer is not null...
            if (ro.Customer is not null)
            {
                // If the line item details are not null...
                if (ro.LineItemDetail is not null)
                {
                    // For each line item detail in the line item details...
                    foreach (var detail in ro.LineItemDetail)
                    {
                        // If the labor is not null...
                        if (detail.Labor is not null)
                        {
                            // For each labor in the labors...
                            foreach (var item in detail.Labor)
                            {
                                // Yield a new LaborExportModel.
                                yield return new LaborExportModel
                                {
                                    Approved = item.Approved,
                                    BigID = p.BigID,
                                    Description = item.Description,
                                    Hours = item.Hours,
                                    Price = item.Price,
                                    RoNumber = ro.RoNumber,
                                    Technician = item.Technician,
                                };
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts a collection of RepairOrderInfo objects to a collection of PartExportModel objects.
    /// </summary>
    /// <param name="source">The RepairOrderInfo collection to convert.</param>
    /// <param name="p">The IHasBigID object containing the BigID.</param>
    /// <returns>An IEnumerable of PartExportModel objects.</returns>
    public static IEnumerable<PartExportModel> ToParts(this IEnumerable<RepairOrderInfo> source, IHasBigID p)
    {
        //  For each RepairOrderInfo in the source collection...
        foreach (var ro in source)
        {
            // If the customer is not null...
            if (ro.Customer is not null)
            {
                // If the line item detail is not null...
                if (ro.LineItemDetail is not null)
                {
                    // For each line item detail in the line item detail...
                    foreach (var detail in ro.LineItemDetail)
                    {
                        // If the parts are not null...
                        if (detail.Parts is not null)
                        {
                            // For each part in the parts...
                            foreach (var item in detail.Parts)
                            {
                                // Yield a new PartExportModel.
                                yield return new PartExportModel
                                {
                                    BigID = p.BigID,
                                    Description = item.Description,
                                    Price = item.Price,
                                    Quantity = item.Quantity,
                                    RoNumber = ro.RoNumber,
                                };
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts a collection of RepairOrderInfo objects to RoExportModel objects.
    /// </summary>
    /// <param name="source">The RepairOrderInfo collection to convert.</param>
    /// <param name="p">An IHasBigID object containing the BigID.</param>
    /// <returns>An IEnumerable of RoExportModel objects.</returns>
    public static IEnumerable<RoExportModel> ToRepairOrders(this IEnumerable<RepairOrderInfo> source, IHasBigID p)
    {
        // For each RepairOrderInfo in the source collection...
        foreach (var ro in source)
        {
            // Every repair order yields a row here, even one with no customer, vehicle, sales or
            // discount; those fields come out null rather than the order being skipped. This
            // differs from the other conversions, which drop orders without a customer, so the
            // order rows can reference customer and vehicle IDs that have no matching customer or
            // vehicle row. Discount labor and parts are collapsed with Sum(), so an order whose
            // discount lists 10 and 5 for labor exports DiscountLabor = 15; a missing discount or
            // list gives null, while an empty list gives 0.
            yield return new RoExportModel
            {
                BigID = p.BigID,
                CustomerId = ro.Customer?.CustomerId,
                DiscountLabor = ro.Discount?.Labor?.Sum(),
                DiscountParts = ro.Discount?.Parts?.Sum(),
                Labor = ro.Sales?.Labor,
                Parts = ro.Sales?.Parts,
                PartsOnly = ro.PartsOnly,
                PayDate = ro.PayDate,
                RoDate = ro.RoDate,
                RoNumber = ro.RoNumber,
                ServiceWriter = ro.ServiceWriter,
                Source = ro.Source,
                VehicleId = ro.Vehicle?.VehicleId,
            };
        }
    }

    /// <summary>
    /// Converts a collection of RepairOrderInfo objects to VehicleExportModel objects.
    /// </summary>
    /// <param name="source">The RepairOrderInfo collection to convert.</param>
    /// <param name="p">The IHasBigID object containing the BigID.</param>
    /// <returns>An IEnumerable of VehicleExportModel objects.</returns>
    public static IEnumerable<VehicleExportModel> ToVehicles(this IEnumerable<RepairOrderInfo> source, IHasBigID p)
    {
        // For each RepairOrderInfo in the source collection...
        foreach (var item in source)
        {
            // If the customer is not null...
            if (item.Customer is not null)
            {
                // If the vehicle is not null...
                if (item.Vehicle is not null)
                {
                    // Yield a new VehicleExportModel.
                    yield return new VehicleExportModel
                    {
                        BigID = p.BigID,
                        CustomerId = item.Vehicle.CustomerId,
                        License = item.Vehicle.License,
                        Make = item.Vehicle.Make,
                        Mileage = item.Vehicle.Mileage,
                        Model = item.Vehicle.Model,
                        VehicleId = item.Vehicle.VehicleId,
                        Vin = item.Vehicle.Vin,
                        Year = item.Vehicle.Year
                    };
                }
            }
        }
    }
}
