using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.ShopBoss.Models;

internal class ShopBossNavigationItem : SmsMediaNavigationItem
{
    public ShopBossNavigationItem(IRegionManager rm) : base(rm, "ShopBoss", "ShopBossSyncPage")
    {
    }
}
