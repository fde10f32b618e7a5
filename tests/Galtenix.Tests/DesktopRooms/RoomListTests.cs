using Desktop.Common.Events;
using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Desktop.Rooms.RoomTemplates.Commands;
using Desktop.Rooms.ViewModels;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModel;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.FrontendControlsWPF;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// The Rooms perspective's room list (whose rooms the data sheet steps through): shown, it
    /// lists the project's rooms that are not deleted, and the rows chosen become the scope's
    /// room selection. Shown, the room and room-template lists read their items again on the
    /// refresh events (with the refresh-publishing command tests in one collection: the lists
    /// read through this class's transaction).
    /// </summary>
    [Collection(nameof(RoomListTests))]
    public sealed class RoomListTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly List<IPaneViewModel> shown = new();

        public RoomListTests() => executer.BeginTransaction();

        public void Dispose()
        {
            foreach (var pane in shown)
                pane.TryCloseAsync(CanAbort.No).GetAwaiter().GetResult();
            executer.Dispose();
        }

        private sealed class Project(string id) : IProject
        {
            public string Id => id;
            public string DatabaseName => "";
            public string ServerName => "";
        }

        private sealed class Perspective(IViewsHandler views) : PerspectiveFake
        {
            public override IViewsHandler Views { get; } = views;
        }

        private int Scalar(string sql, object p) => Convert.ToInt32(executer.ExecuteScalar(sql, new ParamDictionary { { "p", p } }));

        private static ColumnBuilderFactory Columns() => new(ItemPropertyMapperFactory.CreateNew(), new ColumnBuilderTests.TestPreferences());

        private T Shown<T>(Func<IPerspectiveModule, T> create) where T : class, IPaneViewModel
        {
            IPerspectiveModule perspective = null!;
            perspective = new Perspective(new ViewsHandler(_ => create(perspective)));
            perspective.Views.Show(typeof(T));
            var list = perspective.Views.GetIfShown<T>()!;
            shown.Add(list);
            return list;
        }

        private RoomListViewModel RoomList(Mediator scope, string project) =>
            Shown(perspective => new RoomListViewModel(scope, new ParametricItemListConfiguration(), new Project(project), perspective,
                new NpgsqlTestItemBuilderFactory(executer), Columns().Create<Room>(), new TitleHandler(scope, new TitleGenerationRules()),
                new ParametricItemViewModelFactory<Room, ParametricItemListItemViewModel<Room>>()));

        [Fact]
        public void The_room_list_shows_the_projects_rooms_not_deleted_and_selects_the_chosen_rows()
        {
            var project = "P-LIST-" + Guid.NewGuid().ToString("N");
            var level = Scalar("INSERT INTO room_function_structure (project_id, no, name) VALUES (@p, '1', 'Building') RETURNING id", project);
            var other = Scalar("INSERT INTO room_function_structure (project_id, no, name) VALUES (@p, '1', 'Elsewhere') RETURNING id", "P-OTHER");
            Scalar("INSERT INTO room (level, room_func_no, name) VALUES (@p, '1.01', 'Lab') RETURNING id", level);
            Scalar("INSERT INTO room (level, room_func_no, name, deleted) VALUES (@p, '1.02', 'Old', true) RETURNING id", level);
            Scalar("INSERT INTO room (level, room_func_no, name) VALUES (@p, '9.01', 'Foreign') RETURNING id", other);

            var scope = new Mediator("test");
            var list = RoomList(scope, project);
            list.SelectRows(list.Items.ToList());

            Assert.Equal(new[] { "Lab" }, list.Items.Select(row => row.Item.Name));
            Assert.Equal("Lab", Assert.Single(scope.For<Room>().Selection.Get()).Name);
        }

        /// <summary>
        /// The Bimplus sync changes rooms in bulk, then publishes RefreshRoomsEvent (SynchronizeRoomWithBimPlusViewModel);
        /// a room found only in Bimplus is made with its project and no level.
        /// </summary>
        [Fact]
        public async Task The_shown_room_list_reads_its_rooms_again_when_the_rooms_are_refreshed()
        {
            var project = "P-LIST-" + Guid.NewGuid().ToString("N");
            var list = RoomList(new Mediator("test"), project);
            Assert.Empty(list.Items);
            Scalar("INSERT INTO room (room_project_id, room_func_no, name) VALUES (@p, '2.01', 'Synced') RETURNING id", project);

            await Messenger.GlobalMessenger.PublishAsync(new RefreshRoomsEvent(), CancellationToken.None);

            Assert.Equal(new[] { "Synced" }, list.Items.Select(row => row.Item.Name));
        }

        /// <summary>The room-template Excel update from the ribbon publishes RefreshRoomTemplatesEvent after it ran.</summary>
        [Fact]
        public void The_shown_room_template_list_reads_its_templates_again_after_the_excel_update()
        {
            var scope = new Mediator("test");
            var list = Shown(perspective => new RoomTemplateListViewModel(scope, new ParametricItemListConfiguration(), new Project("P-1"), perspective,
                new NpgsqlTestItemBuilderFactory(executer), Columns().Create<RoomTemplate>(), new TitleHandler(scope, new TitleGenerationRules()),
                new ParametricItemViewModelFactory<RoomTemplate, ParametricItemListItemViewModel<RoomTemplate>>()));
            var name = "Updated " + Guid.NewGuid().ToString("N");
            Scalar("INSERT INTO standard_room (room_func_no, name) VALUES ('T-1', @p) RETURNING id", name);
            Assert.DoesNotContain(list.Items, row => row.Item.Name == name);
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Write };

            new RoomTemplateUpdateCommand(new Mediator("test"), user).Execute(null);

            Assert.True(SpinWait.SpinUntil(() => list.Items.ToArray().Any(row => row.Item?.Name == name), 5000));
        }
    }
}
