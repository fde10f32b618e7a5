/*
 * Builds the system attribute definition manager from the given property mapper and a
 * SimpleImportAttributeProvider only, through the base constructor that takes no translator.
 */
using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.ORM
{
    public class SystemConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<Domain.System>
    {
        public SystemConfigurationAttributeDefinitionManager(IItemPropertyMapper<Domain.System> systemPropertyMapper)
            : base(systemPropertyMapper, new SimpleImportAttributeProvider<Domain.System>())
        {
        }
    }
}
