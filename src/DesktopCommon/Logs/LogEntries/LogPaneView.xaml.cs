using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Desktop.Common.Panes;
using Frontend.Controls.WPF.GridListView;
using Frontend.WPF.View;
using Frontend.WPF.ViewModels;

namespace Desktop.Common.Logs.LogEntries
{
    /// <summary>
    /// Shows the log pane's current pane: its own view, or, for a log list without one, a grid
    /// list of its rows in its columns. The log pane is active while the view is loaded; the
    /// current pane is shown (and activated) while it is current.
    /// </summary>
    public partial class LogPaneView : IView
    {
        private IPaneViewModel shownPane;

        public LogPaneView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.OldValue is INotifyPropertyChanged oldPane)
                    oldPane.PropertyChanged -= OnPanePropertyChanged;
                if (e.NewValue is INotifyPropertyChanged newPane)
                    newPane.PropertyChanged += OnPanePropertyChanged;
                ShowCurrentPane();
            };
            Loaded += async (s, e) => await ((DataContext as ViewModel)?.ActivateAsync() ?? Task.CompletedTask);
            Unloaded += async (s, e) => await ((DataContext as ViewModel)?.DeactivateAsync() ?? Task.CompletedTask);
        }

        private void OnPanePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LogPaneViewModel.CurrentPane))
                ShowCurrentPane();
        }

        private void ShowCurrentPane()
        {
            var pane = (DataContext as LogPaneViewModel)?.CurrentPane;
            if (ReferenceEquals(pane, shownPane))
                return;

            if (shownPane != null)
                SetShown(shownPane, false);
            shownPane = pane;
            if (pane == null)
            {
                PaneHost.Content = null;
                return;
            }

            SetShown(pane, true);
            PaneHost.Content = pane.View ?? (pane.GetType().GetProperty("Items") == null ? null : CreateList(pane));
        }

        private static object CreateList(IPaneViewModel pane)
        {
            var list = new GridListView { DataContext = pane };
            list.SetBinding(System.Windows.Controls.ItemsControl.ItemsSourceProperty, new Binding("Items"));
            list.SetBinding(GridListView.ColumnManagerProperty, new Binding("ColumnManager"));
            return list;
        }

        /// <summary>A pane of a perspective is shown through its IsPaneVisible; one that is a view model is activated too.</summary>
        private static async void SetShown(IPaneViewModel pane, bool shown)
        {
            var isPaneVisible = pane.GetType().GetProperty("IsPaneVisible");
            if (isPaneVisible != null && isPaneVisible.CanWrite)
                isPaneVisible.SetValue(pane, shown);
            if (pane is ViewModel viewModel)
                await (shown ? viewModel.ActivateAsync() : viewModel.DeactivateAsync());
        }
    }
}
