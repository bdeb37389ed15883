namespace BravoLia.Modules.CDK.Interfaces;

/// <summary>
/// A help employee as the help-employee extract gives it.
/// </summary>
public interface IHelpEmployeeModel
{
    string Id { get; set; }
    string Name { get; set; }
}
