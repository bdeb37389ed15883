using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A customer's phone number or e-mail address, one row per contact.
/// </summary>
internal class ContactExportModel : IHasBigID
{
    public string BigID { get; set; }
    public string CustomerId { get; set; }
    public string ContactType { get; set; }
    public string ContactData { get; set; }
    public string Other { get; set; }
}
