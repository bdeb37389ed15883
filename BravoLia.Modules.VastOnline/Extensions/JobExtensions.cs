using BravoLia.Modules.VastOnline.Models;
using BravoLia.Modules.VastOnline.ResponseModels;
using Riok.Mapperly.Abstractions;

namespace BravoLia.Modules.VastOnline.Extensions;

/// <summary>
/// The rows of a search page and of a job's details, tagged with the account's BigID. The order's
/// VehicleID is left for the caller, who reads it from the details.
/// </summary>
internal static class JobExtensions
{
    public static IReadOnlyCollection<RoExportModel> ToRepairOrders(this IEnumerable<RoModel> jobs, string bigID) =>
        jobs.Select(x => JobMapper.ToRepairOrder(x, bigID)).ToList();

    public static CustomerExportModel ToCustomer(this JobFullResponse details, string bigID) =>
        JobMapper.ToCustomer(details.Customer, bigID);

    public static VehicleExportModel ToVehicle(this JobFullResponse details, string bigID) =>
        JobMapper.ToVehicle(details.Vehicle, bigID);
}

[Mapper]
internal static partial class JobMapper
{
    [MapperIgnoreTarget(nameof(RoExportModel.VehicleID))]
    public static partial RoExportModel ToRepairOrder(RoModel job, string bigID);

    public static partial CustomerExportModel ToCustomer(JobCustomer customer, string bigID);

    public static partial VehicleExportModel ToVehicle(JobVehicle vehicle, string bigID);
}
