using Prism.Navigation.Regions;

namespace BravoLia.Modules.Google.Models
{
    using Commons = BravoLia.Modules.Commons.Models;
    internal class GoogleNavigationItem : Commons.SocialMediaNavigationItem
    {
        public GoogleNavigationItem(IRegionManager rm) :
            base(rm, label: "Google", page: "GoogleSyncPage")
        {
        }
    }
}
