using BravoLia.Modules.Commons.Interfaces;
using Newtonsoft.Json;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// Represents the help employee export model.
/// </summary>
internal class HelpEmployeeExportModel : IHasBigID
{

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    [JsonIgnore]
    public string Name { get; set; }

    /// <summary>
    /// BigID is left out of the JSON, so an exported help employee carries only Id; Name stays in
    /// memory for local use. A new property is serialized unless it is given JsonIgnore too.
    /// </summary>
    [JsonIgnore]
    public string BigID { get; set; }

}
