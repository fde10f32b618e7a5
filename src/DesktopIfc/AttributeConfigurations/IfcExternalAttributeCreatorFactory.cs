using Frontend.Integration.AttributeConfiguration;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Desktop.Ifc.AttributeConfigurations
{
    /// <summary>
    /// In the IFC desktop a new external attribute is a new IFC property (CreateIfcProperty).
    /// </summary>
    public class IfcExternalAttributeCreatorFactory : IExternalAttributeCreatorFactory
    {
        public IExternalAttributeCreator Create(IConfigurationAttributeDefinitionManager galtenixAttributeManager, IExternalAttributeManager externalAttributeManager)
        {
            return new CreateIfcProperty(galtenixAttributeManager, externalAttributeManager);
        }
    }
}
