namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcKnotType
    {
        PIECEWISE_BEZIER_KNOTS, QUASI_UNIFORM_KNOTS, UNIFORM_KNOTS, UNSPECIFIED
    }
}
