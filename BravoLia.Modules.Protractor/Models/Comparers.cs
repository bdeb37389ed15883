using System.Diagnostics.CodeAnalysis;

namespace BravoLia.Modules.Protractor.Models;

// A record is the same when its ID and its LastModifiedTime match: a record changed since its
// export is exported again, one brought back by an overlapping window is not.

internal class ContactComparer : IEqualityComparer<ContactExportModel>
{
    public bool Equals(ContactExportModel x, ContactExportModel y)
        => string.Equals(x.ID, y.ID) && x.LastModifiedTime == y.LastModifiedTime;

    public int GetHashCode([DisallowNull] ContactExportModel obj) => obj.ID?.GetHashCode() ?? 0;
}

internal class InvoiceComparer : IEqualityComparer<InvoiceExportModel>
{
    public bool Equals(InvoiceExportModel x, InvoiceExportModel y)
        => string.Equals(x.ID, y.ID) && x.LastModifiedTime == y.LastModifiedTime;

    public int GetHashCode([DisallowNull] InvoiceExportModel obj) => obj.ID?.GetHashCode() ?? 0;
}

internal class ServicePackageComparer : IEqualityComparer<ServicePackagesExportModel>
{
    public bool Equals(ServicePackagesExportModel x, ServicePackagesExportModel y)
        => string.Equals(x.ID, y.ID) && x.LastModifiedTime == y.LastModifiedTime;

    public int GetHashCode([DisallowNull] ServicePackagesExportModel obj) => obj.ID?.GetHashCode() ?? 0;
}

internal class ServiceItemComparer : IEqualityComparer<ServiceItemExportModel>
{
    public bool Equals(ServiceItemExportModel x, ServiceItemExportModel y)
        => string.Equals(x.ID, y.ID) && x.LastModifiedTime == y.LastModifiedTime;

    public int GetHashCode([DisallowNull] ServiceItemExportModel obj) => obj.ID?.GetHashCode() ?? 0;
}

internal class AppointmentComparer : IEqualityComparer<AppointmentExportModel>
{
    public bool Equals(AppointmentExportModel x, AppointmentExportModel y)
        => string.Equals(x.ID, y.ID) && x.LastModifiedTime == y.LastModifiedTime;

    public int GetHashCode([DisallowNull] AppointmentExportModel obj) => obj.ID?.GetHashCode() ?? 0;
}
