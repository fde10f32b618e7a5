/*
 * Contract for checking, starting and ensuring a login, with events for login changes and project
 * closing.
 */
using System;

namespace Frontend.Integration.Sync
{
    public interface ILoginProvider
    {
        event EventHandler<LoggedInChangedEventArgs> LoginChanged;
        event EventHandler CloseProject;

        bool IsLoggedIn { get; }
        bool Login(bool modeless = true);
        bool EnsureLoggedIn();
    }
}
