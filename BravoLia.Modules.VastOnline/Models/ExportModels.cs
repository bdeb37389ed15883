using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.VastOnline.ResponseModels;

namespace BravoLia.Modules.VastOnline.Models;

/// <summary>A VastOnline_RO row: the listed job, its vehicle (from the details) and the account.</summary>
internal class RoExportModel : RoModel, IHasBigID
{
    public int VehicleID { get; set; }
    public string BigID { get; set; }
}

/// <summary>A VastOnline_Customers row.</summary>
internal class CustomerExportModel : JobCustomer, IHasBigID
{
    public string BigID { get; set; }
}

/// <summary>A VastOnline_Vehicles row.</summary>
internal class VehicleExportModel : JobVehicle, IHasBigID
{
    public string BigID { get; set; }
}
