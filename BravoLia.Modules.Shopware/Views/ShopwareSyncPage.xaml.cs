using System.Windows.Controls;

namespace BravoLia.Modules.Shopware.Views;

public partial class ShopwareSyncPage : UserControl
{
	public ShopwareSyncPage()
	{
		InitializeComponent();
	}
}
