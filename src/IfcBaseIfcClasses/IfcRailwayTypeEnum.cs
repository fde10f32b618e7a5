namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Railway kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRailwayTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
