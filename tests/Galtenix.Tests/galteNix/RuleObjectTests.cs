using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>An integrity rule between a room requirement field and an article field (the rule editor's RuleObject).</summary>
[Collection("VoQueryLegacyTests")]
public class RuleObjectTests
{
    private static FieldCache Field(string flagNo, string groupNo, string elementNo, string fieldNo, FieldDataType type)
    {
        var flag = new FlagCache(null, "Flag", flagNo, true, 1, "");
        var group = new GroupCache(flag, groupNo, false, "", "Group", 1, 1, "");
        var element = new GroupElementCache(group, elementNo, "Element", "", 1, "", 0);
        return new FieldCache(element, fieldNo, "", type, 0, false, "", new object[0], new string[0], 0, false, "", false, false, "Field", 1, 1, "", 0, 0, 0, "", 0);
    }

    [Fact]
    public void A_numeric_rule_is_saved_with_both_fields_its_operator_and_severity()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var rfpField = Field("29", "1", "2", "3", FieldDataType.Numeric);
            var articleField = Field("29", "4", "5", "6", FieldDataType.Numeric);

            var rule = new RuleObject(__Usual._NIL, new __Usual(project), new __Usual(rfpField), new __Usual(articleField), ">=", 2, true);
            rule.Save();

            Assert.Contains(">=", rule.Evaluate());
            Assert.Equal("1|2|3|4|5|6|True|>=|2", executer.ExecuteScalar(
                "SELECT concat_ws('|', rfp_group_no, rfp_group_element_no, rfp_field_no, article_group_no, article_group_element_no, article_field_no, CASE WHEN count_down THEN 'True' ELSE 'False' END, operator, severity) FROM rfp_article_constraint WHERE rfp_flag_no = '29'", new ParamDictionary()));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM rfp_article_constraint WHERE rfp_flag_no = '29'", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
