using System.Windows.Controls;

namespace BravoLia.Modules.Protractor.Views;

public partial class ProtractorSyncPage : UserControl
{
    public ProtractorSyncPage()
    {
        InitializeComponent();
    }
}
