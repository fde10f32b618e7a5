using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The evaluation criteria of a tender article edited in ChangeEvaluationMatrixDialog (over
/// TableEditorDialog): rows added and edited are saved with their weight in 0..1, the copies from the
/// standard criteria and to another article of the tender, and closing under a total weight of 1.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class EvaluationMatrixDialogTests : System.IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly galteNix.ChangeEvaluationMatrixDialog dialog;

    public EvaluationMatrixDialogTests()
    {
        Sql("INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (2972, '72', 'Beds', '29.72');"
            + " INSERT INTO article (article_id, article_func_no, name) VALUES (2972, '72.1', 'Bed'), (2973, '72.2', 'Cot');"
            + " INSERT INTO tender_article (tender_id, article_id, name) VALUES (2972, 2972, 'Bed'), (2972, 2973, 'Cot');"
            + " INSERT INTO evaluation_matrix_criteria (criteria, weight) VALUES ('Service-72', 0.3)");
        var project = LegacyProject.Open(executer, "72", LegacyProject.Tester());
        var article = new TenderArticle(project, 2972, new Tender(2972, "Beds", 0, project, "29.72"), false);
        dialog = new galteNix.ChangeEvaluationMatrixDialog(null, project, article);
    }

    public void Dispose()
    {
        (VO.DialogWindow.Answer, VO.TextBox.Answer) = (null, null);
        Sql("DELETE FROM tender_article_evaluation_matrix_criteria WHERE tender_id = 2972; DELETE FROM evaluation_matrix_criteria WHERE criteria = 'Service-72';"
            + " DELETE FROM tender WHERE tender_id = 2972; DELETE FROM article WHERE article_id IN (2972, 2973)");
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        executer.Dispose();
    }

    private void Sql(string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());
    private string Criteria(int article) => string.Join(" ", executer.ExecuteQuery($"SELECT criteria || '=' || weight::float AS c FROM "
        + $"tender_article_evaluation_matrix_criteria WHERE tender_id = 2972 AND article_id = {article} ORDER BY criteria", new ParamDictionary()).Select(r => (string)r["c"]));
    private void Price() => Sql("INSERT INTO tender_article_evaluation_matrix_criteria (tender_id, article_id, criteria, weight) VALUES (2972, 2972, 'Price', 0.6)");
    private Library.FastSortListView List => Children(dialog).OfType<Library.FastSortListView>().Single();
    private static IEnumerable<VO.Control> Children(VO.Window window) => window.GetAllChildren().Select(c => (VO.Control)XSharp.__Usual.ToObject(c));

    /// <summary>Presses the dialog's button for the method; a row dialog it opens gets the values, a list its first row checked.</summary>
    private void Press(string method, params object[] values)
    {
        VO.DialogWindow.Answer = shown =>
        {
            if (XSharp.__Usual.ToObject(shown.Owner) == dialog && shown is DynamicGUIDialog rowDialog)
            {
                foreach (var (edit, value) in Children(rowDialog).OfType<VO.SingleLineEdit>().Zip(values))
                    edit.Value = new XSharp.__Usual(value);
                rowDialog.OKButton();
            }
            else if (XSharp.__Usual.ToObject(shown.Owner) == dialog && shown is ListSelectorDialog list)
            { list.SelectAll(); list.OKButton(); }
        };
        ((VO.Button)Children(dialog).Single(c => c.Name == method.ToUpperInvariant())).Click();
    }

    [Fact]
    public void Criteria_added_and_edited_in_the_dialog_are_saved_to_the_tender_article()
    {
        Press("Add", "Price", 0.6);
        Press("Add", "Quality", 0.5);
        Assert.Equal("Price=0.6 Quality=0.5", Criteria(2972));
        Assert.Equal(2, List.ItemCount);

        List.SelectItem(2, true);
        Press("Properties", "Quality", 0.4);
        Assert.Equal("Price=0.6 Quality=0.4", Criteria(2972));
    }

    /// <summary>The dialog refuses a new row's weight outside 0..1; an edit is refused by the table's weight check (031 CheckConstraintViolation names it).</summary>
    [Theory]
    [InlineData("Add", 1.5, null)]
    [InlineData("Add", -0.1, null)]
    [InlineData("Properties", 1.5, "tender_article_evaluation_matrix_criteria_weight")]
    public void A_weight_outside_0_to_1_is_not_saved(string method, double weight, string? refusedBy)
    {
        Price();
        dialog.RefreshListView();
        List.SelectItem(1, true);
        VO.TextBox.Answer = box => VOGUIClasses.Functions.BOXREPLYOKAY;

        var error = Record.Exception(() => Press(method, "Price", weight));
        Assert.Equal("Price=0.6", Criteria(2972));
        Assert.Equal(refusedBy, (error?.GetBaseException() as Npgsql.PostgresException)?.ConstraintName);
    }

    [Fact]
    public void The_standard_criteria_replace_the_articles_own_and_copy_on_to_another_article_of_the_tender()
    {
        Price();
        Sql("INSERT INTO tender_article_evaluation_matrix_criteria (tender_id, article_id, criteria, weight) VALUES (2972, 2973, 'Colour', 1)");
        Press("CopyStandard");
        Assert.Contains("Service-72=0.3", Criteria(2972));
        Assert.DoesNotContain("Price", Criteria(2972));
        Press("CopyTo");
        Assert.Equal(Criteria(2972), Criteria(2973));
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void Closing_under_a_total_weight_of_1_asks_first(bool yes, int closings)
    {
        int closed = 0;
        dialog.DialogClosingEvent = (_, _) => closed++;
        Price();
        VO.TextBox.Answer = box => yes ? VOGUIClasses.Functions.BOXREPLYYES : VOGUIClasses.Functions.BOXREPLYNO;
        Press("EndDialog");
        Assert.Equal(closings, closed);
    }
}
