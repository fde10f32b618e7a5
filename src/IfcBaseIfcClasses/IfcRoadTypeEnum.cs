namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Road kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRoadTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
