using Prism.Navigation.Regions;
using Commons = BravoLia.Modules.Commons.Models;

namespace BravoLia.Modules.Google.Models
{
    internal class GoogleNavigationItem : Commons.SocialMediaNavigationItem
    {
        public GoogleNavigationItem(IRegionManager rm) :
            base(rm, appName: "Google", viewName: "GoogleSyncPage")
        {
        }
    }
}
