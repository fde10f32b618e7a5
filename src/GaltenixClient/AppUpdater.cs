/*
 * Keeps the client up to date through Velopack. The constructor finds an update server location
 * and decides whether updating is enabled. CheckAndDownloadUpdates takes a named system-wide
 * handle and then starts a background check and download. Each step reports through Progress,
 * which stores the latest status in fields and publishes an AppUpdaterProgressMessageEvent on the
 * global messenger, and QueryUpdateStatus answers status queries from those same fields. A
 * downloaded update is applied only when RestartForUpdates is called, and that call uses the
 * updateInfo found by the check.
 */
using Galtenix.Client.Logging;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Infrastructure.Updates;
using Infrastructure;
using Languages;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Velopack;
using Velopack.Locators;
using Velopack.Sources;

namespace Galtenix.Client
{
    internal sealed class AppUpdater : AppUpdaterBase, IDisposable
    {
        private readonly FileLogger logger;
        private readonly UpdateManager updateManager;

        /// <summary>
        /// Named handle created by CheckAndDownloadUpdates; while it stays open, any other attempt
        /// to create a handle with the same name gets createdNew false. RemoveUpdateBlocker
        /// releases it.
        /// </summary>
        private EventWaitHandle checkForUpdatesBlocker;
        private bool updateInProgress;
        private string disableReason;
        /// <summary>
        /// Status, name, percentage and result of the last Progress call, read back by
        /// QueryUpdateStatus; the status is Disabled until the first call.
        /// </summary>
        private AppUpdaterProgress currentUpdateStatus = AppUpdaterProgress.Disabled;
        private string currentUpdateStatusName;
        private int currentUpdateProgress;
        private string currentUpdateResult;
        /// <summary>
        /// Result of the last check; when non-null it is the release that RestartForUpdates
        /// applies, and it makes StartUpdateWorkAsync return without doing anything.
        /// </summary>
        private UpdateInfo updateInfo;

        public AppUpdater(ICommandLineArgumentsProvider commandLineArgs, IUserPreferenceService userPreferences) : base(commandLineArgs.Get())
        {
            // The subscription also answers queries while updating is disabled, in which case
            // QueryUpdateStatus reports Disabled with disableReason.
            Frontend.Infrastructure.Notification.Messenger.GlobalMessenger.SubscribeTo<AppUpdateQueryUpdateStatusEvent>(this.QueryUpdateStatus);

            // Reads the DisableAutoUpdate registry value into the variable galtenixUpdateServer.
            // Registry.GetValue gives the empty-string default when the value is missing and null
            // when the key is missing, and a non-string value becomes null through the as cast.
            // The result goes to ShouldAutoUpdate below.
            var galtenixUpdateServer = Registry.GetValue(@"HKEY_CURRENT_USER\Software\galtenix", "DisableAutoUpdate", string.Empty) as string;
            string updaterLogLocation = Path.Combine(Infrastructure.GaltenixInfo.GetAppDataPath(), "logs");
            logger = new FileLogger(updaterLogLocation, "_updaterLog.txt");

            // The UpdateServer preference comes first; when every source is empty,
            // EnsureGetUpdatesLocation sets Enabled to false and fills disableReason itself.
            var updatesLocation = EnsureGetUpdatesLocation(userPreferences.GetPreferenceValue("UpdateServer"));
            if (!string.IsNullOrEmpty(updatesLocation))
            {
                // Without a location updating stays off, with the reason set by the lookup.
                updateManager = new UpdateManager(updatesLocation);
                // Enabled is decided only here, by ShouldAutoUpdate, which also fills
                // disableReason through its out parameter; updateManager stays null when no
                // location was found.
                Enabled = ShouldAutoUpdate(galtenixUpdateServer, out disableReason);
            }
        }

        public bool Enabled { get; private set; }

        public override void CheckAndDownloadUpdates()
        {
            if (!Enabled)
            {
                return;
            }

            // The build configuration is part of the name, so only clients of the same build
            // configuration block each other.
            string blockerName = $"galteNixUpdateBlocker_{Infrastructure.GaltenixInfo.BuildConfig()}";
            this.checkForUpdatesBlocker = new EventWaitHandle(false, EventResetMode.ManualReset, blockerName, out var createdNew);
            // createdNew is false when a handle with this name is already open, in this or another
            // process; updating is then turned off for this instance, and status queries report
            // the already-in-progress reason.
            if (!createdNew)
            {
                this.Enabled = false;
                this.disableReason = Language.GetLang("LANG_UPDATE_ALREADY_IN_PROGRESS");
                return;
            }

            // The work runs as a thread-pool task that is not awaited; StartUpdateWorkAsync
            // catches its own exceptions and reports them through Progress.
            Task.Run(this.StartUpdateWorkAsync);
        }

        public override void RestartForUpdates(string[] restartArgs = null)
        {
            logger.LogInformation("Restarting for updates...");
            // Uses updateInfo from the last check, so there is only something to apply after
            // StartUpdateWorkAsync has found and downloaded a release; the update is applied after
            // this process exits, followed by a restart with restartArgs.
            updateManager.WaitExitThenApplyUpdates(updateInfo, silent: false, restart: true, restartArgs);
        }

        public void Dispose()
        {
            // Releasing the named handle lets another client instance start update work.
            this.RemoveUpdateBlocker();
        }

        protected override bool IsSelfUpdating()
        {
            return updateManager.IsInstalled;
        }

        /// <summary>
        /// Looks up the location in order: the given preference value, then the UpdateServer
        /// registry value, then DefaultUpdateServer. An empty preference with a missing registry
        /// key gives null, which the ?? line turns into DefaultUpdateServer. A registry value
        /// holding an empty string is kept, because only null is replaced, and it disables
        /// updating.
        /// </summary>
        private string EnsureGetUpdatesLocation(string updatesLocation)
        {
            string updateServerLocation = updatesLocation;
            if (string.IsNullOrEmpty(updateServerLocation))
            {
                updateServerLocation = Registry.GetValue(@"HKEY_CURRENT_USER\Software\galtenix", "UpdateServer", DefaultUpdateServer) as string;
            }
            updateServerLocation = updateServerLocation ?? DefaultUpdateServer;

            if (string.IsNullOrEmpty(updateServerLocation))
            {
                // No update URL allowed for this client, disable
                Enabled = false;
                disableReason = Language.GetLang("LANG_UPDATE_NO_LOCATION");
                // The handle is created only in CheckAndDownloadUpdates, so when this runs from
                // the constructor it returns at once.
                RemoveUpdateBlocker();
                return string.Empty;
            }

            return updateServerLocation;
        }

        private async Task StartUpdateWorkAsync()
        {
            // Skips the run when work is already underway, when Velopack already holds a
            // downloaded update waiting for a restart, or when an earlier run found a release.
            if (updateInProgress || updateManager.UpdatePendingRestart is not null || updateInfo is not null)
            {
                return;
            }

            updateInProgress = true;
            try
            {
                logger.LogInformation("Starting update work");

                // CheckForUpdatesAsync stores its result in updateInfo, which is read right after.
                await CheckForUpdatesAsync();
                if (updateInfo is null)
                {
                    logger.LogInformation("No updates found.");
                    return;
                }

                await DownloadUpdateAsync();
                logger.LogInformation("Successfully downloaded update, awaiting restart...");
            }
            catch (Exception ex)
            {
                // Exceptions from the check end here, and so do download exceptions other than
                // WebException; this reports an Error status at 100 percent with the exception
                // message.
                Progress(AppUpdaterProgress.Error, Language.GetLang("LANG_ERROR"), percentProgress: 100, additionalInfo: ex.Message);

                logger.LogError(ex, "Updating app failed");
            }
            finally
            {
                // Cleared whatever the outcome, so QueryUpdateStatus stops reporting work in
                // progress.
                updateInProgress = false;
            }
        }

        private void RemoveUpdateBlocker()
        {
            if(checkForUpdatesBlocker is null)
            {
                return;
            }

            checkForUpdatesBlocker?.Dispose();
            checkForUpdatesBlocker = null;
        }

        /// <summary>
        /// Every status change passes through here. The fields are updated before publishing, so
        /// later QueryUpdateStatus calls report the same values as the published event.
        /// </summary>
        private void Progress(AppUpdaterProgress status, string statusName, int percentProgress, string additionalInfo = null)
        {
            this.currentUpdateStatus = status;
            this.currentUpdateResult = additionalInfo;
            this.currentUpdateStatusName = statusName;
            this.currentUpdateProgress = percentProgress;
            var appUpdaterProgressMessage = new AppUpdaterProgressMessageEvent
            {
                Status = this.currentUpdateStatus,
                StatusName = this.currentUpdateStatusName,
                ProgressPercent = percentProgress,
                UpdateResult = this.currentUpdateResult
            };
            Frontend.Infrastructure.Notification.Messenger.GlobalMessenger.PublishSynchronously(appUpdaterProgressMessage);
        }

        private async Task CheckForUpdatesAsync()
        {
            this.Progress(AppUpdaterProgress.Checking, "LANG_LOOKINGFORNEWVERSION", 0);
            // Debug builds wait five seconds between the Checking report and the actual query.
            if (Infrastructure.GaltenixInfo.DebugBuild())
            {
                await Task.Delay(TimeSpan.FromSeconds(5));
            }

            // Velopack returns null when the update location has no newer release.
            updateInfo = await updateManager.CheckForUpdatesAsync();

            if (updateInfo is null)
            {
                this.Progress(AppUpdaterProgress.LatestVersion, "LANG_NO_NEW_VERSION_AVAILABLE", percentProgress: 100, additionalInfo: null);
            }
            else
            {
                // The target release version goes into UpdateResult, which FormatForDisplay
                // appends after a comma.
                this.Progress(AppUpdaterProgress.NewVersionAvailable, "LANG_NEWVERSION_AVAILABLE", percentProgress: 0, additionalInfo: updateInfo.TargetFullRelease.Version.ToString());
            }
        }

        private async Task DownloadUpdateAsync()
        {
            if(updateInfo is null)
            {
                return;
            }

            try
            {
                // The callback receives the download percentage and publishes one Downloading
                // event for each call.
                await updateManager.DownloadUpdatesAsync(updateInfo, (progress) =>
                {
                    this.Progress(AppUpdaterProgress.Downloading, "LANG_DOWNLOADING", progress);
                });

                // After the download, the status goes back to NewVersionAvailable at 100 percent
                // with the restart message; the update is applied only through RestartForUpdates.
                this.Progress(AppUpdaterProgress.NewVersionAvailable, "LANG_NEWVERSION_RESTART", percentProgress: 100, additionalInfo: updateInfo.TargetFullRelease.Version.ToString());
            }
            catch (Exception ex)
            {
                this.Progress(AppUpdaterProgress.Error, "LANG_ERROR", percentProgress: 100, additionalInfo: ex.Message);

                // After a WebException the Error status is already published and nothing is
                // rethrown, so control returns normally to StartUpdateWorkAsync; any other
                // exception is rethrown to its catch.
                if (ex is System.Net.WebException)
                {
                    // A webexception is not a bug in our side, so no need to notify the user.
                    return;
                }

                throw;
            }
        }

        /// <summary>
        /// Answers by writing into the received event object instead of publishing a reply.
        /// </summary>
        private void QueryUpdateStatus(AppUpdateQueryUpdateStatusEvent appUpdateQueryUpdateStatusEvent)
        {
            // While updating is disabled, the stored progress fields are ignored and the answer is
            // a fixed Disabled status with disableReason as its result.
            if(!this.Enabled)
            {
                appUpdateQueryUpdateStatusEvent.Status = AppUpdaterProgress.Disabled;
                appUpdateQueryUpdateStatusEvent.StatusName = "LANG_AUTOUPDATE_DISABLED";
                appUpdateQueryUpdateStatusEvent.UpdateInProgress = false;
                appUpdateQueryUpdateStatusEvent.ProgressPercent = 0;
                appUpdateQueryUpdateStatusEvent.UpdateResult = this.disableReason;
                return;
            }

            appUpdateQueryUpdateStatusEvent.Status = this.currentUpdateStatus;
            appUpdateQueryUpdateStatusEvent.StatusName = this.currentUpdateStatusName;
            appUpdateQueryUpdateStatusEvent.UpdateInProgress = this.updateInProgress;
            appUpdateQueryUpdateStatusEvent.ProgressPercent = this.currentUpdateProgress;
            appUpdateQueryUpdateStatusEvent.UpdateResult = this.currentUpdateResult;
        }
    }

    /// <summary>
    /// Payload of a progress event; FormatForDisplay passes StatusName through Language.GetLang.
    /// </summary>
    internal class AppUpdaterProgressMessageEvent
    {
        public AppUpdaterProgress Status { get; set; }
        public string StatusName { get; set; }
        public int ProgressPercent { get; set; }
        public string UpdateResult { get; set; }

        /// <summary>
        /// Builds the text for each status. For example, Downloading at 40 percent gives "Update:
        /// ", then the localized name, then "40%". Disabled gives the localized name with
        /// UpdateResult in parentheses, or the name alone when UpdateResult is null or empty.
        /// </summary>
        public string FormatForDisplay()
        {
            switch(this.Status)
            {
                case AppUpdaterProgress.Disabled:
                    string disabledResult = Language.GetLang(this.StatusName);
                    if (!string.IsNullOrEmpty(this.UpdateResult))
                    {
                        disabledResult += " (" + this.UpdateResult + ")";
                    }
                    return disabledResult;
                case AppUpdaterProgress.LatestVersion:
                    return Language.GetLang(StatusName);
                case AppUpdaterProgress.NewVersionAvailable:
                    return Language.GetLang(this.StatusName) + ", " + this.UpdateResult;
                case AppUpdaterProgress.Error:
                    return Language.GetLang(this.StatusName) + ": " + this.UpdateResult;
                case AppUpdaterProgress.Checking:
                case AppUpdaterProgress.Downloading:
                case AppUpdaterProgress.Installing:
                    return string.Format("Update: {0} {1}%", Language.GetLang(this.StatusName), this.ProgressPercent);
                // Every named member of AppUpdaterProgress has a case above, so only values
                // outside the named members reach this branch.
                default:
                    return string.Format("Update status: {0} {1}", this.Status, this.UpdateResult ?? string.Empty);
            }
        }
    }

    /// <summary>
    /// Statuses reported through Progress and QueryUpdateStatus; FormatForDisplay has a branch for
    /// each.
    /// </summary>
    internal enum AppUpdaterProgress
    {
        Disabled,
        Checking,
        Downloading,
        Installing,
        NewVersionAvailable,
        LatestVersion,
        Error
    }

}
