namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Window kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcWindowTypeEnum
    {
        LIGHTDOME, SKYLIGHT, WINDOW, USERDEFINED, NOTDEFINED
    }
}
