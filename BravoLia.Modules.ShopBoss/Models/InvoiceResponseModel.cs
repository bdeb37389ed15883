using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BravoLia.Modules.ShopBoss.Models;

/// <summary>
/// The invoices reply, &lt;response&gt;&lt;repairorders&gt;&lt;repairorder&gt;..., read by RestSharp's XML
/// deserializer (System.Xml.Serialization). A reply with only a &lt;responsemessage&gt; leaves
/// Repairorders null.
/// </summary>
[XmlRoot("response")]
public class InvoiceResponseModel
{
    [XmlElement("repairorders")] public Repairorders Repairorders { get; set; }
}

public class Repairorders
{
    [XmlElement("repairorder")] public List<Repairorder> Repairorder { get; set; }
}

public class Repairorder
{
    [XmlElement("roid")] public int ROID { get; set; }
    [XmlElement("shopid")] public string ShopID { get; set; }
    [XmlElement("customerid")] public int CustomerID { get; set; }
    [XmlElement("vehid")] public int VehID { get; set; }
    [XmlElement("totalro")] public decimal TotalRO { get; set; }
    [XmlElement("vehiclemiles")] public int VehicleMiles { get; set; }
    [XmlElement("milesout")] public int MilesOut { get; set; }
    [XmlElement("datein", DataType = "date")] public DateTime DateIn { get; set; }
    [XmlElement("timein")] public string TimeIn { get; set; }
    [XmlElement("discountamt")] public decimal DiscountAmt { get; set; }
    [XmlElement("customer")] public Customer Customer { get; set; }
    [XmlElement("vehicle")] public Vehicle Vehicle { get; set; }
    [XmlArray("parts"), XmlArrayItem("part")] public List<Part> Parts { get; set; }
    [XmlArray("labors"), XmlArrayItem("labor")] public List<string> Labors { get; set; }
    [XmlArray("sublets"), XmlArrayItem("sublet")] public List<string> Sublets { get; set; }
}

public class Customer
{
    [XmlElement("customerfirst")] public string CustomerFirst { get; set; }
    [XmlElement("customerlast")] public string CustomerLast { get; set; }
    [XmlElement("customeraddress")] public string CustomerAddress { get; set; }
    [XmlElement("customercity")] public string CustomerCity { get; set; }
    [XmlElement("customerstate")] public string CustomerState { get; set; }
    [XmlElement("customerzip")] public string CustomerZip { get; set; }
    [XmlElement("customerphone")] public string CustomerPhone { get; set; }
    [XmlElement("cellphone")] public string CellPhone { get; set; }
    [XmlElement("email")] public string Email { get; set; }
}

public class Vehicle
{
    [XmlElement("vehyear")] public string VehYear { get; set; }
    [XmlElement("vehmake")] public string VehMake { get; set; }
    [XmlElement("vehmodel")] public string VehModel { get; set; }
    [XmlElement("vehlicense")] public string VehLicense { get; set; }
    [XmlElement("vehstate")] public string VehState { get; set; }
    [XmlElement("vin")] public string Vin { get; set; }
    [XmlElement("vehengine")] public string VehEngine { get; set; }
}

public class Part
{
    [XmlElement("partnumber")] public string PartNumber { get; set; }
    [XmlElement("partdesc")] public string PartDesc { get; set; }
    [XmlElement("quantity")] public decimal Quantity { get; set; }
}
