using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Desktop.Common.DynGui;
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
    public class ArticleSpecificationViewModel : DynGuiControlViewModel
    {
        private readonly ObservableCollection<Article> articles;
        private readonly Mediator scope;
        private readonly IMessageBoxService messageBoxService;
        private readonly IArticleLevelInheritedPropertiesManager filterManager;
        private readonly Func<IArticleFieldDataManager> articleFieldDataManager;

        public ArticleSpecificationViewModel(Mediator scope, IUser user, IEnumerable<Article> articles, IArticleLevelInheritedPropertiesManager articleLevelInheritedPropertiesManager, IMessageBoxService messageBoxService, Func<IArticleFieldDataManager> articleFieldDataManager) : base(user.ArticleSpecificationFlags)
        {
            this.scope = scope;
            this.messageBoxService = messageBoxService;
            this.articles = new ObservableCollection<Article>(articles);
            filterManager = articleLevelInheritedPropertiesManager;
            this.articleFieldDataManager = articleFieldDataManager;
        }

        /// <summary>Read-only with no selection, or when the user may edit none of the articles (a limited user edits his specification flags).</summary>
        public override bool IsReadOnly => articles.Empty() || !articles.Any(a => a.UserPermission.HasLimitedPermission());

        public override string EntityDataLabel => Language.GetLang("LANG_ARTICLE_DATA");

        public override string Label
        {
            get
            {
                if (articles.Empty())
                    return Language.GetLang("LANG_NO_SELECTION");

                return string.Join(", ", articles.Count <= 2 ? articles.Select(a => a.NumberAndName) : articles.Select(a => a.Number)).Truncate(40, "...");
            }
        }

        public override void AskToSave()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;
            if (messageBoxService.Confirm(Language.GetLang("LANG_DATA_CHANGED_DESC"), Language.GetLang("LANG_SPESIFICATION") + ":  " + Language.GetLang("LANG_DATA_CHANGED_CAPTION")))
            {
                DoSave();
            }

            articles.Clear();
        }

        /// <summary>One field data manager per article, the articles' view filter and their ids for the form.</summary>
        public override void Load()
        {
            FieldDataManagers = articles.Select(a => articleFieldDataManager()).ToList<IFieldDataManager>();

            ViewFilter = articles.Empty() ? null : filterManager.GetViewFilter(articles.ToList());

            VOItems = articles.Select(a => a.Id).ToList();
        }

        public override void Save()
        {
            if (!HasUnsavedChanges() || IsReadOnly) return;

            DoSave();
        }

        private bool HasUnsavedChanges()
        {
            return articles.Any() && FieldDataBinder != null && FieldDataBinder.HasAnyFieldDataChanged();
        }

        private void DoSave()
        {
            var managers = FieldDataBinder.Managers.OfType<IArticleFieldDataManager>().ToList();

            if (!scope.For<IArticleFieldDataManager>().Edit.Execute(managers, x => FieldDataBinder.SaveItem(x), this))
            {
                messageBoxService.Error(Language.GetLang("LANG_SAVING_DYN_GUI_FAILED"));
            }
        }
    }
}
