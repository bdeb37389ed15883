/*
 * Treats reviews as equal when Name, Rating and Comments match ordinally, and hashes on Name alone
 * so equal items share a hash; a null Name hashes to 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace BravoLia.Modules.Commons.Models
{
    public class ReviewItemComparer : IEqualityComparer<ReviewExportModel>
    {
        public bool Equals(ReviewExportModel x, ReviewExportModel y)
        {
            return string.Equals(x.Name, y.Name)
               && string.Equals(x.Rating, y.Rating)
               && string.Equals(x.Comments, y.Comments);
        }

        public int GetHashCode([DisallowNull] ReviewExportModel obj)
        {
            return obj.Name?.GetHashCode() ?? 0;
        }
    }
}
