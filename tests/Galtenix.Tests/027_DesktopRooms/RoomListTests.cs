using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Desktop.Common.PaneTitles;
using Desktop.Rooms.ViewModels;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.DesktopCommon;
using Galtenix.Tests.FrontendControlsWPF;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM.Property.Mapper;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// The Rooms perspective's room list (whose rooms the data sheet steps through): shown, it
    /// lists the project's rooms that are not deleted, and the rows chosen become the scope's
    /// room selection.
    /// </summary>
    public sealed class RoomListTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public RoomListTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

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

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null!));

        [Fact]
        public void The_room_list_shows_the_projects_rooms_not_deleted_and_selects_the_chosen_rows()
        {
            var project = "P-LIST-" + Guid.NewGuid().ToString("N");
            var level = Scalar($"INSERT INTO room_function_structure (project_id, no, name) VALUES ('{project}', '1', 'Building') RETURNING id");
            var other = Scalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('P-OTHER', '1', 'Elsewhere') RETURNING id");
            Scalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.01', 'Lab') RETURNING id");
            Scalar($"INSERT INTO room (level, room_func_no, name, deleted) VALUES ({level}, '1.02', 'Old', true) RETURNING id");
            Scalar($"INSERT INTO room (level, room_func_no, name) VALUES ({other}, '9.01', 'Foreign') RETURNING id");

            var scope = new Mediator("test");
            var columns = new ColumnBuilderFactory(ItemPropertyMapperFactory.CreateNew(), new ColumnBuilderTests.TestPreferences());
            IPerspectiveModule perspective = null!;
            perspective = new Perspective(new ViewsHandler(_ => new RoomListViewModel(scope, new ParametricItemListConfiguration(), new Project(project), perspective,
                new NpgsqlTestItemBuilderFactory(executer), columns.Create<Room>(), new TitleHandler(scope, new TitleGenerationRules()),
                new ParametricItemViewModelFactory<Room, ParametricItemListItemViewModel<Room>>())));

            perspective.Views.Show(typeof(RoomListViewModel));
            var list = perspective.Views.GetIfShown<RoomListViewModel>()!;
            list.SelectRows(list.Items.ToList());

            Assert.Equal(new[] { "Lab" }, list.Items.Select(row => row.Item.Name));
            Assert.Equal("Lab", Assert.Single(scope.For<Room>().Selection.Get()).Name);
        }
    }
}
