using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.Configurations;

namespace Integration.Concepts
{
    /// <summary>
    /// A named mapping between database attributes and external attributes, with the key
    /// element that links an item to its external counterpart.
    /// </summary>
    public interface IAttributeConfiguration
    {
        int Id { get; }

        string Name { get; }

        string Type { get; }

        bool IsDefault { get; }

        bool IsReadOnly { get; }

        bool IsValid { get; }

        string ValidateErrorMessages { get; }

        IEnumerable<IAttributeConfigurationElement> Elements { get; }

        IAttributeConfigurationElement KeyAttributeDefinition { get; }

        IAttributeDefinition GaltenixAttributeKeyDefinition { get; }

        IExternalAttributeDefinition ExternalAttributeKeyDefinition { get; }

        IEnumerable<IAttributeDefinition> AllGaltenixDbAttributes { get; }

        bool HasApplicableToLimitation { get; }

        IIdentifierCollection ApplicableTo { get; }

        ConfigMatchType IsMatch(IHaveCategory externalItem);
    }

    /// <summary>
    /// A configuration with its database attributes as database columns.
    /// </summary>
    public interface IAttributeConfigurationExtended : IAttributeConfiguration
    {
        new DbAttributeDefinition GaltenixAttributeKeyDefinition { get; }

        new IEnumerable<DbAttributeDefinition> AllGaltenixDbAttributes { get; }
    }
}
