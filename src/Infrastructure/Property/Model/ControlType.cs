namespace Infrastructure.Property.Model
{
    /// <summary>
    /// The control a property row is edited with; by default the one its attribute type suggests.
    /// </summary>
    public enum ControlType
    {
        Default = 0,
        ComboBox,
    }
}
