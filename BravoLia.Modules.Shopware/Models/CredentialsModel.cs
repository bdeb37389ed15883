using BravoLia.Modules.Commons.Interfaces;
using Prism.Mvvm;

namespace BravoLia.Modules.Shopware.Models
{
    /// <summary>
    /// A shop's log-in for the service: its tenant and shop, and the partner id and secret the
    /// service's requests carry.
    /// </summary>
    public class CredentialsModel : BindableBase, IHasBigID, ISelectable
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public string BigID { get; set; }
        public string URL { get; set; }
        public string TenantID { get; set; }
        public string ShopID { get; set; }
        public string PartnerID { get; set; }
        public string Secret { get; set; }
    }

    /// <summary>
    /// Scopes the lookups of exported rows to an account, and stamps its rows.
    /// </summary>
    internal record QueryParameter(string BigID, string ShopId) : IHasBigID;
}
