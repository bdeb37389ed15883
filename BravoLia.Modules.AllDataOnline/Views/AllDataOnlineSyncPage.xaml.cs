using System.Windows.Controls;

namespace BravoLia.Modules.AllDataOnline.Views;

public partial class AllDataOnlineSyncPage : UserControl
{
    public AllDataOnlineSyncPage()
    {
        InitializeComponent();
    }
}
