/*
 * Converts CDK repair-order, help-employee and customer records into export models, stamping each
 * with the BigID of a supplied owner. The public extension methods stream items lazily, and
 * Mapperly generates the bodies of the partial ones.
 */
using BravoLia.Modules.CDK.Interfaces;
using BravoLia.Modules.CDK.Models;
using BravoLia.Modules.Commons.Interfaces;
using Riok.Mapperly.Abstractions;
using System.Collections.Generic;

namespace BravoLia.Modules.CDK.Extensions;

/// <summary>
/// Provides extension methods for converting between CDK data models and export models used by the application.
/// </summary>
[Mapper]
internal static partial class Adapters
{
    /// <summary>
    /// Runs deferred: nothing is read from items or p until the result is enumerated, so a null
    /// items fails only then, not at the call.
    /// </summary>
    public static IEnumerable<RoExportModel> ToRepairOrder(this IEnumerable<ISRODModel> items, IHasBigID p)
    {
        foreach (var item in items)
        {
            yield return ToRepairOrder(item, p.BigID);
        }
    }
    private static partial RoExportModel ToRepairOrder(ISRODModel item, string bigID);
    /// <summary>
    /// Built by hand rather than by Mapperly, and p.BigID is read again for each item yielded.
    /// </summary>
    public static IEnumerable<HelpEmployeeExportModel> ToHelpEmployee(this IEnumerable<IHelpEmployeeModel> items, IHasBigID p)
    {
        foreach (var item in items)
        {
            yield return new HelpEmployeeExportModel
            {
                BigID = p.BigID,
                Id = item.Id,
                Name = item.Name
            };
        }
    }

    public static IEnumerable<CustomerExportModel> ToCustomers(this IEnumerable<ICustomerModel> items, IHasBigID p)
    {
        foreach (var item in items)
        {
            yield return ToCustomers(item, p.BigID);
        }
    }

    private static partial CustomerExportModel ToCustomers(ICustomerModel item, string bigID);
}
