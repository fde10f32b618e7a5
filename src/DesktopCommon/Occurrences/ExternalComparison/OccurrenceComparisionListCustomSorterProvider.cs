using System;
using System.Collections;
using System.ComponentModel;
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;

namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// Sorts the comparison list's rows: the status columns by the status code (the order of the
    /// status table, not the alphabet of the messages), the other row values by their value;
    /// rows of equal value keep the status order.
    /// </summary>
    public class OccurrenceComparisionListCustomSorterProvider : ICustomSorterProvider
    {
        public IComparer GetSorter(string column, ListSortDirection direction)
        {
            if (column == nameof(BaseRowViewModel.StatusMessage) || column == nameof(BaseRowViewModel.StatusIcon) || column == nameof(BaseRowViewModel.StatusCode))
                return new RowComparer(row => row.StatusCode, direction);

            var property = typeof(BaseRowViewModel).GetProperty(column ?? string.Empty);
            return property == null ? null : new RowComparer(row => property.GetValue(row), direction);
        }

        private sealed class RowComparer : IComparer
        {
            private readonly Func<BaseRowViewModel, object> value;
            private readonly int sign;

            public RowComparer(Func<BaseRowViewModel, object> value, ListSortDirection direction)
            {
                this.value = value;
                sign = direction == ListSortDirection.Ascending ? 1 : -1;
            }

            public int Compare(object x, object y)
            {
                var left = (BaseRowViewModel)x;
                var right = (BaseRowViewModel)y;
                var result = Comparer.Default.Compare(value(left), value(right));
                return result != 0 ? sign * result : left.StatusCode.CompareTo(right.StatusCode);
            }
        }
    }
}
