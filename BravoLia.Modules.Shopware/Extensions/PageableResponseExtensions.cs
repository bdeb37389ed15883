/*
 * Turns paged API responses into flat export rows, one lazily evaluated method per export table.
 * Each method yields nothing for a null response and otherwise walks its Results list, copying
 * fields into an export model and stamping every row with BigID from the caller's QueryParameter.
 * Repair-order responses feed six methods: one row per order, one per service, and one per hazmat,
 * inspection, labor or sublet under each service. Rows link to their parents only through copied
 * ids. Because they are iterators, nothing runs until enumeration, and each enumeration walks the
 * source again.
 */
using BravoLia.Modules.Shopware.Models;
using BravoLia.Modules.Shopware.Responses;
using System.Collections.Generic;
using System.Linq;

namespace BravoLia.Modules.Shopware.Extensions
{
    internal static class PageableResponseExtensions
    {
        #region Customers

        /// <summary>
        /// Yields one customer row per result, in response order. BigID and ShopId come from the
        /// query parameter rather than the response, so p must be non-null whenever Results has
        /// items. It is dereferenced for each row, not checked up front.
        /// </summary>
        public static IEnumerable<CustomerExportModel> ToCustomers(this PageableResponse<CustomerModel> source, QueryParameter p)
        {
            // Because this is an iterator, the null check runs on the first MoveNext and not at
            // the call. A null response gives an empty sequence instead of an exception.
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                yield return new CustomerExportModel
                {
                    Address = result.Address,
                    BigID = p.BigID,
                    City = result.City,
                    Created_At = result.Created_At,
                    Email = result.Email,
                    First_Name = result.First_Name,
                    Id = result.Id,
                    Last_Name = result.Last_Name,
                    Marketing_Ok = result.Marketing_Ok,
                    Phone = result.Phone,
                    ShopId = p.ShopId,
                    State = result.State,
                    Updated_At = result.Updated_At,
                    Zip = result.Zip,
                };
            }
        }
        #endregion

        #region Invoices
        /// <summary>
        /// Yields exactly one row per repair order. Most fields are renamed one to one; only the
        /// integrator tags are transformed. The row's Id is the key that service rows
        /// (ServicInvoiceUniqueID) and payment rows (InvoiceUniqueID) point back to.
        /// </summary>
        public static IEnumerable<RepairOrderExportModel> ToRepairOrders(this PageableResponse<RepairOrderResponse> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                // IntegratorTags is enumerated without a null check, so it must be non-null for
                // every result. The tag ids are joined with commas and no spaces: tags with ids 3
                // and 7 become "3,7", and an empty list becomes the empty string.
                yield return new RepairOrderExportModel
                {
                    Advisor_Id = result.AdvisorId,
                    BigID = p.BigID,
                    Closed_At = result.ClosedAt,
                    Created_At = result.CreatedAt,
                    Customer_Id = result.CustomerId,
                    Customer_Source = result.CustomerSource,
                    Due_In_At = result.DueInAt,
                    Due_Out_At = result.DueOutAt,
                    Hazmat_Tax_Rate = result.HazmatTaxRate,
                    Id = result.Id,
                    Integrator_Tags = string.Join(",", result.IntegratorTags.Select(x => x.Id)),
                    Labor_Discount_Cents = result.LaborDiscountCents,
                    Labor_Discount_Percentage = result.LaborDiscountPercentage,
                    Labor_Tax_Rate = result.LaborTaxRate,
                    Number = result.Number,
                    Odometer = result.Odometer,
                    Part_Discount_Cents = result.PartDiscountCents,
                    Part_Discount_Percentage = result.PartDiscountPercentage,
                    Part_Tax_Rate = result.PartTaxRate,
                    Picked_Up_At = result.PickedUpAt,
                    Preferred_Contact_Type = result.PreferredContactType,
                    Shop_Id = result.ShopId,
                    Started_At = result.StartedAt,
                    State = result.State,
                    Status_Id = result.StatusId,
                    Sublet_Tax_Rate = result.SubletTaxRate,
                    Supply_Fee_Cents = result.SupplyFeeCents,
                    Taxable = result.Taxable,
                    Technician_Id = result.TechnicianId,
                    Updated_At = result.UpdatedAt,
                    Vehicle_Id = result.VehicleId,
                };
            }
        }
        /// <summary>
        /// Flattens one level. Each service of each repair order becomes a row, and
        /// ServicInvoiceUniqueID carries the owning order's Id so the rows can be rejoined. For
        /// example, orders holding 2, 0 and 1 services produce 3 rows. Order follows the response:
        /// services of the first order come first.
        /// </summary>
        public static IEnumerable<ServiceExportModel> ToServices(this PageableResponse<RepairOrderResponse> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                // A repair order whose Services is null is skipped silently rather than failing.
                // An empty list has the same effect, so such orders produce no service rows.
                if (result.Services is not null)
                {
                    foreach (var service in result.Services)
                    {
                        yield return new ServiceExportModel
                        {
                            BigID = p.BigID,
                            Canned_Job_Id = service.CannedJobId,
                            Category_Id = service.CategoryId,
                            Comment = service.Comment,
                            Completed = service.Completed,
                            Completed_At = service.CompletedAt,
                            Created_At = service.CreatedAt,
                            Id = service.Id,
                            Labor_Rate_Cents = service.LaborRateCents,
                            Last_Completed_At = service.LastCompletedAt,
                            ServicInvoiceUniqueID = result.Id,
                            Title = service.Title,
                            Updated_At = service.UpdatedAt

                        };
                    }
                }
            }
        }
        /// <summary>
        /// Flattens two levels, from order to service to hazmat. ServiceID holds the service's Id,
        /// but the repair order's Id is not copied. To reach the order you must go through the
        /// service rows from ToServices.
        /// </summary>
        public static IEnumerable<ServiceHazmatsExportModel> ToHazmats(this PageableResponse<RepairOrderResponse> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                if (result.Services is not null)
                {
                    foreach (var service in result.Services)
                    {
                        // A null Hazmats list on one service skips only that service, so the walk
                        // continues with its siblings. For example, services with null, 2 and 1
                        // hazmats yield 3 rows.
                        if (service.Hazmats is not null)
                        {
                            foreach (var hazmat in service.Hazmats)
                            {
                                yield return new ServiceHazmatsExportModel
                                {
                                    Taxable = hazmat.Taxable,
                                    Id = hazmat.Id,
                                    BigID = p.BigID,
                                    Created_At = hazmat.CreatedAt,
                                    Quantity = hazmat.Quantity,
                                    ServiceID = service.Id,
                                    Updated_At = hazmat.UpdatedAt,
                                    Fee_Cents = hazmat.FeeCents,
                                    Name = hazmat.Name,
                                };
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same two-level walk as ToHazmats, over each service's inspections. Each row is tied to
        /// its service only by ServiceID.
        /// </summary>
        public static IEnumerable<ServiceInspectionExportModel> ToInspections(this PageableResponse<RepairOrderResponse> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                if (result.Services is not null)
                {
                    foreach (var service in result.Services)
                    {
                        // A null Inspections list contributes nothing, and the other services of
                        // the same order are still visited.
                        if (service.Inspections is not null)
                        {
                            foreach (var inspection in service.Inspections)
                            {
                                yield return new ServiceInspectionExportModel
                                {
                                    Id = inspection.Id,
                                    BigID = p.BigID,
                                    Created_At = inspection.CreatedAt,
                                    ServiceID = service.Id,
                                    Updated_At = inspection.UpdatedAt,
                                    Name = inspection.Name,
                                    Detail = inspection.Detail,
                                    State = inspection.State

                                };
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same two-level walk, yielding one row per labor entry. The labor's own TechnicianId is
        /// copied, which is separate from the repair order's Technician_Id in ToRepairOrders.
        /// </summary>
        public static IEnumerable<ServiceLaborsExportModel> ToLabors(this PageableResponse<RepairOrderResponse> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                if (result.Services is not null)
                {
                    foreach (var service in result.Services)
                    {
                        // Services with a null Labors list are skipped without affecting the rest
                        // of the walk.
                        if (service.Labors is not null)
                        {
                            foreach (var labor in service.Labors)
                            {
                                yield return new ServiceLaborsExportModel
                                {
                                    Updated_At = labor.UpdatedAt,
                                    BigID = p.BigID,
                                    Created_At = labor.CreatedAt,
                                    Hours = labor.Hours,
                                    Id = labor.Id,
                                    Name = labor.Name,
                                    ServiceID = service.Id,
                                    Taxable = labor.Taxable,
                                    Technician_Id = labor.TechnicianId,
                                };
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same two-level walk, yielding one row per sublet, with ServiceID as the only parent
        /// link. Cost and price stay in cents as received, and no currency conversion happens here.
        /// </summary>
        public static IEnumerable<ServiceSubletExportModel> ToSublets(this PageableResponse<RepairOrderResponse> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                if (result.Services is not null)
                {
                    foreach (var service in result.Services)
                    {
                        // A null Sublets list contributes no rows for that service.
                        if (service.Sublets is not null)
                        {
                            foreach (var sublet in service.Sublets)
                            {
                                yield return new ServiceSubletExportModel
                                {
                                    Taxable = sublet.Taxable,
                                    Id = sublet.Id,
                                    BigID = p.BigID,
                                    Created_At = sublet.CreatedAt,
                                    ServiceID = service.Id,
                                    Updated_At = sublet.UpdatedAt,
                                    Name = sublet.Name,
                                    Cost_Cents = sublet.CostCents,
                                    Description = sublet.Description,
                                    Invoice_Date = sublet.InvoiceDate,
                                    Invoice_Number = sublet.InvoiceNumber,
                                    Price_Cents = sublet.PriceCents,
                                    Provider = sublet.Provider,
                                    Vendor_Id = sublet.VendorId,
                                };
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Past Recommendations
        /// <summary>
        /// Yields one row per past recommendation, copying fields one to one. BigID is the only
        /// value not taken from the response item.
        /// </summary>
        public static IEnumerable<PastRecommendationExportModel> ToPastRecommendations(this PageableResponse<PastRecomendationModel> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                yield return new PastRecommendationExportModel
                {
                    Approval_At = result.Approval_At,
                    Approval_Type = result.Approval_Type,
                    Approved = result.Approved,
                    Approver_Id = result.Approver_Id,
                    BigID = p.BigID,
                    Created_At = result.Created_At,
                    Description = result.Description,
                    Done = result.Done,
                    Id = result.Id,
                    Imported = result.Imported,
                    Updated_At = result.Updated_At,
                    Vehicle_Id = result.Vehicle_Id,
                };
            }
        }
        #endregion

        #region Payments

        /// <summary>
        /// Yields one row per payment. InvoiceUniqueID is filled from Repair_Order_Id, which is how
        /// a payment row matches the Id of a row from ToRepairOrders.
        /// </summary>
        public static IEnumerable<PaymentExportModel> ToPayments(this PageableResponse<PaymentModel> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {
                yield return new PaymentExportModel
                {
                    Amount_Cents = result.Amount_Cents,
                    BigID = p.BigID,
                    Created_At = result.Created_At,
                    Id = result.Id,
                    InvoiceUniqueID = result.Repair_Order_Id,
                    Notes = result.Notes,
                    Payment_Type = result.Payment_Type,
                    Updated_At = result.Updated_At,
                };
            }
        }
        #endregion

        #region Vehicles

        /// <summary>
        /// Yields one row per vehicle-customer pair, so a vehicle's Id can repeat across rows. A
        /// vehicle with customer ids [5, 9] gives two rows that differ only in CustomerId. A
        /// vehicle with no customer ids still gives one row, so that no vehicle is dropped.
        /// </summary>
        public static IEnumerable<VehicleExportModel> ToVehicles(this PageableResponse<VehicleModel> source, QueryParameter p)
        {
            if (source is null) yield break;

            foreach (var result in source.Results)
            {

                // Customer_Ids is read through Count without a null check, so it must be non-null
                // on every result. The branch exists so that an empty list still produces a row; a
                // plain foreach over the empty list would yield nothing for that vehicle.
                if (result.Customer_Ids.Count > 0)
                {
                    foreach (var customerId in result.Customer_Ids)
                    {
                        yield return new VehicleExportModel
                        {
                            BigID = p.BigID,
                            Created_At = result.Created_At,
                            CustomerId = customerId,
                            Engine = result.Engine,
                            Id = result.Id,
                            Make = result.Make,
                            Model = result.Model,
                            Updated_At = result.Updated_At,
                            Vin = result.Vin,
                            Year = result.Year,
                        };
                    }
                }
                else
                {
                    // This is the single fallback row for a vehicle with no linked customers.
                    // CustomerId is set to null explicitly, and every other field matches the
                    // per-customer rows above.
                    yield return new VehicleExportModel
                    {
                        BigID = p.BigID,
                        Created_At = result.Created_At,
                        CustomerId = null,
                        Engine = result.Engine,
                        Id = result.Id,
                        Make = result.Make,
                        Model = result.Model,
                        Updated_At = result.Updated_At,
                        Vin = result.Vin,
                        Year = result.Year,
                    };
                }
            }
        }
        #endregion
    }
}
