using System;
using System.Windows;
using System.Windows.Controls;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// Moves the selected rows of a table with a position column up or down (SettingsTablePositionViewModel).
    /// </summary>
    public partial class SettingsTablePositionView : UserControl, IView
    {
        public SettingsTablePositionView()
        {
            InitializeComponent();
        }

        public event Action Up;
        public event Action Down;

        private void OnUp(object sender, RoutedEventArgs e) => Up?.Invoke();

        private void OnDown(object sender, RoutedEventArgs e) => Down?.Invoke();
    }
}
