using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.LibraryXSharp;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using XSharp;
using Xunit;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// The quick search of the legacy lists (SearchManager) runs its ILIKE query through the legacy
/// query path, whose executer the program's container holds; so it shares the legacy query tests'
/// collection.
/// </summary>
[Collection(nameof(VoQueryLegacyTests))]
public class SearchManagerTests
{
    private static List<string> Search(int nCriteria, string cSearch)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("CREATE TEMP TABLE searched (name text, description text)", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO searched VALUES ('Door 12', 'fire door'), ('Doorstop', ''), ('Window', 'old door frame'), ('Backdoor', 'door')", new ParamDictionary());
            var oQuery = new SearchManager().GetSearch("SELECT name FROM searched WHERE ", nCriteria,
                new __Array(new __Usual[] { "name", "description" }), cSearch, "name", null, null, null);
            Assert.NotNull(oQuery);
            var names = new List<string>();
            while (!oQuery.EOF)
            {
                names.Add(Functions.FromDBToString(oQuery.FieldGetByName("name")));
                oQuery.Skip(1);
            }
            oQuery.Close();
            return names;
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }

    [Fact]
    public void Each_criterion_matches_the_search_text_in_any_searched_column_as_it_names()
    {
        // part of word (0), whole word (1), whole name (2), starting with (3), ending with (4)
        Assert.Equal(new[] { "Backdoor", "Door 12", "Doorstop", "Window" }, Search(0, "door"));
        Assert.Equal(new[] { "Backdoor", "Door 12", "Window" }, Search(1, "door"));
        Assert.Equal(new[] { "Backdoor" }, Search(2, "door"));
        Assert.Equal(new[] { "Backdoor", "Door 12", "Doorstop" }, Search(3, "door"));
        Assert.Equal(new[] { "Backdoor", "Door 12" }, Search(4, "door"));
        // "*" is the user's wildcard
        Assert.Equal(new[] { "Backdoor", "Door 12", "Doorstop" }, Search(2, "door*"));
    }
}
