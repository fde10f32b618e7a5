namespace Frontend.Controls.WPF.Progress
{
    /// <summary>
    /// Options for <see cref="LegacyProgressDialog.Execute"/>.
    /// </summary>
    public sealed class LegacyProgressDialogSettings
    {
        public LegacyProgressDialogSettings(bool cancelEnabled = false, bool showStopWatch = false, bool showProgressBar = true)
        {
            CancelEnabled = cancelEnabled;
            ShowStopWatch = showStopWatch;
            ShowProgressBar = showProgressBar;
        }

        public bool CancelEnabled { get; }

        public bool ShowStopWatch { get; }

        public bool ShowProgressBar { get; }
    }
}
