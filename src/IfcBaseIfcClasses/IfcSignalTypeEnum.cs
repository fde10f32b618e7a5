namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Signal kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSignalTypeEnum
    {
        AUDIO, MIXED, VISUAL, USERDEFINED, NOTDEFINED
    }
}
