using System.Windows;
using System.Windows.Controls;

namespace BravoLia.Modules.AutoVitals.Views
{
    /// <summary>
    /// Interaction logic for AutoVitalsSyncPage.xaml
    /// </summary>
    public partial class AutoVitalsSyncPage : UserControl
    {
        public AutoVitalsSyncPage()
        {
            InitializeComponent();
        }
    }
}
