using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Dialogs;

namespace Desktop.Articles.ArticleDialog
{
    /// <summary>
    /// Opens the article dialog on an article of a list and steps it through that list with the
    /// dialog's next and previous buttons. One navigator serves the session, so a request that
    /// finds the dialog open can hand it a new list.
    /// </summary>
    public class OpenArticleDialogNavigator
    {
        private readonly Func<OpenDialog> openDialogFactory;
        private OpenDialog openDialog;

        public OpenArticleDialogNavigator(Func<OpenDialog> openDialogFactory)
        {
            this.openDialogFactory = openDialogFactory;
        }

        /// <summary>The articles the next and previous buttons step through.</summary>
        public List<Article> Articles { get; set; } = new List<Article>();

        /// <summary>The selection behaviour the dialog was asked for (no caller tells more of its use).</summary>
        public DialogSelectionBehavior SelectionBehavior { get; set; }

        /// <summary>
        /// Opens the dialog on the article; with an empty list the buttons stay on this one article.
        /// </summary>
        public void OpenItem(Article article, List<Article> articlesToIterateOver)
        {
            Articles = articlesToIterateOver.Any() ? articlesToIterateOver : new List<Article> { article };
            // The dialog's parts are made in the scope of the dialog being opened.
            using (new DialogNinjectRebinder(Frontend.Infrastructure.DI.Container.NinjectInstance))
            {
                openDialog = openDialogFactory();
            }

            openDialog.Open(article.Id, new DelegateCommand(() => Step(1)), new DelegateCommand(() => Step(-1)));
        }

        /// <summary>Loads the article <paramref name="by"/> places from the shown one; past either end nothing changes.</summary>
        private void Step(int by)
        {
            var shown = Articles.FindIndex(a => a.Id == openDialog.ViewModel.ArticleId);
            var next = shown + by;
            if (shown < 0 || next < 0 || next >= Articles.Count)
            {
                return;
            }

            openDialog.Load(Articles[next].Id);
        }
    }
}
