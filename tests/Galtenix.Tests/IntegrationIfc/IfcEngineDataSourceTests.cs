using Galtenix.Tests.Support;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Ifc;
using Ninject;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.IntegrationIfc;

[CollectionDefinition(nameof(IfcEngineDataSourceTests), DisableParallelization = true)]
public class IfcEngineDataSourceCollection
{
}

/// <summary>
/// Connecting the IFC model as 002's module binds it: the jobs' Func&lt;IIfcObjectStore&gt;
/// reads the model kept in the database/schema.sql tables once the data source is connected.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class IfcEngineDataSourceTests
{
    private const string WallGuid = "3vB2YO$MX4xv5uCqZZG05x";

    [Fact]
    public void TheBoundStoreReadsTheConnectedModelAndFailsBeforeAConnection()
    {
        using (var connection = TestDatabase.Open())
        using (var command = new NpgsqlCommand(
            "DELETE FROM ifc_instance WHERE instanceid = 9002; " +
            "INSERT INTO ifc_ifcwall (instanceid, type, globalid, name) VALUES (9002, 'IfcWall', @guid, 'Wall 002')", connection))
        {
            command.Parameters.AddWithValue("guid", WallGuid);
            command.ExecuteNonQuery();
        }

        var kernel = new StandardKernel(new IntegrationIfcModule());
        var getStore = kernel.Get<Func<IIfcObjectStore>>();
        var dataSource = kernel.Get<IIfcDataSource>();
        var connectionChanges = 0;
        dataSource.ConnectionChanged += _ => connectionChanges++;

        Assert.Throws<InvalidOperationException>(() => getStore());

        kernel.Get<IfcEngineDataSource>().Connect(TestDatabase.ConnectionString, "model 002");

        Assert.True(dataSource.IsConnected);
        Assert.Equal(1, connectionChanges);
        var wall = getStore().GetAllWithSubtypes<IfcElement>(condition: $"globalid = '{WallGuid}'").Single();
        Assert.Equal("Wall 002", (string)wall.Name);
    }
}
