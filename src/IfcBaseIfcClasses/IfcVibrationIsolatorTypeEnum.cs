namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Vibration isolator kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcVibrationIsolatorTypeEnum
    {
        BASE, COMPRESSION, SPRING, USERDEFINED, NOTDEFINED
    }
}
