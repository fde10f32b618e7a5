using Domain;
using Domain.Services.Filter;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.Events
{
    /// <summary>
    /// Controls should not directly open modal dialogs on a window from XAML or a 
    ///   XAML initiated method (Command) as the control might be bound to a window
    ///   that is closed. Windows cannot open modally on a closed window.
    /// The view should handle events.
    /// </summary>
    #region Dialogs

    /// <summary>
    /// Request to Import Room Image
    /// </summary>
    public sealed class RequestImportRoomImageDialog
    {
        public RequestImportRoomImageDialog()
        {
        }
    }

    /// <summary>
    /// Request to Import Room Document
    /// </summary>
    public sealed class RequestImportRoomDocumentDialog
    {
        public RequestImportRoomDocumentDialog()
        {
        }
    }

    /// <summary>
    /// Request to Import Documents to Function Toll, Component Code, Setup or Attachment
    /// </summary>
    public sealed class RequestImportDocumentsToItemsDialog
    {
        public RequestImportDocumentsToItemsDialog()
        {
        }
    }

    /// <summary>
    /// Request to Import Documents to Item (Article)
    /// </summary>
    public sealed class RequestImportItemDocumentsDialog
    {
        public RequestImportItemDocumentsDialog()
        {
        }
    }

    /// <summary>
    /// Request to Import Images to Function Toll, Component Code, Setup or Attachment
    /// </summary>
    public sealed class RequestImportImagesToItemsDialog
    {
        public RequestImportImagesToItemsDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Article
    /// </summary>
    public sealed class RequestArticleDynGuiEditorDialog
    {
        public RequestArticleDynGuiEditorDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Function Program
    /// </summary>
    public sealed class RequestFunctionProgramDynGuiEditorDialog
    {
        public RequestFunctionProgramDynGuiEditorDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Occurrence
    /// </summary>
    public sealed class RequestOccurrenceDynGuiEditorDialog
    {
        public RequestOccurrenceDynGuiEditorDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Midafen
    /// </summary>
    public sealed class RequestMidafenDynGuiEditorDialog
    {
        public RequestMidafenDynGuiEditorDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Rds
    /// </summary>
    public sealed class RequestRdsDynGuiEditorDialog
    {
        public RequestRdsDynGuiEditorDialog()
        {
        }
    }


    /// <summary>
    /// Request to Dyn Gui System
    /// </summary>
    public sealed class RequestSystemDynGuiEditorDialog
    {
        public RequestSystemDynGuiEditorDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Report
    /// </summary>
    public sealed class RequestReportDynGuiEditorDialog
    {
        public RequestReportDynGuiEditorDialog()
        {
        }
    }

    /// <summary>
    /// Request to Dyn Gui Procurement
    /// </summary>
    public sealed class RequestProcurementDynGuiEditorDialog
    {
        public RequestProcurementDynGuiEditorDialog()
        {
        }
    }


    /// <summary>
    /// External Search event, this can trigger a search in the article treeView.
    /// It is used in closing the dynGuiEditor where that search
    /// </summary>
    public sealed class ExternalSearchEvent
    {
        /// <summary>
        /// Carries the text and the search object to the receiving view; neither is checked for
        /// null.
        /// </summary>
        public string SearchString { get; set; }
        public ISearch Search { get; set; }
    }


    /// <summary>
    /// Requests the opening og the GraphicalFunctionPlanner, as a dialog (modal)
    /// </summary>
    public sealed class RequestGraphicalFunctionPlanner
    {

    }

    /// <summary>
    /// Requests the opening of an article detailed view, primarily use in the dashboard
    /// </summary>
    public sealed class RequestArticleDialog
    {
        /// <summary>
        /// Request a new selection of Article and markable attributes
        /// to present in the article selection dialog
        /// </summary>
        /// <param name="article"></param>
        /// <param name="articlesToIterateOver"></param>
        public RequestArticleDialog([NotNull] Article article,
            [NotNull] IEnumerable<Article> articlesToIterateOver,
            DialogSelectionBehavior dialogSelectionBehavior)
        {
            // Both arguments are checked first, so a request never carries a null article or a
            // null list to iterate over.
            article.ThrowIfNull(nameof(article));
            articlesToIterateOver.ThrowIfNull(nameof(articlesToIterateOver));

            Article = article;
            // Null entries are filtered out here, so a handler never has to skip null articles
            // when stepping through the list.
            ArticlesToIterateOver = articlesToIterateOver.IgnoreNulls();
            DialogSelectionBehavior = dialogSelectionBehavior;
        }

        public Article Article { get; }
        public IEnumerable<Article> ArticlesToIterateOver { get; }
        public DialogSelectionBehavior DialogSelectionBehavior { get; }
    }

    /// <summary>
    /// Requests the opening of an article detailed view, primarily use in the dashboard.
    /// This entity is used in Word when the Article object is deleted while the dialog is open.
    /// Thus, for each article to iterate over, when the user changes to a new article we
    /// pop an article from the queue and load a new ID (this ID can then be a new ID if the article was
    /// not deleted!).
    /// </summary>
    public sealed class RequestArticleDialogById
    {
        /// <summary>
        /// Request a new selection of Article and markable attributes
        /// to present in the article selection dialog
        /// </summary>
        /// <param name="articleId"></param>
        public RequestArticleDialogById(int articleId)
        {
            // Zero and negative ids are rejected when the request is built, not later when the
            // dialog loads the article.
            if (articleId <= 0)
            {
                throw new ArgumentException("articleId is invalid: " + articleId);
            }
            ArticleId = articleId;

            // A request by id always starts with an empty list to iterate over and no selection
            // behaviour.
            ArticleIdsToIterateOver = new List<int>();
            DialogSelectionBehavior = DialogSelectionBehavior.None;
        }

        public int ArticleId { get; }
        public IEnumerable<int> ArticleIdsToIterateOver { get; }
        public DialogSelectionBehavior DialogSelectionBehavior { get; }
    }


    /// <summary>
    /// Unlike the other requests, a handler answers through this message: it may replace File and
    /// sets DialogResult, which the caller reads back once publishing returns.
    /// </summary>
    public sealed class RequestFileDialog
    {
        /// <summary>
        /// Private so the request is only built and published through ShowDialog.
        /// </summary>
        private RequestFileDialog(Mediator scope, FileMeta file, Files.IFileService fileService)
        {
            Scope = scope;
            File = file;
            FileService = fileService;

        }

        public FileMeta File { get; set; }
        public Files.IFileService FileService { get; }
        public Mediator Scope { get; }
        public bool DialogResult { get; set; }

        /// <summary>
        /// The results are read straight after Publish, so they are only seen if a handler sets
        /// them while Publish is running; if none does, false is returned and the file passed in
        /// comes back as it was.
        /// </summary>
        public static bool ShowDialog(Mediator scope, Files.IFileService fileService, ref FileMeta file)
        {
            var message = new RequestFileDialog(scope, file, fileService);
            Messenger.GlobalMessenger.Publish(message);
            file = message.File;
            return message.DialogResult;
        }
    }

    public sealed class RequestReportDialog
    {
        /// <summary>
        /// The id and options are stored as given without checks, so a handler has to expect a null
        /// dictionary or an id of zero.
        /// </summary>
        public RequestReportDialog(int reportId, Dictionary<string, string> options)
        {
            ReportId = reportId;
            Options = options;
        }

        public int ReportId { get; }
        public Dictionary<string, string> Options { get; }
    }


    #endregion


}
