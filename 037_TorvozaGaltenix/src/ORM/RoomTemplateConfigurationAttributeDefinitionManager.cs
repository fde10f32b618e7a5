using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.Addins.Syncing;

namespace Torvoza.Galtenix.ORM
{
    /// <summary>
    /// Room templates use only the simple import provider and the room template translator.
    /// </summary>
    public class RoomTemplateConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<RoomTemplate>
    {
        public RoomTemplateConfigurationAttributeDefinitionManager(IItemPropertyMapper<RoomTemplate> roomTemplatePropertyMapper)
            : base(new RoomTemplateConfigurationAttributeTranslator(), roomTemplatePropertyMapper, new SimpleImportAttributeProvider<RoomTemplate>())
        {
        }
    }
}
