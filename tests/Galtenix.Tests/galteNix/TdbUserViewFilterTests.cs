using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The Midafen view filter (the toolbar's view filter box) gives the list the fields of the group
/// elements the chosen view type shows.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbUserViewFilterTests
{
    [Fact]
    public void A_view_type_shows_the_fields_of_its_group_elements_only()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO tdb_user_view_type (type) VALUES ('Drift'), ('Energi')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tdb_user_view (flag_no, group_no, group_element_no, type) VALUES ('10', '2', '3', 'Drift'), ('10', '2', '4', 'Energi')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var group = new GroupCache(new FlagCache(null, "Drift", "10", true, 1, null), "2", false, "", "Group", 1, 1, null);
            var shown = new FieldCache(new GroupElementCache(group, "3", "Pump", "", 1, null, 0));
            var other = new FieldCache(new GroupElementCache(group, "4", "Effect", "", 2, null, 0));

            var filter = new TdbUserViewCacheFilter(new __Usual(project));
            filter.SetViewType("Drift");

            Assert.True(filter.Include(shown));
            Assert.False(filter.Include(other));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tdb_user_view_type WHERE type IN ('Drift', 'Energi')", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
