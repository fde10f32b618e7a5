namespace Frontend.Infrastructure.Updates
{
    /// <summary>
    /// Keeps the installed client up to date: finds and downloads a new release in the background
    /// and applies it on restart.
    /// </summary>
    public interface IAppUpdater
    {
        void CheckAndDownloadUpdates();

        void RestartForUpdates(string[] restartArgs = null);
    }
}
