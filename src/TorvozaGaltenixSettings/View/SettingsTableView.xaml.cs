using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Frontend.WPF.View;
using Torvoza.Galtenix.Settings.Model;
using Torvoza.Galtenix.Settings.ViewModel;

namespace Torvoza.Galtenix.Settings.View
{
    /// <summary>
    /// The rows of a settings table, one column per visible table column (SettingsTableViewModel);
    /// the selection is kept in the view model's SelectedRows.
    /// </summary>
    public partial class SettingsTableView : UserControl, IView
    {
        public SettingsTableView()
        {
            InitializeComponent();
        }

        public event Action DoubleClick;
        public event Action Delete;

        /// <summary>
        /// A view with a column for each of the table's columns that is not hidden.
        /// </summary>
        public static SettingsTableView FromMapping(SettingsTable mapping)
        {
            var view = new SettingsTableView();
            var index = 0;
            foreach (var column in mapping.Columns)
            {
                if (!column.IsA<HiddenSettingsColumn>())
                {
                    view.Grid.Columns.Add(new GridViewColumn { Header = column.ColumnLabel, DisplayMemberBinding = new Binding($"Values[{index}]") });
                }

                index++;
            }

            return view;
        }

        public void ResetFocus()
        {
            List.Focus();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is SettingsTableViewModel viewModel)
            {
                foreach (var row in e.RemovedItems.OfType<SettingsRowViewModel>())
                    viewModel.SelectedRows.Remove(row);
                foreach (var row in e.AddedItems.OfType<SettingsRowViewModel>())
                    viewModel.SelectedRows.Add(row);
            }
        }

        private void OnDoubleClick(object sender, MouseButtonEventArgs e) => DoubleClick?.Invoke();

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
                Delete?.Invoke();
        }
    }
}
