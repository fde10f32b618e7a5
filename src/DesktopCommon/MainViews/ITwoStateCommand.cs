namespace Desktop.Common.MainViews
{
    /// <summary>A command shown as a toggle button.</summary>
    public interface ITwoStateCommand
    {
        bool IsPressed { get; set; }
    }
}
