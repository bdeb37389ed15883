using Prism.Ioc;
using Prism.Modularity;

namespace BravoLia.Modules.AutoVitals
{
    public class AutoVitalsModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
