namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Curtain wall kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCurtainWallTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
