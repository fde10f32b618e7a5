using System.Collections.Generic;
using System.Linq;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A group whose rows are added in the order they are shown.
    /// </summary>
    public class DisplayablePropertiesGroup : IDisplayablePropertiesGroup
    {
        private readonly List<IReadOnlyList<IDisplayablePropertyDefinition>> rows = new List<IReadOnlyList<IDisplayablePropertyDefinition>>();

        public DisplayablePropertiesGroup(string category)
        {
            Category = category;
        }

        public string Category { get; }

        public IReadOnlyList<IReadOnlyList<IDisplayablePropertyDefinition>> Rows => rows;

        /// <summary>
        /// Adds one row; several definitions share it side by side. Missing definitions are left
        /// out, and a row left empty is not added.
        /// </summary>
        public void AddRow(params IDisplayablePropertyDefinition[] definitions)
        {
            var row = definitions.Where(d => d != null).ToList();
            if (row.Count > 0)
                rows.Add(row);
        }
    }
}
