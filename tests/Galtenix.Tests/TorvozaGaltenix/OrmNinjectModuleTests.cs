using Domain.Services;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Syncing;
using Ninject;
using Torvoza.Galtenix.Configuration;
using Torvoza.Galtenix.ORM;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// The container makes the definition manager of an item type over the property mapper of that
/// type, from the one mapper factory it keeps; item mappers come from the one mapper factory.
/// </summary>
public class OrmNinjectModuleTests
{
    [Fact]
    public void The_system_definition_manager_and_the_item_mappers_come_from_the_kernels_factories()
    {
        using var kernel = new StandardKernel(new DomainServicesModule(), new OrmNinjectModule());

        var manager = kernel.Get<IConfigurationAttributeDefinitionManager<Domain.System>>();

        Assert.IsType<SystemConfigurationAttributeDefinitionManager>(manager);
        Assert.NotNull(manager.GetAttributeDescriptorForId("no"));
        Assert.Same(kernel.Get<IItemPropertyMapperFactory>().Get<Domain.Article>(), kernel.Get<IItemPropertyMapper<Domain.Article>>());
        Assert.Same(kernel.Get<IDbItemMapperFactory>().Get<Domain.Article>(), kernel.Get<IDbItemMapper<Domain.Article>>());
    }
}
