using System.Collections.Generic;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// Customers are the same when their CustNo matches, the key GetExportedCustomerAsync reads back.
/// </summary>
internal class CustomerComparer : IEqualityComparer<CustomerExportModel>
{
    public bool Equals(CustomerExportModel x, CustomerExportModel y) => string.Equals(x.CustNo, y.CustNo);

    public int GetHashCode(CustomerExportModel item) => item.CustNo?.GetHashCode() ?? 0;
}

/// <summary>
/// Help employees are the same when their Id matches.
/// </summary>
internal class HelpEmployeeComparer : IEqualityComparer<HelpEmployeeExportModel>
{
    public bool Equals(HelpEmployeeExportModel x, HelpEmployeeExportModel y) => string.Equals(x.Id, y.Id);

    public int GetHashCode(HelpEmployeeExportModel item) => item.Id?.GetHashCode() ?? 0;
}

/// <summary>
/// Repair orders are the same when their RONumber matches.
/// </summary>
internal class RoComparer : IEqualityComparer<RoExportModel>
{
    public bool Equals(RoExportModel x, RoExportModel y) => string.Equals(x.RONumber, y.RONumber);

    public int GetHashCode(RoExportModel item) => item.RONumber?.GetHashCode() ?? 0;
}
