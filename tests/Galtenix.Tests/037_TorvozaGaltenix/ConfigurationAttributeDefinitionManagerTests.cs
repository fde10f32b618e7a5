using Domain;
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
}
