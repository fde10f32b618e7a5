/*
 * Caches room group type RDS view filters from the service, loading the full set on the first
 * lookup and answering later lookups from memory. Lookups and clears share one lock, so a reload
 * cannot interleave with a clear. The cache is dropped when a filter is reported changed, which
 * then raises ViewFilterChanged, or when a global cache-clear message for all caches arrives; the
 * next lookup reloads.
 */
using Domain;
using Domain.Services.ViewFilters;

using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;

using Infrastructure.Extensions;
using Infrastructure.Framework.Execution;

using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.Filter
{
    [Singleton]
    public class RoomGroupTypeRdsViewFilterManager : IRoomGroupTypeRdsViewFilterManager
    {
        private readonly IRoomGroupTypeRdsViewFilterService viewFilterService;
        /// <summary>
        /// Keyed by filter Name; Dictionary.Add throws on a repeated name, so the service must
        /// return distinct names.
        /// </summary>
        private readonly Dictionary<string, IRoomGroupTypeRdsViewFilter> viewFilters;
        private bool viewFiltersLoaded;

        public RoomGroupTypeRdsViewFilterManager(IRoomGroupTypeRdsViewFilterService viewFilterService)
        {
            this.viewFilterService = viewFilterService;
            this.viewFilters = new Dictionary<string, IRoomGroupTypeRdsViewFilter>();
            this.ViewFilterChanged = new WeakEvent();
            Messenger.GlobalMessenger.SubscribeTo<CacheClearEvent>(OnCacheCleared);
        }

        private readonly object lockObject = new object();

        public WeakEvent ViewFilterChanged { get; set; }

        public IRoomGroupTypeRdsViewFilter GetViewFilterForGroupType(RoomGroupType roomGroupType)
        {
            lock (this.lockObject)
            {
                if (!this.viewFiltersLoaded)
                {
                    LoadAllRoomGroupRdsViewFilters();
                }

                return FindViewFilterForGroupType(roomGroupType);
            }
        }

        public void OnViewFilterChanged(IRoomGroupTypeRdsViewFilter viewFilter)
        {
            // Clearing before firing means listeners that look up a filter in response trigger a
            // fresh load. The argument is unused; the whole cache is dropped.
            ClearCache();
            ViewFilterChanged.Fire();
        }

        private void LoadAllRoomGroupRdsViewFilters()
        {
            viewFilterService.GetAllViewFilters().ForEach(viewFilter =>
            {
                viewFilters.Add(viewFilter.Name, viewFilter);
            });

            this.viewFiltersLoaded = true;
        }

        private IRoomGroupTypeRdsViewFilter FindViewFilterForGroupType(RoomGroupType roomGroupType)
        {
            // Compares with CultureEquals over the values, not a key lookup; returns null when no
            // name matches.
            return viewFilters.Values.FirstOrDefault(filter => filter.Name.CultureEquals(roomGroupType.Name));
        }

        private void OnCacheCleared(CacheClearEvent e)
        {
            // HasFlag needs every bit of All to be set, so narrower cache clears leave the filters
            // loaded.
            if (!e.EventType.HasFlag(CacheClearEventTypes.All))
            {
                return;
            }

            ClearCache();
        }

        private void ClearCache()
        {
            lock (this.lockObject)
            {
                this.viewFiltersLoaded = false;
                this.viewFilters.Clear();
            }
        }
    }
}
