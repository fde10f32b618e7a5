using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Concepts.Configurations;
using Integration.Concepts.ElementData;
using Integration.Ifc.Occurrences;
using Integration.Ifc.Room;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.IntegrationIfc;

/// <summary>
/// A pick in the IFC viewer turns the picked object into an external item: a space into an
/// IfcRoom, any other object into an IfcInstance. Attribute mappings then read its values by the
/// key they name: an attribute, "set.property", or "Type:" for a value of the object's type.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class IfcExternalObjectTests
{
    public IfcExternalObjectTests()
    {
        using var connection = TestDatabase.Open();
        using var command = new NpgsqlCommand("""
            TRUNCATE ifc_instance, ifc_aggregate;
            INSERT INTO ifc_ifcspace (instanceid, type, globalid, name, longname, decomposes) VALUES (50, 'IfcSpace', 'space-guid', '101', 'Office', 205);
            INSERT INTO ifc_ifcbuildingstorey (instanceid, type, globalid, name) VALUES (52, 'IfcBuildingStorey', 'storey-guid', 'Ground floor');
            INSERT INTO ifc_ifcrelaggregates (instanceid, type, globalid, relatingobject) VALUES (53, 'IfcRelAggregates', 'r-3', 52);
            INSERT INTO ifc_ifcwall (instanceid, type, globalid, name, isdefinedby, istypedby) VALUES (51, 'IfcWall', 'wall-guid', 'Wall A', 200, 201);
            INSERT INTO ifc_ifcpropertyset (instanceid, type, globalid, name, hasproperties) VALUES (60, 'IfcPropertySet', 'pset-1', 'Pset_WallCommon', 202);
            INSERT INTO ifc_ifcpropertysinglevalue (instanceid, type, name, nominalvalue) VALUES (61, 'IfcPropertySingleValue', 'FireRating', 'EI60');
            INSERT INTO ifc_ifcreldefinesbyproperties (instanceid, type, globalid, relatingpropertydefinition) VALUES (62, 'IfcRelDefinesByProperties', 'r-1', 60);
            INSERT INTO ifc_ifcwalltype (instanceid, type, globalid, name, haspropertysets) VALUES (70, 'IfcWallType', 'type-guid', 'WT-200', 203);
            INSERT INTO ifc_ifcpropertyset (instanceid, type, globalid, name, hasproperties) VALUES (71, 'IfcPropertySet', 'pset-2', 'Pset_WallCommon', 204);
            INSERT INTO ifc_ifcpropertysinglevalue (instanceid, type, name, nominalvalue) VALUES (72, 'IfcPropertySingleValue', 'AcousticRating', 'R40');
            INSERT INTO ifc_ifcreldefinesbytype (instanceid, type, globalid, relatingtype) VALUES (73, 'IfcRelDefinesByType', 'r-2', 70);
            INSERT INTO ifc_aggregate (aggregateid, position, memberid) VALUES (200, 0, 62), (201, 0, 73), (202, 0, 61), (203, 0, 71), (204, 0, 72), (205, 0, 53);
            """, connection);
        command.ExecuteNonQuery();
    }

    private static ExternalAttributeDefinitionCommon Attribute(string key) => new(key, $"{key}", $"IFC");

    [Fact]
    public void APickedSpaceIsARoomNumberedByItsNameAndAnElementAnInstanceReadByTheMappedKeys()
    {
        var store = new IfcObjectStore(TestDatabase.ConnectionString);

        var room = new IfcRoom(store.GetAllWithSubtypes<IfcSpace>().Single());
        Assert.Equal(("space-guid", "101", "Office", "Ground floor"), (room.Id, room.Number, room.Name, room.LevelName));

        var wall = new IfcInstance(store.GetAllWithSubtypes<IfcObjectDefinition>("IFCWALL", null, "GlobalId='wall-guid'").Single());
        Assert.Equal("wall-guid", wall.Id);
        Assert.Equal("Wall A", wall.GetElementValue(Attribute("Name")).Value);
        Assert.Equal("EI60", wall.GetElementValue(Attribute("Pset_WallCommon.FireRating")).Value);
        Assert.Equal("WT-200", wall.GetElementValue(Attribute("Type:Name")).Value);
        Assert.Equal("R40", wall.GetElementValue(Attribute("Type:Pset_WallCommon.AcousticRating")).Value);

        // A property the object does not hold is no parameter of it: its value is empty.
        Assert.False(wall.ElementHasParam(Attribute("Pset_WallCommon.AcousticRating")));
        Assert.Same(ElementValue.Empty, wall.GetElementValue(Attribute("Pset_WallCommon.AcousticRating")));
    }

    [Fact]
    public void TheModelIsNotWrittenThroughAPickedItem()
    {
        var wall = new IfcInstance(new IfcObjectStore(TestDatabase.ConnectionString).GetAllWithSubtypes<IfcWall>().Single());
        string error = null;

        Assert.False(wall.IsEditable);
        Assert.False(wall.SetElementValue(new ElementValue("EI90"), Attribute("Pset_WallCommon.FireRating"), onError: e => error = e));
        Assert.NotNull(error);
        Assert.Equal("EI60", wall.GetElementValue(Attribute("Pset_WallCommon.FireRating")).Value);
    }
}
