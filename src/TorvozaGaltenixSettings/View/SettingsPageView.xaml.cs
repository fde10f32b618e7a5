using System;
using System.Windows;
using System.Windows.Controls;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// One settings table with its add/edit/delete buttons and save, undo and close
    /// (SettingsPageViewModel).
    /// </summary>
    public partial class SettingsPageView : UserControl, IView
    {
        public SettingsPageView()
        {
            InitializeComponent();
        }

        public event Action Save;
        public event Action Undo;
        public event Action Close;

        private void OnSave(object sender, RoutedEventArgs e) => Save?.Invoke();

        private void OnUndo(object sender, RoutedEventArgs e) => Undo?.Invoke();

        private void OnClose(object sender, RoutedEventArgs e) => Close?.Invoke();
    }
}
