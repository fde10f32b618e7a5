/*
 * Writes the message to the log at critical level, then ends the process with
 * Environment.FailFast. Nothing runs after that call, neither finally blocks nor finalizers, which
 * is why logging must come first. The second overload also passes the exception into the failure
 * report.
 */
using System;
using Desktop.Common;
using Frontend.Infrastructure;
using Infrastructure;

namespace Galtenix.Client;

public class
    GaltenixClientExitProcedure : IApplicationExitProcedure
{
    public void ExitApplication(string message)
    {
        GaltenixLogger.LogCritical<GaltenixClientExitProcedure>(message);
        System.Environment.FailFast(message);
    }

    public void ExitApplication(string message, Exception exception)
    {
        GaltenixLogger.LogCritical<GaltenixClientExitProcedure>(message);
        System.Environment.FailFast(message, exception);
    }
}
