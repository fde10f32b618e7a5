namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Opening element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcOpeningElementTypeEnum
    {
        OPENING, RECESS, USERDEFINED, NOTDEFINED
    }
}
