using Infrastructure.ORM;
using Integration.Concepts.Import;

namespace Integration.Concepts
{
    /// <summary>
    /// One mapped pair of a configuration: a database attribute, an external attribute and the
    /// way values flow between them.
    /// </summary>
    public interface IAttributeConfigurationElement
    {
        int Id { get; }

        /// <summary>
        /// Id of the configuration the element belongs to.
        /// </summary>
        int Configuration { get; set; }

        string GaltenixAttributeId { get; }

        string GaltenixAttributeLabel { get; }

        AttributeConfigurationElementDirection Direction { get; set; }

        string ExternalAttributeId { get; }

        string ExternalAttributeLabel { get; }

        bool IsReadOnly { get; }

        IAttributeDefinition GaltenixAttributeDefinition { get; }

        /// <summary>
        /// How values are written to the database attribute; null when they cannot be.
        /// </summary>
        IImportAttribute GaltenixImportAttribute { get; }

        IExternalAttributeDefinition ExternalAttributeDefinition { get; set; }

        bool ExternalSystemSupportsAttributeCreation { get; set; }

        /// <summary>
        /// A copy working on another database attribute.
        /// </summary>
        IAttributeConfigurationElement Clone(IAttributeDefinition newDbAttribute);
    }
}
