using System.Collections.ObjectModel;
using BravoLia.Modules.Shop4D.Models;
using BravoLia.Modules.Shop4D.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Shop4D;

public class Shop4DModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<Shop4DSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new Shop4DNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
