using AddIns.Exceptions;
using ArchiCAD.StandIn;
using Desktop.Common;
using Ninject;
using Frontend.Infrastructure.Login;
using Torvoza.Galtenix.ArchiCAD;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// The add-in shuts down (its exit procedure, registered when ArchiCAD hands over the
/// bridge) by logging out and raising an add-on error that the error handler lets pass without a
/// message.
/// </summary>
public class ArchicadExitProcedureTests
{
    private sealed class CountingLoginProvider : ILoginProvider
    {
        public int Logouts { get; private set; }

        public Task<bool> NotifyAndLoginAsync(CancellationToken cancellationToken = default) => Task.FromResult(true);

        /// <summary>Run while logging out, as a lost connection calls the exit procedure again.</summary>
        public Action DuringLogout = () => { };

        public Task NotifyAndLogoutAsync(CancellationToken cancellationToken = default)
        {
            Logouts++;
            DuringLogout();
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

    /// <summary>
    /// An exit asked for while the exit logs out ends at once, without a second logout; once that
    /// exit is over (the add-in stays loaded in ArchiCAD and may be logged in again), a later exit
    /// logs out again.
    /// </summary>
    [Fact]
    public void An_exit_during_the_exits_logout_skips_the_logout_and_a_later_exit_logs_out_again()
    {
        var login = new CountingLoginProvider();
        var exit = new ArchicadExitProcedure(login);
        AddinShutdownException nested = null;
        login.DuringLogout = () => nested = Assert.Throws<AddinShutdownException>(() => exit.ExitApplication("again"));

        Assert.Throws<AddinShutdownException>(() => exit.ExitApplication("Connection lost"));
        Assert.Equal("again", nested.Message);
        Assert.Equal(1, login.Logouts);

        login.DuringLogout = () => { };
        Assert.Throws<AddinShutdownException>(() => exit.ExitApplication("Connection lost"));
        Assert.Equal(2, login.Logouts);
    }
}
