namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Pump kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPumpTypeEnum
    {
        CIRCULATOR, ENDSUCTION, SPLITCASE, SUBMERSIBLEPUMP, SUMPPUMP, VERTICALINLINE, VERTICALTURBINE, USERDEFINED, NOTDEFINED
    }
}
