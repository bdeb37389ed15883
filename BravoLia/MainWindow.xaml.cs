using System.Collections.ObjectModel;
using System.Windows;
using MaterialDesignExtensions.Model;

namespace BravoLia;

public partial class MainWindow : Window
{
    public MainWindow(ObservableCollection<INavigationItem> navigationItems)
    {
        InitializeComponent();
        DataContext = navigationItems;
    }
}
