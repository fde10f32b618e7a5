using System;
using Languages;

namespace Frontend.Infrastructure.Updates
{
    /// <summary>
    /// The rules that decide whether the client updates itself: not when the registry value
    /// DisableAutoUpdate is set to a true value, and not when this copy was not installed by the
    /// installer (it could not replace itself).
    /// </summary>
    public abstract class AppUpdaterBase : IAppUpdater
    {
        /// <summary>
        /// The update location used when neither the preference nor the registry names one. None is
        /// built in: without a configured location, updating is off.
        /// </summary>
        protected static readonly string DefaultUpdateServer = null;

        protected AppUpdaterBase(string[] commandLineArguments)
        {
            CommandLineArguments = commandLineArguments ?? Array.Empty<string>();
        }

        /// <summary>
        /// The arguments this process was started with, handed on when it restarts for an update.
        /// </summary>
        protected string[] CommandLineArguments { get; }

        public abstract void CheckAndDownloadUpdates();

        public abstract void RestartForUpdates(string[] restartArgs = null);

        protected abstract bool IsSelfUpdating();

        protected bool ShouldAutoUpdate(string disableAutoUpdate, out string disableReason)
        {
            if (IsTrue(disableAutoUpdate))
            {
                disableReason = Language.GetLang("LANG_AUTOUPDATE_DISABLED");
                return false;
            }

            if (!IsSelfUpdating())
            {
                disableReason = Language.GetLang("LANG_UPDATE_NOT_INSTALLED");
                return false;
            }

            disableReason = null;
            return true;
        }

        private static bool IsTrue(string value)
        {
            switch (value?.Trim().ToLowerInvariant())
            {
                case "1":
                case "true":
                case "yes":
                    return true;
                default:
                    return false;
            }
        }
    }
}
