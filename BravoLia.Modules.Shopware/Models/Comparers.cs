using System.Collections.Generic;

namespace BravoLia.Modules.Shopware.Models
{
    internal class CustomerComparer : IEqualityComparer<CustomerExportModel>
    {
        public bool Equals(CustomerExportModel x, CustomerExportModel y) => x.Id == y.Id;

        public int GetHashCode(CustomerExportModel item) => item.Id.GetHashCode();
    }

    internal class ServiceComparer : IEqualityComparer<ServiceExportModel>
    {
        public bool Equals(ServiceExportModel x, ServiceExportModel y) => x.Id == y.Id;

        public int GetHashCode(ServiceExportModel item) => item.Id.GetHashCode();
    }

    internal class ServiceHazmatComparer : IEqualityComparer<ServiceHazmatsExportModel>
    {
        public bool Equals(ServiceHazmatsExportModel x, ServiceHazmatsExportModel y) => x.Id == y.Id;

        public int GetHashCode(ServiceHazmatsExportModel item) => item.Id.GetHashCode();
    }

    internal class ServiceInspectionComparer : IEqualityComparer<ServiceInspectionExportModel>
    {
        public bool Equals(ServiceInspectionExportModel x, ServiceInspectionExportModel y) => x.Id == y.Id;

        public int GetHashCode(ServiceInspectionExportModel item) => item.Id.GetHashCode();
    }

    internal class ServiceLaborComparer : IEqualityComparer<ServiceLaborsExportModel>
    {
        public bool Equals(ServiceLaborsExportModel x, ServiceLaborsExportModel y) => x.Id == y.Id;

        public int GetHashCode(ServiceLaborsExportModel item) => item.Id.GetHashCode();
    }

    internal class ServiceSubletComparer : IEqualityComparer<ServiceSubletExportModel>
    {
        public bool Equals(ServiceSubletExportModel x, ServiceSubletExportModel y) => x.Id == y.Id;

        public int GetHashCode(ServiceSubletExportModel item) => item.Id.GetHashCode();
    }

    internal class PastRecomendationComparer : IEqualityComparer<PastRecommendationExportModel>
    {
        public bool Equals(PastRecommendationExportModel x, PastRecommendationExportModel y) => x.Id == y.Id;

        public int GetHashCode(PastRecommendationExportModel item) => item.Id.GetHashCode();
    }

    internal class PaymentComparer : IEqualityComparer<PaymentExportModel>
    {
        public bool Equals(PaymentExportModel x, PaymentExportModel y) => x.Id == y.Id;

        public int GetHashCode(PaymentExportModel item) => item.Id.GetHashCode();
    }

    /// <summary>
    /// A vehicle yields a row per owner, so a row is the vehicle's Id with its CustomerId.
    /// </summary>
    internal class VehicleComparer : IEqualityComparer<VehicleExportModel>
    {
        public bool Equals(VehicleExportModel x, VehicleExportModel y) => x.Id == y.Id && x.CustomerId == y.CustomerId;

        public int GetHashCode(VehicleExportModel item) => item.Id.GetHashCode();
    }
}
