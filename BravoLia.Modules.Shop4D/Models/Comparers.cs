using System.Diagnostics.CodeAnalysis;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>A customer's contact is the same when its customer, type and data match.</summary>
internal class ContactComparer : IEqualityComparer<ContactExportModel>
{
    public bool Equals(ContactExportModel x, ContactExportModel y)
        => string.Equals(x.CustomerId, y.CustomerId) && string.Equals(x.ContactType, y.ContactType) && string.Equals(x.ContactData, y.ContactData);

    public int GetHashCode([DisallowNull] ContactExportModel obj) => obj.CustomerId?.GetHashCode() ?? 0;
}

/// <summary>A customer is exported once however many orders carry it.</summary>
internal class CustomerComparer : IEqualityComparer<CustomerExportModel>
{
    public bool Equals(CustomerExportModel x, CustomerExportModel y) => string.Equals(x.CustomerId, y.CustomerId);

    public int GetHashCode([DisallowNull] CustomerExportModel obj) => obj.CustomerId?.GetHashCode() ?? 0;
}

/// <summary>Labor lines have no id: one is the same when its order, description and technician match.</summary>
internal class LaborComparer : IEqualityComparer<LaborExportModel>
{
    public bool Equals(LaborExportModel x, LaborExportModel y)
        => string.Equals(x.RoNumber, y.RoNumber) && string.Equals(x.Description, y.Description) && string.Equals(x.Technician, y.Technician);

    public int GetHashCode([DisallowNull] LaborExportModel obj) => obj.RoNumber?.GetHashCode() ?? 0;
}

/// <summary>Part lines have no id: one is the same when its order and description match.</summary>
internal class PartComparer : IEqualityComparer<PartExportModel>
{
    public bool Equals(PartExportModel x, PartExportModel y)
        => string.Equals(x.RoNumber, y.RoNumber) && string.Equals(x.Description, y.Description);

    public int GetHashCode([DisallowNull] PartExportModel obj) => obj.RoNumber?.GetHashCode() ?? 0;
}

internal class RepairOrderComparer : IEqualityComparer<RoExportModel>
{
    public bool Equals(RoExportModel x, RoExportModel y) => string.Equals(x.RoNumber, y.RoNumber);

    public int GetHashCode([DisallowNull] RoExportModel obj) => obj.RoNumber?.GetHashCode() ?? 0;
}

internal class VehicleComparer : IEqualityComparer<VehicleExportModel>
{
    public bool Equals(VehicleExportModel x, VehicleExportModel y) => string.Equals(x.VehicleId, y.VehicleId);

    public int GetHashCode([DisallowNull] VehicleExportModel obj) => obj.VehicleId?.GetHashCode() ?? 0;
}
