using BravoLia.Modules.Commons.Interfaces;
using Prism.Mvvm;

namespace BravoLia.Modules.ShopBoss.Models;

/// <summary>
/// A ShopBoss account from V2Reports' Accounts; ShopID and Key are its API credentials.
/// </summary>
public class CredentialsModel : BindableBase, IHasBigID, ISelectable
{
    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public string AccountFullName { get; set; }
    public string BigID { get; set; }
    public string ShopID { get; set; }
    public string Key { get; set; }
}
