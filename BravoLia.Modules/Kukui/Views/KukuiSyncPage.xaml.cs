using System.Windows.Controls;

namespace BravoLia.Modules.Kukui.Views;

public partial class KukuiSyncPage : UserControl
{
    public KukuiSyncPage()
    {
        InitializeComponent();
    }
}
