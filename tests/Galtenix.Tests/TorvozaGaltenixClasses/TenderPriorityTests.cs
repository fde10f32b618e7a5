using System.Linq;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The tender choose-occurrences dialog (TenderAOWin) shows per article priority how the tender takes it
/// and stores the changed types through Tender.Priorities: a type set is kept, one cleared is taken away.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TenderPriorityTests
{
    [Fact]
    public void A_tender_keeps_the_type_set_for_a_priority_until_it_is_cleared()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO article_room_priority (priority) VALUES ('P-69') ON CONFLICT DO NOTHING", new ParamDictionary());
            var project = LegacyProject.Open(executer, "69", LegacyProject.Tester());
            string TypeOf(Tender t) => t.Priorities.Select(u => (__Array)__Usual.ToObject(u)).Single(p => (string)p[0] == "P-69")[1].ToString();
            void Set(Tender t, string type) => t.Priorities = new __Array(t.Priorities.Select(u => (__Array)__Usual.ToObject(u))
                .Select(p => new __Usual(new __Array(new __Usual[] { p[0], (string)p[0] == "P-69" ? type : p[1] }))).ToArray());

            var tender = new Tender(6901, "Beds", 0, project, "69.1-1");
            Assert.Equal("", TypeOf(tender));
            Set(tender, "Q");
            Assert.Equal("Q", TypeOf(new Tender(6901, "Beds", 0, project, "69.1-1")));
            Set(tender, "O");
            Assert.Equal("O", TypeOf(new Tender(6901, "Beds", 0, project, "69.1-1")));
            Set(tender, "");
            Assert.Equal("", TypeOf(new Tender(6901, "Beds", 0, project, "69.1-1")));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tender_priority WHERE tender_id = 6901", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_room_priority WHERE priority = 'P-69'", new ParamDictionary());
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
