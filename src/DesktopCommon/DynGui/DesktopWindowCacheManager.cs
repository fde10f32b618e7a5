/*
 * Hands out window caches per area of the desktop UI. Each cache is loaded from the injected
 * factory the first time it is read, and only when the current user's rights allow it. Every cache
 * pairs a stored WindowCache with a loaded flag: while the flag is set the getter returns the
 * stored cache, otherwise it checks the rights, asks the factory and sets the flag. The Invalidate
 * methods only clear flags, so the next read loads again from the factory. A messenger
 * subscription made in the constructor lets a global cache-clear event clear every flag at once.
 */
using Infrastructure.Framework.Execution;
using Domain;
using Domain.DynGui;
using Frontend.Infrastructure;
using static Frontend.Infrastructure.Notification.Messenger;
using Desktop.Common.DynGui.Manager;

namespace Desktop.Common.DynGui
{
    [Singleton]
    public class DesktopWindowCacheManager : IWindowCacheProvider, IWindowCacheManager
    {
        #region Fields

        /// <summary>
        /// Source of every cache instance; each getter calls one factory method.
        /// </summary>
        private readonly IWindowCacheFactory factory;
        /// <summary>
        /// Read on each access to a cache that is not loaded, so rights are evaluated when a cache
        /// is first needed rather than at construction.
        /// </summary>
        private readonly IUserPermission user;

        /// <summary>
        /// One loaded flag per cache. A flag rather than a null test lets invalidation leave the
        /// old instance in its field while still forcing the next read to reload.
        /// </summary>
        private bool reportWindowCacheLoaded;
        private bool tenderWindowCacheLoaded;
        private bool midafenWindowCacheLoaded;
        private bool functionProgramWindowCacheLoaded;
        private bool rdsWindowCacheLoaded;
        private bool articleInstanceWindowCacheLoaded;
        private bool articleTypeWindowCacheLoaded;
        private bool articleWindowCacheLoaded;
        private bool systemWindowCacheLoaded;

        /// <summary>
        /// Last loaded instance for each area; it is returned only while the matching flag is true.
        /// </summary>
        private WindowCache rdsWindowCache;
        private WindowCache functionProgramWindowCache;
        private WindowCache articleInstanceWindowCache;
        private WindowCache articleTypeWindowCache;
        private WindowCache articleWindowCache;
        private WindowCache systemWindowCache;
        private WindowCache tenderWindowCache;
        private WindowCache midafenWindowCache;
        private WindowCache reportWindowCache;

        #endregion Fields

        #region Constructors

        public DesktopWindowCacheManager(IWindowCacheFactory factory, IUserPermission user)
        {
            this.factory = factory;
            this.user = user;
            // Hooks ClearCache to the global messenger for the lifetime of this instance.
            GlobalMessenger.SubscribeTo<CacheClearEvent>(ClearCache);
        }

        #endregion Constructors

        #region Properties

        public WindowCache ArticleInstanceWindowCache
        {
            get
            {
                if (articleInstanceWindowCacheLoaded) return articleInstanceWindowCache;
                // A denied read neither loads nor sets the flag and returns WindowCache.Empty.
                // Every later read therefore checks the rights again rather than remembering the
                // denial.
                if (user.EquipmentRights.HasReadPermission() || user.TenderRights.HasReadPermission() || user.IsAdmin)
                {
                    articleInstanceWindowCache = factory.GetArticleInstanceCache();
                    articleInstanceWindowCacheLoaded = true;
                    return articleInstanceWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache ArticleTypeWindowCache
        {
            get
            {
                if (articleTypeWindowCacheLoaded) return articleTypeWindowCache;
                // Same rule as the article instance cache: equipment or tender read rights, or
                // admin.
                if (user.EquipmentRights.HasReadPermission() || user.TenderRights.HasReadPermission() || user.IsAdmin)
                {
                    articleTypeWindowCache = factory.GetArticleTypeCache();
                    articleTypeWindowCacheLoaded = true;
                    return articleTypeWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache ArticleWindowCache
        {
            get
            {
                if (articleWindowCacheLoaded) return articleWindowCache;
                if (user.EquipmentRights.HasReadPermission() || user.TenderRights.HasReadPermission() || user.IsAdmin)
                {
                    articleWindowCache = factory.GetArticleCache();
                    articleWindowCacheLoaded = true;
                    return articleWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache FunctionProgramWindowCache
        {
            get
            {
                if (functionProgramWindowCacheLoaded) return functionProgramWindowCache;
                // The function program and RDS caches both need room read rights or admin.
                if (user.RoomRights.HasReadPermission() || user.IsAdmin)
                {
                    functionProgramWindowCache = factory.GetFunctionProgramCache();
                    functionProgramWindowCacheLoaded = true;
                    return functionProgramWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache RdsWindowCache
        {
            get
            {
                if (rdsWindowCacheLoaded) return rdsWindowCache;
                if (user.RoomRights.HasReadPermission() || user.IsAdmin)
                {
                    rdsWindowCache = factory.GetRdsCache();
                    rdsWindowCacheLoaded = true;
                    return rdsWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache ReportWindowCache
        {
            get
            {
                if (reportWindowCacheLoaded) return reportWindowCache;
                // The report cache has no permission check, so it loads on the first read for any
                // user.
                reportWindowCache = factory.GetReportCache();
                reportWindowCacheLoaded = true;
                return reportWindowCache;
            }
        }

        public WindowCache TenderWindowCache
        {
            get
            {
                if (tenderWindowCacheLoaded) return tenderWindowCache;
                // The outer test admits anyone with tender or consignation read rights, and any
                // admin. The inner test then picks which factory variant fills the single tender
                // slot.
                if (user.TenderRights.HasReadPermission() || user.ConsignationRights.HasReadPermission() || user.IsAdmin)
                {
                    // Because && binds tighter than ||, this reads as (tender and consignation) or
                    // admin. Tender rights alone give the purchase-only cache, consignation rights
                    // alone give the consignation-only cache, and both rights or admin give the
                    // combined one.
                    if (user.TenderRights.HasReadPermission() && user.ConsignationRights.HasReadPermission() || user.IsAdmin)
                        tenderWindowCache = factory.GetPurchaseAndConsignationCache();
                    else if (user.TenderRights.HasReadPermission())
                        tenderWindowCache = factory.GetPurchaseOnlyCache();
                    else
                        tenderWindowCache = factory.GetConsignationOnlyCache();
                    tenderWindowCacheLoaded = true;
                    return tenderWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache MidafenWindowCache
        {
            get
            {
                if (midafenWindowCacheLoaded) return midafenWindowCache;
                // Needs Tdb read rights or admin.
                if (user.TdbRights.HasReadPermission() || user.IsAdmin)
                {
                    midafenWindowCache = factory.GetMidafenCache();
                    midafenWindowCacheLoaded = true;
                    return midafenWindowCache;
                }
                return WindowCache.Empty;
            }
        }

        public WindowCache SystemWindowCache
        {
            get
            {
                if (systemWindowCacheLoaded) return systemWindowCache;
                // Needs system read rights or admin.
                if (user.SystemRights.HasReadPermission() || user.IsAdmin)
                {
                    systemWindowCache = factory.GetSystemCache();
                    systemWindowCacheLoaded = true;
                    return systemWindowCache;
                }
                return WindowCache.Empty;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Resets the article instance, article type and article caches together; each reloads on
        /// its own next read.
        /// </summary>
        public void InvalidateArticleWindowCache()
        {
            articleInstanceWindowCacheLoaded = false;
            articleTypeWindowCacheLoaded = false;
            articleWindowCacheLoaded = false;
        }

        public void InvalidateFunctionProgramWindowCache()
        {
            functionProgramWindowCacheLoaded = false;
        }

        public void InvalidateRdsWindowCache()
        {
            rdsWindowCacheLoaded = false;
        }
        
        public void InvalidateReportWindowCache()
        {
            reportWindowCacheLoaded = false;
        }

        public void InvalidateTenderWindowCache()
        {
            tenderWindowCacheLoaded = false;
        }

        public void InvalidateMidafenWindowCache()
        {
            midafenWindowCacheLoaded = false;
        }

        public void InvalidateSystemWindowCache()
        {
            systemWindowCacheLoaded = false;
        }

        private void ClearCache(CacheClearEvent e)
        {
            // Enum.HasFlag is true only when every bit set in All is also set in the event's type.
            // Any other event type leaves all caches as they are.
            if (e.EventType.HasFlag(CacheClearEventTypes.All))
            {
                // Together these seven calls clear all nine loaded flags, since the article call
                // covers three of them.
                InvalidateArticleWindowCache();
                InvalidateFunctionProgramWindowCache();
                InvalidateReportWindowCache();
                InvalidateRdsWindowCache();
                InvalidateTenderWindowCache();
                InvalidateMidafenWindowCache();
                InvalidateSystemWindowCache();
            }
        }

        #endregion Methods
    }
}
