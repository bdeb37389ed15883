using System.Collections.ObjectModel;

using BravoLia.Modules.AllDataOnline.Models;
using BravoLia.Modules.AllDataOnline.Views;

using MaterialDesignExtensions.Model;

using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.AllDataOnline;

public class AllDataOnlineModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<AllDataOnlineSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new AllDataOnlineNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
