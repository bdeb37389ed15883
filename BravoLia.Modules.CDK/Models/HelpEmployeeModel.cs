using BravoLia.Modules.CDK.Interfaces;
using BravoLia.Modules.Commons.Interfaces;
using System.Xml.Serialization;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// Represents the help employee model.
/// </summary>
[XmlRoot(ElementName = "HelpEmployee", Namespace = "http://www.dmotorworks.com/pip-extract-help-employee")]
public class HelpEmployeeModel : IHelpEmployeeModel
{

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name { get; set; }

}
