/*
 * Holds one review, of which only Name, Rating and Comments are written by Newtonsoft.Json; BigID
 * is AccountID as decimal text, and setting a non-numeric BigID throws.
 */
using System.Security.Policy;

using BravoLia.Modules.Commons.Interfaces;

using Newtonsoft.Json;

namespace BravoLia.Modules.Commons.Models;

public class ReviewExportModel : IHasBigID
{
    public string Name { get; set; }
    public string Rating { get; set; }
    public string Comments { get; set; }
    [JsonIgnore] public string Date { get; set; }
    [JsonIgnore] public string RequestURL { get; set; }

    #region Internals

    [JsonIgnore]
    public int AccountID { get; set; }

    [JsonIgnore]
    public string BigID
    {
        get { return AccountID.ToString(); }
        set { AccountID = int.Parse(value); }
    }
    #endregion
}
