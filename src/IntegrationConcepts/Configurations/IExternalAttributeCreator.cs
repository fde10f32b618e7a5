using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Creates a new attribute in the external system for a database attribute and gives the
    /// configuration element that maps the two.
    /// </summary>
    public interface IExternalAttributeCreator
    {
        /// <summary>The tool tip of the editor's create button.</summary>
        string Description { get; }

        /// <summary>Null when nothing was created.</summary>
        IAttributeConfigurationElement CreateExternalAttribute(IAttributeDescriptor galtenixAttribute, int configId);
    }
}
