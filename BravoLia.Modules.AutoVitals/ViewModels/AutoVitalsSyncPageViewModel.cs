using System.Windows.Media.Animation;
using System.Windows.Threading;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using Prism.Navigation.Regions;

using System.Threading;
using System.Dynamic;
using BravoLia.Modules.AutoVitals.Clients;
using BravoLia.Modules.Commons.Models;
using BravoLia.Modules.Commons.Interfaces;
using BravoLia.Modules.Commons.Properties;

namespace BravoLia.Modules.AutoVitals.ViewModels
{
    public class AutoVitalsSyncPageViewModel : SocialMediaSyncPageViewModelBase
    {
        private readonly DatabaseClient _database;

        protected override string AppName => "AutoVitals";

        public override int DelayAfterSync => Settings.Default.AutoVitalsSyncDelay;

        protected override IDatabaseClient<SocialMediaCredentialsModel> GetDatabaseClient()
        {
            return _database;
        }

        protected override ISyncClient GetSyncClient(SocialMediaCredentialsModel item, CancellationToken ct)
        {
            return new SyncClient(_database, item, Settings.Default.AutoVitalsUseProxy);
        }

        public AutoVitalsSyncPageViewModel(IConfiguration configuration)
        {
            _database = new DatabaseClient(configuration);
        }
    }
}
