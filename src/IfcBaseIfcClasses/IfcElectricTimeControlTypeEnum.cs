namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric time control kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcElectricTimeControlTypeEnum
    {
        RELAY, TIMECLOCK, TIMEDELAY, USERDEFINED, NOTDEFINED
    }
}
