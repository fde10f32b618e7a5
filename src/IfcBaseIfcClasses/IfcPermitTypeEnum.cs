namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Permit kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPermitTypeEnum
    {
        ACCESS, BUILDING, WORK, USERDEFINED, NOTDEFINED
    }
}
