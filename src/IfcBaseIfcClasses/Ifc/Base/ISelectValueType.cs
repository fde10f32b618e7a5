namespace Ifc.Base
{
    /// <summary>
    /// Marks a defined value type (a struct) that is a member of one or more select types.
    /// </summary>
    public interface ISelectValueType
    {
    }
}
