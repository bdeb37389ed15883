using BravoLia.Modules.Commons.Interfaces;
using Prism.Mvvm;

namespace BravoLia.Modules.VastOnline.Models;

/// <summary>
/// A VastOnline log-in from OnlineSmsCredentials: BaseURL is its URL column, Name its Other2.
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
    public string? Username { get; set; }
    public string? Password { get; set; }
    public string Name { get; set; }
}
