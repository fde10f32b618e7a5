using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Managers;
using Domain;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Languages;

namespace Desktop.Common.Specification.ViewModels
{
    /// <summary>
    /// View model for the specification data of one or more selected articles; edits go through the
    /// field data binder and save via the scope's edit command.
    /// </summary>
    public class ArticleSpecificationViewModel : SpecificationViewModelBase<Article, IArticleFieldDataManager>
    {
        private readonly Func<IArticleFieldDataManager> articleFieldDataManager;

        public ArticleSpecificationViewModel(Mediator scope, IUser user, IEnumerable<Article> articles, IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager, IMessageBoxService messageBoxService, Func<IArticleFieldDataManager> articleFieldDataManager)
            : base(scope, user, articles, articleLevelInheritedPropertiesManager, messageBoxService)
        {
            this.articleFieldDataManager = articleFieldDataManager;
        }

        /// <summary>Read-only with no selection, or when the user may edit none of the articles (a limited user edits his specification flags).</summary>
        public override bool IsReadOnly => Items.Empty() || !Items.Any(a => a.UserPermission.HasLimitedPermission());

        public override string EntityDataLabel => Language.GetLang("LANG_ARTICLE_DATA");

        public override string Label
        {
            get
            {
                if (Items.Empty())
                    return Language.GetLang("LANG_NO_SELECTION");

                return string.Join(", ", Items.Count <= 2 ? Items.Select(a => a.NumberAndName) : Items.Select(a => a.Number)).Truncate(40, "...");
            }
        }

        /// <summary>One field data manager per article, the articles' view filter and their ids for the form.</summary>
        public override void Load()
        {
            FieldDataManagers = Items.Select(a => articleFieldDataManager()).ToList<IFieldDataManager>();

            ViewFilter = Items.Empty() ? null : FilterManager.GetViewFilter(Items.ToList());

            VOItems = Items.Select(a => a.Id).ToList();
        }
    }
}
