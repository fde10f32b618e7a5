using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Frontend.WPF.Dialogs;

namespace Desktop.Common.Dialogs.Product
{
    /// <summary>
    /// The new-product dialog: the product's number, name,
    /// model and make, filled in on the product it is shown for, with OK and Cancel.
    /// </summary>
    public class NewProductDialogView : DialogWindow
    {
        public NewProductDialogView(Domain.Product product)
            : base(OwnerType.Self)
        {
            Title = Languages.Language.GetLang("LANG_NEW_PRODUCT");
            SizeToContent = SizeToContent.WidthAndHeight;
            DataContext = product;

            var fields = new Grid { Margin = new Thickness(8) };
            fields.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            fields.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(240) });
            AddField(fields, 0, "LANG_NUMBER", nameof(Domain.Product.Number));
            AddField(fields, 1, "LANG_NAME", nameof(Domain.Product.Name));
            AddField(fields, 2, "LANG_MODEL", nameof(Domain.Product.ModelNumber));
            AddField(fields, 3, "LANG_FABRICATE", nameof(Domain.Product.Make));

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            var ok = new Button { Content = Languages.Language.GetLang("LANG_OK"), MinWidth = 80, IsDefault = true };
            ok.Click += (sender, args) => DialogResult = true;
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = Languages.Language.GetLang("LANG_CANCEL"), MinWidth = 80, IsCancel = true, Margin = new Thickness(6, 0, 0, 0) });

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
            var value = new TextBox { Margin = new Thickness(0, 2, 0, 2) };
            value.SetBinding(TextBox.TextProperty, new Binding(property) { Mode = BindingMode.TwoWay });
            Grid.SetRow(caption, row);
            Grid.SetRow(value, row);
            Grid.SetColumn(value, 1);
            grid.Children.Add(caption);
            grid.Children.Add(value);
        }
    }
}
