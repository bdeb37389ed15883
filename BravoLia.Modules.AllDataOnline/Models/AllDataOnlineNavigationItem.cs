using BravoLia.Modules.Commons.Models;

using Prism.Navigation.Regions;

namespace BravoLia.Modules.AllDataOnline.Models;

internal class AllDataOnlineNavigationItem : SmsMediaNavigationItem
{
    public AllDataOnlineNavigationItem(IRegionManager rm) : base(rm, "AllDataOnline", "AllDataOnlineSyncPage")
    {
    }
}
