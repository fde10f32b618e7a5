using Desktop.Ifc;
using Domain;
using Domain.Services;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM;
using Galtenix.Tests.IntegrationIfc;
using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ExternalDataSources;
using Integration.Ifc;
using Integration.Concepts.ElementData;
using Integration.Ifc.Occurrences;
using Integration.Ifc.Systems;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.DesktopIfc;

/// <summary>
/// The IFC jobs read the current attribute configurations through 002's
/// provider over 022's managers, as the modules bind them: with no stored configuration the
/// built-in one stands, built against the attributes the connected model offers.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class IfcAttributeConfigurationTests
{
    private sealed class User : IUserPermission
    {
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.Read;
        public PermissionLevel EquipmentRights => PermissionLevel.Read;
        public PermissionLevel SystemRights => PermissionLevel.Read;
        public PermissionLevel TenderRights => PermissionLevel.Read;
        public PermissionLevel ConsignationRights => PermissionLevel.Read;
        public PermissionLevel TdbRights => PermissionLevel.Read;
        public PermissionLevel ModelStoreRights => PermissionLevel.Read;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags { get; } = new List<string>();
        public IList<string> ArticleSpecificationFlags { get; } = new List<string>();
        public bool Has(Permission permission) => false;
    }

    private sealed class NoStoredConfigurations : IItemCache
    {
        public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => Enumerable.Empty<T>();
        public void Preload<T>() where T : DbParametricItem, new() { }
        public bool ClearCache<T>() where T : DbParametricItem, new() => true;
    }

    private sealed class Preferences : IUserPreferenceService
    {
        public object GetPreference(string key, object defaultValue) => defaultValue;
        public void SetUserPreferenceValue(string key, object value) { }
        public void SetUserProjectPreferenceValue(string key, object value) { }
    }

    [Fact]
    public void The_built_in_system_configuration_is_built_against_the_connected_models_attributes()
    {
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand("""
            TRUNCATE ifc_instance, ifc_aggregate;
            INSERT INTO ifc_ifcsystem (instanceid, type, globalid, name, isdefinedby) VALUES (50, 'IfcSystem', 'system-guid', '360.01', 200);
            INSERT INTO ifc_ifcpropertyset (instanceid, type, globalid, name, hasproperties) VALUES (60, 'IfcPropertySet', 'pset-1', 'Pset_Sys', 202);
            INSERT INTO ifc_ifcpropertysinglevalue (instanceid, type, name, nominalvalue) VALUES (61, 'IfcPropertySingleValue', 'Reference', 'R-360');
            INSERT INTO ifc_ifcreldefinesbyproperties (instanceid, type, globalid, relatingpropertydefinition) VALUES (62, 'IfcRelDefinesByProperties', 'r-1', 60);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (200, 0, 62), (202, 0, 61);
            """, connection))
        {
            command.ExecuteNonQuery();
        }

        using var kernel = new StandardKernel(new IntegrationIfcModule(), new DesktopIfcModule(), new DomainServicesModule(), new OrmNinjectModule());
        kernel.Bind<IUserPermission>().ToConstant(new User());
        kernel.Bind<IItemCache>().ToConstant(new NoStoredConfigurations());
        kernel.Bind<IUserPreferenceService>().ToConstant(new Preferences());
        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 022");

        var systems = kernel.Get<IIfcConfigurationProvider>().GetCurrentSystemAttributeConfiguration();

        Assert.Equal(BuiltInConfigurationId.IfcSystem, (BuiltInConfigurationId)systems.Id);
        Assert.True(systems.IsValid, systems.ValidateErrorMessages);
        var system = new IfcInstance(kernel.Get<Func<IIfcObjectStore>>()().GetAllWithSubtypes<Ifc.Base.IfcClasses.IfcSystem>().Single());
        Assert.Equal("360.01", system.GetElementValue(systems.ExternalAttributeKeyDefinition).Value);
        // IfcSystem has no LongName: the mapped key stands for itself and reads nothing here.
        var longName = systems.Elements.Single(e => e.ExternalAttributeId == "LongName");
        Assert.Same(ElementValue.Empty, system.GetElementValue(longName.ExternalAttributeDefinition));
        // The model's property sets are offered as "set.property".
        Assert.Contains(kernel.Get<IfcExternalSystemAttributeManager>().GetAllExternalAttributeDefinitions(),
            a => a.StringId == "Pset_Sys.Reference" && a.GroupLabel == "Pset_Sys");

        kernel.Get<IfcEngineDataSource>().Disconnect();
    }
}
