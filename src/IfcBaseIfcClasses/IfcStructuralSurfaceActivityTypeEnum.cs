namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Structural surface activity kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcStructuralSurfaceActivityTypeEnum
    {
        BILINEAR, CONST, DISCRETE, ISOCONTOUR, USERDEFINED, NOTDEFINED
    }
}
