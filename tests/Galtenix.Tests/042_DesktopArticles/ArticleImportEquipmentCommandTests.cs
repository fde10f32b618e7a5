using Desktop.Articles.Commands;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// Importing existing equipment from Excel (J052) starts at 042's command: for a user who may
    /// write equipment it asks for the import dialog and then tells the article lists to reload.
    /// </summary>
    public class ArticleImportEquipmentCommandTests
    {
        [Fact]
        public async Task The_command_requests_the_import_dialog_then_the_article_refresh_and_needs_write_rights_on_equipment()
        {
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { EquipmentRights = PermissionLevel.Write };
            var command = new ArticleImportEquipmentCommand(new Mediator("test"), user);
            var published = new List<object>();
            Action<RequestImportExistingItemsDialog> onDialog = m => { lock (published) published.Add(m); };
            Action<RefreshArticlesEvent> onRefresh = m => { lock (published) published.Add(m); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            Messenger.GlobalMessenger.SubscribeTo(onRefresh);
            try
            {
                Assert.True(command.CanExecute(null));
                await command.ExecuteAsync(null);

                Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count == 2; }, 5000));
                Assert.IsType<RequestImportExistingItemsDialog>(published[0]);
                Assert.IsType<RefreshArticlesEvent>(published[1]);

                user.EquipmentRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestImportExistingItemsDialog>(onDialog.Target);
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshArticlesEvent>(onRefresh.Target);
            }
        }
    }
}
