/*
 * Builds a first-level navigation entry with a new-box outline icon, selected at creation;
 * choosing it asks the region manager to show the given page in TabRegion, then returns the item
 * itself.
 */
using Prism.Navigation.Regions;

using MaterialDesignExtensions.Model;

using MaterialDesignThemes.Wpf;

namespace BravoLia.Modules.Commons.Models
{
    public class SocialMediaNavigationItem : FirstLevelNavigationItem
    {
        public SocialMediaNavigationItem(IRegionManager rm, string label, string page)
        {
            Label = label;
            Icon = PackIconKind.NewBoxOutline;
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
