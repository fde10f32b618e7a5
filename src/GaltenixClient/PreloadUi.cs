using System.Windows;
using System.Windows.Controls;

namespace Galtenix.Client
{
    /// <summary>
    /// An invisible window holding the common controls: showing it once loads their styles and
    /// templates, so the first real window opens quickly.
    /// </summary>
    public sealed class PreloadUi : Window
    {
        public PreloadUi()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Opacity = 0;
            Width = 1;
            Height = 1;
            Left = -100;
            Top = -100;

            var panel = new StackPanel();
            panel.Children.Add(new TextBox());
            panel.Children.Add(new PasswordBox());
            panel.Children.Add(new ComboBox());
            panel.Children.Add(new Button());
            panel.Children.Add(new CheckBox());
            panel.Children.Add(new ListBox());
            panel.Children.Add(new DataGrid());
            panel.Children.Add(new TreeView());
            panel.Children.Add(new TabControl());
            Content = panel;
        }
    }
}
