using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Events;
using Domain;

namespace Desktop.Common.DialogServices
{
    /// <summary>Opens the article dialog.</summary>
    public interface IArticleDialogService
    {
        /// <summary>Opens the dialog on the article; the user can step through the articles given.</summary>
        Task OpenArticleDialogAsync(Article article, IEnumerable<Article> articlesToIterateOver,
            DialogSelectionBehavior dialogSelectionBehavior, CancellationToken cancellationToken = default);
    }
}
