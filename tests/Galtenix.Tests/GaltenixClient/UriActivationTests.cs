using System;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Uri;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.Events;
using Frontend.Infrastructure.Updates;
using Galtenix.Client.Ipc;
using H.Formatters;
using H.Pipes;
using Desktop.Ipc;
using Xunit;
using static Frontend.Infrastructure.Notification.Messenger;

namespace Galtenix.Tests.GaltenixClient;

public class UriActivationTests
{
    private sealed class Arguments(params string[] args) : ICommandLineArgumentsProvider
    {
        public string[] Get() => args;
    }

    [Fact]
    public void The_activation_uri_is_taken_from_the_command_line_with_host_database_project_and_action()
    {
        var uri = new ActivationUriParser(new Arguments("-debug", "galtenix://DbHost/galte%20nix/100/rooms/42?login=modern")).GetActivationUri();

        Assert.True(uri.IsValid);
        Assert.Equal("dbhost", uri.Host);
        Assert.Equal("galte nix", uri.Db);
        Assert.Equal("100", uri.ProjectId);
        Assert.Equal("rooms/42?login=modern", uri.Path);
        Assert.True(uri.UseModernLogin);
    }

    [Fact]
    public void Arguments_that_are_no_galtenix_link_give_no_activation()
    {
        Assert.False(new ActivationUriParser(new Arguments()).GetActivationUri().IsValid);
        Assert.False(ActivationUri.Parse("https://dbhost/galtenix/100/rooms").IsValid);
        Assert.False(ActivationUri.Parse("galtenix://dbhost").IsValid);
        Assert.False(ActivationUri.Parse("-ignore-other-apps").IsValid);
        // Host and database alone are a link: it logs in there, with no running client to hand it to.
        var hostAndDb = ActivationUri.Parse("galtenix://dbhost/galtenix");
        Assert.True(hostAndDb.IsValid);
        Assert.Null(hostAndDb.ProjectId);
        Assert.False(hostAndDb.UseModernLogin);
    }

    private sealed class Handlers
    {
        public string Received;

        public void Handle(UriActivationEvent e)
        {
            Received = e.Uri;
            if (e.Uri.StartsWith("rooms/", StringComparison.Ordinal))
                e.UriParsedOk = true;
            else
                e.ErrorMsg = "unknown action " + e.Uri;
        }
    }

    private sealed class Errors : IErrorHandler
    {
        public void HandleException(Exception exception) { }
        public void HandleError(string error) { }
        public Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default) => Task.CompletedTask;
    }

    // The project pipe the client opens at its start (ClientApplication.StartIpcServiceAsync) takes a link from a second start.
    [Fact]
    public async Task The_running_client_takes_the_action_over_its_project_pipe_and_answers()
    {
        var project = Guid.NewGuid().ToString("N");
        var handlers = new Handlers();
        GlobalMessenger.SubscribeTo<UriActivationEvent>(handlers.Handle);
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
        try
        {
            await using var server = new PipeServer<string>(IpcBaseUri.CreateDesktopEndpointName("dbhost", "galtenix", project), new MessagePackFormatter());
            new GaltenixService(IpcServiceProvider.GetInstance(), new Errors()).Initialize(server);
            await server.StartAsync(timeout.Token);

            var taken = await UriApplicationLauncher.TryActivateRunningApplicationAsync(ActivationUri.Parse($"galtenix://DBHOST/galtenix/{project}/rooms/42"), timeout.Token);
            Assert.True(taken.IsSuccessful);
            Assert.Equal("rooms/42", handlers.Received);
            Assert.Equal(Environment.ProcessId, taken.ProcessId);

            var rejected = await UriApplicationLauncher.TryActivateRunningApplicationAsync(ActivationUri.Parse($"galtenix://dbhost/galtenix/{project}/nothing"), timeout.Token);
            Assert.True(rejected.ApplicationReportedInvalidUri);
            Assert.Equal("unknown action nothing", rejected.ErrMsg);
        }
        finally
        {
            GlobalMessenger.UnsubscribeFrom<UriActivationEvent>(handlers);
        }

        // No client on that project: this process has to take the link itself.
        var none = await UriApplicationLauncher.TryActivateRunningApplicationAsync(ActivationUri.Parse($"galtenix://dbhost/galtenix/{project}x/rooms/42"), timeout.Token);
        Assert.True(none.ApplicationNotRunning);
        Assert.False(none.ApplicationReportedInvalidUri);
    }
}
