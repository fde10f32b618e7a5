using AddIns.Exceptions;
using ArchiCAD.StandIn;
using Desktop.Common;
using Ninject;
using Frontend.Infrastructure.Login;
using Torvoza.Galtenix.ArchiCAD;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// J098: the add-in shuts down (its exit procedure, registered when ArchiCAD hands over the
/// bridge) by logging out and raising an add-on error that the error handler lets pass without a
/// message.
/// </summary>
public class ArchicadExitProcedureTests
{
    private sealed class CountingLoginProvider : ILoginProvider
    {
        public int Logouts { get; private set; }

        public Task<bool> NotifyAndLoginAsync(CancellationToken cancellationToken = default) => Task.FromResult(true);

        public Task NotifyAndLogoutAsync(CancellationToken cancellationToken = default)
        {
            Logouts++;
            return Task.CompletedTask;
        }
    }

    [Fact]
    public void Exiting_logs_out_and_ends_with_an_add_on_error_carrying_the_message_and_cause()
    {
        var login = new CountingLoginProvider();
        using var kernel = new StandardKernel();
        kernel.Bind<ILoginProvider>().ToConstant(login);
        GaltenixHandler.BindBridge(kernel, new ArchiCadHost());
        var exit = kernel.Get<IApplicationExitProcedure>();
        var cause = new InvalidOperationException("server gone");

        var error = Assert.Throws<AddinShutdownException>(() => exit.ExitApplication("Connection lost", cause));
        Assert.IsAssignableFrom<AddOnException>(error);
        Assert.Equal("Connection lost", error.Message);
        Assert.Same(cause, error.InnerException);
        Assert.Equal(1, login.Logouts);
    }
}
