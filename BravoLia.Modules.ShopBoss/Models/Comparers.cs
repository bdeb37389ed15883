using System;
using System.Collections.Generic;

namespace BravoLia.Modules.ShopBoss.Models;

// Each comparer is keyed on the columns its GetExported query reads back, so rows loaded from the
// database or the cache match the rows built from a fetched page.

internal class RoComparer : IEqualityComparer<RoExportModel>
{
    public bool Equals(RoExportModel x, RoExportModel y) => x.ROID == y.ROID;

    public int GetHashCode(RoExportModel item) => item.ROID.GetHashCode();
}

internal class CustomerComparer : IEqualityComparer<CustomerExportModel>
{
    public bool Equals(CustomerExportModel x, CustomerExportModel y) => x.CustomerID == y.CustomerID;

    public int GetHashCode(CustomerExportModel item) => item.CustomerID.GetHashCode();
}

internal class VehicleComparer : IEqualityComparer<VehicleExportModel>
{
    public bool Equals(VehicleExportModel x, VehicleExportModel y) => x.VehID == y.VehID;

    public int GetHashCode(VehicleExportModel item) => item.VehID.GetHashCode();
}

internal class PartComparer : IEqualityComparer<PartExportModel>
{
    public bool Equals(PartExportModel x, PartExportModel y) =>
        x.ROID == y.ROID && string.Equals(x.ShopID, y.ShopID) && string.Equals(x.PartNumber, y.PartNumber);

    public int GetHashCode(PartExportModel item) => HashCode.Combine(item.ROID, item.ShopID, item.PartNumber);
}

internal class LaborComparer : IEqualityComparer<LaborExportModel>
{
    public bool Equals(LaborExportModel x, LaborExportModel y) =>
        x.ROID == y.ROID && string.Equals(x.ShopID, y.ShopID) && string.Equals(x.Labor, y.Labor);

    public int GetHashCode(LaborExportModel item) => HashCode.Combine(item.ROID, item.ShopID, item.Labor);
}

internal class SubletComparer : IEqualityComparer<SubletExportModel>
{
    public bool Equals(SubletExportModel x, SubletExportModel y) =>
        x.ROID == y.ROID && string.Equals(x.ShopID, y.ShopID) && string.Equals(x.SubletDesc, y.SubletDesc);

    public int GetHashCode(SubletExportModel item) => HashCode.Combine(item.ROID, item.ShopID, item.SubletDesc);
}
