/*
 * Supplies four window caches, each built only on the first read of its property and only if the
 * user has read rights for that area or is an admin; otherwise the property yields null. A build
 * creates a WindowCache under a localized title and hands it, with the SQL executer and a settings
 * object, to DynamicCacheBuilder. It then keeps the instance that Build returns and sorts that
 * instance's children. Rights are therefore checked at the first read, not when the provider is
 * constructed.
 */
using System;
using Domain;
using Domain.DynGui;
using Domain.Services;
using Infrastructure.Data;


namespace Desktop.Common.Logs.LogEntryList
{
    public class DynWindowCacheProvider : IDynWindowCacheProvider
    {
        #region [Fields]

        private readonly IUserPermission user;
        private readonly ISqlExecuter executer;

        /// <summary>
        /// Each Lazy, in its default thread-safe mode, runs its factory once and keeps the result,
        /// null included, so a denied cache stays null even if the user's rights change later. An
        /// exception thrown during the build is also kept and rethrown on every later read.
        /// </summary>
        private readonly Lazy<WindowCache?> systemDynGuiCache;
        private readonly Lazy<WindowCache?> articleDynGuiCache;
        private readonly Lazy<WindowCache?> occurrenceDynGuiCache;
        private readonly Lazy<WindowCache?> rdsDynGuiCache;

        #endregion

        #region [Constructors]

        public DynWindowCacheProvider(IUserPermission user, ISqlExecuter executer)
        {
            this.user = user;
            this.executer = executer;

            systemDynGuiCache = new Lazy<WindowCache?>(() =>
            {
                if (user.SystemRights.HasReadPermission() || user.IsAdmin)
                {
                    WindowCache cache = new WindowCache(Languages.Language.GetLang("LANG_SYSTEMS"), true);
                    cache = new DynamicCacheBuilder().Build(cache, this.executer, new SystemCacheSettings());
                    cache.SortChildren();
                    return cache;
                }

                return null;
            });

            articleDynGuiCache = new Lazy<WindowCache?>(() =>
            {
                // The article and occurrence caches share this rule: equipment or tender read
                // rights, or admin.
                if (user.EquipmentRights.HasReadPermission() ||
                    user.TenderRights.HasReadPermission() ||
                    user.IsAdmin)
                {
                    WindowCache cache = new WindowCache(Languages.Language.GetLang("LANG_ARTICLE"), true);
                    cache = new DynamicCacheBuilder().Build(cache, this.executer, new ArticleTypeCacheSettings());
                    cache.SortChildren();
                    return cache;
                }

                return null;
            });

            occurrenceDynGuiCache = new Lazy<WindowCache?>(() =>
            {
                if (user.EquipmentRights.HasReadPermission() ||
                    user.TenderRights.HasReadPermission() ||
                    user.IsAdmin)
                {
                    WindowCache cache = new WindowCache(Languages.Language.GetLang("LANG_ARTICLE_OCCURRENCE"), true);
                    cache = new DynamicCacheBuilder().Build(cache, this.executer, new ArticleInstanceCacheSettings());
                    cache.SortChildren();
                    return cache;
                }

                return null;
            });

            rdsDynGuiCache = new Lazy<WindowCache?>(() =>
            {
                if (user.RoomRights.HasReadPermission() || user.IsAdmin)
                {
                    WindowCache cache = new WindowCache(Languages.Language.GetLang("LANG_RFP"), true);
                    cache = new DynamicCacheBuilder().Build(cache, this.executer, new RDSCacheSettings());
                    cache.SortChildren();
                    return cache;
                }

                return null;
            });
        }

        #endregion

        #region [Properties]

        /// <summary>
        /// The first read of each property runs the database build on the calling thread; later
        /// reads return the stored cache.
        /// </summary>
        public WindowCache? SystemDynGuiCache => systemDynGuiCache.Value;
        public WindowCache? ArticleDynGuiCache => articleDynGuiCache.Value;
        public WindowCache? OccurrenceDynGuiCache => occurrenceDynGuiCache.Value;
        public WindowCache? RdsDynGuiCache => rdsDynGuiCache.Value;

        #endregion
    }
}
