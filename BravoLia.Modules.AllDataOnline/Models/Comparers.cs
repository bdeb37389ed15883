namespace BravoLia.Modules.AllDataOnline.Models;

/// <summary>
/// An order counts as exported when its DocumentId and UpdatedOn match, so a changed order is
/// exported again.
/// </summary>
public class RoComparer : IEqualityComparer<RoExportModel>
{
    public bool Equals(RoExportModel? x, RoExportModel? y) => x?.DocumentId == y?.DocumentId && x?.UpdatedOn == y?.UpdatedOn;

    public int GetHashCode(RoExportModel obj) => HashCode.Combine(obj.DocumentId, obj.UpdatedOn);
}

public class CustomerComparer : IEqualityComparer<CustomerExportModel>
{
    public bool Equals(CustomerExportModel? x, CustomerExportModel? y) => x?.CustomerId == y?.CustomerId;

    public int GetHashCode(CustomerExportModel obj) => obj.CustomerId.GetHashCode();
}

public class VehicleComparer : IEqualityComparer<VehicleExportModel>
{
    public bool Equals(VehicleExportModel? x, VehicleExportModel? y) => x?.VehicleId == y?.VehicleId;

    public int GetHashCode(VehicleExportModel obj) => obj.VehicleId.GetHashCode();
}
