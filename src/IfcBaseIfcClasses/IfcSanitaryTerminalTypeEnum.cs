namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Sanitary terminal kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSanitaryTerminalTypeEnum
    {
        BATH, BIDET, CISTERN, SANITARYFOUNTAIN, SHOWER, SINK, TOILETPAN, URINAL, WASHHANDBASIN, WCSEAT, USERDEFINED, NOTDEFINED
    }
}
