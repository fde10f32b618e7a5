namespace Frontend.Controls.WPF.Progress
{
    /// <summary>
    /// Options for <see cref="LegacyProgressDialog.Execute"/>.
    /// </summary>
    public sealed class LegacyProgressDialogSettings
    {
        public LegacyProgressDialogSettings(bool cancelEnabled = false, bool showStopWatch = false)
        {
            CancelEnabled = cancelEnabled;
            ShowStopWatch = showStopWatch;
        }

        public bool CancelEnabled { get; }

        public bool ShowStopWatch { get; }
    }
}
