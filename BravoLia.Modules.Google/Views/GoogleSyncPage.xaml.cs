using System.Windows.Controls;

namespace BravoLia.Modules.Google.Views;

public partial class GoogleSyncPage : UserControl
{
    public GoogleSyncPage()
    {
        InitializeComponent();
    }
}
