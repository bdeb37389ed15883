using BravoLia.Modules.AutoVitals.Models;
using BravoLia.Modules.AutoVitals.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;
using System.Collections.ObjectModel;

namespace BravoLia.Modules.AutoVitals
{
    public class AutoVitalsModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<AutoVitalsSyncPage>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<ObservableCollection<INavigationItem>>()
                .Add(new AutoVitalsNavigationItem(containerProvider.Resolve<IRegionManager>()));
        }
    }
}
