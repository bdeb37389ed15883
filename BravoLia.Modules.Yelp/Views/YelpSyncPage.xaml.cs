using System.Windows.Controls;

namespace BravoLia.Modules.Yelp.Views;

/// <summary>
/// Interaction logic for YelpSyncPage.xaml
/// </summary>
public partial class YelpSyncPage : UserControl
{
    public YelpSyncPage()
    {
        InitializeComponent();
    }
}
