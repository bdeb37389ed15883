using System.Collections.ObjectModel;
using BravoLia.Modules.Shopware.Models;
using BravoLia.Modules.Shopware.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Shopware;

public class ShopwareModule : IModule
{
	public void RegisterTypes(IContainerRegistry containerRegistry)
	{
		containerRegistry.RegisterForNavigation<ShopwareSyncPage>();
	}

	public void OnInitialized(IContainerProvider containerProvider)
	{
		containerProvider.Resolve<ObservableCollection<INavigationItem>>()
			.Add(new ShopwareNavigationItem(containerProvider.Resolve<IRegionManager>()));
	}
}
