namespace Desktop.Common.Dialogs.Legacy
{
    /// <summary>A legacy dialog that creates its controls after it is built, before it is shown.</summary>
    public interface IVulcanDialogThatDrawControls
    {
        void DrawControls();
    }
}
