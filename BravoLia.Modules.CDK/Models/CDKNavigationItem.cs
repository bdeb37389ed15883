using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.CDK.Models;

internal class CDKNavigationItem : SmsMediaNavigationItem
{
    public CDKNavigationItem(IRegionManager rm) : base(rm, "CDK", "CDKSyncPage")
    {
    }
}
