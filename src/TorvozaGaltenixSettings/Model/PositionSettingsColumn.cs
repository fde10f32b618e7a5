/*
 * Decorator that stores a list of key column names, or an empty list when null is passed.
 * SettingsTable orders rows by position columns when no explicit order is given.
 */
using System.Collections.Generic;

namespace Torvoza.Galtenix.Settings.Model
{
    public class PositionSettingsColumn : SettingsColumnDecorator
    {
        public PositionSettingsColumn(ISettingsColumn settingsColumn, IEnumerable<string> keyColumns) : base(settingsColumn)
        {
            this.KeyColumns = keyColumns ?? new List<string>();
        }

        public IEnumerable<string> KeyColumns { get; }
    }
}
