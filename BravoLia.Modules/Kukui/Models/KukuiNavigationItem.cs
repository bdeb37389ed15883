using Prism.Navigation.Regions;
using BravoLia.Modules.Commons.Models;

namespace BravoLia.Modules.Kukui.Models;

internal class KukuiNavigationItem : SocialMediaNavigationItem
{
    public KukuiNavigationItem(IRegionManager rm) : base(rm, "Kukui", "KukuiSyncPage")
    {
    }
}
