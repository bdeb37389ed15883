using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.VastOnline.Models;

internal class VastOnlineNavigationItem : SmsMediaNavigationItem
{
    public VastOnlineNavigationItem(IRegionManager rm) : base(rm, "VastOnline", "VastOnlineSyncPage")
    {
    }
}
