using BravoLia.Modules.Commons.Interfaces;
using Prism.Mvvm;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// A CDK dealer's log-in, read from OnlineSmsCredentials under the aliases the credentials query
/// gives (Other1 as DealerId, URL as BaseURL, Other2 as Name).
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
    public string DealerId { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public string BaseURL { get; set; }
    public string Name { get; set; }
}
