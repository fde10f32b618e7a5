using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Frontend.WPF.Dialogs;
using Frontend.WPF.View;

namespace Desktop.Common.Search
{
    /// <summary>
    /// The window of the tree/list selection dialogs: a search box, the tree of parents
    /// (TreeView.View, hidden by TreeVisibility) beside the list of Items (Description, IsItalic,
    /// IsSelected), and the OK and Cancel buttons (OkCommand, CancelCommand).
    /// </summary>
    public class SearchDialogView : DialogWindow, IView
    {
        public SearchDialogView(Window owner, string title, SelectionMode selectionMode)
            : base(owner)
        {
            Title = title;
            Width = 800;
            Height = 600;

            var grid = new Grid { Margin = new Thickness(6) };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            var search = new TextBox { Margin = new Thickness(0, 0, 0, 6) };
            search.SetBinding(TextBox.TextProperty, new Binding("SearchTerm") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Grid.SetColumnSpan(search, 2);
            grid.Children.Add(search);

            var tree = new ContentControl { Margin = new Thickness(0, 0, 6, 0) };
            tree.SetBinding(ContentControl.ContentProperty, new Binding("TreeView.View"));
            tree.SetBinding(VisibilityProperty, new Binding("TreeVisibility"));
            Grid.SetRow(tree, 1);
            grid.Children.Add(tree);

            var itemStyle = new Style(typeof(ListBoxItem));
            itemStyle.Setters.Add(new Setter(ListBoxItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new Setter(FontStyleProperty, new Binding("FontStyle")));
            var list = new ListBox { SelectionMode = selectionMode, DisplayMemberPath = "Description", ItemContainerStyle = itemStyle };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
            list.MouseDoubleClick += (sender, args) => (DataContext as Desktop.Common.SearchLegacy.ISearchDialogViewModel)?.OnDoubleClick();
            Grid.SetRow(list, 1);
            Grid.SetColumn(list, 1);
            grid.Children.Add(list);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 6, 0, 0) };
            var ok = new Button { Content = Languages.Language.GetLang("LANG_OK"), MinWidth = 80, IsDefault = true };
            ok.SetBinding(Button.CommandProperty, new Binding("OkCommand"));
            var cancel = new Button { Content = Languages.Language.GetLang("LANG_CANCEL"), MinWidth = 80, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            Grid.SetRow(buttons, 2);
            Grid.SetColumnSpan(buttons, 2);
            grid.Children.Add(buttons);

            Content = grid;
        }
    }
}
