using System;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Ipc;
using H.Formatters;
using H.Pipes;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

public class IpcEndpointTests
{
    [Fact]
    public void Instances_on_different_projects_get_separate_pipes_and_one_project_one_pipe()
    {
        var first = IpcBaseUri.CreateDesktopEndpointName("DbHost", "galtenix", "100");

        Assert.Equal(first, IpcBaseUri.CreateDesktopEndpointName("dbhost", "galtenix", "100"));
        Assert.NotEqual(first, IpcBaseUri.CreateDesktopEndpointName("dbhost", "galtenix", "101"));
        Assert.NotEqual(first, IpcBaseUri.CreateDesktopEndpointName("dbhost", "Galtenix", "100"));
        Assert.NotEqual(first, IpcBaseUri.CreateDesktopEndpointName("otherhost", "galtenix", "100"));
    }

    [Fact]
    public async Task The_pipe_server_listens_on_the_endpoint_of_a_server_name_with_a_path()
    {
        var path = IpcBaseUri.CreateDesktopEndpointName("dbhost/" + Guid.NewGuid().ToString("N"), "galtenix", "100");
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));

        await using var server = new PipeServer<string>(path, new MessagePackFormatter());
        await server.StartAsync(timeout.Token);
        await using var client = new PipeClient<string>(path, formatter: new MessagePackFormatter());
        await client.ConnectAsync(timeout.Token);

        Assert.True(client.IsConnected);
    }
}
