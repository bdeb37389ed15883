namespace BravoLia.Modules.Commons.Interfaces;

public interface IHasBigID
{
    string BigID { get; }
}
