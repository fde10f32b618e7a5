using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Frontend.WPF.Dialogs;

namespace Desktop.Articles.ProductDialog
{
    /// <summary>
    /// The product dialog: the product's number and name,
    /// and buttons that step to the previous and next product of the list.
    /// </summary>
    public class ProductDialogView : DialogWindow
    {
        public ProductDialogView() : this("LANG_PRODUCT")
        {
        }

        /// <summary>The same form under another title (the article dialog shows it too).</summary>
        protected ProductDialogView(string titleKey)
        {
            Title = Languages.Language.GetLang(titleKey);
            SizeToContent = SizeToContent.WidthAndHeight;

            var fields = new Grid { Margin = new Thickness(8) };
            fields.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            fields.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(240) });
            AddField(fields, 0, "LANG_NUMBER", nameof(ProductDialogViewModel.Number));
            AddField(fields, 1, "LANG_NAME", nameof(ProductDialogViewModel.Name));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            buttons.Children.Add(CommandButton("<", nameof(ProductDialogViewModel.GoPrevCommand)));
            buttons.Children.Add(CommandButton(">", nameof(ProductDialogViewModel.GoNextCommand)));

            var content = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            content.Children.Add(buttons);
            content.Children.Add(fields);
            Content = content;
        }

        private static void AddField(Grid grid, int row, string label, string property)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var caption = new TextBlock { Text = Languages.Language.GetLang(label), Margin = new Thickness(0, 2, 8, 2) };
            var value = new TextBox { IsReadOnly = true, Margin = new Thickness(0, 2, 0, 2) };
            value.SetBinding(TextBox.TextProperty, new Binding(property) { Mode = BindingMode.OneWay });
            Grid.SetRow(caption, row);
            Grid.SetRow(value, row);
            Grid.SetColumn(value, 1);
            grid.Children.Add(caption);
            grid.Children.Add(value);
        }

        private static Button CommandButton(string text, string command)
        {
            var button = new Button { Content = text, MinWidth = 40, Margin = new Thickness(4, 0, 0, 0) };
            button.SetBinding(Button.CommandProperty, new Binding(command));
            return button;
        }
    }
}
