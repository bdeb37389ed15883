using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.VinDecoder.Models;

public class CredentialsModel : IHasBigID, ISelectable
{
    public string BigID { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string Url { get; set; }
    public bool IsSelected { get; set; }
}
