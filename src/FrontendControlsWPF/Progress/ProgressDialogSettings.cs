namespace Frontend.Controls.WPF.Progress
{
    /// <summary>
    /// The settings IProgressDialogService.Execute takes for its dialog; no caller sets any.
    /// </summary>
    public sealed class ProgressDialogSettings
    {
    }
}
