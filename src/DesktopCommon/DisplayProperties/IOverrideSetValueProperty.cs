namespace Desktop.Common.DisplayProperties
{
    /// <summary>
    /// A displayable property that writes its value to the item itself, instead of the pane
    /// setting the attribute directly.
    /// </summary>
    public interface IOverrideSetValueProperty<in T>
    {
        void SetValue(T item, object value);
    }
}
