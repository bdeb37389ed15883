namespace BravoLia.Modules.AutoLeap.Models;

public class CustomerComparer : IEqualityComparer<CustomerExportModel>
{
    public bool Equals(CustomerExportModel? x, CustomerExportModel? y) => x?.CustomerId == y?.CustomerId;

    public int GetHashCode(CustomerExportModel obj) => obj.CustomerId?.GetHashCode() ?? 0;
}

public class VehicleComparer : IEqualityComparer<VehicleExportModel>
{
    public bool Equals(VehicleExportModel? x, VehicleExportModel? y) => x?.VehicleId == y?.VehicleId;

    public int GetHashCode(VehicleExportModel obj) => obj.VehicleId?.GetHashCode() ?? 0;
}

public class RepairOrderComparer : IEqualityComparer<RoExportModel>
{
    public bool Equals(RoExportModel? x, RoExportModel? y) => x?.RepairOrderId == y?.RepairOrderId;

    public int GetHashCode(RoExportModel obj) => obj.RepairOrderId?.GetHashCode() ?? 0;
}

public class ItemComparer : IEqualityComparer<ItemsExportModel>
{
    public bool Equals(ItemsExportModel? x, ItemsExportModel? y) => x?.RepairOrderId == y?.RepairOrderId && x?.ItemId == y?.ItemId;

    public int GetHashCode(ItemsExportModel obj) => HashCode.Combine(obj.RepairOrderId, obj.ItemId);
}
