/*
 * Builds the room template attribute definition manager from a translator over the current project
 * cache, the given property mapper and a SimpleImportAttributeProvider. The cache is read once,
 * when the manager is constructed.
 */
using Domain;
using Frontend.Integration.AttributeConfiguration;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.Classes;

namespace Torvoza.Galtenix.ORM
{
    public class RoomTemplateConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<RoomTemplate>
    {
        public RoomTemplateConfigurationAttributeDefinitionManager(IItemPropertyMapper<RoomTemplate> roomTemplatePropertyMapper)
            : base(new RoomTemplateConfigurationAttributeTranslator(ProjectBase.CurrentInstance.Cache), roomTemplatePropertyMapper, new SimpleImportAttributeProvider<RoomTemplate>())
        {
        }
    }
}
