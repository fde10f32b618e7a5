using Domain.Ifc;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class TdbIfcImportConfigurationTests
{
    [Fact]
    public void Attribute_rules_of_an_import_configuration_are_read_with_their_kind()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        executer.BeginTransaction();
        var component = (int)executer.ExecuteScalar(
            "WITH c AS (INSERT INTO tdb_ifc_import_configuration (name, domain) VALUES ('Ventilation', 'HVAC') RETURNING id) " +
            "INSERT INTO tdb_ifc_import_component_configuration (configuration, ifc_classes) SELECT id, 'IfcFan;IfcDuctSegment' FROM c RETURNING id", null!);
        executer.ExecuteNonQuery(
            $"INSERT INTO tdb_ifc_import_component_attribute_configuration (comp_configuration, ifc_attribute, tdb_attribute, type) VALUES " +
            $"({component}, 'Pset_FanTypeCommon.NominalPower', 'power', 'instance'), ({component}, 'Name', 'name', 'type'), ({component}, 'Tag', null, 'other')",
            null!);

        var rules = new DbItemBuilder<TdbIfcImportComponentAttributeConfiguration>(
                DbItemMapperManager.GetInstance<TdbIfcImportComponentAttributeConfiguration>(), executer)
            .Get().OrderBy(r => r.Id).ToList();

        Assert.Equal(new[] { ConfigurationAttributeType.Instance, ConfigurationAttributeType.Type, ConfigurationAttributeType.Unknown }, rules.Select(r => r.TypeEnum));
        Assert.Equal("power", rules[0].GaltenixAttribute);
    }
}
