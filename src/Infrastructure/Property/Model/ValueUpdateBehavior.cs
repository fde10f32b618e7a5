namespace Infrastructure.Property.Model
{
    /// <summary>When an edited property value is written back to its item.</summary>
    public enum ValueUpdateBehavior
    {
        Default = 0,
    }
}
