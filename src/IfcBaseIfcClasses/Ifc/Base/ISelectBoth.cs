namespace Ifc.Base
{
    /// <summary>
    /// Marks a member of a select type whose members are both entity classes and value types
    /// (for example IfcTrimmingSelect: IfcCartesianPoint or IfcParameterValue).
    /// </summary>
    public interface ISelectBoth
    {
    }
}
