using Frontend.WPF.Services;
using Language = Languages.Language;

namespace Desktop.Common.DynGui.Manager
{
    /// <summary>
    /// Layout manager of the article screens: one article_* definition whose group elements are
    /// marked as article type ("T") or occurrence ("I") elements.
    /// </summary>
    public class ArticleCacheManager : DynamicCacheManager
    {
        public ArticleCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_ARTICLE");
            DrawTab = true;
            ContainsElementType = true;

            FlagRelation = "article_flag";
            GroupRelation = "article_group";
            GroupElementRelation = "article_group_element";
            FieldRelation = "article_field";
            DataDependentTables = new[]
            {
                "article_data",
                "existing_article_data",
                "occurrence_data"
            };
            EnableDisableManager = new Domain.DynGui.EnableDisableManager(GroupRelation, GroupElementRelation, FieldRelation);
        }

        public override string ConfirmSavingCacheMessage => Language.GetLang("LANG_CONFIRM_SAVING_DYNAMIC_GUI_FOR_ARTICLE");

        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.ArticleCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.ArticleWindowCache;

        /// <summary>The article, article type and occurrence caches are dropped together.</summary>
        public override void InvalidateCache(Domain.DynGui.IWindowCacheManager windowCacheProvider)
            => windowCacheProvider.InvalidateArticleWindowCache();
    }

    /// <summary>
    /// The article type's part of the article layout (its "T" elements), edited apart from the
    /// occurrence part.
    /// </summary>
    public class ArticleTypeCacheManager : ArticleCacheManager
    {
        /// <summary>The user is the one the editor was opened for (the starters pass the project's user).</summary>
        public ArticleTypeCacheManager(Domain.IUser user, IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            DataDependentTables = new[]
            {
                "article_data",
                "existing_article_data"
            };
        }

        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.ArticleTypeCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.ArticleTypeWindowCache;
    }

    /// <summary>
    /// The occurrence (instance) part of the article layout: its "I" elements.
    /// </summary>
    public class ArticleInstanceCacheManager : ArticleCacheManager
    {
        public ArticleInstanceCacheManager(IMessageBoxService messageBoxService) : base(messageBoxService)
        {
            Name = Language.GetLang("LANG_ARTICLE_OCCURRENCE");
            DataDependentTables = new[]
            {
                "occurrence_data"
            };
        }

        public override Domain.DynGui.IDynCacheSettings Settings => new Domain.DynGui.ArticleInstanceCacheSettings();

        public override Domain.DynGui.WindowCache GetCache(Domain.DynGui.IWindowCacheProvider windowCacheProvider)
            => windowCacheProvider.ArticleInstanceWindowCache;
    }
}
