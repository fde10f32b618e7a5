using System;
using Frontend.Infrastructure.Helpers.NitoAsync;
using Frontend.Infrastructure.Login;
using Frontend.Integration.Sync;
using Torvoza.Galtenix.ArchiCAD.Configuration;
using HostLoginProvider = Frontend.Infrastructure.Login.ILoginProvider;
using ILoginProvider = Frontend.Integration.Sync.ILoginProvider;

namespace Torvoza.Galtenix.ArchiCAD
{
    /// <summary>
    /// The add-in's login as its login panel (028 LoginViewModel), the sync log and ArchiCAD's
    /// bridge (IsLoggedIn, Logout) ask for it: the host application's login opens the project, then
    /// the add-in's warm-up runs (ArchicadWarmup.PostLogin).
    /// </summary>
    public sealed class ArchicadLoginProvider : ILoginProvider
    {
        private readonly HostLoginProvider hostLoginProvider;
        private readonly ILoginStatus loginStatus;

        public ArchicadLoginProvider(HostLoginProvider hostLoginProvider, ILoginStatus loginStatus)
        {
            this.hostLoginProvider = hostLoginProvider;
            this.loginStatus = loginStatus;
        }

        public event EventHandler CloseProject;

        public event EventHandler<LoggedInChangedEventArgs> LoginChanged;

        public bool IsLoggedIn => loginStatus.IsLoggedIn;

        /// <summary>
        /// The host's login dialog is modal whether or not modeless is asked for.
        /// </summary>
        public bool Login(bool modeless = true)
        {
            var isLoggedIn = AsyncContext.Run(() => hostLoginProvider.NotifyAndLoginAsync());
            if (isLoggedIn)
            {
                ArchicadWarmup.PostLogin();
            }

            LoginChanged?.Invoke(this, new LoggedInChangedEventArgs(isLoggedIn));
            return isLoggedIn;
        }

        public bool EnsureLoggedIn() => IsLoggedIn || Login(false);

        /// <summary>
        /// Closes the open project; does nothing when not logged in.
        /// </summary>
        public void Logout()
        {
            if (!IsLoggedIn)
            {
                return;
            }

            AsyncContext.Run(() => hostLoginProvider.NotifyAndLogoutAsync());
            CloseProject?.Invoke(this, EventArgs.Empty);
            LoginChanged?.Invoke(this, new LoggedInChangedEventArgs(false));
        }
    }
}
