/*
 * Exposes login state, its change and project-close events, and calls that log in or check the
 * login.
 */
using System;

namespace AddIns.UI.Panel
{
    public interface ILoginProvider
    {
        event EventHandler CloseProject;

        event EventHandler<LoggedInChangedEventArgs> LoginChanged;
        bool IsLoggedIn { get; }

        bool Login(bool modeless = true);
        
        bool EnsureLoggedIn();
    }
}
