/*
 * Imports every included, classified system inside one database write transaction, showing a
 * progress dialog while each system imports itself through the system and component persisters.
 * The error count on a shared logger decides whether the transaction rolls back or commits, and
 * each system is then told that outcome. After a commit it shows a summary of the imported and
 * updated counts, notifies mediator listeners of added article levels and articles, and closes the
 * import window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Frontend.Controls.WPF.Progress;
using Languages;
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Infrastructure;
using Infrastructure.Data;
using Integration.IFCImport.Systems.Model;
using Integration.IFCImport.Systems.ViewModel;


namespace Integration.IFCImport.Systems.Command
{
    public sealed class ImportSystemsCommand : AsyncCommand
    {
        private readonly IEnumerable<SystemViewModel> systems;
        private readonly IImportSystemPersister systemPersister;
        private readonly IImportComponentPersister componentPersister;
        private readonly Mediator mediator;
        private readonly Func<object, bool> canExecuteFunc;
        private readonly MidafenImportViewModel importViewModel;
        private readonly ISqlExecuter writeExecuter;

        public ImportSystemsCommand(MidafenImportViewModel importViewModel,
            IEnumerable<SystemViewModel> systems,
            ISqlExecuter writeExecuter,
            IImportSystemPersister systemPersister,
            IImportComponentPersister componentPersister,
            Mediator mediator,
            Func<object, bool> canExecuteFunc)
        {
            this.importViewModel = importViewModel;
            this.systems = systems;
            this.writeExecuter = writeExecuter;
            this.systemPersister = systemPersister;
            this.componentPersister = componentPersister;
            this.mediator = mediator;
            this.canExecuteFunc = canExecuteFunc;
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return canExecuteFunc(parameter);
        }

        protected override async Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
        {
            var logger = new MidafenImportLogger();

            // The transaction opens before any system imports, and the rollback or commit further
            // down settles the whole run at once.
            var transaction = await writeExecuter.BeginTransactionAsync(cancellationToken);

            // Included systems without a classification are left out, and the list is built once
            // so the progress count and the later status loop cover the same systems.
            var toImport = systems.Where(s => s.IsIncluded && s.Classification != null).ToList();

            bool success;
            try
            {
                LegacyProgressDialog.Execute("Importing", () =>
                {
                    LegacyProgressDialog.Current.StartProgress(toImport.Count);
                    foreach (var system in toImport)
                    {
                        LegacyProgressDialog.Current.Step(system.Name);
                        // A failed system does not stop the loop: its error is logged and the
                        // remaining systems still import.
                        if (!system.Import(logger, systemPersister, componentPersister))
                        {
                            logger.LogErr(string.Format(Language.GetLang("LANG_IMPORT_OF_SYSTEM_FAILED"), system.Name));
                        }
                    }
                },new LegacyProgressDialogSettings(cancelEnabled:true,showStopWatch:false));
                // Success requires a zero error count on the shared logger, not just that every
                // Import call returned true.
                success = logger.NoErrors == 0;
            }
            catch (System.Exception e)
            {
                // In debug builds an exception becomes a logged error and takes the normal
                // rollback path. Otherwise it is wrapped and rethrown on the dispatcher, and the
                // method returns at once, skipping the status updates and message boxes below.
                if (GaltenixInfo.DebugBuild())
                {
                    success = false;
                    logger.LogErr(e.Message);
                }
                else
                {
                    var exceptionWrapper = new ApplicationException("Fatal error importing from IFC to MIDAFEN", e);
                    await System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { throw exceptionWrapper; }));
                    return;
                }

            }

            // Every imported system gets the same status, because the batch commits or rolls back
            // as a whole.
            foreach (var ic in toImport)
            {
                ic.SetImportStatus(success);
            }

            if (!success)
            {
                await transaction.RollbackAsync(cancellationToken);
                MessageBox.Show(logger.GetErrorMessage(Language.GetLang("LANG_IMPORT_FAILED")));
                return;
            }

            if (GaltenixInfo.DebugBuild())
            {
                // In debug builds the user can choose to discard a successful import; nothing
                // was written then, so no summary is shown and no listener is told.
                if (MessageBox.Show("Yes to commit to db - no to abort", "Commit to DB?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    await transaction.CommitAsync(cancellationToken);
                }
                else
                {
                    await transaction.RollbackAsync(cancellationToken);

                    importViewModel.CloseWindow();
                    return;
                }

            }
            else
            {
                await transaction.CommitAsync(cancellationToken);
            }

            var message = string.Format(Language.GetLang("LANG_MIDAFEN_SYSTEM_IMPORT_SUMMARY"), logger.NoSystemsImported, logger.NoComponentsImported, logger.NoComponentsUpdated);
            var articleIdent = Language.GetLang("LANG_ARTICLES_WERE_IMPORTED");
            // The localized text may hold a %1 placeholder, which is turned into {0} so
            // string.Format can insert the added article count; with 5 articles, "%1 articles"
            // becomes "5 articles". Text without the placeholder is used as it is.
            if (articleIdent.Contains("%1"))
            {
                articleIdent = string.Format(articleIdent.Replace("%1", "{0}"), logger.AddedArticles.Count);
            }

            var tmp = message + Environment.NewLine + articleIdent;

            // Listeners of article levels hear of the added levels, and listeners of articles of
            // the added articles.
            if (logger.AddedArticleLevels.Any())
            {
                await mediator.For<ArticleLevel>().Add.FireAfterAsync(logger.AddedArticleLevels, cancellationToken);
            }
            // Article listeners are notified even when no articles were added, unlike
            // article-level listeners.
            await mediator.For<Article>().Add.FireAfterAsync(logger.AddedArticles, cancellationToken);

            MessageBox.Show(tmp);
            importViewModel.CloseWindow();
        }
    }
}
