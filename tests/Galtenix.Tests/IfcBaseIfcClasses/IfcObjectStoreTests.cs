using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.IfcBaseIfcClasses;

/// <summary>
/// The IFC object store over the model tables of database/schema.sql (section 008): a small
/// model of a storey holding a wall and a door, with units, a property set and a quantity set.
/// </summary>
[Collection(nameof(Galtenix.Tests.IntegrationIfc.IfcEngineDataSourceTests))]
public class IfcObjectStoreTests
{
    private const string WallGuid = "2O2Fr$t4X7Zf8NOew3FLOH";

    public IfcObjectStoreTests()
    {
        using var connection = TestDatabase.Open();
        Execute(connection, """
            TRUNCATE ifc_instance, ifc_aggregate;
            SELECT setval('ifc_id_seq', 1000);
            INSERT INTO ifc_ifcbuildingstorey (instanceid, type, globalid, name) VALUES (10, 'IfcBuildingStorey', 'storey', 'Level 1');
            INSERT INTO ifc_ifcwall (instanceid, type, globalid, name, predefinedtype, isdefinedby) VALUES (11, 'IfcWall', '2O2Fr$t4X7Zf8NOew3FLOH', 'Wall A', 'SOLIDWALL', 104);
            INSERT INTO ifc_ifcwallstandardcase (instanceid, type, globalid, name) VALUES (14, 'IfcWallStandardCase', 'standard', 'Wall C');
            INSERT INTO ifc_ifcdoor (instanceid, type, globalid, name) VALUES (12, 'IfcDoor', 'door', 'Door B');
            INSERT INTO ifc_ifcrelcontainedinspatialstructure (instanceid, type, globalid, relatingstructure, relatedelements) VALUES (13, 'IfcRelContainedInSpatialStructure', 'rel', 10, 100);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (100, 0, 11), (100, 1, 12);
            INSERT INTO ifc_ifcsiunit (instanceid, type, unittype, prefix, name) VALUES (20, 'IfcSIUnit', 'LENGTHUNIT', 'MILLI', 'METRE');
            INSERT INTO ifc_ifcunitassignment (instanceid, type, units) VALUES (21, 'IfcUnitAssignment', 101);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (101, 0, 20);
            INSERT INTO ifc_ifcpropertyset (instanceid, type, globalid, name, hasproperties) VALUES (30, 'IfcPropertySet', 'pset', 'Pset_WallCommon', 102);
            INSERT INTO ifc_ifcpropertysinglevalue (instanceid, type, name, nominalvalue) VALUES (31, 'IfcPropertySingleValue', 'FireRating', 'EI60');
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (102, 0, 31);
            INSERT INTO ifc_ifcelementquantity (instanceid, type, globalid, name, quantities) VALUES (32, 'IfcElementQuantity', 'qset', 'Qto_WallBaseQuantities', 103);
            INSERT INTO ifc_ifcquantitylength (instanceid, type, name, lengthvalue) VALUES (33, 'IfcQuantityLength', 'Length', 3500);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (103, 0, 33);
            INSERT INTO ifc_ifcreldefinesbyproperties (instanceid, type, globalid, relatingpropertydefinition) VALUES (34, 'IfcRelDefinesByProperties', 'r1', 30), (35, 'IfcRelDefinesByProperties', 'r2', 32);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (104, 0, 34), (104, 1, 35);
            INSERT INTO ifc_ifccartesianpoint (instanceid, type, coordinates) VALUES (40, 'IfcCartesianPoint', 105);
            INSERT INTO ifc_aggregate (aggregateid, position, value) VALUES (105, 0, 1.5), (105, 1, 2), (105, 2, 0);
            """);
    }

    private static IfcObjectStore NewStore() => new(TestDatabase.ConnectionString);

    [Fact]
    public void ReadsAnEntityWithItsAttributesLinksAndAggregates()
    {
        var relation = NewStore().GetAll<IfcRelContainedInSpatialStructure>().Single();

        Assert.Equal("Level 1", (string)relation.RelatingStructure.Name);
        Assert.Equal(new[] { "Wall A", "Door B" }, relation.RelatedElements.Select(e => (string)e.Name));
        var wall = Assert.IsType<IfcWall>(relation.RelatedElements[0]);
        Assert.Equal(IfcWallTypeEnum.SOLIDWALL, wall.PredefinedType);
        Assert.Equal(WallGuid, (string)wall.GlobalId);
    }

    [Fact]
    public void GetAllReadsOneClassAndGetAllWithSubtypesItsSubclassesToo()
    {
        var store = NewStore();

        Assert.Equal(new[] { "Wall A" }, store.GetAll<IfcWall>().Select(w => (string)w.Name));
        Assert.Equal(new[] { "Wall A", "Wall C" }, store.GetAllWithSubtypes<IfcWall>().Select(w => (string)w.Name));
        // The same class asked for as a list of another type is a query of its own, not the cached list.
        Assert.Equal(2, store.GetAllWithSubtypes<IfcObjectDefinition>("IfcWall").Count);
    }

    [Fact]
    public void TheCachedInstancesOfAClassAreAllThoseReadNotAFilteredQuerysList()
    {
        var store = NewStore();
        store.GetAllWithSubtypes<IfcWall>(condition: "name = 'Wall A'");
        store.GetAllWithSubtypes<IfcElement>();

        Assert.Equal(new[] { "Wall A", "Wall C" }, store.GetCachedInstancesOfType<IfcWall>().Select(w => (string)w.Name).OrderBy(n => n));
    }

    [Fact]
    public void ASubtypeQueryReadsTheSubclassesOwnAttributesToo()
    {
        var elements = NewStore().GetAllWithSubtypes<IfcElement>();

        Assert.Equal(new[] { "Wall A", "Door B", "Wall C" }, elements.Select(e => (string)e.Name));
        Assert.Equal(IfcWallTypeEnum.SOLIDWALL, ((IfcWall)elements[0]).PredefinedType);
    }

    [Fact]
    public void FindsAnObjectByGlobalIdAsTheViewerSelectionDoes()
    {
        var found = NewStore().GetAllWithSubtypes<IfcObjectDefinition>("IfcProduct", null, $"GlobalId='{WallGuid}'").Single();

        Assert.Equal(11, found.InstanceId);
        Assert.Equal("Wall A", (string)found.Name);
    }

    [Fact]
    public void ReadsNumberListsAndTheModelsDefaultUnits()
    {
        var store = NewStore();

        var point = store.GetAll<IfcCartesianPoint>().Single();
        Assert.Equal(new double?[] { 1.5, 2, 0 }, point.Coordinates.Select(c => (double?)c));
        var lengthUnit = Assert.IsType<IfcSIUnit>(store.DefaultUnits.GetFor(IfcUnitEnum.LENGTHUNIT));
        Assert.Equal(IfcSIPrefix.MILLI, lengthUnit.Prefix);
        Assert.Null(store.DefaultUnits.GetFor(IfcUnitEnum.AREAUNIT));
    }

    [Fact]
    public void FlattensPropertiesAndQuantitiesWithTheDefaultUnit()
    {
        var wall = NewStore().GetAll<IfcWall>().Single();

        var properties = wall.GetAllProperties();

        Assert.Equal(new[] { "FireRating: EI60", "Length: 3500 LENGTHUNIT METRE" }, properties.Select(p => p.ToString().TrimEnd()));
        Assert.Equal("MILLI", properties[1].UnitPrefix);
    }

    [Fact]
    public void WritesAttributesLinksAndListMembersThrough()
    {
        var store = NewStore();
        var relation = store.GetAll<IfcRelContainedInSpatialStructure>().Single();
        var door = relation.RelatedElements[1];
        var newWall = store.New<IfcWall>(w => w.Name = "Wall D");

        door.Name = "Door B2";
        relation.RelatedElements.Remove(door);
        relation.RelatedElements.Add(newWall);
        relation.RelatingStructure = null;

        var reread = NewStore().GetAll<IfcRelContainedInSpatialStructure>().Single();
        Assert.Equal(new[] { "Wall A", "Wall D" }, reread.RelatedElements.Select(e => (string)e.Name));
        Assert.Null(reread.RelatingStructure);
        Assert.Equal("Door B2", (string)NewStore().GetAll<IfcDoor>().Single().Name);
    }

    [Fact]
    public void AnIdTheModelDoesNotHoldGivesNull()
    {
        Assert.Null(NewStore().Get(999));
    }

    private static void Execute(NpgsqlConnection connection, string sql)
    {
        using var command = new NpgsqlCommand(sql, connection);
        command.ExecuteNonQuery();
    }
}

/// <summary>The whole-number measures the store reads and writes as int?; no database needed.</summary>
public class IfcMeasureTests
{
    [Fact]
    public void WholeNumberMeasuresFromAnUnsetDoubleStayUnset()
    {
        Assert.Null((int?)new IfcNumericMeasure((double?)null));
        Assert.Null((int?)new IfcCountMeasure((double?)null));
        Assert.Equal(4, (int?)new IfcNumericMeasure(3.5));
    }
}
