using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Events;
using Domain;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Desktop.Common.DialogServices
{
    /// <summary>
    /// Asks for the article dialog on the global messenger (the client's dialog listener opens it).
    /// </summary>
    public class ArticleDialogService : IArticleDialogService
    {
        public Task OpenArticleDialogAsync(Article article, IEnumerable<Article> articlesToIterateOver,
            DialogSelectionBehavior dialogSelectionBehavior, CancellationToken cancellationToken = default)
        {
            return GlobalMessenger.PublishAsync(new RequestArticleDialog(article, articlesToIterateOver, dialogSelectionBehavior), cancellationToken);
        }
    }
}
