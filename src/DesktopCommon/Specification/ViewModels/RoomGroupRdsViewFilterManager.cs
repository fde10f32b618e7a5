/*
 * Caches the room-group view filters by name for the whole application. All filters are loaded
 * from the filter service on the first request. They are dropped when a database or project cache
 * clear is announced on the global messenger. Reads, updates and clears share one lock, so a load,
 * an update and a clear never interleave. Updates go through OnViewFilterChanged, which acts only
 * on filters already cached.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.Services.ViewFilters;
using Infrastructure.Extensions;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Infrastructure.Framework.Execution;

namespace Desktop.Common.Specification.ViewModels
{
    [Singleton]
    public class RoomGroupRdsViewFilterManager: IRoomGroupRdsViewFilterManager
    {
        private readonly IRoomGroupRdsViewFilterService viewFilterService;
        private readonly Dictionary<string, IViewFilter> viewFilters;
        private bool viewFiltersLoaded;
        private readonly object lockObject = new object();

        public RoomGroupRdsViewFilterManager(IRoomGroupRdsViewFilterService viewFilterService)
        {
            this.viewFilterService = viewFilterService;
            viewFilters = new Dictionary<string, IViewFilter>();
            Messenger.GlobalMessenger.SubscribeTo<CacheClearEvent>(OnCacheCleared);
        }

        /// <summary>
        /// Returns the filter whose name equals the group type's name, or null when none matches,
        /// loading all filters first if needed.
        /// </summary>
        public IViewFilter GetViewFilterForGroupType(RoomGroupType roomGroupType)
        {
            lock (lockObject)
            {
                if (!viewFiltersLoaded)
                {
                    LoadAllRoomGroupRdsViewFilters();
                }

                return FindViewFilterForGroupType(roomGroupType);
            }
        }

        public void OnViewFilterChanged(IViewFilter viewFilter)
        {
            lock (lockObject)
            {
                // Filters not in the cache are ignored, which includes every filter before the
                // first load or after a clear.
                if (!viewFilters.ContainsKey(viewFilter.Name))
                {
                    return;
                }

                var originalViewFilter = viewFilters[viewFilter.Name];
                // The cache takes the new filter before the service call and gets the original
                // filter back when UpdateViewFilter returns false.
                viewFilters[viewFilter.Name] = viewFilter;

                if (!viewFilterService.UpdateViewFilter(originalViewFilter, viewFilter))
                {
                    viewFilters[viewFilter.Name] = originalViewFilter;
                }
            }
        }

        private void LoadAllRoomGroupRdsViewFilters()
        {
            // Names are dictionary keys, so two loaded filters with the same name make Add throw
            // before viewFiltersLoaded is set.
            viewFilterService.LoadAllRoomGroupTypeViewFilters().ForEach(viewFilter => { viewFilters.Add(viewFilter.Name, viewFilter); });
            viewFiltersLoaded = true;
        }

        private IViewFilter FindViewFilterForGroupType(RoomGroupType roomGroupType)
        {
            // String Equals compares names ordinally, so the match is case-sensitive.
            return viewFilters.Values.FirstOrDefault(filter => filter.Name.Equals(roomGroupType.Name));
        }

        private void OnCacheCleared(CacheClearEvent e)
        {
            // Only clears of the database or project data drop the filters; the next request
            // reloads them.
            if ((e.EventType & (CacheClearEventTypes.Database | CacheClearEventTypes.Project)) == 0)
            {
                return;
            }

            lock (lockObject)
            {
                // Cleared under the same lock as reads, so a concurrent request either finishes
                // with the old set or reloads afterwards.
                viewFiltersLoaded = false;
                viewFilters.Clear();
            }
        }
    }
}
