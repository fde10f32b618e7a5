namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IfcCivilElementType defines a type that may be assigned to IfcCivilElement occurrences.
    /// </summary>
    public class IfcCivilElementType : IfcElementType
    {
    }

}
