using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using BravoLia.Modules.AutoVitals.Models;

namespace BravoLia.Modules.AutoVitals.Models
{
    class AutoVitalsReviewItemComparer : IEqualityComparer<AutoVitalsReviewExportModel>
    {
        public bool Equals(AutoVitalsReviewExportModel x, AutoVitalsReviewExportModel y)
        {
            return string.Equals(x.Name, y.Name)
                && string.Equals(x.City, y.City)
                && string.Equals(x.State, y.State)
                && string.Equals(x.Vehicle, y.Vehicle)
                && string.Equals(x.Service, y.Service)
                && string.Equals(x.Date, y.Date)
                && string.Equals(x.Rating, y.Rating)
                && string.Equals(x.Comments, y.Comments);
        }

        public int GetHashCode([DisallowNull] AutoVitalsReviewExportModel obj)
        {
            return obj.Name?.GetHashCode() ?? 0;
        }
    }
}
