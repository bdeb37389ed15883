using Prism.Navigation.Regions;
using BravoLia.Modules.Commons.Models;

namespace BravoLia.Modules.Yelp.Models;

internal class YelpNavigationItem : SocialMediaNavigationItem
{
	public YelpNavigationItem(IRegionManager rm) : base(rm, "Yelp", "YelpSyncPage")
	{
	}
}
