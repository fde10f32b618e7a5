using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Frontend.WPF.View;

namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// The comparison list: its rows in the pane's columns, the connection prompt and the row
    /// count; hands double clicks and the selected rows to the pane and sorts by a clicked header
    /// with the pane's sorter.
    /// </summary>
    public partial class OccurrenceMatchListPaneView : UserControl, IView
    {
        private string sortColumn;
        private ListSortDirection sortDirection;

        public OccurrenceMatchListPaneView()
        {
            InitializeComponent();
        }

        public event Action DoubleClick;

        public event Action<IList> SelectionChanged;

        object IView.DataContext
        {
            set => DataContext = value;
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        private void OnListDoubleClick(object sender, MouseButtonEventArgs e) => DoubleClick?.Invoke();

        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e) => SelectionChanged?.Invoke(List.SelectedItems);

        private void OnHeaderClick(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is GridViewColumnHeader header) || !(header.Column?.DisplayMemberBinding is Binding binding))
                return;
            if (!(DataContext is OccurrenceMatchListPaneViewModelBase pane) || !pane.ClientSideSorting)
                return;
            if (!(CollectionViewSource.GetDefaultView(List.ItemsSource) is ListCollectionView rows))
                return;

            var column = binding.Path?.Path;
            sortDirection = column == sortColumn && sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            sortColumn = column;
            pane.CurrentSortColumn = column;

            var sorter = pane.SortingProvider?.GetSorter(column, sortDirection);
            rows.SortDescriptions.Clear();
            rows.CustomSort = sorter;
            if (sorter == null && !string.IsNullOrEmpty(column))
                rows.SortDescriptions.Add(new SortDescription(column, sortDirection));
        }
    }
}
