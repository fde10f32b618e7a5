namespace Desktop.Common.DynGui.GuiElements.Popups
{
    /// <summary>The background of the F2 editor window: like the field (Default) or yellow for fixed texts.</summary>
    public enum PopUpBackgroundColor
    {
        Default,
        Yellow
    }
}
