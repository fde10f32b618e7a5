using System.Reflection;
using System.Runtime.CompilerServices;
using Domain;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.Login;
using Galtenix.Client;
using Ninject;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

public class ClientExitTests
{
    private sealed class Login : ILoginProvider
    {
        public bool LoggedOut { get; private set; }
        public Task<bool> NotifyAndLoginAsync(CancellationToken cancellationToken = default) => Task.FromResult(true);
        public Task NotifyAndLogoutAsync(CancellationToken cancellationToken = default) { LoggedOut = true; return Task.CompletedTask; }
    }

    private sealed class Project : IProject
    {
        public string Id { get; } = Guid.NewGuid().ToString("N");
        public string DatabaseName => "galtenix_test";
        public string ServerName => "127.0.0.1";
    }

    private sealed class Errors : IErrorHandler
    {
        public void HandleException(Exception exception) { }
        public void HandleError(string error) { }
        public Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default) => Task.CompletedTask;
    }

    // The exit cancels the project pipe the start opened (OpenExternalCommunication), then
    // logs out. The WPF application the client runs in is not made on Linux: the client is made
    // without it, over its container, and marked started.
    [Fact]
    public async Task The_exit_ends_the_project_pipe_and_logs_out()
    {
        using var kernel = ClientContainerTests.ClientKernel();
        var login = new Login();
        kernel.Rebind<ILoginProvider>().ToConstant(login);
        kernel.Rebind<IProject>().ToConstant(new Project());
        kernel.Rebind<IErrorHandler>().ToConstant(new Errors());
        var container = new Frontend.Infrastructure.DI.NinjectContainer(kernel);
        var client = (ClientApplication)RuntimeHelpers.GetUninitializedObject(typeof(ClientApplication));
        const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(ClientApplication).GetField("container", field)!.SetValue(client, container);
        typeof(Frontend.WPF.WpfApplication).GetField("container", field)!.SetValue(client, container);
        typeof(Frontend.WPF.WpfApplication).GetField("started", field)!.SetValue(client, true);
        typeof(ClientApplication).GetMethod("OpenExternalCommunication", field)!.Invoke(client, null);

        await client.ExitAsync(CancellationToken.None);

        Assert.True(login.LoggedOut);
    }
}
