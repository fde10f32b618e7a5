using System;
using System.Windows;
using System.Windows.Controls;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// The add, edit and delete buttons of a settings page (SettingsControlViewModel).
    /// </summary>
    public partial class SettingsControlView : UserControl, IView
    {
        public SettingsControlView()
        {
            InitializeComponent();
        }

        public event Action Add;
        public event Action Edit;
        public event Action Delete;

        private void OnAdd(object sender, RoutedEventArgs e) => Add?.Invoke();

        private void OnEdit(object sender, RoutedEventArgs e) => Edit?.Invoke();

        private void OnDelete(object sender, RoutedEventArgs e) => Delete?.Invoke();
    }
}
