using BravoLia.Modules.Google.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BravoLia.Modules.Google;

public class GoogleModule : IModule
{
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
