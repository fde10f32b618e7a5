/*
 * Builds the window cache for each dynamic-GUI area. It creates the matching cache manager, has it
 * build the cache through the stored SQL executer, then sorts the cache's children. Most getters
 * go through GetCacheFor, which passes the stored message box service to a manager constructor.
 * The function program cache is built inline because its manager also needs the item cache. Every
 * call creates a new manager and runs a new build, so nothing is cached between calls.
 */
using Desktop.Common.DynGui.Manager;
using Domain;
using Domain.DynGui;
using Frontend.WPF.Services;
using Infrastructure.Data;
using System;

namespace Desktop.Common.DynGui.Manager
{
    public class WindowCacheFactory : IWindowCacheFactory
    {
        private readonly IMessageBoxService messageBoxService;
        private readonly ISqlExecuter executer;
        private readonly IItemCache itemCache;
        /// <summary>
        /// Invoked each time the article type cache is requested rather than stored as a user, so
        /// that manager gets the user current at request time.
        /// </summary>
        private readonly Func<IUser> getCurrentUser;

        public WindowCacheFactory(IMessageBoxService messageBoxService, ISqlExecuter executer, IItemCache itemCache, Func<IUser> getCurrentUser)
        {
            this.messageBoxService = messageBoxService;
            this.executer = executer;
            this.itemCache = itemCache;
            this.getCurrentUser = getCurrentUser;
        }

        public WindowCache GetArticleCache()
        {
            return GetCacheFor(m => new ArticleCacheManager(m));
        }
        public WindowCache GetArticleInstanceCache()
            => GetCacheFor(m => new ArticleInstanceCacheManager(m));
        public WindowCache GetArticleTypeCache()
        {
            return GetCacheFor(m => new ArticleTypeCacheManager(getCurrentUser(), m));
        }

        /// <summary>
        /// Same build-then-sort sequence as GetCacheFor, written out because this constructor also
        /// takes the item cache.
        /// </summary>
        public WindowCache GetFunctionProgramCache()
        {
            var cacheManager = new FunctionProgramCacheManager(messageBoxService, itemCache);
            var cache = cacheManager.Build(executer);
            cache.SortChildren();
            return cache;
        }
        public WindowCache GetRdsCache()
            => GetCacheFor(m => new RdsCacheManager(m));
        public WindowCache GetReportCache()
            => GetCacheFor(m => new ReportCacheManager(m));
        public WindowCache GetPurchaseAndConsignationCache()
            => GetCacheFor(m => new PurchaseAndConsignationCacheManager(m));
        public WindowCache GetPurchaseOnlyCache()
            => GetCacheFor(m => new PurchaseOnlyCacheManager(m));
        public WindowCache GetConsignationOnlyCache()
            => GetCacheFor(m => new ConsignationOnlyCacheManager(m));
        public WindowCache GetMidafenCache()
            => GetCacheFor(m => new MidafenCacheManager(m));
        public WindowCache GetSystemCache()
            => GetCacheFor(m => new SystemCacheManager(m));

        /// <summary>
        /// The factory delegate receives the stored message box service, so callers only choose the
        /// manager type and any extra arguments.
        /// </summary>
        private WindowCache GetCacheFor<T>(Func<IMessageBoxService, T> maker) where T : DynamicCacheManager
        {
            var cacheManager = maker(messageBoxService);
            var cache = cacheManager.Build(executer);
            // Sorting runs after Build, so the returned cache always has its children ordered.
            cache.SortChildren();
            return cache;
        }

    }
}
