using Desktop.Articles.Commands;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// An article's change log from 042's command: it asks for the log of the article handed
    /// in as its parameter, not of the scope's selected article, and takes nothing but an article.
    /// </summary>
    public class NonGlobalSelectionShowArticleLogCommandTests
    {
        [Fact]
        public async Task The_log_is_asked_for_the_article_handed_in_not_the_selected_one()
        {
            var scope = new Mediator("test");
            scope.For<Article>().Selection.Set(new Article { Id = 7 });
            var command = new NonGlobalSelectionShowArticleLogCommand(scope);
            var asked = new List<int>();
            Action<RequestArticleLogDialog> onDialog = r => { lock (asked) asked.Add(r.ArticleId); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            try
            {
                Assert.False(command.CanExecute(null));
                Assert.False(command.CanExecute(new Occurrence()));
                var article = new Article { Id = 42 };
                Assert.True(command.CanExecute(article));

                await command.ExecuteAsync(article, CancellationToken.None);

                Assert.True(SpinWait.SpinUntil(() => { lock (asked) return asked.Count == 1; }, 5000));
                Assert.Equal(42, asked[0]);
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestArticleLogDialog>(onDialog.Target);
            }
        }
    }
}
