using System.Collections.ObjectModel;
using BravoLia.Modules.VastOnline.Models;
using BravoLia.Modules.VastOnline.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.VastOnline;

public class VastOnlineModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<VastOnlineSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new VastOnlineNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
