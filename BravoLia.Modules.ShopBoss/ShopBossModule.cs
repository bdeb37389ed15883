using System.Collections.ObjectModel;
using BravoLia.Modules.ShopBoss.Models;
using BravoLia.Modules.ShopBoss.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.ShopBoss;

public class ShopBossModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<ShopBossSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new ShopBossNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
