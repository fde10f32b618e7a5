using System.Collections.Generic;
using Frontend.WPF.Property;
using Infrastructure.Property.Model;

namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A rule that reacts when one of its source rows changes, and may change its target row.
    /// </summary>
    public interface IPropertyChangedAction : IPropertyAction
    {
        IEnumerable<IDisplayableAttributeDefinition> SourceDefinitions { get; }

        /// <summary>
        /// Called once the rows are loaded with the item's values; the related properties are the
        /// rows of <see cref="SourceDefinitions"/>.
        /// </summary>
        void PropertyHasBeenLoaded(IProperty target, IEnumerable<IProperty> relatedProperties);

        /// <summary>
        /// Called when a source row's value changed (<paramref name="isSaving"/>: while the rows
        /// are written to the item on save).
        /// </summary>
        void SourceChanged(IProperty source, IProperty target, IEnumerable<IProperty> relatedProperties, bool isSaving, bool hasChanged);
    }
}
