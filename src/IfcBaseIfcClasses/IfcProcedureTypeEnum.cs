namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Procedure kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcProcedureTypeEnum
    {
        ADVICE_CAUTION, ADVICE_NOTE, ADVICE_WARNING, CALIBRATION, DIAGNOSTIC, SHUTDOWN, STARTUP, USERDEFINED, NOTDEFINED
    }
}
