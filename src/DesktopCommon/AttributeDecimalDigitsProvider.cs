namespace Desktop.Common
{
    /// <summary>
    /// Handed to the property panes' element builders, which show number attributes with the
    /// digits it gives.
    /// </summary>
    public interface IAttributeDecimalDigitsProvider
    {
    }

    public class AttributeDecimalDigitsProvider : IAttributeDecimalDigitsProvider
    {
    }
}
