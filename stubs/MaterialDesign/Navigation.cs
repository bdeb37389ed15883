// Stand-in for MaterialDesignThemes and MaterialDesignExtensions (not served here): the icon kinds, the
// navigation items and a side navigation that calls an item's callback when it is picked.
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        Filter,
        NewBoxOutline,
    }
}

namespace MaterialDesignExtensions.Model
{
    public interface INavigationItem
    {
        bool IsSelected { get; set; }
    }

    public class FirstLevelNavigationItem : INavigationItem
    {
        public string? Label { get; set; }
        public object? Icon { get; set; }
        public bool IsSelected { get; set; }
        public Func<INavigationItem, object>? NavigationItemSelectedCallback { get; set; }
    }
}

namespace MaterialDesignExtensions.Controls
{
    using MaterialDesignExtensions.Model;

    public class SideNavigation : ListBox
    {
        public SideNavigation()
        {
            DisplayMemberPath = nameof(FirstLevelNavigationItem.Label);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is FirstLevelNavigationItem item)
                item.NavigationItemSelectedCallback?.Invoke(item);
        }
    }
}
