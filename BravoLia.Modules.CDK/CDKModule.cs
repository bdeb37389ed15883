using System.Collections.ObjectModel;
using BravoLia.Modules.CDK.Models;
using BravoLia.Modules.CDK.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.CDK;

public class CDKModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<CDKSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new CDKNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
