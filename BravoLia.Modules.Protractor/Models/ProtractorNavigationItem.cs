using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Protractor.Models;

internal class ProtractorNavigationItem : SmsMediaNavigationItem
{
    public ProtractorNavigationItem(IRegionManager rm) : base(rm, "Protractor", "ProtractorSyncPage")
    {
    }
}
