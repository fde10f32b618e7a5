namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Voiding feature kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcVoidingFeatureTypeEnum
    {
        CHAMFER, CORNER, CUTOUT, EDGE, HOLE, MITER, NOTCH, USERDEFINED, NOTDEFINED
    }
}
