using System.Windows.Controls;

namespace BravoLia.Modules.AutoLeap.Views;

public partial class AutoLeapSyncPage : UserControl
{
    public AutoLeapSyncPage()
    {
        InitializeComponent();
    }
}
