/*
 * Builds the room level attribute definition manager from the fixed room level translator, the
 * given property mapper and a SimpleImportAttributeProvider, reading no project state at
 * construction.
 */
using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.Addins.Syncing;

namespace Torvoza.Galtenix.ORM
{
    public class RoomLevelConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<RoomLevel>
    {
        public RoomLevelConfigurationAttributeDefinitionManager(IItemPropertyMapper<RoomLevel> roomLevelPropertyMapper)
            : base(new RoomLevelConfigurationAttributeTranslator(), roomLevelPropertyMapper, new SimpleImportAttributeProvider<RoomLevel>())
        {
        }
    }
}
