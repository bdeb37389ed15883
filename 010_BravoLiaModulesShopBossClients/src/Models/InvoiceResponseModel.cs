using System;
using System.Collections.Generic;

namespace BravoLia.Modules.ShopBoss.Models;

/// <summary>
/// The invoices reply: &lt;response&gt;&lt;repairorders&gt;&lt;repairorder&gt;... read by RestSharp's
/// XML deserializer, which matches elements to properties by lower-cased name.
/// </summary>
public class InvoiceResponseModel
{
    public Repairorders Repairorders { get; set; }
}

public class Repairorders
{
    public RepairorderList Repairorder { get; set; }
}

/// <summary>
/// Derived from List so the deserializer collects every &lt;repairorder&gt; element instead of
/// reading the first one as the list's container.
/// </summary>
public class RepairorderList : List<Repairorder>
{
}

public class Repairorder
{
    public int ROID { get; set; }
    public string ShopID { get; set; }
    public int CustomerID { get; set; }
    public int VehID { get; set; }
    public decimal TotalRO { get; set; }
    public int VehicleMiles { get; set; }
    public int MilesOut { get; set; }
    public DateTime DateIn { get; set; }
    public string TimeIn { get; set; }
    public decimal DiscountAmt { get; set; }
    public Customer Customer { get; set; }
    public Vehicle Vehicle { get; set; }
    public List<Part> Parts { get; set; }
    public List<LaborLine> Labors { get; set; }
    public List<Sublet> Sublets { get; set; }
}

public class Customer
{
    public string CustomerFirst { get; set; }
    public string CustomerLast { get; set; }
    public string CustomerAddress { get; set; }
    public string CustomerCity { get; set; }
    public string CustomerState { get; set; }
    public string CustomerZip { get; set; }
    public string CustomerPhone { get; set; }
    public string CellPhone { get; set; }
    public string Email { get; set; }
}

public class Vehicle
{
    public string VehYear { get; set; }
    public string VehMake { get; set; }
    public string VehModel { get; set; }
    public string VehLicense { get; set; }
    public string VehState { get; set; }
    public string Vin { get; set; }
    public string VehEngine { get; set; }
}

public class Part
{
    public string PartNumber { get; set; }
    public string PartDesc { get; set; }
    public decimal Quantity { get; set; }
}

public class LaborLine
{
    public string Labor { get; set; }
}

public class Sublet
{
    public string SubletDesc { get; set; }
}
