namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Navigation element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcNavigationElementTypeEnum
    {
        BEACON, BUOY, USERDEFINED, NOTDEFINED
    }
}
