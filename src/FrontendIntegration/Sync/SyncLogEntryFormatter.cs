/*
 * Turns the current time, read through an injected clock, or an elapsed span into strings in the
 * culture that Language's culture provider returns, for sync log entries.
 */
using System;
using Infrastructure.StaticProxies;
using Languages;

namespace Frontend.Integration.Sync;

public static class SyncLogEntryFormatter
{
    public static string FormatAsTimeStamp(IDateTimeProxy dateTimeProxy)
    {
        return dateTimeProxy.Now.ToString("T", Language.CultureProvider.GetCulture()) ?? "";
    }

    public static string FormatAsDateAndTime(IDateTimeProxy dateTimeProxy)
    {
        return dateTimeProxy.Now.ToString("f", Language.CultureProvider.GetCulture()) ?? "";
    }

    public static string FormatAsDuration(TimeSpan elapsed)
    {
        // The escaped colons are literal text, and "hh" shows only the hours within a day, so an
        // elapsed span of 1 day 2 hours gives "02:00:00".
        return elapsed.ToString(
            $"hh\\:mm\\:ss",
            Language.CultureProvider.GetCulture()
        ) ?? "";
    }
}
