namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric motor kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcElectricMotorTypeEnum
    {
        DC, INDUCTION, POLYPHASE, RELUCTANCESYNCHRONOUS, SYNCHRONOUS, USERDEFINED, NOTDEFINED
    }
}
