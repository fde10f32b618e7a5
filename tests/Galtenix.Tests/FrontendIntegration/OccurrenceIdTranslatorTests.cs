using Domain.DynGui;
using Frontend.Integration.AttributeConfiguration;
using Xunit;

namespace Galtenix.Tests.FrontendIntegration;

/// <summary>
/// An occurrence mapping stored with the old attribute ids reads them as the current ids:
/// a form field's old id joins its four numbers with no separator, so an occurrence field and an
/// article field can share one old id; the occurrence field keeps it and the mapping still loads.
/// </summary>
public class OccurrenceIdTranslatorTests
{
    private sealed class Models(WindowCache occurrence, WindowCache article) : IDynGuiModelProvider
    {
        public DynGuiModel ArticleDataModel { get; } = new(article);
        public DynGuiModel OccurrenceDataModel { get; } = new(occurrence);
        public DynGuiModel FunctionDataModel { get; } = new();
    }

    private static WindowCache Form(string name, string flagNo, string groupNo, string elementNo, params string[] fieldNos)
    {
        var window = new WindowCache(name, true);
        var flag = window.CreateFlag();
        flag.FlagNo = flagNo;
        var group = flag.CreateGroup();
        group.GroupNo = groupNo;
        var element = group.CreateGroupElement();
        element.GroupElementNo = elementNo;
        foreach (var fieldNo in fieldNos)
            element.CreateField().FieldNo = fieldNo;
        return window;
    }

    [Fact]
    public void Old_ids_of_occurrence_and_article_fields_translate_and_a_shared_old_id_goes_to_the_occurrence_field()
    {
        var occurrence = Form("Occurrences", "1", "12", "3", "4");
        var article = Form("Articles", "11", "2", "3", "4", "5");
        var translator = new OccurrenceAttributeConfigurationTranslator(new Models(occurrence, article));

        Assert.Equal("occurrence_data_1_12_3_4", translator.TranslateId("dyn_article_11234"));
        Assert.Equal("article_id_dyn_article_11235", translator.TranslateId("dyn_article_11235"));
        Assert.Equal("owner_name", translator.TranslateId("OWNER"));
        Assert.Equal("quantity", translator.TranslateId("quantity"));
        Assert.Equal("dyn_article_11234", translator.InverseTranslateId("occurrence_data_1_12_3_4"));
    }
}
