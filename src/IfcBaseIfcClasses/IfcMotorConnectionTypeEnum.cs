namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Motor connection kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMotorConnectionTypeEnum
    {
        BELTDRIVE, COUPLING, DIRECTDRIVE, USERDEFINED, NOTDEFINED
    }
}
