using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.IntegrationIfc;
using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.ViewModel;
using Infrastructure.ORM.Property.Mapper;
using Npgsql;
using Xunit;
using Dto = Integration.IFCImport.Systems.ImportConfiguration.Domain;

namespace Galtenix.Tests.IntegrationIFCImportSystems;

/// <summary>
/// The import configurations of the IFC systems import: made and saved through 003's
/// builder, read back, and used to pick the rule of an element and its group value from the
/// element's and its type's properties in the IFC model.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public sealed class ImportConfigurationTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    private sealed class Persisters(NpgsqlTestExecuter executer) : IDbItemPersisterFactory
    {
        public IDbItemPersister<T> Get<T>() where T : DbParametricItem, new() =>
            new DbItemPersisterBase<T>(DbItemMapperManager.GetInstance<T>(), executer);
    }

    public ImportConfigurationTests()
    {
        // Rows written here are rolled back at the end.
        executer.BeginTransaction();
    }

    public void Dispose() => executer.Dispose();

    private TdbImportConfigurationBuilder Builder() => new(
        new DbItemBuilder<Dto.TdbIfcImportConfiguration>(DbItemMapperManager.GetInstance<Dto.TdbIfcImportConfiguration>(), executer),
        new Persisters(executer));

    [Fact]
    public void A_configuration_made_in_the_editor_is_saved_and_read_back_with_its_rules()
    {
        var configuration = Builder().CreateNewItem();
        configuration.Name = "Air terminals";
        configuration.Domain = "HVAC";
        var rule = configuration.NewComponentConfiguration();
        rule.IfcClasses.Add("IfcAirTerminalType");
        rule.IfcClasses.Add("IfcAirTerminal");
        var shape = rule.NewTypeAttributeConfiguration();
        shape.IfcAttribute = "Pset_AirTerminalTypeCommon.Shape";
        shape.TdbAttribute = "shape";
        var size = rule.NewInstanceAttributeConfiguration();
        size.IfcAttribute = "Pset_AirTerminalOccurrence.Size";
        size.TdbAttribute = "size";

        Assert.True(configuration.Save());

        var read = Assert.Single(Builder().GetAllItems(), c => c.Id == configuration.Id);
        Assert.Equal("HVAC: Air terminals", read.Label);
        var readRule = Assert.Single(read.ComponentConfigurations);
        Assert.Equal("IfcAirTerminalType, IfcAirTerminal", readRule.Label);
        Assert.Equal("shape", Assert.Single(readRule.TypeAttributes).TdbAttribute);
        Assert.Equal("Pset_AirTerminalOccurrence.Size", Assert.Single(readRule.InstanceAttributes).IfcAttribute);
        Assert.False(read.HasConfigurationChanged());
    }

    [Fact]
    public void The_configuration_editor_changes_a_rules_attribute_mapping_and_the_import_reads_it()
    {
        var configuration = Builder().CreateNewItem();
        configuration.Name = "Editor test terminals";
        configuration.Domain = "HVAC";
        var rule = configuration.NewComponentConfiguration();
        rule.IfcClasses.Add("IfcAirTerminal");
        var size = rule.NewInstanceAttributeConfiguration();
        size.IfcAttribute = "Pset_AirTerminalOccurrence.Size";
        size.TdbAttribute = "size";
        Assert.True(configuration.Save());

        var persisters = new Persisters(executer);
        var editor = new IfcImportEditConfigurationViewModel(null, ItemPropertyMapperFactory.CreateNew(),
            new NpgsqlTestItemBuilderFactory(executer), null, persisters.Get<Domain.Ifc.TdbIfcImportConfiguration>(),
            persisters.Get<Domain.Ifc.TdbIfcImportComponentConfiguration>(), persisters.Get<Domain.Ifc.TdbIfcImportComponentAttributeConfiguration>(),
            null, configuration);

        // The editor opens on the configuration it is given, its rule and the rule's instance attribute.
        Assert.Equal("HVAC: Editor test terminals", editor.SelectedImportConfigurationViewModel.DomainAndName);
        Assert.Equal("Pset_AirTerminalOccurrence.Size", editor.SelectedInstanceAttributeViewModel.IfcAttribute);
        editor.AddTypeAttributeCommand.Execute(null);
        editor.SelectedTypeAttributeViewModel.IfcAttribute = "Pset_AirTerminalTypeCommon.Shape";
        editor.SelectedTypeAttributeViewModel.GaltenixAttribute = "shape";
        editor.RemoveInstanceAttributeCommand.Execute(null);

        var read = Assert.Single(Assert.Single(Builder().GetAllItems(), c => c.Id == configuration.Id).ComponentConfigurations);
        Assert.Empty(read.InstanceAttributes);
        var shape = Assert.Single(read.TypeAttributes);
        Assert.Equal(("Pset_AirTerminalTypeCommon.Shape", "shape"), (shape.IfcAttribute, shape.TdbAttribute));
    }

    [Fact]
    public void An_element_takes_the_rule_of_its_type_and_is_grouped_by_its_types_and_its_own_properties()
    {
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand("""
            DELETE FROM ifc_instance WHERE instanceid BETWEEN 9300 AND 9399;
            DELETE FROM ifc_aggregate WHERE aggregateid BETWEEN 9300 AND 9399;
            INSERT INTO ifc_ifcairterminaltype (instanceid, type, globalid, name, haspropertysets) VALUES (9301, 'IfcAirTerminalType', 't1', 'Diffuser', 9390);
            INSERT INTO ifc_ifcpropertyset (instanceid, type, globalid, name, hasproperties) VALUES (9302, 'IfcPropertySet', 'p1', 'Pset_AirTerminalTypeCommon', 9391);
            INSERT INTO ifc_ifcpropertysinglevalue (instanceid, type, name, nominalvalue) VALUES (9303, 'IfcPropertySingleValue', 'Shape', 'ROUND');
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (9390, 0, 9302), (9391, 0, 9303);
            INSERT INTO ifc_ifcairterminal (instanceid, type, globalid, name, isdefinedby) VALUES (9311, 'IfcAirTerminal', 'a1', 'Diffuser 1', 9392);
            INSERT INTO ifc_ifcreldefinesbyproperties (instanceid, type, globalid, relatingpropertydefinition) VALUES (9312, 'IfcRelDefinesByProperties', 'r1', 9313);
            INSERT INTO ifc_ifcpropertyset (instanceid, type, globalid, name, hasproperties) VALUES (9313, 'IfcPropertySet', 'p2', 'Pset_AirTerminalOccurrence', 9393);
            INSERT INTO ifc_ifcpropertysinglevalue (instanceid, type, name, nominalvalue) VALUES (9314, 'IfcPropertySingleValue', 'Size', '160');
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (9392, 0, 9312), (9393, 0, 9314);
            INSERT INTO ifc_ifcductsegment (instanceid, type, globalid, name) VALUES (9321, 'IfcDuctSegment', 'd1', 'Duct 1');
            """, connection))
        {
            command.ExecuteNonQuery();
        }

        var store = new IfcObjectStore(TestDatabase.ConnectionString);
        var type = store.GetAll<IfcAirTerminalType>(condition: "globalid = 't1'").Single();
        var terminal = store.GetAll<IfcAirTerminal>(condition: "globalid = 'a1'").Single();
        var duct = store.GetAll<IfcDuctSegment>(condition: "globalid = 'd1'").Single();

        var configuration = Builder().CreateNewItem();
        var rule = configuration.NewComponentConfiguration();
        rule.IfcClasses.Add("IfcAirTerminalType");
        rule.NewTypeAttributeConfiguration().IfcAttribute = "Pset_AirTerminalTypeCommon.Shape";
        rule.NewInstanceAttributeConfiguration().IfcAttribute = "Pset_AirTerminalOccurrence.Size";
        rule.NewInstanceAttributeConfiguration().IfcAttribute = "Pset_AirTerminalOccurrence.FlowRate";

        Assert.Same(rule, configuration.GetComponentConfiguration(type, terminal));
        Assert.Equal("ROUND;160;", rule.GetGroupValue(terminal, type));

        // An element no rule names gets a rule of its own for this import, grouping by name.
        var ductRule = configuration.GetComponentConfiguration(null, duct);
        Assert.NotSame(rule, ductRule);
        Assert.True(ductRule.IsRuntimeConfiguration);
        Assert.Equal("Duct 1;", ductRule.GetGroupValue(duct, null));
    }
}
