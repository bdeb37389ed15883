using System.Collections.ObjectModel;
using BravoLia.Modules.Protractor.Models;
using BravoLia.Modules.Protractor.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.Protractor;

public class ProtractorModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<ProtractorSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new ProtractorNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
