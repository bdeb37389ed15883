using System;
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.ShopBoss.Models;

/// <summary>
/// One row of each ShopBoss_* table of AutoRepairSMSTransferInfo, named as the inserts name the
/// columns.
/// </summary>
internal class RoExportModel : IHasBigID
{
    public int ROID { get; set; }
    public int CustomerID { get; set; }
    public int VehID { get; set; }
    public decimal TotalRO { get; set; }
    public int VehicleMiles { get; set; }
    public int MilesOut { get; set; }
    public DateTime DateIn { get; set; }
    public string TimeIn { get; set; }
    public decimal DiscountAmt { get; set; }
    public string BigID { get; set; }
}

internal class CustomerExportModel : IHasBigID
{
    public int CustomerID { get; set; }
    public string CustomerFirst { get; set; }
    public string CustomerLast { get; set; }
    public string CustomerAddress { get; set; }
    public string CustomerCity { get; set; }
    public string CustomerState { get; set; }
    public string CustomerZip { get; set; }
    public string CustomerPhone { get; set; }
    public string CellPhone { get; set; }
    public string Email { get; set; }
    public string BigID { get; set; }
}

internal class VehicleExportModel : IHasBigID
{
    public int VehID { get; set; }
    public int CustomerID { get; set; }
    public string VehYear { get; set; }
    public string VehMake { get; set; }
    public string VehModel { get; set; }
    public string VehLicense { get; set; }
    public string VehState { get; set; }
    public string Vin { get; set; }
    public string VehEngine { get; set; }
    public string BigID { get; set; }
}

internal class PartExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string ShopID { get; set; }
    public int ROID { get; set; }
    public string PartNumber { get; set; }
    public string PartDesc { get; set; }
    public decimal Quantity { get; set; }
}

internal class LaborExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string ShopID { get; set; }
    public int ROID { get; set; }
    public string Labor { get; set; }
}

internal class SubletExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string ShopID { get; set; }
    public int ROID { get; set; }
    public string SubletDesc { get; set; }
}
