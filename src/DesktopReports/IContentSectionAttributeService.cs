using System.Collections.Generic;
using Desktop.Reports.Editors;
using Infrastructure.ORM.Attribute;

namespace Desktop.Reports
{
    /// <summary>
    /// The attributes of the entity a report section shows, for the section editors: the attribute
    /// a report property id names and its descriptor, and the picker that adds or removes the
    /// card properties or table columns of a section.
    /// </summary>
    public interface IContentSectionAttributeService
    {
        /// <summary>The attribute the report property id names; null when the entity has none.</summary>
        AttributeDefinition FindAttribute(string propertyId);

        /// <summary>The descriptor of the attribute; null when there is none.</summary>
        IAttributeDescriptor FindAttributeDescriptor(string stringId);

        /// <summary>Lets the user change the list; true when it was changed.</summary>
        bool AddRemoveProperties(IList<CardPropertyViewModel> properties);

        /// <summary>Lets the user change the list; true when it was changed.</summary>
        bool AddRemoveColumns(IList<ListColumnViewModel> columns);
    }
}
