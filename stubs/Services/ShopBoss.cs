// Stand-in for the ShopBoss Pro invoices API: GET /sbp/api/invoices/?shopid=&key=&startdate=&enddate=
// answers the XML of the shop's repair orders dated in that window (both days included), the
// "NO INVOICES FOUND" response message when there are none (or, for a shop that lists empty
// windows, an empty order list), and refuses a wrong shop ID or key.
using System.Xml.Linq;

namespace BravoLia.Stubs.Services;

public partial class ServiceData
{
    public List<ShopBossShop> ShopBossShops { get; set; } = new();
}

public class ShopBossShop
{
    public string ShopId { get; set; } = "";
    public string Key { get; set; } = "";
    public List<ShopBossOrder> Orders { get; set; } = new();
    /// <summary>Answers a window without orders with an empty order list instead of the message.</summary>
    public bool ListsEmptyWindows { get; set; }
}

public class ShopBossOrder
{
    public int RoId { get; set; }
    public int CustomerId { get; set; }
    public int VehId { get; set; }
    public decimal TotalRo { get; set; }
    public int VehicleMiles { get; set; }
    public int MilesOut { get; set; }
    public DateTime DateIn { get; set; }
    public string? TimeIn { get; set; }
    public decimal DiscountAmt { get; set; }
    public ShopBossCustomer Customer { get; set; } = new();
    public ShopBossVehicle Vehicle { get; set; } = new();
    public List<ShopBossPart> Parts { get; set; } = new();
    public List<string> Labors { get; set; } = new();
    public List<string> Sublets { get; set; } = new();
}

public record ShopBossCustomer(string? First = null, string? Last = null, string? Address = null, string? City = null,
    string? State = null, string? Zip = null, string? Phone = null, string? Cell = null, string? Email = null);

public record ShopBossVehicle(string? Year = null, string? Make = null, string? Model = null, string? License = null,
    string? State = null, string? Vin = null, string? Engine = null);

public record ShopBossPart(string Number, string? Desc, decimal Quantity);

internal static partial class Routes
{
    public static void MapShopBoss(WebApplication app, ServiceData data)
    {
        static IResult Reply(int status, params object[] content) =>
            Results.Content(new XElement("response", content).ToString(), "application/xml", statusCode: status);

        var g = app.MapGroup("/sbp/api");
        g.MapGet("/invoices/", (string shopid, string key, DateTime startdate, DateTime enddate) =>
        {
            var shop = data.ShopBossShops.FirstOrDefault(s => s.ShopId == shopid);
            if (shop == null || shop.Key != key)
                return Reply(401, new XElement("responsemessage", "INVALID SHOP ID OR KEY"));
            var orders = shop.Orders.Where(o => o.DateIn.Date >= startdate.Date && o.DateIn.Date <= enddate.Date).ToList();
            if (orders.Count == 0 && !shop.ListsEmptyWindows)
                return Reply(200, new XElement("responsemessage", "NO INVOICES FOUND"));
            return Reply(200, new XElement("repairorders", orders.Select(o => ShopBossOrderXml(shop, o))));
        });
    }

    private static XElement ShopBossOrderXml(ShopBossShop shop, ShopBossOrder o) => new("repairorder",
        new XElement("roid", o.RoId), new XElement("shopid", shop.ShopId), new XElement("customerid", o.CustomerId),
        new XElement("vehid", o.VehId), new XElement("totalro", o.TotalRo), new XElement("vehiclemiles", o.VehicleMiles),
        new XElement("milesout", o.MilesOut), new XElement("datein", o.DateIn.ToString("yyyy-MM-dd")),
        new XElement("timein", o.TimeIn), new XElement("discountamt", o.DiscountAmt),
        new XElement("customer", new XElement("customerfirst", o.Customer.First), new XElement("customerlast", o.Customer.Last),
            new XElement("customeraddress", o.Customer.Address), new XElement("customercity", o.Customer.City),
            new XElement("customerstate", o.Customer.State), new XElement("customerzip", o.Customer.Zip),
            new XElement("customerphone", o.Customer.Phone), new XElement("cellphone", o.Customer.Cell),
            new XElement("email", o.Customer.Email)),
        new XElement("vehicle", new XElement("vehyear", o.Vehicle.Year), new XElement("vehmake", o.Vehicle.Make),
            new XElement("vehmodel", o.Vehicle.Model), new XElement("vehlicense", o.Vehicle.License),
            new XElement("vehstate", o.Vehicle.State), new XElement("vin", o.Vehicle.Vin), new XElement("vehengine", o.Vehicle.Engine)),
        new XElement("parts", o.Parts.Select(p => new XElement("part",
            new XElement("partnumber", p.Number), new XElement("partdesc", p.Desc), new XElement("quantity", p.Quantity)))),
        new XElement("labors", o.Labors.Select(l => new XElement("labor", l))),
        new XElement("sublets", o.Sublets.Select(s => new XElement("sublet", s))));
}
