using Desktop.Common.Commands;
using Desktop.Common.Events;
using Frontend.Infrastructure.Notification;

namespace Desktop.Articles.Commands
{
    /// <summary>
    /// The base of the article import and export commands: after each run the article lists are
    /// told to reload, as the room template and systems import commands do for theirs.
    /// </summary>
    public abstract class ArticleImportExportCommandBase : AsyncDesktopCommand
    {
        protected ArticleImportExportCommandBase(Mediator scope) : base(scope)
        {
            RegisterAfterExecuteHandler((_, cancellationToken) => Messenger.GlobalMessenger.PublishAsync(new RefreshArticlesEvent(), cancellationToken));
        }
    }
}
