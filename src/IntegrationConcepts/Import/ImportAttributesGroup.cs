using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// A named section of the import dialog's attribute rows.
    /// </summary>
    public class ImportAttributesGroup
    {
        public ImportAttributesGroup(string name, IEnumerable<ImportAttributesRow> rows)
        {
            Name = name;
            Rows = rows.ToList();
        }

        public string Name { get; }

        public IReadOnlyList<ImportAttributesRow> Rows { get; }
    }
}
