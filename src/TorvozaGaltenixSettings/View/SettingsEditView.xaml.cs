using System;
using System.Windows;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// The dialog editing one settings row, a text field per column (SettingsEditViewModel).
    /// </summary>
    public partial class SettingsEditView : Window, IEditView
    {
        public SettingsEditView()
        {
            InitializeComponent();
            ContentRendered += (sender, e) => Displayed?.Invoke();
        }

        public event Action Ok;
        public event Action Cancel;
        public event Action Undo;
        public event Action Displayed;

        private void OnOk(object sender, RoutedEventArgs e) => Ok?.Invoke();

        private void OnUndo(object sender, RoutedEventArgs e) => Undo?.Invoke();

        private void OnCancel(object sender, RoutedEventArgs e) => Cancel?.Invoke();
    }
}
