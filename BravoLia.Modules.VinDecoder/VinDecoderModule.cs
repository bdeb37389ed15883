using System.Collections.ObjectModel;
using BravoLia.Modules.VinDecoder.Models;
using BravoLia.Modules.VinDecoder.Views;
using MaterialDesignExtensions.Model;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.VinDecoder;

public class VinDecoderModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<VinDecoderSyncPage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<ObservableCollection<INavigationItem>>()
            .Add(new VinDecoderNavigationItem(containerProvider.Resolve<IRegionManager>()));
    }
}
