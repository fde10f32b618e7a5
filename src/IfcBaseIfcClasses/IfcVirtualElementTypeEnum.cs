namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Virtual element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcVirtualElementTypeEnum
    {
        BOUNDARY, CLEARANCE, PROVISIONFORVOID, USERDEFINED, NOTDEFINED
    }
}
