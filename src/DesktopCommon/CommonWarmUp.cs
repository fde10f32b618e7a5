/*
 * Warms up the client at startup by reading the server info right away and then queuing heavier
 * work on the UI dispatcher at ApplicationIdle priority, so it runs only once the dispatcher has
 * nothing more urgent. The queued work builds item property mappers through the mapper factory and
 * preloads entity types into the item cache. In both steps, some types are always loaded, and the
 * rest only if the current user has read rights on equipment or on rooms. Every public entry point
 * that takes a dispatcher only schedules work and returns before it runs.
 */
using System;
using System.Windows.Threading;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Ninject;
using DI = Frontend.Infrastructure.DI;

namespace Desktop.Common
{
    public static class CommonWarmUp
    {
        public static void PreloadMappersAndCache(Dispatcher dispatcher)
        {
            void LoadMappersAndEntities()
            {
                LoadMappers();
                LoadCacheEntities();
            }

            // This runs synchronously before the dispatcher null check, so the server info is read
            // even when dispatcher is null and the method then throws.
            FillServerVersionCache();

            dispatcher.ThrowIfNull(nameof(dispatcher));
            // BeginInvoke returns at once; an exception thrown by the queued work surfaces on the
            // dispatcher thread, not to this caller.
            dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)LoadMappersAndEntities);
        }

        public static void PreloadMappers(Dispatcher dispatcher)
        {
            dispatcher.ThrowIfNull(nameof(dispatcher));
            dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(LoadMappers));
        }

        public static void PreloadCacheEntities(Dispatcher dispatcher)
        {
            dispatcher.ThrowIfNull(nameof(dispatcher));
            dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(LoadCacheEntities));
        }

        public static void StartProfiling()
        {
            DesktopProfiler.StartProfiling();
        }

        private static void LoadMappers()
        {
            // Each factory Get call is what does the warm-up work; PreloadMapper only receives the
            // result so that it is used.
            var factory = DI.Container.Instance.Get<IItemPropertyMapperFactory>();
            PreloadMapper(factory.Get<GaltenixUser>());

            var currentUser = DI.Container.Instance.Get<IUser>();
            // User rights are read when the queued work runs, not when it was scheduled.
            if (currentUser.EquipmentRights.HasReadPermission())
            {
                PreloadMapper(factory.Get<Article>());
                PreloadMapper(factory.Get<ArticleFile>());
                PreloadMapper(factory.Get<Occurrence>());
                PreloadMapper(factory.Get<Domain.System>());
                PreloadMapper(factory.Get<SystemOccurrenceMap>());
                PreloadMapper(factory.Get<EquipmentListType>());
                PreloadMapper(factory.Get<OccurrencePriority>());
                PreloadMapper(factory.Get<BudgetGroup>());
                PreloadMapper(factory.Get<SystemFile>());
                PreloadMapper(factory.Get<ProductFile>());
                PreloadMapper(factory.Get<OccurrenceFile>());
                PreloadMapper(factory.Get<ProjectFile>());
                PreloadMapper(factory.Get<ResponsibilityFile>());
            }

            if (currentUser.RoomRights.HasReadPermission())
            {
                PreloadMapper(factory.Get<Room>());
                PreloadMapper(factory.Get<RoomTemplate>());
                PreloadMapper(factory.Get<RoomFile>());
                PreloadMapper(factory.Get<RoomTemplateFile>());
                PreloadMapper(factory.Get<RoomLevelFile>());
            }
        }

        private static void PreloadMapper<TDbItem>(IItemPropertyMapper<TDbItem> mapper)
            where TDbItem : DbParametricItem
        {
            // KeepAlive just references the mapper; it does nothing else with it.
            GC.KeepAlive(mapper);
        }

        private static void FillServerVersionCache()
        {
            // The value is discarded; reading the property is the whole effect.
            _ = DI.Container.Instance.Get<ISqlReadExecuter>().ServerInfo;
        }

        private static void LoadCacheEntities()
        {
            var itemCache = DI.Container.Instance.Get<IItemCache>();
            // These three types and FileClassification are preloaded for every user; equipment
            // read rights add five more.
            itemCache.Preload<ProjectEntity>();
            itemCache.Preload<ListSetting>();
            itemCache.Preload<Responsibility>();

            var currentUser = DI.Container.Instance.Get<IUser>();
            if (currentUser.EquipmentRights.HasReadPermission())
            {
                itemCache.Preload<ArticleLevel>();
                itemCache.Preload<SubArticleCategory>();
                itemCache.Preload<OccurrencePriority>();
                itemCache.Preload<OccurrenceOwner>();
                itemCache.Preload<Currency>();
            }

            itemCache.Preload<FileClassification>();
        }
    }
}
