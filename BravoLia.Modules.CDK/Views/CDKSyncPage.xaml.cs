using System.Windows.Controls;

namespace BravoLia.Modules.CDK.Views;

public partial class CDKSyncPage : UserControl
{
    public CDKSyncPage()
    {
        InitializeComponent();
    }
}
