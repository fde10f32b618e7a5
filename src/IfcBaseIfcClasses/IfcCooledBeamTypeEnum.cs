namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Cooled beam kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCooledBeamTypeEnum
    {
        ACTIVE, PASSIVE, USERDEFINED, NOTDEFINED
    }
}
