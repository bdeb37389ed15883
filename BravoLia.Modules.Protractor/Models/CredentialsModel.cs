using BravoLia.Modules.Commons.Interfaces;
using Prism.Mvvm;

namespace BravoLia.Modules.Protractor.Models;

/// <summary>
/// A Protractor account from OnlineSmsCredentials (ApplicationName 'Protractor'): the service's
/// connection id of the shop (Other1) and a display name (Other2).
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
    public string ConnectionId { get; set; }
    public string Name { get; set; }
}
