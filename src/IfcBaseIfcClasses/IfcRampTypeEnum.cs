namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Ramp kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRampTypeEnum
    {
        HALF_TURN_RAMP, QUARTER_TURN_RAMP, SPIRAL_RAMP, STRAIGHT_RUN_RAMP, TWO_QUARTER_TURN_RAMP, TWO_STRAIGHT_RUN_RAMP, USERDEFINED, NOTDEFINED
    }
}
