/*
 * Two equality comparers for repair order export models, both hashing on Id alone so items sharing
 * an Id meet before Equals decides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BravoLia.Modules.Shopware.Models
{
    internal class RepairOrderComparer : IEqualityComparer<RepairOrderExportModel>
    {
        public bool Equals(RepairOrderExportModel x, RepairOrderExportModel y)
        {
            // Both Id and Vehicle_Id must match, compared ordinally, so case differences count.
            return string.Equals(x.Id, y.Id) && string.Equals(x.Vehicle_Id, y.Vehicle_Id);
        }

        public int GetHashCode(RepairOrderExportModel item)
        {
            return item.Id.GetHashCode();
        }
    }

    internal class RepairOrderUpdateComparer : IEqualityComparer<RepairOrderExportModel>
    {
        public bool Equals(RepairOrderExportModel x, RepairOrderExportModel y)
        {
            // Counts as a match only for the same Id whose Updated_At values both parse, assuming
            // UTC, to different times; identical or unparseable timestamps yield false.
            return string.Equals(x.Id, y.Id) && DateTime.TryParse(x.Updated_At, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTime xUpdatedAt) && DateTime.TryParse(y.Updated_At, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTime yUpdatedAt) && !xUpdatedAt.Equals(yUpdatedAt);
        }

        public int GetHashCode(RepairOrderExportModel item)
        {
            return item.Id.GetHashCode();
        }
    }
}
