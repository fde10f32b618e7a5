namespace Ifc.Base
{
    /// <summary>
    /// Marks an entity class that is a member of one or more select types.
    /// </summary>
    public interface ISelectClass
    {
    }
}
