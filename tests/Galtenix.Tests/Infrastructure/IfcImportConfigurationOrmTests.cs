using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.IFCImport.Systems.ImportConfiguration.Domain;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// The ORM job through the program's own mappers: IFC import configurations with their
/// component and attribute rules written and read back from PostgreSQL.
/// </summary>
public sealed class IfcImportConfigurationOrmTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public IfcImportConfigurationOrmTests()
    {
        // Rows written here are rolled back at the end.
        executer.BeginTransaction();
    }

    public void Dispose() => executer.Dispose();

    private bool Save<T>(T item) where T : DbParametricItem => new DbItemPersisterBase<T>(DbItemMapperManager.GetInstance<T>(), executer).Save(item);

    [Fact]
    public void A_configuration_is_read_back_with_its_component_and_attribute_rules()
    {
        var configuration = new TdbIfcImportConfiguration { Name = "Ventilation", Domain = "HVAC" };
        Assert.True(Save(configuration));
        var component = new TdbIfcImportComponentConfiguration { IfcClasses = "IfcDuctSegment;IfcFan", Configuration = configuration };
        Assert.True(Save(component));
        Assert.True(Save(new TdbIfcImportComponentAttributeConfiguration { Type = "property", IfcAttribute = "Pset_Fan.Power", TdbAttribute = "power", ComponentConfiguration = component }));

        var read = new DbItemBuilder<TdbIfcImportConfiguration>(DbItemMapperManager.GetInstance<TdbIfcImportConfiguration>(), executer)
            .Filter(f => f.Where(c => c.Domain).IsEqualTo("HVAC"))
            .Get();

        var readConfiguration = Assert.Single(read);
        Assert.Equal(("Ventilation", configuration.Id), (readConfiguration.Name, readConfiguration.Id));
        var readComponent = Assert.Single(readConfiguration.ComponentConfigurations);
        Assert.Equal("IfcDuctSegment;IfcFan", readComponent.IfcClasses);
        Assert.Same(readConfiguration, readComponent.Configuration);
        Assert.Equal("power", Assert.Single(readComponent.AttributeConfigurations).TdbAttribute);
    }
}
