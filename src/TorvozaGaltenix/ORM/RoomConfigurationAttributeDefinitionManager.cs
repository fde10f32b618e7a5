/*
 * Builds the room attribute definition manager from the given room property mapper, a translator
 * over the current project cache and a RoomImportAttributesFactory. The cache is read at
 * construction. The current user, executer and project are passed as lambdas, so they are read
 * only when the factory invokes them.
 */
using Domain;
using Frontend.Integration.AttributeConfiguration;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.ORM
{
    public class RoomConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<Domain.Room>
    {
        public RoomConfigurationAttributeDefinitionManager(IItemPropertyMapper<Domain.Room> roomPropertyMapper)
            : base(
                new RoomConfigurationAttributeTranslator(ProjectBase.CurrentInstance.Cache), 
                roomPropertyMapper, 
                new RoomImportAttributesFactory(
                    roomPropertyMapper, 
                    () => ProjectBase.CurrentInstance.CurrentUser, 
                    () => QueryLegacy.GetExecuterUI(), 
                    () => ProjectBase.CurrentInstance, 
                    DbItemMapperFactory.Instance))
        {
        }
    }
}
