namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Stack terminal kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcStackTerminalTypeEnum
    {
        BIRDCAGE, COWL, RAINWATERHOPPER, USERDEFINED, NOTDEFINED
    }
}
