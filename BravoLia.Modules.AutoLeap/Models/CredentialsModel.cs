using BravoLia.Modules.Commons.Interfaces;

using Prism.Mvvm;

namespace BravoLia.Modules.AutoLeap.Models;

/// <summary>
/// An AutoLeap log-in, read from OnlineSmsCredentials where ApplicationName is 'AutoLeap'.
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
    public string URL { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
}
