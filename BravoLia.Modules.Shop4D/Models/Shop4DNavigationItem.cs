using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Shop4D.Models;

internal class Shop4DNavigationItem : SmsMediaNavigationItem
{
    public Shop4DNavigationItem(IRegionManager rm) : base(rm, "Shop4D", "Shop4DSyncPage")
    {
    }
}
