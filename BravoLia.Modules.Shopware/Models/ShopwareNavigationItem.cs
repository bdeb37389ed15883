using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Shopware.Models;

internal class ShopwareNavigationItem(IRegionManager rm) : SmsMediaNavigationItem(rm, "Shopware", "ShopwareSyncPage");
