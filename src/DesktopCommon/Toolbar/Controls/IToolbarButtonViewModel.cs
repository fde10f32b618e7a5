namespace Desktop.Common.Toolbar.Controls
{
    /// <summary>A button of the ribbon or of a dialog's command area.</summary>
    public interface IToolbarButtonViewModel
    {
        /// <summary>True when the user's permissions allow the button at all.</summary>
        bool CanBeVisible { get; }

        /// <summary>True when the button is shown now (allowed and its command can execute).</summary>
        bool IsVisible { get; }
    }
}
