namespace Frontend.Controls.WPF.Property
{
    /// <summary>
    /// A properties provider that shows its rows otherwise when it is one of several edited
    /// together (told so by <see cref="SetIsMultiSelectMode"/> before its groups are built).
    /// </summary>
    public interface ICustomMultiSelectBehaviorDisplayablePropertiesProvider
    {
        void SetIsMultiSelectMode();
    }
}
