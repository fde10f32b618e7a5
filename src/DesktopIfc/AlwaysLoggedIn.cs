/*
 * Implements ILoginProvider as a provider that is always logged in: IsLoggedIn, Login and
 * EnsureLoggedIn all return true, and both events discard their handlers, so they never fire.
 */
using System;
using Frontend.Integration.Sync;

namespace Desktop.Ifc
{
    public class AlwaysLoggedIn : ILoginProvider
    {
        public event EventHandler CloseProject
        {
            add { }
            remove { }
        }

        public event EventHandler<LoggedInChangedEventArgs> LoginChanged
        {
            add { }
            remove { }
        }

        public bool IsLoggedIn
        {
            get { return true; }
        }

        public bool Login(bool modeless = true)
        {
            return true;
        }

        public bool EnsureLoggedIn()
        {
            return true;
        }
    }
}
