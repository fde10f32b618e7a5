using System.Collections.Generic;
using System;

namespace Infrastructure.ORM
{
    /// <summary>
    /// What is known of an attribute without its storage: its ids, label and type.
    /// </summary>
    public interface IAttributeDefinition
    {
        string StringId { get; }

        string PublicId { get; }

        FormattableString LabelFormat { get; }

        /// <summary>The label as shown to the user.</summary>
        string Label { get; }

        AttributeType AttributeType { get; }

        bool IsReadOnly { get; }

        /// <summary>The database attributes the definition reads (itself, or those it depends on).</summary>
        IEnumerable<Attribute.DbAttributeDefinition> ToDbAttributes();
    }
}
