using Galtenix.Tests.Support;
using Ifc.Base;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Articles;
using Ninject;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.IntegrationIfc;

/// <summary>
/// Article candidates read from the IFC model: a key of the type ("Type:Tag") reads them
/// from the types, any other from the elements; the objects sharing a key value make one article,
/// and the article levels are the IFC classes.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class IfcArticleReaderTests
{
    [Fact]
    public void Articles_come_from_the_types_or_the_elements_as_the_key_says_one_a_key_value()
    {
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand("""
            TRUNCATE ifc_instance, ifc_aggregate;
            INSERT INTO ifc_ifcwalltype (instanceid, type, globalid, name, tag) VALUES (70, 'IfcWallType', 't-1', 'Wall', 'A-1'), (72, 'IfcWallType', 't-3', 'Wall 2', 'A-2');
            INSERT INTO ifc_ifcdoortype (instanceid, type, globalid, name, tag) VALUES (71, 'IfcDoorType', 't-2', 'Door', 'A-1');
            INSERT INTO ifc_ifcwall (instanceid, type, globalid, name, tag) VALUES (51, 'IfcWall', 'w-1', 'W1', 'E-1'), (52, 'IfcWall', 'w-2', 'W2', 'E-1'), (53, 'IfcWall', 'w-3', 'W3', 'E-2');
            """, connection))
        {
            command.ExecuteNonQuery();
        }

        using var kernel = new StandardKernel(new IntegrationIfcModule());
        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 002");
        var getStore = kernel.Get<Func<IIfcObjectStore>>();
        var attributes = kernel.Get<IfcExternalArticleAttributeManager>();
        IAttributeConfiguration KeyedOn(string key)
        {
            var configuration = new AttributeConfiguration { Id = 1, Name = key, Type = "ifc-article" };
            configuration.Elements.Add(new AttributeConfigurationElement { Configuration = 1, ExternalAttributeId = key, Direction = AttributeConfigurationElementDirection.Key });
            configuration.BuildAndValidateElements(attributes);
            return configuration;
        }

        var byType = KeyedOn("Type:Tag");
        var fromTypes = GetIfcArticlesStrategy.Create(getStore, new ArticleConfig(byType));
        Assert.IsType<GetIfcArticlesFromTypes>(fromTypes);
        Assert.Equal(new[] { ("A-1", 2), ("A-2", 1) },
            fromTypes.GetExternalItems().Cast<IfcArticle>().Select(a => (a.GetElementValue(byType.ExternalAttributeKeyDefinition).StringValue, a.Objects.Count)).OrderBy(a => a.Item1));
        var levels = fromTypes.GetArticleGroups(new IfcCreateArticleGroups(byType.ExternalAttributeKeyDefinition)).ToList();
        Assert.Equal(new[] { ("IfcDoorType", 1), ("IfcWallType", 2) }, levels.Select(l => (l.Name, l.Articles.Count())).OrderBy(l => l.Name));

        var fromElements = GetIfcArticlesStrategy.Create(getStore, new ArticleConfig(KeyedOn("Tag")));
        Assert.IsType<GetIfcArticlesFromElements>(fromElements);
        Assert.Equal(new[] { 1, 2 }, fromElements.GetExternalItems().Cast<IfcArticle>().Select(a => a.Objects.Count).OrderBy(n => n));

        kernel.Get<IfcEngineDataSource>().Disconnect();
    }
}
