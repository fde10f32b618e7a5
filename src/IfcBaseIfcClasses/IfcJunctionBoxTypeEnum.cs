namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Junction box kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcJunctionBoxTypeEnum
    {
        DATA, POWER, USERDEFINED, NOTDEFINED
    }
}
