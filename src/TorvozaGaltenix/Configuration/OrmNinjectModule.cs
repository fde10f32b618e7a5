/*
 * Wires the ORM layer into Ninject. Open generic builder, property-mapper and item-mapper
 * interfaces are bound to factory methods. These read the requested closed type from
 * context.GenericArguments[0] and pass it to a factory resolved from the kernel. Both mapper
 * factories are singletons, so every closed mapper comes from one shared factory. Attribute
 * definition managers for four domain types, and the generic persisters, are bound by type.
 */
using Frontend.Infrastructure.DI;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Syncing;
using Ninject;
using Torvoza.Galtenix.ORM;
using Torvoza.Galtenix.ViewModel;

namespace Torvoza.Galtenix.Configuration
{
    public class OrmNinjectModule : IoCModule
    {
        public override void Load()
        {
            // Requesting IDbItemBuilder<Room>, for example, calls CreateBuilder with
            // GenericArguments[0] equal to Room; the concrete DbItemBuilder<> is routed the same
            // way.
            Bind(typeof(IDbItemBuilder<>))
                .ToMethod<DbItemBuilder>(CreateBuilder);
            Bind(typeof(DbItemBuilder<>))
                .ToMethod<DbItemBuilder>(CreateBuilder);

            Bind<IItemPropertyMapperFactory>().ToMethod(c => ItemPropertyMapperFactory.CreateNew()).InSingletonScope();
            // The definition managers take the property mapper of their item type from that factory.
            Bind(typeof(IItemPropertyMapper<>)).ToMethod<IItemPropertyMapper>(CreatePropertyMapper);
            Bind<Infrastructure.ORM.Property.IItemPropertyMapperAttributeDescriptorBuilderFactory>().To<Infrastructure.ORM.Property.ItemPropertyMapperAttributeDescriptorBuilderFactory>();

            Bind<IConfigurationAttributeDefinitionManager<Domain.Article>>().To<ArticleConfigurationAttributeDefinitionManager>();
            Bind<IConfigurationAttributeDefinitionManager<Domain.Occurrence>>().To<OccurrenceConfigurationAttributeDefinitionManager>();
            Bind<IConfigurationAttributeDefinitionManager<Domain.Room>>().To<RoomConfigurationAttributeDefinitionManager>();
            Bind<IConfigurationAttributeDefinitionManager<Domain.System>>().To<SystemConfigurationAttributeDefinitionManager>();

            Bind<IDbItemMapperFactory>().To<DbItemMapperFactory>().InSingletonScope();
            // Each closed mapper is produced on request, e.g. IDbItemMapper<Room> becomes a call
            // to Get(typeof(Room)) on the singleton factory.
            Bind(typeof(IDbItemMapper<>)).ToMethod<IDbItemMapper>(CreateItemMapper);
            Bind(typeof(IDbItemPersister<>)).To(typeof(DbItemPersisterBase<>));
            Bind(typeof(IMultiDbItemPersister<>)).To(typeof(MultiDbItemPersister<>));
            // This conditional binding applies only when the consuming type matches
            // IImporterService<> exactly; every other IDbItemPersister<> request uses the
            // DbItemPersisterBase<> binding above.
            Bind(typeof(IDbItemPersister<>)).To(typeof(IImportPersister<>)).WhenInjectedExactlyInto(typeof(IImporterService<>));
        }

        private static IDbItemMapper CreateItemMapper(Ninject.Activation.IContext context)
        {
            return context.Kernel.Get<IDbItemMapperFactory>().Get(context.GenericArguments[0]);
        }

        private static IItemPropertyMapper CreatePropertyMapper(Ninject.Activation.IContext context)
        {
            // Get is generic in the item type and takes no arguments, so reflection closes it over
            // the requested type and invokes it on the singleton factory;
            // IItemPropertyMapper<Article> ends up as factory.Get<Article>().
            return (IItemPropertyMapper)typeof(IItemPropertyMapperFactory).GetMethod(nameof(IItemPropertyMapperFactory.Get))
                .MakeGenericMethod(context.GenericArguments[0])
                .Invoke(context.Kernel.Get<IItemPropertyMapperFactory>(), null);
        }

        private static DbItemBuilder CreateBuilder(Ninject.Activation.IContext context)
        {
            return context.Kernel.Get<IDbItemBuilderFactory>().Get(context.GenericArguments[0]);
        }
    }
}
