/*
 * Holds a row of cell strings with a current copy, an original copy and an edit state. Both copies
 * start from the same input, with ".F." and ".T." turned into "false" and "true". Edit replaces
 * only Values and leaves OriginalValues for finding the stored record. A New row stays New after
 * editing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torvoza.Galtenix.Settings.Model
{
    public class SettingsRow
    {
        public SettingsRow(IEnumerable<string> values, SettingsRowState state = SettingsRowState.Default)
        {
            // Two separate lists are built so that changing one never changes the other.
            Values = Normalize(values.ToList());
            OriginalValues = Normalize(values.ToList());
            State = state;
        }

        public IList<string> Values { get; private set; }

        public IList<string> OriginalValues { get; private set; }

        public SettingsRowState State { get; private set; }

        public void MarkAsDeleted()
        {
            this.State = SettingsRowState.Deleted;
        }

        public void MarkAsNew()
        {
            State = SettingsRowState.New;
        }

        public void Edit(IEnumerable<string> newValues)
        {
            // New values are stored as given, without the ".F."/".T." normalization applied at
            // construction.
            this.Values = newValues.ToList();
            if (this.State != SettingsRowState.New)
                this.State = SettingsRowState.Edited;
        }
        private List<string> Normalize(IEnumerable<string> values)
        {
            return values.Select(x => x == ".F." ? "false" : x == ".T." ? "true" : x).ToList();
        }
    }
}
