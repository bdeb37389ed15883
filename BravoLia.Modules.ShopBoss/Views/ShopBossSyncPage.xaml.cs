using System.Windows.Controls;

namespace BravoLia.Modules.ShopBoss.Views;

public partial class ShopBossSyncPage : UserControl
{
    public ShopBossSyncPage()
    {
        InitializeComponent();
    }
}
