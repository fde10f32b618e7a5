namespace Desktop.Common.Property
{
    /// <summary>Draws the property grid of a property dialog (<see cref="PropertyDialogViewModel"/>).</summary>
    public interface IPropertiesDrawer
    {
        /// <summary>The control showing the groups and rows of <paramref name="propertyControl"/>.</summary>
        object Draw(PropertyControlViewModel propertyControl);
    }

    /// <summary>Draws the grid as the property panes do (<see cref="PropertyControlView"/>).</summary>
    public class PropertiesDrawer : IPropertiesDrawer
    {
        public object Draw(PropertyControlViewModel propertyControl) => new PropertyControlView(propertyControl);
    }
}
