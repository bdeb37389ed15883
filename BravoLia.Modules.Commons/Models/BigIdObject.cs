/*
 * Wraps a single string identifier as an IHasBigID implementation.
 */
using BravoLia.Modules.Commons.Interfaces;

namespace BravoLia.Modules.Commons.Models;
public class BigIdObject : IHasBigID
{
    public string BigID { get; set; }
    public BigIdObject(string bigId)
    {
        BigID = bigId;
    }
}
