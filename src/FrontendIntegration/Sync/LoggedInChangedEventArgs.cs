/*
 * Holds the new logged-in state for handlers of a login-change event.
 */
using System;

namespace Frontend.Integration.Sync;

public class LoggedInChangedEventArgs : EventArgs
{
    public LoggedInChangedEventArgs(bool isLoggedIn)
    {
        IsLoggedIn = isLoggedIn;
    }

    public bool IsLoggedIn { get; }
}
