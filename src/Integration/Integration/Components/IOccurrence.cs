/*
 * Equatable occurrence with an integer unique id, a gross quantity and an article. Its attribute
 * values are read per attribute definition and returned as untyped objects.
 */
using System;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.Components
{
    public interface IOccurrence : IEquatable<IOccurrence>
    {
        int UniqueId { get; }
        int GrossQuantity { get; }
        IArticle Article { get; }

        object GetValue(AttributeDefinition attributeDefinition);
    }
}
