// Stand-in for Prism (not served here): regions and navigation by view name, the members this program calls.
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;

namespace Prism.Navigation.Regions
{
    public interface IRegionManager
    {
        void RequestNavigate(string regionName, string source);
    }

    public class RegionManager(IContainerProvider container) : IRegionManager
    {
        private static readonly Dictionary<string, ContentControl> _regions = new();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager),
            new PropertyMetadata(null, (d, e) => _regions[(string)e.NewValue] = (ContentControl)d));

        public static void SetRegionName(DependencyObject target, string value) => target.SetValue(RegionNameProperty, value);

        public static string GetRegionName(DependencyObject target) => (string)target.GetValue(RegionNameProperty);

        /// <summary>
        /// Shows the view registered under the name; a view with no DataContext gets the view model
        /// named by convention (Views.XPage becomes ViewModels.XPageViewModel).
        /// </summary>
        public void RequestNavigate(string regionName, string source)
        {
            var view = (FrameworkElement)container.Resolve(typeof(object), source);
            if (view.DataContext == null)
            {
                var viewType = view.GetType();
                var viewModelName = viewType.FullName!.Replace(".Views.", ".ViewModels.") + "ViewModel";
                var viewModelType = viewType.Assembly.GetType(viewModelName);
                if (viewModelType != null)
                    view.DataContext = container.Resolve(viewModelType);
            }
            _regions[regionName].Content = view;
        }
    }
}

namespace Prism.DryIoc
{
    using Prism.Modularity;
    using Prism.Navigation.Regions;

    /// <summary>Starts the container, the modules and the shell, in Prism's order.</summary>
    public abstract class PrismApplication : Application
    {
        protected Container Container { get; } = new();

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Container.RegisterInstance(typeof(IContainerProvider), Container);
            Container.RegisterSingleton(typeof(IRegionManager), typeof(RegionManager));
            RegisterTypes(Container);
            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            var modules = catalog.Modules.Select(t => (IModule)Container.Resolve(t)).ToList();
            foreach (var module in modules) module.RegisterTypes(Container);
            var shell = CreateShell();
            foreach (var module in modules) module.OnInitialized(Container);
            MainWindow = shell;
            shell.Show();
        }
    }
}
