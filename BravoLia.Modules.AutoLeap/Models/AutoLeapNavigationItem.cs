using BravoLia.Modules.Commons.Models;

using Prism.Navigation.Regions;

namespace BravoLia.Modules.AutoLeap.Models;

internal class AutoLeapNavigationItem : SmsMediaNavigationItem
{
    public AutoLeapNavigationItem(IRegionManager rm) : base(rm, "AutoLeap", "AutoLeapSyncPage")
    {
    }
}
