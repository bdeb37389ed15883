using BravoLia.Modules.Yelp.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BravoLia.Modules.Yelp;

public partial class YelpModule : IModule
{
	public void OnInitialized(IContainerProvider containerProvider)
	{
	}
}
