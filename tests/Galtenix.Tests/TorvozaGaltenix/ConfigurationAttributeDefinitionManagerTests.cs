using Domain;
using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Ninject;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM.Property.Mapper;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ORM;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// The definition managers of articles, rooms and occurrences, made as the program makes them (for the
/// project open now): stored ids go through the type's translator, and only writable attributes
/// take imported values.
/// </summary>
[Collection(nameof(ProjectBaseTests))]
public sealed class ConfigurationAttributeDefinitionManagerTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly ISqlTransaction transaction;
    private readonly ProjectBase previous = ProjectBase.CurrentInstance;

    public ConfigurationAttributeDefinitionManagerTests()
    {
        transaction = executer.BeginTransaction();
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        if (Container.NinjectInstance != null)
            Container.NinjectInstance.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
    }

    public void Dispose()
    {
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        ProjectBase.CurrentInstance = previous;
        transaction.Rollback();
        executer.Dispose();
    }

    [Fact]
    public void Article_and_room_attributes_are_found_by_stored_id_and_writable_ones_import_values()
    {
        var mappers = ItemPropertyMapperFactory.CreateNew();
        var articles = new ArticleConfigurationAttributeDefinitionManager(mappers.Get<Domain.Article>());
        var rooms = new RoomConfigurationAttributeDefinitionManager(mappers.Get<Domain.Room>());

        Assert.Equal("budget_group_no", articles.AttributeIdTranslator.TranslateId("budget_group"));
        var name = articles.GetAttributeDescriptorForId("name");
        Assert.NotNull(name);
        var converted = articles.GetImportAttribute(mappers.Get<Domain.Article>().GetPropertyRecursiveById("name")).Converter.Convert(" Pump ");
        Assert.True(converted.IsValid);
        Assert.Equal("Pump", converted.Value);
        Assert.Null(articles.GetImportAttribute(mappers.Get<Domain.Article>().GetPropertyRecursiveById("article_id")));

        Assert.Equal("room_func_no", rooms.AttributeIdTranslator.TranslateId("room_func_no"));
        Assert.NotNull(rooms.GetImportAttribute(mappers.Get<Domain.Room>().GetPropertyRecursiveById("name")));
        Assert.Null(rooms.GetImportAttribute(mappers.Get<Domain.Room>().GetPropertyRecursiveById("id")));
    }

    [Fact]
    public void Occurrence_quantities_import_as_numbers_and_the_id_takes_no_value()
    {
        var mappers = ItemPropertyMapperFactory.CreateNew();
        // The screen definitions are read only when stored ids are translated.
        ProjectBase.CurrentInstance.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(null, ProjectBase.CurrentInstance.CurrentUser);
        var occurrences = new OccurrenceConfigurationAttributeDefinitionManager(mappers);

        var quantity = occurrences.GetImportAttribute(mappers.Get<Domain.Occurrence>().GetPropertyRecursiveById("quantity")).Converter;
        Assert.Equal(3m, Convert.ToDecimal(quantity.Convert("3").Value));
        Assert.False(quantity.Convert("three").IsValid);
        Assert.Null(occurrences.GetImportAttribute(mappers.Get<Domain.Occurrence>().GetPropertyRecursiveById("occurrence_id")));
    }

    private sealed class Layouts(WindowCache occurrencePart, WindowCache articlePart) : IWindowCacheProvider
    {
        public WindowCache RdsWindowCache => WindowCache.Empty;
        public WindowCache ArticleTypeWindowCache => articlePart;
        public WindowCache ArticleWindowCache => WindowCache.Empty;
        public WindowCache ArticleInstanceWindowCache => occurrencePart;
        public WindowCache FunctionProgramWindowCache => WindowCache.Empty;
        public WindowCache SystemWindowCache => WindowCache.Empty;
        public WindowCache TenderWindowCache => WindowCache.Empty;
        public WindowCache ReportWindowCache => WindowCache.Empty;
        public WindowCache MidafenWindowCache => WindowCache.Empty;
    }

    private static WindowCache Layout(string flagNo, string groupNo, string elementNo, string fieldNo)
    {
        var window = new WindowCache("Article", false);
        var flag = window.CreateFlag();
        flag.FlagNo = flagNo;
        var group = flag.CreateGroup();
        group.GroupNo = groupNo;
        var element = group.CreateGroupElement();
        element.GroupElementNo = elementNo;
        element.CreateField().FieldNo = fieldNo;
        return window;
    }

    [Fact]
    public void An_occurrence_field_and_an_article_field_with_the_same_joined_numbers_translate_to_the_occurrence_field()
    {
        // Flag 1, group 12 and flag 11, group 2 both give the stored id dyn_article_11234.
        ProjectBase.CurrentInstance.WindowCacheProvider = new Layouts(Layout("1", "12", "3", "4"), Layout("11", "2", "3", "4"));
        var occurrences = new OccurrenceConfigurationAttributeDefinitionManager(ItemPropertyMapperFactory.CreateNew());

        Assert.Equal("occurrence_data_1_12_3_4", occurrences.AttributeIdTranslator.TranslateId("dyn_article_11234"));
        Assert.Equal("owner_name", occurrences.AttributeIdTranslator.TranslateId("owner"));
    }
}
