using System.Collections.ObjectModel;
using System.Windows;
using BravoLia.Modules.AllDataOnline;
using BravoLia.Modules.AutoLeap;
using BravoLia.Modules.AutoVitals;
using BravoLia.Modules.CDK;
using BravoLia.Modules.Google;
using BravoLia.Modules.Commons.Properties;
using BravoLia.Modules.Commons.Utils;
using BravoLia.Modules.Kukui;
using BravoLia.Modules.Protractor;
using BravoLia.Modules.Shop4D;
using BravoLia.Modules.ShopBoss;
using BravoLia.Modules.Shopware;
using BravoLia.Modules.VastOnline;
using BravoLia.Modules.VinDecoder;
using BravoLia.Modules.Yelp;
using MaterialDesignExtensions.Model;
using Microsoft.Extensions.Configuration;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Modularity;
using Serilog;

namespace BravoLia;

public partial class App : PrismApplication
{
    private readonly IConfiguration _configuration = new ConfigurationBuilder()
        .SetBasePath(AppContext.BaseDirectory)
        .AddJsonFile("appsettings.json")
        .Build();

    protected override void OnStartup(StartupEventArgs e)
    {
        Log.Logger = LogUtils.GetAlriVanConfiguration(_configuration).CreateLogger();
        base.OnStartup(e);
    }

    protected override void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterInstance<IConfiguration>(_configuration);
        containerRegistry.RegisterInstance(new ObservableCollection<INavigationItem>());
    }

    protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
    {
        moduleCatalog.AddModule<AllDataOnlineModule>();
        moduleCatalog.AddModule<AutoLeapModule>();
        moduleCatalog.AddModule<AutoVitalsModule>();
        moduleCatalog.AddModule<CDKModule>();
        moduleCatalog.AddModule<GoogleModule>();
        moduleCatalog.AddModule<KukuiModule>();
        moduleCatalog.AddModule<ProtractorModule>();
        moduleCatalog.AddModule<Shop4DModule>();
        moduleCatalog.AddModule<ShopBossModule>();
        moduleCatalog.AddModule<ShopwareModule>();
        moduleCatalog.AddModule<VastOnlineModule>();
        moduleCatalog.AddModule<VinDecoderModule>();
        moduleCatalog.AddModule<YelpModule>();
    }

    protected override Window CreateShell() => Container.Resolve<MainWindow>();

    protected override void OnExit(ExitEventArgs e)
    {
        Settings.Default.Save();
        Log.CloseAndFlush();
        base.OnExit(e);
    }
}
