using BravoLia.Modules.Commons.Interfaces;
using Prism.Mvvm;

namespace BravoLia.Modules.Shop4D.Models;

/// <summary>
/// A Shop4D account from OnlineSmsCredentials (ApplicationName 'Shop4D'): the service's address
/// (URL), the shop's id (Other1), a display name (Other2) and the shop's API key (Other3).
/// </summary>
public class CredentialsModel : BindableBase, IHasBigID, ISelectable
{
    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public string BigID { get; set; }
    public string BaseURL { get; set; }
    public string ShopId { get; set; }
    public string Name { get; set; }
    public string ApiKey { get; set; }
}
