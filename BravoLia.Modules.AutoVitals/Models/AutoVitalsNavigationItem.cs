using Prism.Navigation.Regions;

using BravoLia.Modules.Commons.Models;

namespace BravoLia.Modules.AutoVitals.Models
{
    class AutoVitalsNavigationItem : SocialMediaNavigationItem
    {
        public AutoVitalsNavigationItem(IRegionManager rm) : base(rm, "AutoVitals", "AutoVitalsSyncPage")
        {
        }
    }
}
