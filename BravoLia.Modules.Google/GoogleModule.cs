using BravoLia.Modules.Google.Models;
using BravoLia.Modules.Google.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;
using System.Collections.ObjectModel;

namespace BravoLia.Modules.Google;

public class GoogleModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<GoogleSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new GoogleNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
