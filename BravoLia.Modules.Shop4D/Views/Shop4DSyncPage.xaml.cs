using System.Windows.Controls;

namespace BravoLia.Modules.Shop4D.Views;

public partial class Shop4DSyncPage : UserControl
{
    public Shop4DSyncPage()
    {
        InitializeComponent();
    }
}
