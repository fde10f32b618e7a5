/*
 * Runs the warm-up that follows login. It first calls the shared mapper and cache preload, then
 * queues a preload of attribute and room configuration data on the client dispatcher, and then
 * registers item property mappers with every discovered module. Only the mapper registration
 * finishes before PostLogin returns; the queued preload runs later.
 */
using System;
using System.Windows.Threading;
using Torvoza.Galtenix.Classes;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Infrastructure.Extensions;
using Infrastructure.TypeDiscovery;
using Desktop.Common;
using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Configurations;

namespace Torvoza.Galtenix.ArchiCAD.Configuration
{
    public static class ArchicadWarmup
    {
        internal static void PostLogin()
        {
            CommonWarmUp.PreloadMappersAndCache(GaltenixClient.Current.Dispatcher);
            PreLoadAttributeConfigurationData();
            RegisterItemPropertyMappers();
        }

        private static void PreLoadAttributeConfigurationData()
        {
            // ApplicationIdle priority runs the preload after pending UI work. Because BeginInvoke
            // returns at once, the cache may still be cold when PostLogin returns.
            GaltenixClient.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, PopulateCache);
            // ProjectBase.CurrentInstance is read when the dispatcher runs this, not when it is
            // queued.
            void PopulateCache()
            {
                ProjectBase.CurrentInstance.Cache.Preload<AttributeConfiguration>();
                ProjectBase.CurrentInstance.Cache.Preload<AttributeConfigurationElement>();
                ProjectBase.CurrentInstance.Cache.Preload<RoomCoreField>();
                ProjectBase.CurrentInstance.Cache.Preload<RoomGroupType>();
                ProjectBase.CurrentInstance.Cache.Preload<RoomGroup>();
                ProjectBase.CurrentInstance.Cache.Preload<RoomMeasurementField>();

            }
        }

        private static void RegisterItemPropertyMappers()
        {
            IItemPropertyMapperFactory itemPropertyMapperFactory = Container.Instance.Get<IItemPropertyMapperFactory>();
            // The factory is resolved once and passed to each module. If no modules are found,
            // nothing is registered and no error is raised.
            Container.Instance.Get<IInstancesOf<INeedToRegisterItemPropertyMappers>>()
                .ForEach(module => { module.RegisterWithItemPropertyMapperFactory(itemPropertyMapperFactory); });
        }
    }
}
