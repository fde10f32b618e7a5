namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Vibration damper kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcVibrationDamperTypeEnum
    {
        AXIAL_YIELD, BENDING_YIELD, FRICTION, RUBBER, SHEAR_YIELD, VISCOUS, USERDEFINED, NOTDEFINED
    }
}
