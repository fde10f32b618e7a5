using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure.Commands;
using Infrastructure.ORM;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// A list whose rows are shown in the columns its column manager holds: the included ones, in
    /// their current order and width. A column shows the row's value at its binding path, or, for
    /// an attribute column, the attribute's value of the row's item.
    /// </summary>
    public class GridListView : ListView
    {
        public static readonly DependencyProperty ColumnManagerProperty = DependencyProperty.Register(
            nameof(ColumnManager), typeof(IColumnManager), typeof(GridListView),
            new PropertyMetadata(null, (d, e) => ((GridListView)d).BuildColumns()));

        /// <summary>Raised by <see cref="ExportToExcelCommand"/>: the host that can write a spreadsheet handles it.</summary>
        public static readonly RoutedEvent ExportToExcelRequestedEvent = EventManager.RegisterRoutedEvent(
            nameof(ExportToExcelRequested), RoutingStrategy.Bubble, typeof(EventHandler<ExportToExcelRequestedEventArgs>), typeof(GridListView));

        public GridListView()
        {
            SelectionMode = SelectionMode.Extended;
            View = new GridView();
            EditColumnsCommand = new DelegateCommand(_ => ShowColumnChoice());
            ExportToExcelCommand = new DelegateCommand(title => RaiseEvent(new ExportToExcelRequestedEventArgs(
                ExportToExcelRequestedEvent, this, title as string, ColumnManager?.ColumnCollection, Items.Cast<object>().ToList())));
        }

        public event EventHandler<ExportToExcelRequestedEventArgs> ExportToExcelRequested
        {
            add => AddHandler(ExportToExcelRequestedEvent, value);
            remove => RemoveHandler(ExportToExcelRequestedEvent, value);
        }

        public IColumnManager ColumnManager
        {
            get => (IColumnManager)GetValue(ColumnManagerProperty);
            set => SetValue(ColumnManagerProperty, value);
        }

        /// <summary>Lets the user choose the shown columns (a check list of the columns that may be removed or added).</summary>
        public ICommand EditColumnsCommand { get; }

        /// <summary>Asks the host to export the rows in the shown columns; the parameter is the title.</summary>
        public ICommand ExportToExcelCommand { get; }

        private void BuildColumns()
        {
            var gridView = (GridView)View;
            gridView.Columns.Clear();
            if (ColumnManager == null)
                return;

            foreach (var definition in ColumnManager.ColumnCollection.Where(c => c.IsIncluded).OrderBy(c => c.CurrentPosition))
            {
                var column = new GridViewColumn
                {
                    Header = definition.Label,
                    DisplayMemberBinding = CreateBinding(definition),
                };
                if (definition.Width > 0)
                    column.Width = definition.Width;
                var current = definition;
                ((System.ComponentModel.INotifyPropertyChanged)column).PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(GridViewColumn.ActualWidth) && column.ActualWidth > 0)
                        current.Width = (int)column.ActualWidth;
                };
                gridView.Columns.Add(column);
            }
        }

        private static BindingBase CreateBinding(IGridListViewColumnDefinition definition)
        {
            var stringFormat = definition.DataFormat == ListViewColumnDataFormat.DateTime ? "g"
                : definition.DataFormat == ListViewColumnDataFormat.Date ? "d"
                : null;
            if (definition is AttributeGridListViewColumnDefinition attributeColumn)
            {
                return new Binding { Converter = new AttributeValueConverter(attributeColumn), StringFormat = stringFormat };
            }

            return new Binding(definition.BindingPath ?? definition.StringId) { StringFormat = stringFormat };
        }

        private void ShowColumnChoice()
        {
            if (ColumnManager == null)
                return;

            var menu = new System.Windows.Controls.ContextMenu { PlacementTarget = this };
            foreach (var definition in ColumnManager.ColumnCollection.Where(c => !c.IncludeOption.HasFlag(ListViewColumnIncludeOption.FIXED)).OrderBy(c => c.Label))
            {
                var current = definition;
                var item = new MenuItem { Header = definition.Label, IsCheckable = true, IsChecked = definition.IsIncluded, StaysOpenOnClick = true };
                item.Click += (s, e) =>
                {
                    current.IsIncluded = item.IsChecked;
                    if (current.IsIncluded && current.CurrentPosition <= 0)
                        current.CurrentPosition = ColumnManager.ColumnCollection.Max(c => c.CurrentPosition) + 1;
                    BuildColumns();
                };
                menu.Items.Add(item);
            }

            menu.IsOpen = true;
        }

        /// <summary>The value of the column's attribute of the row's item (the row, or the item a row view model holds).</summary>
        private sealed class AttributeValueConverter : IValueConverter
        {
            private readonly AttributeGridListViewColumnDefinition column;

            public AttributeValueConverter(AttributeGridListViewColumnDefinition column)
            {
                this.column = column;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var item = value as DbParametricItem ?? value?.GetType().GetProperty("Item")?.GetValue(value) as DbParametricItem;
                return item?.GetValue(column.AttributeDefinition);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
        }
    }

    /// <summary>The title, the columns and the rows of a grid list to export.</summary>
    public sealed class ExportToExcelRequestedEventArgs : RoutedEventArgs
    {
        public ExportToExcelRequestedEventArgs(RoutedEvent routedEvent, object source, string title,
            GridListViewColumnDefinitionCollection columns, IList<object> rows)
            : base(routedEvent, source)
        {
            Title = title;
            Columns = columns;
            Rows = rows;
        }

        public string Title { get; }

        public GridListViewColumnDefinitionCollection Columns { get; }

        public IList<object> Rows { get; }
    }
}
