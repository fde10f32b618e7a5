using Desktop.Articles.Commands;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.GlobalEvents;
using Galtenix.Tests.GalteNix;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// Importing existing equipment from Excel starts at 042's command: for a user who may
    /// write equipment it asks for the import dialog, which the client's legacy-dialog listener opens
    /// (029 ExistingArticleExcelImporterDialog), and then tells the article lists to reload. The dialog
    /// saves each row as existing equipment of the project.
    /// </summary>
    [Collection("VoQueryLegacyTests")]
    public class ArticleImportEquipmentCommandTests
    {
        [Fact]
        public async Task The_command_opens_the_import_dialog_which_saves_the_rows_then_requests_the_article_refresh_and_needs_write_rights_on_equipment()
        {
            using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
            var file = Path.Combine(Path.GetTempPath(), "existing-59-" + Guid.NewGuid() + ".xlsx");
            PurchaseTabArticleTests.WriteWorkbook(file, "Equipment", 1,
                new object?[] { Language.GetLang("LANG_EQUIPMENT_NAME"), Language.GetLang("LANG_REG_NO") },
                new object?[] { "Chair", "R-59-1" },
                new object?[] { "Desk", "R-59-2" });
            var user = LegacyProject.Tester();
            user.EquipmentRights = PermissionLevel.Write;
            var command = new ArticleImportEquipmentCommand(new Mediator("test"), user);
            var listener = new AppControllerEventListener(Messenger.GlobalMessenger);
            var previousProject = ProjectBase.CurrentInstance;
            var published = new List<object>();
            Action<RequestImportExistingItemsDialog> onDialog = m => { lock (published) published.Add(m); };
            Action<RefreshArticlesEvent> onRefresh = m => { lock (published) published.Add(m); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            Messenger.GlobalMessenger.SubscribeTo(onRefresh);
            try
            {
                executer.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES ('P59X', 1, 'Building')", new ParamDictionary());
                ProjectBase.CurrentInstance = LegacyProject.Open(executer, "P59X", user);
                listener.Subscribe();
                Assert.True(command.CanExecute(null));

                Task? execution = null;
                var shown = LegacyDialog.Open(() => execution = command.ExecuteAsync(null), dialog =>
                {
                    ExcelUpdater.ChooseFileAnsweringYes((ExcelUpdaterDialog)dialog, file);
                    ExcelUpdater.PressStart((ExcelUpdaterDialog)dialog);
                });
                await execution!;

                Assert.IsType<ExistingArticleExcelImporterDialog>(Assert.Single(shown));
                Assert.Equal("Chair R-59-1; Desk R-59-2", executer.ExecuteScalar("SELECT string_agg(article_name || ' ' || registration_no, '; ' ORDER BY id) FROM article_existing_equipment WHERE project_id = 'P59X'", new ParamDictionary()));
                Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count == 2; }, 5000));
                Assert.IsType<RequestImportExistingItemsDialog>(published[0]);
                Assert.IsType<RefreshArticlesEvent>(published[1]);

                user.EquipmentRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                listener.Unsubscribe();
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestImportExistingItemsDialog>(onDialog.Target);
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshArticlesEvent>(onRefresh.Target);
                ProjectBase.CurrentInstance = previousProject;
                File.Delete(file);
                executer.ExecuteNonQuery("DELETE FROM article_existing_equipment WHERE project_id = 'P59X'; DELETE FROM room_function_structure_name WHERE project_id = 'P59X'", new ParamDictionary());
                Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
                VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            }
        }
    }
}
