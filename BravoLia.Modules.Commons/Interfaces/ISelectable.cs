namespace BravoLia.Modules.Commons.Interfaces;

public interface ISelectable
{
    bool IsSelected { get; set; }
}
