using System;
using System.Windows;
using System.Windows.Controls;
using Frontend.WPF.View;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// The project's logos, one ImageEditView each, with save, undo and close
    /// (LogoEditDetailViewModel).
    /// </summary>
    public partial class LogoEditDetailView : UserControl, IView
    {
        public LogoEditDetailView()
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
