namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    public abstract partial class IfcSurface: IfcGeometricRepresentationItem, IfcGeometricSetSelect, IfcSurfaceOrFaceSurface
    {
    }
}
