using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Desktop.Articles.Managers;
using Desktop.Common;
using Desktop.Common.CommonDialogs;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Services;
using Frontend.WPF.VisualTree;
using Infrastructure.Data;
using Languages;

namespace Desktop.Articles.ArticleDialog
{
    /// <summary>
    /// Shows an article in the article dialog, read by its id, with its specification through the
    /// article field data manager; the next and previous commands of the list it was opened from step
    /// through the list, which then loads the next article here (saving the changed fields first).
    /// </summary>
    public class OpenDialog
    {
        private readonly Func<object> getOwner;
        private readonly ISqlExecuter executer;
        private readonly Func<IArticleFieldDataManager> fieldDataManagerFactory;
        private readonly IMessageBoxService messageBoxService = new MessageBoxService();
        private readonly ArticleDialogViewModel viewModel = new ArticleDialogViewModel();
        private ArticleDialogView view;

        public OpenDialog(Func<object> getOwner, ISqlExecuter executer, IUser user, Mediator parentScope,
            ArticleLevelInheritedPropertiesManager inheritedPropertiesManager, IWindowCacheProvider windowCacheProvider,
            Lazy<ICommonArticleDialogs> articleDialogs, IVisualTreeService visualTreeService,
            Func<IArticleFieldDataManager> fieldDataManagerFactory, IAttributeDecimalDigitsProvider decimalDigitsProvider)
        {
            this.getOwner = getOwner;
            this.executer = executer;
            this.fieldDataManagerFactory = fieldDataManagerFactory;
            viewModel.Opener = this;
        }

        public ArticleDialogViewModel ViewModel => viewModel;

        /// <summary>Loads the article and shows the dialog, with the list's next and previous commands.</summary>
        public void Open(int articleId, ICommand goNextCommand, ICommand goPrevCommand)
        {
            viewModel.GoNextCommand = goNextCommand;
            viewModel.GoPrevCommand = goPrevCommand;
            if (!Load(articleId))
            {
                return;
            }

            view = new ArticleDialogView { DataContext = viewModel, Owner = getOwner() as Window };
            view.Closed += (sender, args) =>
            {
                SaveFields();
                view = null;
            };
            view.Show();
        }

        /// <summary>
        /// Shows the article with the id in the dialog, after saving the changed fields of the one
        /// shown; an id that reads no article is reported.
        /// </summary>
        public bool Load(int articleId)
        {
            SaveFields();
            var row = executer.ExecuteQuery("SELECT no, name FROM article WHERE article_id = :id",
                new ParamDictionary { { "id", articleId } }).FirstOrDefault();
            if (row == null)
            {
                messageBoxService.Error(Language.GetLang("LANG_ARTICLE_NOT_FOUND") + " " + articleId);
                return false;
            }

            var fields = fieldDataManagerFactory();
            fields.LoadById(articleId);
            viewModel.Show(articleId, row["no"] as string, row["name"] as string, fields);
            return true;
        }

        private void SaveFields()
        {
            var fields = viewModel.Fields;
            if (fields != null && !fields.ReadOnly && fields.HasAnyFieldDataChanged())
            {
                fields.Save();
            }
        }
    }
}
