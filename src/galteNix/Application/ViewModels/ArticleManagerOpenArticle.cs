/*
 * Shows one article in an OpenDialog and lets the user step to the next or previous article of the
 * list window it was opened from. The constructor keeps the project, creates the two navigation
 * commands, picks a next/prev container for the list window and only then builds and opens the
 * dialog, because the commands' CanExecute checks read that container. Stepping goes through the
 * container, and an incoming item reaches FillDataSavingFirst as a number, an Article or an
 * ArticleOccurrence. There it replaces oArticle and reloads the dialog. Each time an article is
 * left, the list window row for it is refreshed through a dynamic _UpdateItem call.
 */
using System;

using Desktop.Articles.ArticleDialog;
using Desktop.Articles.Managers;
using Desktop.Common;
using Desktop.Common.CommonDialogs;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Domain.Services.ViewFilters;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.VisualTree;
using Infrastructure.ORM;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using static XSharp.RT.Functions;

#nullable enable
    public class ArticleManagerOpenArticle
    {
        protected OpenDialog oDialog;
        /// <summary>
        /// Set by SetListWindow; holds the list window and does the actual stepping for GoNext and
        /// GoPrev.
        /// </summary>
        protected NextPrevContainer oContainer;
        protected DelegateCommand GoNextCommand;
        protected DelegateCommand GoPrevCommand;
        protected Article oArticle;
        private Project oProject;

        /// <summary>
        /// Always NIL here.
        /// </summary>
        public virtual __Usual Toolbar
        {
            get { return __Usual._NIL; }
        }

        /// <summary>
        /// The setter discards the value.
        /// </summary>
        public virtual __Usual Pointer
        {
            set { }
        }

        public ArticleManagerOpenArticle(Article oArticle, ListWindowCommon oListWindow, Project oProject)
        {
            this.oProject = oProject;
            // The commands exist before the dialog is built because Open receives them, and their
            // CanExecute delegates read oContainer.
            GoNextCommand = new DelegateCommand(GoNext, CanGoNext);
            GoPrevCommand = new DelegateCommand(GoPrev, CanGoPrev);
            // Must run before oDialog.Open so that CanGoNext and CanGoPrev already find a
            // container when the dialog first queries them.
            SetListWindow(oListWindow);
            this.oArticle = oArticle;

            var oExecuter = QueryLegacy.GetExecuterUI();
            var oCurrentProject = ProjectBase.CurrentInstance;
            // GetMainWindow and GetArticleFieldDataManager are passed as delegates, so the dialog
            // calls them itself. The other services come from the current project instance and the
            // DI container.
            oDialog = new OpenDialog(
                GetMainWindow,
                oExecuter,
                oCurrentProject.CurrentUser,
                null,
                new ArticleLevelInheritedPropertiesManager(
                    new Mediator("Test"),
                    new ArticleViewFilterHandler(
                        new ArticleViewFilterService(QueryLegacy.GetItemBuilderFactory(oCurrentProject), QueryLegacy.GetPersisterFactory()),
                        oCurrentProject.Cache,
                        QueryLegacy.GetItemBuilderFactory(oCurrentProject)),
                    new SubArticleCategoryService(oCurrentProject.Cache)),
                Container.Instance.Get<IWindowCacheProvider>(),
                Container.Instance.Get<Lazy<ICommonArticleDialogs>>(),
                Container.Instance.Get<IVisualTreeService>(),
                GetArticleFieldDataManager,
                Container.Instance.Get<IAttributeDecimalDigitsProvider>());
            oDialog.Open(oArticle.ID, GoNextCommand, GoPrevCommand);
            // Sends the opened article to the list window so its row matches the loaded data.
            UpdateList(oArticle);
        }

        private IArticleFieldDataManager GetArticleFieldDataManager()
        {
            // Each call returns a new manager bound to the project given to the constructor, not
            // to ProjectBase.CurrentInstance.
            return new ArticleFieldDataManager(oProject);
        }

        public virtual void UpdateList(Article oArticle)
        {
            // Dispatch is dynamic: the call is made only when a list window is set and it has an
            // _UpdateItem method, and it passes the article with the #Update symbol. With no list
            // window nothing happens.
            if (!Empty(oContainer.ListWindow) && IsMethod(oContainer.ListWindow, "_UpdateItem"))
                Send(oContainer.ListWindow, String2Symbol("_UpdateItem"), oArticle, String2Symbol("Update"));
        }

        public virtual System.Windows.Window GetMainWindow()
        {
            return GaltenixClient.Current.MainWindow;
        }

        public virtual void SetListWindow(ListWindowCommon oWin)
        {
            // DBRecordListWindow2 is tested first, so a window matching both class names gets the
            // DBRecord2 container. Each container receives this class wrapped as a usual.
            if (IsInstanceOf(oWin, "DBRecordListWindow2"))
                oContainer = new DBRecord2NextPrevContainer(new __Usual(this));
            else if (IsInstanceOf(oWin, "DBRecordListWindow"))
                oContainer = new DBRecordNextPrevContainer(new __Usual(this));
            else
                oContainer = new NextPrevContainer(new __Usual(this));

            oContainer.ListWindow = oWin;
        }

        public virtual void GoNext(object o)
        {
            oContainer.GoNext();
            // After a step, both commands re-query CanExecute, so the dialog's buttons turn off at
            // either end of the list.
            GoNextCommand.RaiseCanExecuteChanged();
            GoPrevCommand.RaiseCanExecuteChanged();
        }

        public virtual bool CanGoNext(object o)
        {
            // The Empty test keeps the check from failing when no container has been set.
            return !Empty(oContainer) && oContainer.CanGoNext();
        }

        public virtual void GoPrev(object o)
        {
            oContainer.GoPrev();
            GoNextCommand.RaiseCanExecuteChanged();
            GoPrevCommand.RaiseCanExecuteChanged();
        }

        public virtual bool CanGoPrev(object o)
        {
            return !Empty(oContainer) && oContainer.CanGoPrev();
        }

        public virtual bool CheckListItemDesc(ListItemDesc oLID)
        {
            // Every list item is accepted.
            return true;
        }

        public virtual bool FillDataSavingFirst(__Usual xin)
        {
            // Runs before oArticle is replaced, so the list row of the article being left is
            // refreshed. A number loads that ID in the current project, an ArticleOccurrence
            // yields its Article ivar, and any other input leaves oArticle unchanged, so the same
            // ID is reloaded.
            UpdateList(oArticle);
            if (IsNumeric(xin))
                oArticle = new Article((int) xin, (Project) ProjectBase.CurrentInstance);
            else if (IsInstanceOf(__Usual.ToObject(xin), "Article"))
                oArticle = (Article) __Usual.ToObject(xin);
            else if (IsInstanceOf(__Usual.ToObject(xin), "ArticleOccurrence"))
                oArticle = (Article) __Usual.ToObject(IVarGet(__Usual.ToObject(xin), "Article"));

            oDialog.Load(oArticle.ID);
            // The new position may have reached an end of the list, so both commands re-evaluate.
            // The method returns true in every case.
            GoNextCommand.RaiseCanExecuteChanged();
            GoPrevCommand.RaiseCanExecuteChanged();
            return true;
        }
    }
