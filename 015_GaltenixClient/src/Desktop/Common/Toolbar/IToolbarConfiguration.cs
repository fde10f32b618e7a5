namespace Desktop.Common.Toolbar
{
    /// <summary>The toolbar a perspective shows while it is selected.</summary>
    public interface IToolbarConfiguration
    {
    }
}
