namespace BravoLia.Modules.VastOnline.Models;

// Each comparer is keyed on the columns its GetExported query reads back: a job or customer changed
// since its last export counts as new.

internal class RoComparer : IEqualityComparer<RoExportModel>
{
    public bool Equals(RoExportModel x, RoExportModel y) =>
        x.Document == y.Document && x.DateUpdated == y.DateUpdated && x.Acct == y.Acct;

    public int GetHashCode(RoExportModel item) => HashCode.Combine(item.Document, item.DateUpdated, item.Acct);
}

internal class CustomerComparer : IEqualityComparer<CustomerExportModel>
{
    public bool Equals(CustomerExportModel x, CustomerExportModel y) =>
        x.CustomerID == y.CustomerID && x.LastModifiedDate == y.LastModifiedDate;

    public int GetHashCode(CustomerExportModel item) => HashCode.Combine(item.CustomerID, item.LastModifiedDate);
}

internal class VehicleComparer : IEqualityComparer<VehicleExportModel>
{
    public bool Equals(VehicleExportModel x, VehicleExportModel y) => x.VehicleID == y.VehicleID;

    public int GetHashCode(VehicleExportModel item) => item.VehicleID.GetHashCode();
}
