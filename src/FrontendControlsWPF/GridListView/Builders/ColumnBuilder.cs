using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Preferences;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    /// <summary>
    /// Column builder for lists whose columns are given whole. A default column is shown unless
    /// its include option lets it only be added (or only be exported).
    /// </summary>
    public class ColumnBuilder : IColumnBuilder
    {
        private const ListViewColumnIncludeOption ShownOptions =
            ListViewColumnIncludeOption.INCLUDED | ListViewColumnIncludeOption.FIXED | ListViewColumnIncludeOption.CAN_BE_REMOVED;

        private readonly IUserPreferenceService preferenceService;

        public ColumnBuilder(IUserPreferenceService preferenceService)
        {
            this.preferenceService = preferenceService;
        }

        protected List<IGridListViewColumnDefinition> DefaultColumns { get; } = new List<IGridListViewColumnDefinition>();

        public void SetDefaultColumns(IEnumerable<IGridListViewColumnDefinition> columns)
        {
            DefaultColumns.AddRange(columns);
        }

        public IColumnManager CreateColumnManager(string key)
        {
            foreach (var column in DefaultColumns)
            {
                column.IsIncluded = (column.IncludeOption & ShownOptions) != 0;
                column.CurrentPosition = column.DefaultPosition;
            }

            return new ColumnManager(key, DefaultColumns.Concat(GetOtherColumns()), preferenceService);
        }

        /// <summary>
        /// Columns the user may add to the list besides the default ones.
        /// </summary>
        protected virtual IEnumerable<IGridListViewColumnDefinition> GetOtherColumns() => Enumerable.Empty<IGridListViewColumnDefinition>();
    }
}
