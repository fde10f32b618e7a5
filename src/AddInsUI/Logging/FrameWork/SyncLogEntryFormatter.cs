/*
 * Turns the current time and durations into display text using the language culture: "T" gives the
 * long time, and "f" gives the full date with a short time.
 */
using Languages;
using Infrastructure.StaticProxies;
using System;

namespace AddIns.UI.Logging.FrameWork
{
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
            // "hh" holds only the hours part, so days drop out: 26 hours shows as 02:00:00.
            return elapsed.ToString(@"hh\:mm\:ss", Language.CultureProvider.GetCulture()) ?? "";
        }
    }
}
