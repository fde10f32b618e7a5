using System.Windows;
using System.Windows.Controls;
using Galtenix.Client.Toolbar;

namespace Galtenix.Client
{
    /// <summary>
    /// The client's main window: the ribbon toolbar on top, the main views below it.
    /// </summary>
    public sealed class ClientMainWindow : Window
    {
        public ClientMainWindow(string title)
        {
            Title = title;
            WindowState = WindowState.Maximized;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var toolbar = new ToolbarView();
            DockPanel.SetDock(toolbar, Dock.Top);
            MainViews = new ContentControl();
            var layout = new DockPanel();
            layout.Children.Add(toolbar);
            layout.Children.Add(MainViews);
            Content = layout;
        }

        /// <summary>
        /// Where the main view the user has chosen is shown.
        /// </summary>
        public ContentControl MainViews { get; }
    }
}
