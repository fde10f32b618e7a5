namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Ramp flight kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRampFlightTypeEnum
    {
        SPIRAL, STRAIGHT, USERDEFINED, NOTDEFINED
    }
}
