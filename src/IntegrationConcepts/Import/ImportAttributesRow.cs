using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// One line of the import dialog: the attribute a column is imported into, or several
    /// attributes of which the user picks one (the parent by number, name or BIM id).
    /// </summary>
    public class ImportAttributesRow
    {
        public ImportAttributesRow(IImportAttribute attribute, bool isMandatory)
            : this(new[] { attribute }, isMandatory)
        {
        }

        public ImportAttributesRow(IEnumerable<IImportAttribute> attributes, bool isMandatory)
        {
            Attributes = attributes.ToList();
            IsMandatory = isMandatory;
        }

        public IReadOnlyList<IImportAttribute> Attributes { get; }

        public bool IsMandatory { get; }

        /// <summary>
        /// The row's label when it is not the label of its first attribute.
        /// </summary>
        public string CustomLabel { get; set; }

        public string Label => CustomLabel ?? Attributes.FirstOrDefault()?.LabelShort;
    }
}
