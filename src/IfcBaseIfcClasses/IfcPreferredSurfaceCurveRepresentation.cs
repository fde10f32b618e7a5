namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcPreferredSurfaceCurveRepresentation
    {
        CURVE3D, PCURVE_S1, PCURVE_S2
    }
}
