using AddIns.UI.Logging.FrameWork;
using AddIns.UI.Panel;
using ArchiCAD.StandIn;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Login;
using Ninject;
using Torvoza.Galtenix.ArchiCAD;
using Xunit;
using ILoginProvider = Frontend.Integration.Sync.ILoginProvider;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// J098: the add-in logs in from its login panel (028 LoginViewModel) through the host
/// application's login, then runs its warm-up; ArchiCAD's bridge asks whether it is logged in and
/// logs it out, which closes the project for the sync log.
/// </summary>
public class ArchicadLoginTests
{
    /// <summary>The host application's sign-in (the client's login dialog on Windows).</summary>
    internal sealed class SignIn : LoginProvider
    {
        public bool Accept;
        public int Logins;
        public int Logouts;
        public readonly List<string> Calls = new();

        public SignIn(ILoginStatus loginStatus) : base(null, loginStatus) { }

        public override Task<bool> LoginOnlyAsync(CancellationToken cancellationToken)
        {
            Logins++;
            Calls.Add("host login");
            return Task.FromResult(Accept);
        }

        public override Task LogOutOnlyAsync(CancellationToken cancellationToken)
        {
            Logouts++;
            return Task.CompletedTask;
        }
    }

    /// <summary>The add-in's container once ArchiCAD (the stand-in) has handed over the bridge.</summary>
    private static (IKernel Kernel, SignIn SignIn, GaltenixHandler Handler) LoadAddIn()
    {
        var kernel = new StandardKernel(new FrontendInfrastructureModule());
        var signIn = new SignIn(kernel.Get<ILoginStatus>());
        kernel.Bind<Frontend.Infrastructure.Login.ILoginProvider>().ToConstant(signIn);
        GaltenixHandler.BindBridge(kernel, new ArchiCadHost());
        // The bridge's warm-up (ArchicadWarmup.PostLogin) queues its preloads on WPF's dispatcher,
        // which Linux lacks: here it notes when it runs.
        kernel.Rebind<ArchicadLoginProvider>().ToSelf().InSingletonScope().WithConstructorArgument("postLogin", (Action)(() => signIn.Calls.Add("warm-up")));
        return (kernel, signIn, kernel.Get<GaltenixHandler>());
    }

    [Fact]
    public void The_login_panel_logs_in_through_the_host_login_and_then_runs_the_add_ins_warm_up()
    {
        var (kernel, signIn, handler) = LoadAddIn();
        using var _ = kernel;
        var panel = kernel.Get<LoginViewModel>();
        kernel.Get<ILoginProvider>().LoginChanged += (_, e) => signIn.Calls.Add("logged in: " + e.IsLoggedIn);

        panel.LoginCommand.Execute(null);
        Assert.False(handler.IsLoggedIn());

        signIn.Accept = true;
        panel.LoginCommand.Execute(null);
        Assert.True(handler.IsLoggedIn());
        Assert.Equal(new[] { "host login", "logged in: False", "host login", "warm-up", "logged in: True" }, signIn.Calls);
    }

    [Fact]
    public void ArchiCAD_logs_the_add_in_out_once_which_closes_the_project_and_clears_the_sync_log()
    {
        var (kernel, signIn, handler) = LoadAddIn();
        using var _ = kernel;
        var login = kernel.Get<ILoginProvider>();
        var syncLog = new SyncLogManager(null, login);
        var changes = new List<bool>();
        login.LoginChanged += (_, e) => changes.Add(e.IsLoggedIn);

        handler.Logout();
        Assert.Equal(0, signIn.Logouts);

        kernel.Get<ILoginStatus>().IsLoggedIn = true;
        Assert.True(login.EnsureLoggedIn());
        Assert.Equal(0, signIn.Logins);
        syncLog.LogEntries.Add(null);

        handler.Logout();
        handler.Logout();
        Assert.False(handler.IsLoggedIn());
        Assert.Equal(1, signIn.Logouts);
        Assert.Empty(syncLog.LogEntries);
        Assert.Equal(new[] { false }, changes);
    }
}
