namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Engine kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcEngineTypeEnum
    {
        EXTERNALCOMBUSTION, INTERNALCOMBUSTION, USERDEFINED, NOTDEFINED
    }
}
