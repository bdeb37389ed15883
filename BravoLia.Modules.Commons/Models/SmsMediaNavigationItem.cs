/*
 * Builds a first-level navigation entry with a filter icon, selected at creation; choosing it asks
 * the region manager to show the given page in TabRegion, then returns the item itself.
 */
using MaterialDesignExtensions.Model;

using MaterialDesignThemes.Wpf;

using Prism.Navigation.Regions;

namespace BravoLia.Modules.Commons.Models
{
    public class SmsMediaNavigationItem : FirstLevelNavigationItem
    {
        public SmsMediaNavigationItem(IRegionManager rm, string label, string page)
        {
            Label = label;
            Icon = PackIconKind.Filter;
            IsSelected = true;

            //  Select the region to navigate to when the item is clicked
            NavigationItemSelectedCallback = _ =>
            {
                rm.RequestNavigate("TabRegion", page);
                return this;
            };
        }
    }
}
