using Desktop.Common.Navigation;
using Desktop.Rooms.ViewModels;
using Domain;
using Frontend.Controls.WPF.LazyTreeView;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// The room-level navigation pane's tree as its view builds it: the lazy tree view model
    /// over the room-level configuration, on the test database (the pane and its view are WPF types).
    /// </summary>
    public sealed class RoomLevelLazyNavigationTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
        private readonly string project = "P-LAZY-" + Guid.NewGuid().ToString("N");

        public RoomLevelLazyNavigationTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private sealed class Project(string id) : IProject
        {
            public string Id => id;
            public string DatabaseName => "";
            public string ServerName => "";
        }

        private int Level(string project, string no, string name, int? parent) => Convert.ToInt32(executer.ExecuteScalar(
            $"INSERT INTO room_function_structure (project_id, no, name, parent) VALUES ('{project}', '{no}', '{name}', {(parent?.ToString() ?? "NULL")}) RETURNING id", null!));

        private void Room(int level, string no, string name, bool deleted = false) => executer.ExecuteScalar(
            $"INSERT INTO room (level, room_func_no, name, deleted) VALUES ({level}, '{no}', '{name}', {deleted}) RETURNING id", null!);

        private LazyTreeViewViewModel<DbParametricItemTreeViewConfig> Tree() =>
            new(RoomLevelTreeViewConfig.Create(new NpgsqlTestItemBuilderFactory(executer), new Project(project)));

        private static string[] Labels(IEnumerable<ILazyTreeViewItem> items) => items.Select(item => item.Label).ToArray();

        [Fact]
        public void The_tree_shows_the_projects_root_levels_and_reads_a_levels_children_when_it_is_expanded()
        {
            var building = Level(project, "1", "Building", null);
            var floor = Level(project, "1.1", "Floor", building);
            Level(project, "2", "Annex", null);
            Level("P-OTHER", "3", "Elsewhere", null);
            Room(floor, "101", "Lab");
            Room(floor, "100", "Gone", deleted: true);

            var tree = Tree();
            Room(floor, "102", "Office");

            Assert.Equal(new[] { "Building 1", "Annex 2" }, Labels(tree.Items));
            var buildingItem = (LazyTreeViewItem) tree.Items[0];
            Assert.False(buildingItem.AreChildrenLoaded);
            buildingItem.IsExpanded = true;
            var floorItem = (LazyTreeViewItem) Assert.Single(buildingItem.Children);
            Assert.Equal(("Floor 1.1", false), (floorItem.Label, floorItem.AreChildrenLoaded));
            floorItem.IsExpanded = true;
            Assert.Equal(new[] { "101 Lab", "102 Office" }, Labels(floorItem.Children));
            Assert.Empty(floorItem.Children[0].Children);
        }

        [Fact]
        public void Next_steps_through_the_projects_matches_expanding_their_levels_and_starts_again_after_the_last()
        {
            var building = Level(project, "1", "Building", null);
            var labs = Level(project, "1.1", "Labs", building);
            Room(labs, "101", "Wet lab");
            Room(Level("P-OTHER", "9", "Other", null), "901", "Lab");
            var tree = Tree();

            tree.SearchString = "   ";
            tree.NextItemCommand.Execute(null);
            Assert.Null(tree.SelectedItem);

            tree.SearchString = "LAB";
            tree.NextItemCommand.Execute(null);
            Assert.Equal("Labs 1.1", tree.SelectedItem.Label);
            tree.NextItemCommand.Execute(null);
            var room = tree.SelectedItem;
            Assert.Equal(new[] { "Building 1", "Labs 1.1", "101 Wet lab" }, Labels(room.RecursiveFindParentsItems()));
            Assert.True(room.Parent.IsExpanded && room.IsSelected && !room.Parent.IsSelected);
            tree.NextItemCommand.Execute(null);
            Assert.Equal(("Labs 1.1", false), (tree.SelectedItem.Label, room.IsSelected));
        }
    }
}
