using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

public class RoomLevelTreeTests
{
    private static Project NewProject()
    {
        var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
        return new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
    }

    private static GrossNetAreaManager LoadAreas(RoomLevelTopItem top, params __Usual[] levels)
    {
        LevelItem.BuildParentChildRelations(new __Array(levels), top);
        var manager = new GrossNetAreaManager();
        manager.Load(top);
        return manager;
    }

    [Fact]
    public void Loaded_levels_hang_under_their_parent_and_a_level_with_an_unknown_parent_under_the_top()
    {
        var project = NewProject();
        var top = new RoomLevelTopItem(0, "Rooms", project);
        var building = new RoomLevel(1, "Building", project, "1", 0);
        var floor = new RoomLevel(2, "Floor", project, "1.1", 1);
        var stray = new RoomLevel(3, "Stray", project, "9", 99);

        LevelItem.BuildParentChildRelations(new __Array(new __Usual[] { floor, building, stray }), top);

        Assert.Equal(new LevelItem[] { building, stray }, top.ChildrenArray);
        Assert.Equal(new LevelItem[] { floor }, building.ChildrenArray);
        Assert.Same(building, floor.Parent);
    }

    // The gross/net area tree (GrossNetAreaManager; nothing in the first commit creates it).
    [Fact]
    public void A_planned_net_area_set_on_levels_is_summed_into_their_parent()
    {
        var project = NewProject();
        var top = new RoomLevelTopItem(0, "Rooms", project);
        var building = new RoomLevel(1, "Building", project, "1", 0);
        var first = new RoomLevel(2, "First floor", project, "1.1", 1);
        var second = new RoomLevel(3, "Second floor", project, "1.2", 1);
        var manager = LoadAreas(top, building, first, second);

        manager.GetAreaData(2).FunctionPlannerNetArea = 40m;
        manager.GetAreaData(3).FunctionPlannerNetArea = 60m;
        manager.GetAreaData(3).FunctionPlannerNetArea = 65m;

        Assert.Equal(105m, manager.GetAreaData(1).ProgrammedNetArea);
        Assert.Equal(40m, manager.GetAreaData(2).ProgrammedNetArea);
    }

    [Fact]
    public void A_new_planned_net_area_moves_the_gross_area_unless_the_gross_area_is_locked_then_the_factor()
    {
        var project = NewProject();
        var top = new RoomLevelTopItem(0, "Rooms", project);
        var manager = LoadAreas(top, new RoomLevel(1, "Building", project, "1", 0), new RoomLevel(2, "Floor", project, "2", 0));
        var factorLocked = manager.GetAreaData(1);
        var grossLocked = manager.GetAreaData(2);
        factorLocked.ChangeFunctionPlannerGrossNetFactor(1.25m);
        grossLocked.ChangeFunctionPlannerGrossArea(100m);
        grossLocked.LockFunctionPlannerGrossArea = true;

        factorLocked.FunctionPlannerNetArea = 80m;
        grossLocked.FunctionPlannerNetArea = 80m;

        Assert.Equal((100m, 1.25m), (factorLocked.FunctionPlannerGrossArea, factorLocked.FunctionPlannerGrossNetFactor));
        Assert.Equal((100m, 1.25m), (grossLocked.FunctionPlannerGrossArea, grossLocked.FunctionPlannerGrossNetFactor));
    }

    [Fact]
    public void Reloading_the_top_sums_its_levels_as_they_now_are()
    {
        var project = NewProject();
        var top = new RoomLevelTopItem(0, "Rooms", project);
        var building = new RoomLevel(1, "Building", project, "1", 0);
        var manager = LoadAreas(top, building, new RoomLevel(2, "Annex", project, "2", 0));

        building.DesignedGrossArea = 70m;
        manager.GetAreaData(0).Reload();

        Assert.Equal(70m, manager.GetAreaData(0).DesignedGrossArea);
    }
}
