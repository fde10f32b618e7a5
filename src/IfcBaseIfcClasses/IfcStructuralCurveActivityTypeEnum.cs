namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Structural curve activity kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcStructuralCurveActivityTypeEnum
    {
        CONST, DISCRETE, EQUIDISTANT, LINEAR, PARABOLA, POLYGONAL, SINUS, USERDEFINED, NOTDEFINED
    }
}
