using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BravoLia.Modules.Commons.Views;

/// <summary>
/// The body every sync page shows: the accounts with check boxes, the page's buttons and the
/// status line. The accounts are loaded when the page is shown.
/// </summary>
public partial class SyncPageBody : UserControl
{
    public SyncPageBody()
    {
        InitializeComponent();
        Loaded += (_, _) => (DataContext?.GetType().GetProperty("LoadCommand")?.GetValue(DataContext) as ICommand)?.Execute(null);
    }
}
