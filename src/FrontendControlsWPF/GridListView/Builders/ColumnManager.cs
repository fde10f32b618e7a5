using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Frontend.Infrastructure.Preferences;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    /// <summary>
    /// Keeps a list's column layout in the user's preferences under "GridListColumns.&lt;key&gt;",
    /// as "id|width" pairs of the shown columns in their order, separated by ';'. A stored layout
    /// replaces the default one when the manager is made; a fixed column is always shown.
    /// </summary>
    public class ColumnManager : IColumnManager
    {
        private const char ColumnSeparator = ';';
        private const char WidthSeparator = '|';

        private readonly IUserPreferenceService preferenceService;
        private readonly string preferenceKey;

        public ColumnManager(string key, IEnumerable<IGridListViewColumnDefinition> columns, IUserPreferenceService preferenceService)
        {
            this.preferenceService = preferenceService;
            preferenceKey = "GridListColumns." + key;
            ColumnCollection = new GridListViewColumnDefinitionCollection(columns);
            Load();
        }

        public GridListViewColumnDefinitionCollection ColumnCollection { get; }

        public void Save()
        {
            var shown = ColumnCollection
                .Where(c => c.IsIncluded)
                .OrderBy(c => c.CurrentPosition)
                .Select(c => c.StringId + WidthSeparator + c.Width.ToString(CultureInfo.InvariantCulture));
            preferenceService.SetUserPreferenceValue(preferenceKey, string.Join(ColumnSeparator.ToString(), shown));
        }

        private void Load()
        {
            var stored = preferenceService.GetPreference(preferenceKey, string.Empty);
            if (string.IsNullOrEmpty(stored))
            {
                return;
            }

            var layout = stored
                .Split(new[] { ColumnSeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(entry => entry.Split(WidthSeparator))
                .ToList();

            foreach (var column in ColumnCollection)
            {
                var index = layout.FindIndex(entry => entry[0] == column.StringId);
                column.IsIncluded = index >= 0 || column.IncludeOption.HasFlag(ListViewColumnIncludeOption.FIXED);
                if (index < 0)
                {
                    continue;
                }

                column.CurrentPosition = index + 1;
                if (layout[index].Length > 1 && int.TryParse(layout[index][1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var width))
                {
                    column.Width = width;
                }
            }
        }
    }
}
