using System.Collections.ObjectModel;

using BravoLia.Modules.AutoLeap.Models;
using BravoLia.Modules.AutoLeap.Views;

using MaterialDesignExtensions.Model;

using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.AutoLeap;

public class AutoLeapModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<AutoLeapSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new AutoLeapNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
