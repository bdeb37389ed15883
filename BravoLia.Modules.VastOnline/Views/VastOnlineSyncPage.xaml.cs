/*
 * Code-behind for a WPF user control with no logic beyond loading its markup.
 */
using System.Windows.Controls;

namespace BravoLia.Modules.VastOnline.Views;

/// <summary>
/// VastOnlineSyncPage.xaml 的交互逻辑
/// </summary>
public partial class VastOnlineSyncPage : UserControl
{
    public VastOnlineSyncPage()
    {
        // Builds the elements declared in the XAML.
        InitializeComponent();
    }
}
