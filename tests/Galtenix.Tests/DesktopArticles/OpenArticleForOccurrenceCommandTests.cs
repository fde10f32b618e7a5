using Desktop.Articles.Commands;
using Desktop.Common.DialogServices;
using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Occurrences;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.FrontendControlsWPF;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Xunit;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.DesktopArticles
{
    /// <summary>
    /// Opening the article of a selected occurrence (042's command): the occurrence list pane
    /// (033's list-pane base) reads the room's occurrences when it is shown, and the article dialog
    /// is asked for with the list's articles from the selected one on.
    /// </summary>
    public sealed class OpenArticleForOccurrenceCommandTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public OpenArticleForOccurrenceCommandTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private sealed class Perspective(IViewsHandler views) : PerspectiveFake
        {
            public override IViewsHandler Views { get; } = views;
        }

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null!));

        [Fact]
        public async Task The_dialog_opens_on_the_occurrences_article_with_the_shown_lists_articles_from_it_on()
        {
            var room = Scalar("INSERT INTO room (name) VALUES ('Lab') RETURNING id");
            var desk = Scalar("INSERT INTO article (no, name) VALUES ('A-1', 'Desk') RETURNING article_id");
            var chair = Scalar("INSERT INTO article (no, name) VALUES ('A-2', 'Chair') RETURNING article_id");
            foreach (var article in new[] { chair, desk, chair })
                Scalar($"INSERT INTO occurrence (article_id, room_id) VALUES ({article}, {room}) RETURNING occurrence_id");

            var scope = new Mediator("test");
            var rules = new TitleGenerationRules();
            var columns = new ColumnBuilderFactory(ItemPropertyMapperFactory.CreateNew(), new ColumnBuilderTests.TestPreferences());
            IPerspectiveModule perspective = null!;
            perspective = new Perspective(new ViewsHandler(_ => new OccurrenceListViewModel(scope, new ParametricItemListConfiguration(), null!, perspective,
                new NpgsqlTestItemBuilderFactory(executer), columns.Create<Occurrence>(), new TitleHandler(scope, rules),
                new ParametricItemViewModelFactory<Occurrence, ParametricItemListItemViewModel<Occurrence>>())
            {
                NavigationFilter = new DbFilter($"room_id = {room}")
            }));
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TdbRights = PermissionLevel.Read };
            var command = new OpenArticleForOccurrenceCommand(scope, perspective, user, new ArticleDialogService());

            perspective.Views.Show(typeof(OccurrenceListViewModel));
            var list = perspective.Views.GetIfShown<OccurrenceListViewModel>()!;
            Assert.Equal(3, list.Items.Count);
            Assert.Equal(typeof(Occurrence), scope.Focus.FocusedEntityType);

            var selected = list.Items.Select(row => row.Item).First(o => o.ArticleId == desk);
            await scope.For<Occurrence>().Selection.SetAsync(selected);
            Assert.True(command.CanExecute(null));

            var requests = new List<RequestArticleDialog>();
            Action<RequestArticleDialog> listener = requests.Add;
            GlobalMessenger.SubscribeTo(listener);
            try
            {
                await command.ExecuteAsync(null, CancellationToken.None);
            }
            finally
            {
                GlobalMessenger.UnsubscribeFrom<RequestArticleDialog>(listener);
            }

            var request = Assert.Single(requests);
            Assert.Equal(desk, request.Article.Id);
            Assert.Equal(DialogSelectionBehavior.SelectAndOpen, request.DialogSelectionBehavior);
            var browsed = request.ArticlesToIterateOver.Select(a => a.Id).ToList();
            Assert.Equal(desk, browsed[0]);
            Assert.Contains(chair, browsed);
        }
    }
}
