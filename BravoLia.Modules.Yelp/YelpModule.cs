using System.Collections.ObjectModel;
using BravoLia.Modules.Yelp.Models;
using BravoLia.Modules.Yelp.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Yelp;

public partial class YelpModule : IModule
{
	public void RegisterTypes(IContainerRegistry containerRegistry)
	{
		containerRegistry.RegisterForNavigation<YelpSyncPage>();
	}

	public void OnInitialized(IContainerProvider containerProvider)
	{
		containerProvider.Resolve<ObservableCollection<INavigationItem>>()
			.Add(new YelpNavigationItem(containerProvider.Resolve<IRegionManager>()));
	}
}
