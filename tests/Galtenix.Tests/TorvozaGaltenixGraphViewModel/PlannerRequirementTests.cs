using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using MindFusion.Diagramming.Wpf;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Graph.Model;
using Torvoza.Galtenix.Graph.ViewModel;
using Torvoza.Galtenix.Library;
using Xunit;
using Language = Languages.Language;
using ModelDiagram = Torvoza.Galtenix.Graph.Model.Diagram;

namespace Galtenix.Tests.GraphViewModel;

/// <summary>
/// Rooms and levels drawn with the planner's tools belong to the model diagram, and a room's
/// requirement menu offers to draw a requirement only while both its ends are drawn and it is not,
/// and to take it off the diagram once it is drawn; a read-only planner offers no menu.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class PlannerRequirementTests
{
    private sealed class RoomTool(Project p, ModelDiagram d) : RoomBehaviour(p, d, null)
    {
        public DiagramNode Node() => CreateNode();
        public DiagramLink Link() => CreateLink();
    }

    private sealed class LevelTool(Project p, ModelDiagram d) : RoomLevelBehaviour(p, d, null)
    {
        public DiagramNode Node() => CreateNode();
    }

    private static string[] Menu(RoomPropertiesViewModel panel) =>
        panel.RequirementContextMenuItems?.Select(i => i.Header).ToArray();

    [Fact]
    public void A_requirement_is_offered_for_drawing_while_both_ends_are_drawn_and_it_is_not()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "142", LegacyProject.Tester());
            var model = new ModelDiagram(project);
            var room = (RoomNode)new RoomTool(project, model).Node();
            var level = (RoomLevelNode)new LevelTool(project, model).Node();
            Assert.Equal(new DiagramNode[] { room, level }, model.Nodes);
            Assert.IsType<RequirementLink>(new RoomTool(project, model).Link());

            var drawn = new Requirement { FromRoom = room.Room, ToLevel = level.RoomLevel };
            var undrawn = new Requirement { FromRoom = room.Room, ToLevel = new RoomLevel(0, "", project, "9", 0) };
            model.Requirements.Add(drawn);
            model.Requirements.Add(undrawn);
            var panel = new RoomPropertiesViewModel(project, model.Requirements, new MainViewModel(model, null, false));
            string add = Language.GetLang("LANG_ADD_TO_DIAGRAM"), remove = Language.GetLang("LANG_REMOVE_FROM_DIAGRAM"), delete = Language.GetLang("LANG_DELETE");

            panel.SelectedRequirementListItem = new RequirementListItemViewModel(undrawn, undrawn.ToLevel);
            Assert.Equal(new[] { delete }, Menu(panel));

            panel.SelectedRequirementListItem = new RequirementListItemViewModel(drawn, level.RoomLevel);
            Assert.Equal(new[] { add, delete }, Menu(panel));
            panel.RequirementContextMenuItems[0].Command.Execute(null);
            Assert.Equal(new[] { remove, delete }, Menu(panel));
            panel.RequirementContextMenuItems[0].Command.Execute(null);
            Assert.Equal(new[] { add, delete }, Menu(panel));

            var readOnly = new RoomPropertiesViewModel(project, model.Requirements, new MainViewModel(model, null, true));
            readOnly.SelectedRequirementListItem = panel.SelectedRequirementListItem;
            Assert.Null(Menu(readOnly));
        }
        finally
        {
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    /// <summary>
    /// The planner's control (FunctionPlannerControl) shows MainViewModel's diagram control, which
    /// draws rooms with RoomBehaviour, and its tree: a drawn room shows in the tree as used in the
    /// diagram; a read-only planner draws nothing.
    /// </summary>
    [Fact]
    public void A_room_drawn_on_the_planners_diagram_shows_in_its_tree()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "142", LegacyProject.Tester());
            var planner = new MainViewModel(new ModelDiagram(project), new MindFusion.Diagramming.Wpf.Diagram(), false);

            var node = Assert.IsType<RoomNode>(planner.DiagramControl.DrawNode());

            var item = Assert.IsType<RoomItemViewModel>(Assert.Single(planner.TreeItems));
            Assert.Same(node.Room, item.Room);
            Assert.True(item.IsUsedInCurrentDiagram);
            Assert.Null(new MainViewModel(new ModelDiagram(project), new MindFusion.Diagramming.Wpf.Diagram(), true).DiagramControl.DrawNode());
        }
        finally
        {
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
