using System.Collections.ObjectModel;
using BravoLia.Modules.Kukui.Models;
using BravoLia.Modules.Kukui.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Kukui;

public class KukuiModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<KukuiSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new KukuiNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
