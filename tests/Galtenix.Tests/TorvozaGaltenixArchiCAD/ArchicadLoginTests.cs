using AddIns.UI.Logging.FrameWork;
using AddIns.UI.Panel;
using Frontend.Infrastructure.Login;
using Ninject;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// The add-in, loaded by ArchiCAD (the stand-in) with its container's bindings, logs in from
/// its login panel (028 LoginViewModel) through the host application's login; ArchiCAD asks the
/// add-in whether it is logged in and logs it out, which closes the project for the sync log.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ArchicadLoginTests
{
    /// <summary>The host application's sign-in (the client's login dialog on Windows).</summary>
    internal sealed class SignIn : LoginProvider
    {
        public bool Accept;
        public int Logins;
        public int Logouts;

        public SignIn(ILoginStatus loginStatus) : base(null, loginStatus) { }

        public override Task<bool> LoginOnlyAsync(CancellationToken cancellationToken)
        {
            Logins++;
            return Task.FromResult(Accept);
        }

        public override Task LogOutOnlyAsync(CancellationToken cancellationToken)
        {
            Logouts++;
            return Task.CompletedTask;
        }
    }

    private static ArchiCAD.StandIn.ArchiCadHost ArchiCad => WcfServiceTests.ArchiCad;

    /// <summary>
    /// A login the host refuses leaves the add-in logged out; once accepted, the add-in's warm-up
    /// (ArchicadWarmup.PostLogin) runs on WPF's dispatcher, which Linux lacks.
    /// </summary>
    [Fact]
    public void The_login_panel_logs_in_through_the_host_login_which_can_refuse_it()
    {
        WcfServiceTests.WithAddIn((_, _) =>
        {
            var signIn = (SignIn)WcfServiceTests.AddIn.Get<ILoginProvider>();
            var changes = new List<bool>();
            WcfServiceTests.AddIn.Get<Frontend.Integration.Sync.ILoginProvider>().LoginChanged += (_, e) => changes.Add(e.IsLoggedIn);

            WcfServiceTests.AddIn.Get<LoginViewModel>().LoginCommand.Execute(null);

            Assert.Equal(1, signIn.Logins);
            Assert.False(ArchiCad.IsLoggedIn());
            Assert.Equal(new[] { false }, changes);
        });
    }

    [Fact]
    public void ArchiCAD_logs_the_add_in_out_once_which_closes_the_project_and_clears_the_sync_log()
    {
        WcfServiceTests.WithAddIn((_, _) =>
        {
            var signIn = (SignIn)WcfServiceTests.AddIn.Get<ILoginProvider>();
            var login = WcfServiceTests.AddIn.Get<Frontend.Integration.Sync.ILoginProvider>();
            var syncLog = new SyncLogManager(null, login);
            var changes = new List<bool>();
            login.LoginChanged += (_, e) => changes.Add(e.IsLoggedIn);

            ArchiCad.Logout();
            Assert.Equal(0, signIn.Logouts);

            WcfServiceTests.AddIn.Get<ILoginStatus>().IsLoggedIn = true;
            Assert.True(ArchiCad.IsLoggedIn());
            syncLog.LogEntries.Add(null);

            ArchiCad.Logout();
            ArchiCad.Logout();
            Assert.False(ArchiCad.IsLoggedIn());
            Assert.Equal(1, signIn.Logouts);
            Assert.Empty(syncLog.LogEntries);
            Assert.Equal(new[] { false }, changes);
        });
    }
}
